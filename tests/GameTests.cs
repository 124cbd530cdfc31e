/*
 * The tests play the game through the same calls the console uses, Editor.Type and Engine.Frame,
 * and check what was printed to a captured console. Play opens scene 0, runs two frames and
 * returns the game that exists then. Guess clears win, types a line, runs one frame and reports
 * whether win was shown. A Steam achievement counts as unlocked when its printed line appears.
 */
using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time over the engine's static state; each opens scene 0 afresh.
public class GameTests : IDisposable
{
    private readonly StringWriter screen = new();

    public GameTests() => Console.SetOut(screen);

    /// <summary>
    /// Quit runs each live behaviour's OnApplicationQuit before the next test opens the engine
    /// again.
    /// </summary>
    public void Dispose() => Application.Quit();

    private static nutscheck Play()
    {
        Engine.Open(Editor.Scenes);
        Engine.Frame();
        Engine.Frame();
        return Editor.Game;
    }

    private static bool Guess(string line)
    {
        // win is cleared first, because a win from an earlier guess would otherwise still read as
        // shown.
        Editor.Game.win.activeSelf = false;
        Editor.Type(line);
        Engine.Frame();
        return Editor.Game.win.activeSelf;
    }

    /// <summary>
    /// The trailing newline keeps an id from matching a longer one that starts with it, such as
    /// "Guess" inside "GuessNuts".
    /// </summary>
    private bool Unlocked(string id) => screen.ToString().Contains($"Achievement unlocked: {id}\n");

    [Fact]
    public void StartConnectsSteamAndShowsALook()
    {
        var game = Play();
        Assert.Contains("Steam connected", screen.ToString());
        Assert.DoesNotContain("Something went wrong", screen.ToString());
        Assert.True(Unlocked("Launch"));
        Assert.Contains(game.balls.material, game.ballsMats.Append(game.brassMat));
    }

    [Fact]
    public void SteamRefusingWarnsAndStillLoadsTheGame()
    {
        // Initializing the stub client first makes any later Init throw "already initialized", so
        // the game sees Steam refuse.
        SteamClient.Init(0, true);
        Assert.NotNull(Play());
        Assert.Contains("Something went wrong connecting to steam.", screen.ToString());
    }

    [Fact]
    public void RightFirstGuessWins()
    {
        var game = Play();
        Assert.True(Guess(game.ballsWeight.ToString()));
        Assert.True(Unlocked(game.balls.material.name) && Unlocked("GuessNuts") && Unlocked("FirstGuess"));
        Assert.False(Unlocked("LongGuess"));
    }

    [Fact]
    public void WrongGuessShowsNuhUhForAboutASecondAndLosesTheFirstTry()
    {
        var game = Play();
        Assert.False(Guess(""));
        Assert.True(game.nuhuh.activeSelf);
        // 75 frames at 0.02 s each advance Time.time by 1.5 s.
        for (var frame = 0; frame < 75; frame++) Engine.Frame();
        Assert.False(game.nuhuh.activeSelf);
        Assert.True(Guess(game.ballsWeight.ToString()));
        Assert.False(Unlocked("FirstGuess"));
    }

    [Fact]
    public void PlayAgainMakesANewGameAndKeepsSteam()
    {
        var game = Play();
        var steam = Engine.live.OfType<SteamIntegration>().Single();
        // The frame that Guess runs also applies the scene load that PlayAgain asks for.
        Guess("/PlayAgain");
        Assert.True(Unlocked("Replay"));
        Assert.NotSame(game, Editor.Game);
        Assert.Same(steam, Engine.live.OfType<SteamIntegration>().Single());
    }

    [Fact]
    public void UnlockAchievementUnlocksThatId()
    {
        Play();
        Editor.Type("/UnlockAchievement Secret");
        Assert.True(Unlocked("Secret"));
    }

    [Fact]
    public void QuitShutsSteamDownAndEndsTheLoop()
    {
        Play();
        Editor.Type("/Quit");
        Assert.Contains("Steam shut down", screen.ToString());
        Assert.False(Engine.running);
    }

    [Fact]
    public void GuessRules()
    {
        var game = Play();
        game.ballsWeight = 2000;
        Assert.True(Guess("2.9kg"));
        game.ballsWeight = 650;
        // The || stops early, so if "600" wins, "700" is never tried.
        Assert.False(Guess("600") || Guess("700"));
        Assert.True(Guess("601") && Guess("699"));
        // One frame of 3600 s moves Time.time on by an hour before the next guess.
        Engine.Frame(3600);
        Assert.True(Guess("650") && Unlocked("LongGuess"));
    }
}
