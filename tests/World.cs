using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is one world per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from fresh in-memory PlayerPrefs and a fresh achievements list, with the
/// example's levels and prefabs, and keeps what the engine reports.
/// </summary>
public abstract class World
{
    protected readonly List<string> reports = new List<string>();

    static World()
    {
        Scenes.Register();
    }

    protected World()
    {
        PlayerPrefs.UseFile(null);
        RestartAchievements();
        SoundManager.Instance.MuteBackgroundSound = false;
        SoundManager.Instance.MuteFxSound = false;
        Engine.Report = reports.Add;
    }

    /// <summary>Drops the achievements singleton, so the next use loads it again as a new start does.</summary>
    protected static void RestartAchievements()
    {
        typeof(AchievementManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    protected static string Level { get { return Engine.Show()[0].Substring("level ".Length); } }

    protected static string Text(string name) { return GameObject.Find(name).guiText.text; }

    /// <summary>The screen pixel of a world point, for the camera's 48 px a unit.</summary>
    protected static Vector3 Pixel(Vector3 world)
    {
        Vector3 eye = Camera.main.transform.position;
        return new Vector3(Screen.width / 2f + (world.x - eye.x) * 48f, Screen.height / 2f + (world.y - eye.y) * 48f, 0f);
    }

    protected static void Tap(Vector3 pixel)
    {
        Engine.Tap(pixel.x, pixel.y);
        Engine.Frame();
    }

    protected static void Key(string name)
    {
        Engine.Key(name);
        Engine.Frame();
    }

    protected static void Load(string level)
    {
        Engine.Start(level);
        Engine.Frame();
    }

    /// <summary>A round of the mode at the start of play, with the spawners stopped so that only the
    /// test's own swaks fly.</summary>
    protected static Game StartRound(GameMode mode)
    {
        GameData.GameMode = mode;
        Load("Game");
        foreach (Spawner spawner in Object.FindObjectsOfType(typeof(Spawner)))
            spawner.enabled = false;
        Key("Space");
        Engine.Run(3.1f);
        return Object.FindObjectOfType<Game>();
    }

    /// <summary>Takes a pooled object and readies it at a world point, as a spawner does.</summary>
    protected static Swak Launch(GameObjectType type, float x, float y)
    {
        GameObject go = GameObjectManager.Instance.GetGameObject(type);
        go.transform.position = new Vector3(x, y, 0);
        go.SendMessage("Initialize", SendMessageOptions.DontRequireReceiver);
        return go.GetComponent<Swak>();
    }

    protected static bool Unlocked(int id) { return !AchievementManager.Instance.GetAchievement(id).IsLocked; }

    protected int Count(string report) { return reports.Count(r => r.StartsWith(report)); }
}
