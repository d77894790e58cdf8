/*
 * Tests the rules beneath the scenes: GameData clamping and events, PlayerPrefsX booleans, the
 * spawn patterns, which misses cost life, the boss's guns, mode-specific hazards and bonuses,
 * round end conditions, when pause is allowed, HUD icon steps and game-over unlocks and high
 * scores. The spawner tests share TopSpawner, which sets up a fixed spawner and clears reports so
 * that Pop counts only what it launches.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : World
{
    [Fact]
    public void GameDataClampsEveryWriteAndRaisesItsEventsAndFuryCountsPointsTwice()
    {
        GameData.Initialize();
        int lifeEvents = 0, scoreEvents = 0;
        // The handlers are removed in finally so they don't keep counting in later tests that
        // share the static events.
        EventHandler onLife = (s, e) => lifeEvents++, onScore = (s, e) => scoreEvents++;
        GameData.LifeChanged += onLife;
        GameData.ScoreChanged += onScore;
        try
        {
            // Two writes of 80 give two life events, even though both clamp life to its maximum of
            // 50. Ammo -3 clamps to 0 and zombie health 99 clamps to 20.
            GameData.Life = 80;
            GameData.Life = 80;
            GameData.Ammo = -3;
            GameData.ZombieHealth = 99;
            // During Fury, IncreaseScore(30) adds 30 to both score and bonus, so the total is 60,
            // and it raises two score events.
            GameData.IsFury = true;
            GameData.IncreaseScore(30);
        }
        finally
        {
            GameData.LifeChanged -= onLife;
            GameData.ScoreChanged -= onScore;
        }
        Assert.Equal(new[] { 50, 0, 20 }, new[] { GameData.Life, GameData.Ammo, GameData.ZombieHealth });
        Assert.Equal(2, lifeEvents);
        Assert.Equal(new[] { 30, 30, 60 }, new[] { GameData.Score, GameData.Bonus, GameData.TotalScore });
        Assert.Equal(2, scoreEvents);
    }

    [Fact]
    public void PlayerPrefsXReadsOnlyAStoredOneAsTrueAndFallsBackWithoutAKey()
    {
        // A missing key gives the default, false unless one is passed. A stored 2 reads as false
        // even with default true, so only a stored 1 counts as true.
        Assert.False(PlayerPrefsX.GetBool("Flag"));
        Assert.True(PlayerPrefsX.GetBool("Flag", true));
        PlayerPrefs.SetInt("Flag", 2);
        Assert.False(PlayerPrefsX.GetBool("Flag", true));
        PlayerPrefsX.SetBool("Flag", true);
        Assert.True(PlayerPrefsX.GetBool("Flag", false));
    }

    /// <summary>
    /// Pins SpawnerTop to the given mode with a 45 to 135 degree aim and power 10. It queues count
    /// green Swaks, enables the spawner and clears reports.
    /// </summary>
    private Spawner TopSpawner(SpawnMode mode, int count)
    {
        StartRound(GameMode.Timer);
        Spawner spawner = GameObject.Find("SpawnerTop").GetComponent<Spawner>();
        spawner.spawnMode = mode;
        spawner.MinAngle = 45;
        spawner.MaxAngle = 135;
        spawner.MinPower = spawner.MaxPower = 10;
        for (int i = 0; i < count; i++)
            spawner.Fill(GameObjectType.SwakGreen);
        spawner.enabled = true;
        reports.Clear();
        return spawner;
    }

    [Fact]
    public void BurstLaunchesFiveAQuarterSecondApartWithOneAimThenWaitsTwoSeconds()
    {
        // Pops happen at 0, 0.25, 0.5, 0.75 and 1.0 seconds. After the fifth the spawner waits two
        // seconds, so the sixth comes between 2.9 and 3.1 seconds.
        TopSpawner(SpawnMode.Burst, 6);
        Engine.Frame();
        Assert.Equal(1, Count("sound Pop"));
        Engine.Run(0.9f);
        Assert.Equal(4, Count("sound Pop"));
        Engine.Run(0.2f);
        Assert.Equal(5, Count("sound Pop"));
        Engine.Run(1.8f);
        Assert.Equal(5, Count("sound Pop"));
        Engine.Run(0.2f);
        Assert.Equal(6, Count("sound Pop"));
    }

    [Fact]
    public void BlastLaunchesUpToFiveAtOnceFannedToTheWiderEndOfTheRange()
    {
        // Seven queued Swaks give five launches in one frame. Their velocity angles are evenly
        // spaced.
        TopSpawner(SpawnMode.Blast, 7);
        Engine.Frame();
        Assert.Equal(5, Count("sound Pop"));
        double[] angles = UnityEngine.Object.FindObjectsOfType(typeof(Swak)).Cast<Swak>().Where(s => s.IsAlive)
            .Select(s => Math.Atan2(s.rigidbody.velocity.y, s.rigidbody.velocity.x) * 180 / Math.PI).ToArray();
        Assert.Equal(5, angles.Length);
        double step = angles[1] - angles[0];
        for (int i = 1; i < 5; i++)
            Assert.Equal(step, angles[i] - angles[i - 1], 2);
        // The fan runs toward whichever end of 45 to 135 is farther from the first angle, and the
        // fifth angle lands on that end.
        double first = angles[0], wider = 135 - first >= first - 45 ? 135 : 45;
        Assert.Equal(wider, angles[4], 2);
    }

    [Fact]
    public void AMissCostsLifeOnlyForScoringTypesAndForSpikesOnlyInFury()
    {
        StartRound(GameMode.Classic);
        // Removing a bomb, a spike or a heal costs no life. A gold Swak costs 3 (25 to 22), and
        // during Fury a spike also costs 3 (22 to 19).
        foreach (GameObjectType type in new[] { GameObjectType.SwakBomb, GameObjectType.SwakSpike, GameObjectType.BonusHeal })
            Launch(type, 0, 0).SendMessage("Remove", SendMessageOptions.DontRequireReceiver);
        Assert.Equal(25, GameData.Life);
        Launch(GameObjectType.SwakGold, 0, 0).SendMessage("Remove", SendMessageOptions.DontRequireReceiver);
        Assert.Equal(22, GameData.Life);
        GameData.IsFury = true;
        Launch(GameObjectType.SwakSpike, 0, 0).SendMessage("Remove", SendMessageOptions.DontRequireReceiver);
        Assert.Equal(19, GameData.Life);
        // Only the two misses that cost life add zombie health, one each.
        Assert.Equal(2, GameData.ZombieHealth);
    }

    [Fact]
    public void EachLiveGunOfTheBossFiresEveryEightSecondsAndTheZombieBossReArmsBoth()
    {
        StartRound(GameMode.Zombie);
        Swako boss = (Swako)Launch(GameObjectType.Swako, 0, 0);
        // Each live gun adds 2 zombie health every eight seconds, so both together raise it from 0
        // to 4 at the 8 second mark.
        Engine.Run(7.9f);
        Assert.Equal(0, GameData.ZombieHealth);
        Engine.Run(0.2f);
        Assert.Equal(4, GameData.ZombieHealth);
        // In Zombie mode a gun falls after two taps. A body tap while the other gun is still up
        // scores nothing, and the next volley adds only 2 (4 to 6).
        for (int i = 0; i < 2; i++)
            Tap(Pixel(boss.transform.Find("guns/gunLeft").position));
        Tap(Pixel(boss.transform.position));
        Assert.Equal(0, GameData.Score);
        Engine.Run(8f);
        Assert.Equal(6, GameData.ZombieHealth);

        // With both guns down the "Swako" clip plays, and its events give each gun 2 lives again.
        for (int i = 0; i < 2; i++)
            Tap(Pixel(boss.transform.Find("guns/gunRight").position));
        Assert.False(boss.transform.Find("guns/gunLeft").renderer.enabled);
        Engine.Run(1.1f);
        Assert.True(boss.transform.Find("guns/gunLeft").renderer.enabled);
        Engine.Run(8f);
        Assert.Equal(10, GameData.ZombieHealth);
        // The re-armed guns again take two taps each, and three body taps then kill the boss for
        // 500.
        foreach (string gun in new[] { "guns/gunLeft", "guns/gunRight" })
            for (int i = 0; i < 2; i++)
                Tap(Pixel(boss.transform.Find(gun).position));
        for (int i = 0; i < 3; i++)
            Tap(Pixel(boss.transform.position));
        Assert.Equal(500, GameData.Score);
    }

    [Fact]
    public void HazardsAndBonusesFollowTheMode()
    {
        StartRound(GameMode.Timer);
        // In Timer mode a spike takes 100 bonus, and a Time pickup raises the 60 second timer to
        // 65.
        Launch(GameObjectType.SwakSpike, 0, 0).Hit(Vector3.zero);
        Assert.Equal(-100, GameData.Bonus);
        Launch(GameObjectType.BonusTime, 0, 0).Hit(Vector3.zero);
        Engine.Frame();
        Assert.Equal("65", Text("TimerText"));

        Game game = StartRound(GameMode.Zombie);
        // In Zombie mode a spike poisons. After five seconds zombie health has risen to 5 and
        // poison is over.
        Launch(GameObjectType.SwakSpike, 0, 0).Hit(Vector3.zero);
        Engine.Run(5f);
        Assert.Equal(5, GameData.ZombieHealth);
        Assert.False(GameData.IsPoison);
        // Heal resets zombie health to 0 and Ammo adds 5 (2 to 7).
        Launch(GameObjectType.BonusHeal, 0, 0).Hit(Vector3.zero);
        Assert.Equal(0, GameData.ZombieHealth);
        GameData.Ammo = 2;
        Launch(GameObjectType.BonusAmmo, 0, 0).Hit(Vector3.zero);
        Assert.Equal(7, GameData.Ammo);
        Launch(GameObjectType.BonusFury, 0, 0).Hit(Vector3.zero);
        Assert.True(Unlocked(95));
        // A bomb does not end a Zombie round. It sets IsPumpkin and unlocks achievement 121.
        Launch(GameObjectType.SwakBomb, 0, 0).Hit(Vector3.zero);
        Assert.True(game.IsPlaying);
        Assert.True(GameData.IsPumpkin);
        Assert.True(Unlocked(121));
    }

    [Fact]
    public void TimerRoundsEndAtZeroSecondsAndZombieRoundsAtFullZombieHealth()
    {
        Game game = StartRound(GameMode.Timer);
        // Timer rounds are still playing at 59.8 seconds and over by 60.
        Engine.Run(59.8f);
        Assert.True(game.IsPlaying);
        Engine.Run(0.2f);
        Assert.False(game.IsPlaying);

        game = StartRound(GameMode.Zombie);
        // Zombie rounds end only when zombie health reaches its maximum of 20, with a vibrate
        // report.
        GameData.ZombieHealth = 19;
        Engine.Frame();
        Assert.True(game.IsPlaying);
        GameData.ZombieHealth = 20;
        Engine.Frame();
        Assert.False(game.IsPlaying);
        Assert.Contains("vibrate", reports);
    }

    [Fact]
    public void PauseActsOnlyDuringTheCountdownAndPlay()
    {
        GameData.GameMode = GameMode.Classic;
        Load("Game");
        // On the how-to-play screen Escape does nothing. After Space starts the countdown, Escape
        // pauses.
        Key("Escape");
        Assert.Equal(1f, Time.timeScale);
        Key("Space");
        Engine.Frame();
        Key("Escape");
        Assert.Equal(0f, Time.timeScale);
        Key("Escape");

        Game game = StartRound(GameMode.Classic);
        // After GameOver, Escape no longer changes the time scale.
        game.GameOver();
        Key("Escape");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LifeAndZombieIconsChangeAtTheirQuarters()
    {
        StartRound(GameMode.Classic);
        GUITexture life = GameObject.Find("SuccessBar").transform.Find("Life").guiTexture;
        // The life icon index changes at each quarter of 50: above 12.5 it is 1, from 25 it is 2,
        // and above 37.5 it is 3.
        foreach (int[] step in new[] { new[] { 12, 0 }, new[] { 13, 1 }, new[] { 24, 1 }, new[] { 25, 2 }, new[] { 37, 2 }, new[] { 38, 3 } })
        {
            GameData.Life = step[0];
            Assert.Equal("life" + step[1], life.texture.name);
        }

        StartRound(GameMode.Zombie);
        GUITexture zombie = GameObject.Find("ZombieBar").transform.Find("Life").guiTexture;
        // The zombie icon index changes at quarters of 20: 5, 10 and 15.
        foreach (int[] step in new[] { new[] { 4, 0 }, new[] { 5, 1 }, new[] { 9, 1 }, new[] { 10, 2 }, new[] { 15, 3 } })
        {
            GameData.ZombieHealth = step[0];
            Assert.Equal("zombie" + step[1], zombie.texture.name);
        }
        // At zombie health 15 the bar is 15 / 20 of 260 = 195 pixels.
        Assert.Equal(195f, GameObject.Find("ZombieBar").transform.Find("Bar").guiTexture.pixelInset.width);
        Assert.Equal(0.375f, GameObject.Find("Zombify").guiTexture.color.a, 3);
    }

    [Fact]
    public void GameOverUnlocksEachModesTiersAndKeepsOnlyAStrictlyHigherScore()
    {
        GameData.Initialize();
        GameData.GameMode = GameMode.Timer;
        // A Timer total of -1200 still unlocks achievements 70 and 71, but not 72 or 55. No
        // TimeTrialHighScore is saved and the badge stays off.
        GameData.IncreaseBonus(-1200);
        Load("GameOver");
        Assert.True(Unlocked(70) && Unlocked(71));
        Assert.False(Unlocked(72) || Unlocked(55));
        Assert.False(PlayerPrefs.HasKey("TimeTrialHighScore"));
        Assert.False(GameObject.Find("HighScore").guiTexture.enabled);

        GameData.Initialize();
        GameData.GameMode = GameMode.Zombie;
        // A Zombie score of 1000 equal to the stored 1000 is not a new high score. In Zombie mode
        // the red kills go to TotalZombieKillCount, not TotalKillCount, and GoldText is hidden.
        GameData.IncreaseScore(1000);
        GameData.Counter[GameObjectType.SwakRed] = 3;
        PlayerPrefs.SetInt("ZombieHighScore", 1000);
        Load("GameOver");
        Assert.True(Unlocked(111) && Unlocked(112));
        Assert.False(Unlocked(113) || Unlocked(17));
        Assert.False(GameObject.Find("HighScore").guiTexture.enabled);
        Assert.False(GameObject.Find("GoldText").guiText.enabled);
        Assert.Equal(3, PlayerPrefs.GetInt("TotalZombieKillCount"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalKillCount"));
    }
}
