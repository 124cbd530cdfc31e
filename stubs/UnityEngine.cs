// Stand-in for the Unity engine: what the game's scripts call, and the player loop that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public record Material(string name);

public class MeshRenderer
{
    private Material shown;
    public Material material { get => shown; set => Console.WriteLine($"Look shown: {(shown = value).name}"); }
}

public class GameObject(string name)
{
    public string name = name;
    /// <summary>
    /// Here activeSelf is a writable field, so code and tests can set it without SetActive or
    /// output; in Unity it is read-only.
    /// </summary>
    public bool activeSelf = true;
    internal bool kept;

    public void SetActive(bool value) => Console.WriteLine($"{name} {((activeSelf = value) ? "shown" : "hidden")}");

    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        var component = new T { gameObject = this };
        Engine.live.Add(component);
        return component;
    }
}

public class MonoBehaviour
{
    public GameObject gameObject;
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
}

public record WaitForSeconds(float seconds);

public record struct Rect(float x, float y, float width, float height);

public static class GUI
{
    private static string shown;

    public static void Label(Rect position, string text)
    {
        // Only a change of text prints, so a label repeated every frame prints once; Unity draws
        // it on each OnGUI call.
        if (text != shown) Console.WriteLine(shown = text);
    }
}

public enum KeyCode { Return }

public static class Input
{
    public static readonly HashSet<KeyCode> down = new();
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

public static class Time { public static float time; }

public static class Random
{
    public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static void Quit()
    {
        foreach (var behaviour in Engine.live) Engine.Call(behaviour, "OnApplicationQuit");
        Engine.running = false;
    }
}

// The player loop: scenes made by build index, and frames run over the live behaviours.
public static class Engine
{
    public static readonly List<MonoBehaviour> live = new();
    public static bool running;
    internal static int? sceneToLoad;
    private static Action[] scenes;
    private static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> waiting = new();

    public static void Open(Action[] buildScenes)
    {
        live.Clear();
        waiting.Clear();
        Time.time = 0;
        running = true;
        (scenes = buildScenes)[0]();
    }

    public static void Frame(float deltaTime = 0.02f)
    {
        Time.time += deltaTime;
        foreach (var behaviour in live.ToArray())
        {
            if (behaviour.started) continue;
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (var behaviour in live.ToArray()) Call(behaviour, "Update");
        foreach (var coroutine in waiting.ToArray())
        {
            if (coroutine.wake >= Time.time) continue;
            waiting.Remove(coroutine);
            Run(coroutine.owner, coroutine.routine);
        }
        foreach (var behaviour in live.ToArray()) Call(behaviour, "OnGUI");
        Input.down.Clear();
        if (sceneToLoad is not int index) return;
        sceneToLoad = null;
        live.RemoveAll(behaviour => !behaviour.gameObject.kept);
        waiting.RemoveAll(coroutine => !live.Contains(coroutine.owner));
        scenes[index]();
    }

    internal static void Run(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) waiting.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    /// <summary>
    /// Only non-public instance methods are found, so a public Start or Update is never called
    /// here, unlike Unity, which calls them at any access level.
    /// </summary>
    internal static void Call(MonoBehaviour behaviour, string method) =>
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);
}
