/*
 * Tests the front-end scenes: Menu buttons and Escape, the music and effects toggles, mode select,
 * background choice in Options, the scrolling credits and the achievements list. Each test loads a
 * scene, taps at screen coordinates or presses keys, and then checks scene objects, PlayerPrefs,
 * SoundManager state, drawn lines or the loaded level. Some settings are checked again after a
 * reload or in a later scene to show that they persist.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    [Fact]
    public void MenuPlaysMusicAndAButtonOpensItsScreenWhileEscapeQuits()
    {
        Load("Menu");
        Assert.Contains("music Menu", reports);

        // Tapping the Credits button at (400, 192) swaps in its hover texture and plays Click at
        // once. The Credits scene loads only after 0.25 seconds.
        Tap(new Vector3(400, 192));
        Assert.Equal("CreditsHover", GameObject.Find("CreditsButton").guiTexture.texture.name);
        Assert.Contains("sound Click", reports);
        Engine.Frame();
        Assert.Contains(Engine.Show(), line => line.StartsWith("texture CreditsHover at"));
        Engine.Run(0.25f);
        Assert.Equal("Credits", Level);

        Load("Menu");
        // On the Menu, Escape quits the application instead of loading a scene.
        Key("Escape");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void SoundTogglesMuteAndUnmuteAndStartInStepWithTheSoundManager()
    {
        Load("Menu");
        // (720, 48) toggles music and (776, 48) toggles effects. The FxOff texture still shows
        // after a reload, so the button takes its state from SoundManager when the scene starts.
        Tap(new Vector3(720, 48));
        Assert.True(SoundManager.Instance.MuteBackgroundSound);
        Assert.Equal("MusicOff", GameObject.Find("MusicButton").guiTexture.texture.name);
        Tap(new Vector3(720, 48));
        Assert.False(SoundManager.Instance.MuteBackgroundSound);

        Tap(new Vector3(776, 48));
        Assert.True(SoundManager.Instance.MuteFxSound);
        Load("Menu");
        Assert.Equal("FxOff", GameObject.Find("FxButton").guiTexture.texture.name);
        Tap(new Vector3(776, 48));
        Assert.False(SoundManager.Instance.MuteFxSound);
    }

    [Fact]
    public void ModeSelectShowsHighScoresAndABoxSetsItsModeAndLoadsTheRound()
    {
        PlayerPrefs.SetInt("ArcadeHighScore", 1200);
        PlayerPrefs.SetInt("ZombieHighScore", 300);
        Load("ModeSelect");
        // Each mode's high score label shows its stored value, and a mode with no stored score
        // shows "0". The centre box selects Timer mode and loads Game.
        Assert.Equal(new[] { "1200", "0", "300" }, new[] { "ArcadeHighScore", "TimeTrialHighScore", "ZombieHighScore" }.Select(Text));

        Tap(new Vector3(400, 240));
        Assert.Equal(GameMode.Timer, GameData.GameMode);
        Assert.Equal("Game", Level);

        Load("ModeSelect");
        Key("Escape");
        Assert.Equal("Menu", Level);
    }

    [Fact]
    public void OptionsIgnoresALockedThumbAndSavesAnUnlockedOneForTheNextRound()
    {
        Load("Options");
        // While Thumb2 is locked, tapping it saves nothing.
        Tap(new Vector3(400, 312));
        Assert.False(PlayerPrefs.HasKey("CurrentBackground"));
        Assert.Equal("Locked", GameObject.Find("Thumb2").renderer.material.name);

        // Unlocking achievements 0 through 9 unlocks Thumb2 but not Thumb3. Tapping Thumb2 then
        // saves Background2, plays the SelectedTag animation and moves the tag to x 0.1.
        for (int id = 0; id < 10; id++)
            AchievementManager.Instance.UnlockAchievement(id);
        Load("Options");
        Assert.Equal("BackgroundThumb2", GameObject.Find("Thumb2").renderer.material.name);
        Assert.Equal("Locked", GameObject.Find("Thumb3").renderer.material.name);
        Tap(new Vector3(400, 312));
        Assert.Equal("Background2", PlayerPrefs.GetString("CurrentBackground"));
        Assert.True(GameObject.Find("SelectedTag").animation.isPlaying);
        Assert.Equal(0.1f, GameObject.Find("SelectedTag").transform.position.x, 3);

        GameData.GameMode = GameMode.Timer;
        Load("Game");
        // The next Game scene reads CurrentBackground and uses Background2.
        Assert.Equal("Background2", GameObject.Find("Background").renderer.material.name);
    }

    [Fact]
    public void CreditsShowTheTextScrollingUpThenFadeAndAnyKeyGoesBack()
    {
        Load("Credits");
        GUIText credits = GameObject.Find("Credits").guiText;
        // The credits text is read from Resources/Text/Credits.txt next to the test binaries.
        Assert.Equal(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources/Text/Credits.txt")), credits.text);
        Engine.Run(1f);
        // After one second the text has moved up to about 100 + 100 / 30, checked to one decimal
        // place.
        Assert.Equal(100f + 100f / 30f, credits.pixelOffset.y, 1);

        Engine.Run(19.5f);
        // At 20.5 seconds the background alpha is 0.5, and by 22 seconds it has dropped below
        // that.
        Assert.Equal(0.5f, GameObject.Find("Background").guiTexture.color.a);
        Engine.Run(1.5f);
        Assert.True(GameObject.Find("Background").guiTexture.color.a < 0.5f);

        Key("A");
        Assert.Equal("Menu", Level);
    }

    [Fact]
    public void AchievementsScreenListsInOrderWithIconsAndGlidesOnAfterADrag()
    {
        AchievementManager.Instance.UnlockAchievement(17);
        Load("Achievements");
        Engine.Frame();
        string[] shown = Engine.Show().ToArray();
        // After one unlock the count label reads "1 / 122". Entries sit in two columns at x 65 and
        // 425, and their label rows sit 110 pixels apart (60, then 170).
        Assert.Contains(shown, line => line.StartsWith("label \"1 / 122\""));
        Assert.Contains("texture Locked at (65, 50, 80x80)", shown);
        Assert.Contains("label \"Classic 500\" at (155, 60, 220x25)", shown);
        Assert.Contains("texture Achievement17 at (425, 50, 80x80)", shown);
        Assert.Contains("label \"Classic 1000\" at (515, 60, 220x25)", shown);
        Assert.Contains("label \"Classic 5000\" at (155, 170, 220x25)", shown);

        // Dragging up by 30 moves every label up by 30 (170 to 140). After release the list keeps
        // moving between frames at 0.3 seconds and has stopped by 0.5.
        Engine.Drag(400, 240, 0, 30);
        Engine.Frame();
        Assert.Contains("label \"Classic 5000\" at (155, 140, 220x25)", Engine.Show());
        Engine.Run(0.3f);
        string gliding = Engine.Show().First(line => line.StartsWith("label \"Classic survivor 60 s\""));
        Engine.Frame();
        Assert.DoesNotContain(gliding, Engine.Show());
        Engine.Run(0.2f);
        string resting = Engine.Show().First(line => line.StartsWith("label \"Classic survivor 60 s\""));
        Engine.Frame();
        Assert.Contains(resting, Engine.Show());

        Key("Escape");
        Assert.Equal("Menu", Level);
    }
}
