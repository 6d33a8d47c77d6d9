// Stand-in for small Unity engine services (not the real engine): Random, Debug, Screen, Application, Material and Renderer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Random
{
    static int seedValue;
    /// <summary>
    /// Always starts from seed 0, so every run gives the same sequence, unlike Unity, which seeds
    /// its generator differently at each start.
    /// </summary>
    static System.Random rng = new System.Random(0);

    public static int seed
    {
        get => seedValue;
        set
        {
            seedValue = value;
            rng = new System.Random(value);
        }
    }

    public static float value => rng.Next(0x1000001) / 16777216f;

    public static float Range(float min, float max)
    {
        float v = min + (max - min) * value;
        return min <= max ? Mathf.Clamp(v, min, max) : Mathf.Clamp(v, max, min);
    }

    public static int Range(int min, int max) => max > min ? (int)rng.NextInt64(min, max) : min;
}

public static class Debug
{
    /// <summary>
    /// Messages go to standard output, not to a console window or log file as in Unity. Warnings
    /// and errors differ from plain logs only by a text prefix.
    /// </summary>
    public static void Log(object message) => Console.Out.WriteLine(Text(message));
    public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
    public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));

    public static void LogException(Exception exception)
    {
        string at = exception.TargetSite != null ? " (at " + exception.TargetSite.DeclaringType?.Name + "." + exception.TargetSite.Name + ")" : "";
        Console.Out.WriteLine("Error: " + exception.GetType().Name + ": " + exception.Message + at);
    }

    static string Text(object message) => message == null ? "Null" : message.ToString();
}

public static class Screen
{
    public static int width { get; private set; } = 1280;
    public static int height { get; private set; } = 720;

    /// <summary>
    /// The fullscreen argument is ignored, and width and height change at once; Unity applies a
    /// resolution change only after the current frame.
    /// </summary>
    public static void SetResolution(int width, int height, bool fullscreen)
    {
        Screen.width = width;
        Screen.height = height;
    }
}

public static class Application
{
    public static List<string> openedUrls = new List<string>();
    public static string loadedLevelName { get; private set; }
    public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "darts-data");

    public static void OpenURL(string url)
    {
        openedUrls.Add(url);
        Console.Out.WriteLine("OpenURL: " + url);
    }

    public static void LoadLevel(string name)
    {
        loadedLevelName = name;
        Console.Out.WriteLine("LoadLevel: " + name);
    }

    internal static void Reset()
    {
        openedUrls.Clear();
        loadedLevelName = null;
    }
}

public class Material : Object
{
    readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public Material() { }

    public Color color
    {
        get => GetColor("_Color");
        set => SetColor("_Color", value);
    }

    public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : name == "_Color" ? Color.white : Color.clear;
    public void SetColor(string name, Color value) { colors[name] = value; }
}

public class Renderer : Component
{
    Material mat;

    public Material material
    {
        get => mat ??= new Material();
        set => mat = value;
    }

    public bool enabled { get; set; } = true;
}
