// The start, in the Unity editor's part: the scenes in build order, 50 frames a second, the console.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;

/// <summary>
/// Each entry of Scenes builds one scene, and its index is the build index: Engine.Open runs entry
/// 0, and a scene load runs entry n at the end of a frame.
/// </summary>
public static class Editor
{
    public static readonly Action[] Scenes =
    {
        () => new GameObject("Steam").AddComponent<SteamIntegration>(),
        () =>
        {
            var game = new GameObject("Game").AddComponent<nutscheck>();
            game.win = new GameObject("win") { activeSelf = false };
            game.nuhuh = new GameObject("nuhuh") { activeSelf = false };
            // Each look name becomes its own Material, and the list keeps the order of the names.
            game.ballsMats = new[] { "White", "Black", "Pale", "Asian", "Sunburnt" }.Select(look => new Material(look)).ToList();
            game.brassMat = new Material("Brass");
            game.balls = new MeshRenderer();
            game.textInput = new TMP_Text();
        },
    };

    /// <summary>
    /// This is null until scene 1 has made a nutscheck, so callers before then must check for null.
    /// </summary>
    public static nutscheck Game => Engine.live.OfType<nutscheck>().FirstOrDefault();

    // "/Name [argument]" clicks the button wired to nutscheck's Name; any other line is a guess.
    public static void Type(string line)
    {
        if (!line.StartsWith("/"))
        {
            Game.textInput.text = line;
            // Return stays in Input.down until the end of the next Frame, so that frame's Update
            // sees the guess exactly once.
            Input.down.Add(KeyCode.Return);
            return;
        }
        // With a limit of 2, "/UnlockAchievement Secret" gives the method name and one string
        // argument, and "/PlayAgain" gives no arguments; an unknown name finds no method and does
        // nothing.
        var words = line.Substring(1).Split(' ', 2);
        typeof(nutscheck).GetMethod(words[0])?.Invoke(Game, words.Skip(1).ToArray());
    }

    static void Main()
    {
        var lines = new BlockingCollection<string>();
        // The reader thread queues each console line and closes the queue at end of input; as a
        // background thread it does not keep the process alive.
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        Engine.Open(Scenes);
        while (Engine.running)
        {
            Engine.Frame();
            Thread.Sleep(20);
            // Lines wait until the game has started, and at most one line is taken each frame; a
            // closed, empty queue quits.
            if (Game?.started != true) continue;
            if (lines.TryTake(out var line)) Type(line);
            else if (lines.IsCompleted) Application.Quit();
        }
    }
}
