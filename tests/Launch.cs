using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the built example in a working directory of its own, with the commands on its standard
/// input, and gives back what it printed. The scripts keep their state in statics, so each launch
/// is a process of its own.
/// </summary>
public class Launch
{
    public string Directory { get; } = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

    public Launch() { System.IO.Directory.CreateDirectory(Directory); }

    public string Run(params string[] commands)
    {
        string example = typeof(Program).Assembly.Location;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + example + "\"")
        {
            WorkingDirectory = Directory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// Starts the scene in this process instead, in a new working directory, as the example does,
    /// on the given culture or the invariant one.
    /// </summary>
    public static void InProcess(string culture = "")
    {
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        Environment.CurrentDirectory = new Launch().Directory;
        Engine.MakeAsset<object>(() => { Scene.BuildPrefabs(); return null; });
        Engine.RegisterScene("MainGameScene", Scene.Build);
        Engine.Start("MainGameScene");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    /// <summary>
    /// Presses a shown button of the scene in this process, then runs a frame.
    /// </summary>
    public static void Press(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
    }

    public static string[] Commands(params string[][] parts) { return parts.SelectMany(p => p).ToArray(); }

    public static string[] Times(int count, string[] part) { return Enumerable.Repeat(part, count).SelectMany(p => p).ToArray(); }

    /// <summary>
    /// The last screen printed.
    /// </summary>
    public static string Last(string output) { return output.Substring(output.LastIndexOf("\n> ") + 1); }

    /// <summary>
    /// The screen printed after the command at the given index (0 is the start).
    /// </summary>
    public static string Screen(string output, int index)
    {
        string[] parts = output.Split("\n> ");
        return parts[index + 1];
    }

    /// <summary>
    /// The stand-ins' lines printed while the command at the given index ran.
    /// </summary>
    public static string During(string output, int index)
    {
        string[] parts = output.Split("\n> ");
        return string.Join("\n", parts[index].Split('\n').Where(l => l.StartsWith("[")));
    }

    public static string Line(string screen, string name)
    {
        return screen.Split('\n').FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2);
    }
}
