using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the engine's part: registers the levels and prefabs, starts at the Logo level and runs
/// frames from the commands read on standard input, one a line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        PlayerPrefs.UseFile(Path.Combine(Directory.GetCurrentDirectory(), "game.prefs"));
        Engine.Report = Console.WriteLine;
        Engine.Start("Logo");
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try { Command(words); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("? " + line); }
        }
    }

    private static void Command(string[] words)
    {
        Func<int, float> n = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait": Engine.Run(n(1)); break;
            case "tap": Engine.Tap(n(1), n(2)); Engine.Frame(); break;
            case "drag": Engine.Drag(n(1), n(2), n(3), n(4)); Engine.Frame(); break;
            case "key": Engine.Key(words[1]); Engine.Frame(); break;
            case "show": Console.WriteLine(string.Join(Environment.NewLine, Engine.Show())); break;
            case "prefs": Console.WriteLine(PlayerPrefs.Dump()); break;
            default: throw new FormatException();
        }
    }
}
