/*
 * Drives whole rounds through the Game and GameOver scenes and checks their visible results:
 * countdown, spawner waves, tap kills, misses, hazards, bonuses, the boss, the HUD, pausing and
 * the game-over summary. Each test first sets the mode or runs StartRound, then acts through taps,
 * key presses and frame runs. It reads the outcome from the shared GameData values, the drawn
 * lines returned by Engine.Show, the recorded reports, scene objects and achievement unlocks.
 * Queued reads the private spawnQueue so a test can count objects that are waiting to launch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests : World
{
    private static int Queued(string spawner)
    {
        Spawner component = GameObject.Find(spawner).GetComponent<Spawner>();
        // Reflection gets the count of the non-public spawnQueue field, cast to ICollection, so
        // the wave test can see objects that are queued but not yet launched.
        return ((System.Collections.ICollection)typeof(Spawner).GetField("spawnQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(component)).Count;
    }

    [Fact]
    public void RoundStartsWithTheModesHowToPlayThenCountsDownToPlay()
    {
        GameData.GameMode = GameMode.Timer;
        Load("Game");
        Game game = Object.FindObjectOfType<Game>();
        // Timer mode shows the HTPTimeTrial how-to-play texture and the timer text, but not the
        // SuccessBar that Classic uses.
        Assert.Contains(Engine.Show(), line => line.StartsWith("texture HTPTimeTrial"));
        Assert.Contains(reports, line => line.StartsWith("music Ingame"));
        Assert.Contains(Engine.Show(), line => line.StartsWith("text TimerText"));
        Assert.DoesNotContain(Engine.Show(), line => line.StartsWith("gui SuccessBar"));

        // Tapping the screen centre dismisses the how-to-play screen; two frames later the
        // countdown shows "3" and one second after that "2".
        Tap(new Vector3(400, 240));
        Engine.Run(2f / 30f);
        Assert.Contains(Engine.Show(), line => line.StartsWith("label \"3\""));
        Engine.Run(1f);
        Assert.Contains(Engine.Show(), line => line.StartsWith("label \"2\""));
        Assert.False(game.IsPlaying);
        // Three seconds after the tap the countdown is over and IsPlaying turns true.
        Engine.Run(2f);
        Assert.True(game.IsPlaying);
    }

    [Fact]
    public void AnEmptiedWaveIsFollowedTwoSecondsLaterByOneTwoLarger()
    {
        GameData.GameMode = GameMode.Timer;
        Load("Game");
        Key("Space");
        // Launched and queued objects add up to all that the waves filled.
        int filled = 0;
        List<float> times = new List<float>();
        List<int> sizes = new List<int>();
        // The loop stops after three waves have been seen, or after 12 * 30 frames if fewer
        // appear.
        for (int frame = 0; frame < 12 * 30 && sizes.Count < 3; frame++)
        {
            Engine.Frame();
            // A launched object plays one Pop and a waiting one sits in a spawner queue, so the
            // sum only grows when a wave is filled; the growth is that wave's size.
            int now = Count("sound Pop") + Queued("SpawnerLeft") + Queued("SpawnerRight") + Queued("SpawnerBottom");
            if (now > filled)
            {
                times.Add(Time.time);
                sizes.Add(now - filled);
                filled = now;
            }
        }

        // Wave sizes 1, 3, 5 grow by two each time. The first gap falls between 2 and 2.2 seconds;
        // the second only has to be at least 2 seconds.
        Assert.Equal(new[] { 1, 3, 5 }, sizes);
        Assert.InRange(times[1] - times[0], 2f, 2.2f);
        Assert.True(times[2] - times[1] >= 2f);
        // None of the Swaks still alive in these early waves is a gold one or the Swako boss.
        Assert.All(Object.FindObjectsOfType(typeof(Swak)).Cast<Swak>().Where(s => s.IsAlive), s => Assert.True(s.Type != GameObjectType.SwakGold && s.Type != GameObjectType.Swako));
    }

    [Fact]
    public void ATapKillsEverySwakOnItsRayAndScoresTheCombo()
    {
        StartRound(GameMode.Classic);
        // Three Swaks at the same point all lie on one tap ray, so a single tap hits all of them.
        Swak[] swaks = { Launch(GameObjectType.SwakGreen, 1, 1), Launch(GameObjectType.SwakGreen, 1, 1), Launch(GameObjectType.SwakBlue, 1, 1) };
        Tap(Pixel(new Vector3(1, 1)));

        Assert.All(swaks, s => Assert.False(s.IsAlive));
        // Score is 10 + 10 + 30 = 50, bonus is 25, and the Score label shows their sum, 75. Life
        // rises from its starting 25 to 28, and only the two greens add to the green counter.
        Assert.Equal(10 + 10 + 30, GameData.Score);
        Assert.Equal(25, GameData.Bonus);
        Assert.Equal(25 + 3, GameData.Life);
        Assert.Equal(2, GameData.Counter[GameObjectType.SwakGreen]);
        Assert.Equal("75", Text("Score"));

        // With life at 50, each spike tap costs 15. After three taps life is 50 - 45 = 5, and
        // achievement 20 unlocks only after the third.
        GameData.Life = 50;
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Unlocked(20));
            Launch(GameObjectType.SwakSpike, -3, 0);
            Tap(Pixel(new Vector3(-3, 0)));
        }
        Assert.True(Unlocked(20));
        Assert.Equal(5, GameData.Life);
    }

    [Fact]
    public void ZombieTapsSpendAmmoAndHitNearTheTapWhileAmmoRefills()
    {
        StartRound(GameMode.Zombie);
        int ammo = GameData.Ammo;
        Swak near = Launch(GameObjectType.SwakGreen, 2, 0);
        // In Zombie mode a tap at x 2.7 still kills a Swak at x 2, so hits land near the tap point
        // and not only on its ray. Each tap spends one ammo.
        Tap(Pixel(new Vector3(2.7f, 0)));
        Assert.False(near.IsAlive);
        Assert.Equal(ammo - 1, GameData.Ammo);

        // With no ammo the tap kills nothing. After one second ammo has refilled to 1 and the ammo
        // bar is 11 pixels wide.
        GameData.Ammo = 0;
        Swak spared = Launch(GameObjectType.SwakRed, 0, 0);
        Tap(Pixel(Vector3.zero));
        Assert.True(spared.IsAlive);
        Engine.Run(1f);
        Assert.Equal(1, GameData.Ammo);
        Assert.Equal(11f, GameObject.Find("AmmoBar").transform.Find("Bar").guiTexture.pixelInset.width, 3);
    }

    [Fact]
    public void AMissFallsIntoTheKillBoxCostsLifeAndGoesBackToItsPool()
    {
        StartRound(GameMode.Classic);
        // A Swak launched at y -7.6 falls into the kill box within one frame.
        Swak missed = Launch(GameObjectType.SwakRed, 0, -7.6f);
        Engine.Frame();

        // The miss takes 3 life (25 to 22) and adds 1 zombie health. The Swak is parked at (20,
        // -20, 0) and is the next object the pool hands out for SwakRed.
        Assert.Equal(25 - 3, GameData.Life);
        Assert.Equal(1, GameData.ZombieHealth);
        Assert.False(missed.IsAlive);
        Assert.Equal(new Vector3(20, -20, 0), missed.transform.position);
        Assert.Same(missed.gameObject, GameObjectManager.Instance.GetGameObject(GameObjectType.SwakRed));
    }

    [Fact]
    public void HazardsAndBonusesChangeTheRound()
    {
        Game game = StartRound(GameMode.Classic);
        Launch(GameObjectType.SwakSpike, 0, 0).Hit(Vector3.zero);
        // A spike costs 15 life (25 to 10), Heal adds 10, Focus sets the time scale to 0.75, and
        // Fury shows its overlay and unlocks achievement 11.
        Assert.Equal(25 - 15, GameData.Life);
        Launch(GameObjectType.BonusHeal, 0, 0).Hit(Vector3.zero);
        Assert.Equal(20, GameData.Life);
        Launch(GameObjectType.BonusFocus, 0, 0).Hit(Vector3.zero);
        Assert.Equal(0.75f, Time.timeScale);
        Launch(GameObjectType.BonusFury, 0, 0).Hit(Vector3.zero);
        Assert.True(GameObject.Find("Fury").guiTexture.enabled);
        Assert.True(Unlocked(11));

        // During Fury a spike scores its 50 as score and again as bonus.
        Launch(GameObjectType.SwakSpike, 0, 0).Hit(Vector3.zero);
        Assert.Equal(100, GameData.TotalScore);
        // Running 5 / 0.75 seconds covers five seconds at the 0.75 time scale. After it, Fury is
        // over and the time scale is back to 1.
        Engine.Run(5f / 0.75f);
        Assert.False(GameData.IsFury);
        Assert.Equal(1f, Time.timeScale);

        // In Classic mode a bomb hit ends the round and triggers a vibrate report.
        Launch(GameObjectType.SwakBomb, 0, 0).Hit(Vector3.zero);
        Assert.False(game.IsPlaying);
        Assert.Contains("vibrate", reports);
    }

    [Fact]
    public void TheBossNeedsBothGunsDownThenFiveBodyHitsAndScores()
    {
        Game game = StartRound(GameMode.Classic);
        Swako boss = (Swako)Launch(GameObjectType.Swako, 0, 0);
        Engine.Frame();
        Assert.True(GameData.IsBossFight);
        // A body tap made while both guns are still up leaves the boss alive.
        Tap(Pixel(boss.transform.position));
        // Each gun takes five taps. Only after both are down do five body taps kill the boss,
        // which gives 500 score, ends the boss fight and unlocks achievement 23.
        foreach (string gun in new[] { "guns/gunLeft", "guns/gunRight" })
            for (int i = 0; i < 5; i++)
                Tap(Pixel(boss.transform.Find(gun).position));
        Assert.True(boss.IsAlive);
        for (int i = 0; i < 5; i++)
            Tap(Pixel(boss.transform.position));

        Assert.False(boss.IsAlive);
        Assert.Equal(500, GameData.Score);
        Assert.False(GameData.IsBossFight);
        Assert.True(Unlocked(23));
    }

    [Fact]
    public void TheHudFollowsLifePerfectAndScore()
    {
        StartRound(GameMode.Classic);
        GameObject bar = GameObject.Find("SuccessBar");
        GameData.Life = 50;
        // At full life 50 the icon is life3, the bar is 260 pixels wide and PerfectText is shown.
        Assert.Equal("life3", bar.transform.Find("Life").guiTexture.texture.name);
        Assert.Equal(260f, bar.transform.Find("Bar").guiTexture.pixelInset.width);
        Assert.True(bar.transform.Find("PerfectText").guiText.enabled);

        // After 5.1 seconds at full life the bonus has reached 250, and the Score label shows it.
        // Dropping to 49 hides PerfectText; achievement 51 is unlocked but 52 is not.
        Engine.Run(5.1f);
        Assert.Equal(250, GameData.Bonus);
        Assert.Equal("250", Text("Score"));
        GameData.Life = 49;
        Assert.False(bar.transform.Find("PerfectText").guiText.enabled);
        Assert.True(Unlocked(51));
        Assert.False(Unlocked(52));
    }

    [Fact]
    public void EscapePausesAndThePauseMenuResumesRestartsOrGoesHome()
    {
        Game game = StartRound(GameMode.Classic);
        // The first Escape pauses (time scale 0, not playing) and the second one resumes.
        Key("Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(game.IsPlaying);
        Key("Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.IsPlaying);

        Key("Escape");
        // Pause menu buttons: (310, 330) resumes, (490, 330) reloads Game with a new Game object
        // at time scale 1, and (400, 210) goes to Menu.
        Tap(new Vector3(310, 330));
        Assert.True(game.IsPlaying);
        Key("Escape");
        Tap(new Vector3(490, 330));
        Assert.Equal("Game", Level);
        Assert.NotSame(game, Object.FindObjectOfType<Game>());
        Assert.Equal(1f, Time.timeScale);

        StartRound(GameMode.Classic);
        Key("Escape");
        Tap(new Vector3(400, 210));
        Assert.Equal("Menu", Level);
    }

    [Fact]
    public void AClassicRoundEndsAtLifeZeroShakesAndLoadsGameOver()
    {
        Game game = StartRound(GameMode.Classic);
        // After 27 seconds of play, life 0 ends the round, vibrates and unlocks achievement 26 but
        // not 4.
        Engine.Run(27f);
        GameData.Life = 0;
        Engine.Frame();
        Assert.Contains("vibrate", reports);
        Assert.True(Unlocked(26));
        Assert.False(Unlocked(4));
        Engine.Frame();
        // A frame later the camera has moved off x 0 to shake. The level is still Game after 1.9
        // seconds and has become GameOver by 2.1.
        Assert.NotEqual(0f, Camera.main.transform.position.x);
        Engine.Run(1.9f);
        Assert.Equal("Game", Level);
        Engine.Run(0.2f);
        Assert.Equal("GameOver", Level);
    }

    [Fact]
    public void GameOverShowsTheBreakdownSavesTotalsAndTheHighScore()
    {
        GameData.Initialize();
        GameData.GameMode = GameMode.Classic;
        // The breakdown shows 4 greens as 40 and 2 blues as 60, with total 100 + 25 = 125.
        GameData.Counter[GameObjectType.SwakGreen] = 4;
        GameData.Counter[GameObjectType.SwakBlue] = 2;
        GameData.Counter[GameObjectType.BonusFury] = 1;
        GameData.IncreaseScore(100);
        GameData.IncreaseBonus(25);
        PlayerPrefs.SetInt("TotalKillCount", 495);
        Load("GameOver");

        Assert.Equal("x 4 = 40", Text("GreenText"));
        Assert.Equal("x 2 = 60", Text("BlueText"));
        Assert.Equal("25", Text("BonusText"));
        Assert.Equal("125", Text("TotalText"));
        // TotalKillCount goes from 495 to 501 with the 6 Swak kills; the Fury pickup goes to
        // TotalFuryCount. A Classic total of 125 is saved as ArcadeHighScore and turns on the
        // HighScore badge.
        Assert.Equal(501, PlayerPrefs.GetInt("TotalKillCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalFuryCount"));
        Assert.True(Unlocked(25));
        Assert.Equal(125, PlayerPrefs.GetInt("ArcadeHighScore"));
        Assert.True(GameObject.Find("HighScore").guiTexture.enabled);

        Key("Escape");
        Assert.Equal("Menu", Level);
    }
}
