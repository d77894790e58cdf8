/*
 * Runs the game-over screen once when the scene starts. It plays the menu music and the lose
 * sound, and in Zombie mode it switches the background and hides the gold line. It then fills the
 * per-type tallies from the run's GameData.Counter and adds that run to the lifetime totals kept
 * in PlayerPrefs. Achievements are unlocked from those totals and from the final score, and a
 * per-mode high score is saved. All of this work is skipped when Counter is null. Update lets
 * Escape return to the menu.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    private void Start()
    {
        SoundManager.Instance.SetBackgroundClip("Sounds/Music/Menu");
        SoundManager.Instance.PlayFxSound("Sounds/Fx/Lose");
        if (GameData.GameMode == GameMode.Zombie)
        {
            // The Zombie background starts disabled in the scene and is switched on only here. The
            // gold line is hidden, but its text is still filled in below.
            GameObject.Find("BackgroundZombie").guiTexture.enabled = true;
            GameObject.Find("GoldText").guiText.enabled = false;
        }
        // Both calls rescale the scene's GUI in place, so they must run exactly once per scene
        // load; a second call would scale the layout again.
        Global.ScaleGui();
        Tool.ScaleFont();
        // With no Counter, the texts keep their scene defaults, and no totals, achievements or
        // high scores are written.
        if (GameData.Counter != null)
        {
            // Each tally reads "x count = count × value". For example, 12 greens at a value of 5
            // show "x 12 = 60".
            GameObject.Find("GreenText").guiText.text = "x " + GameData.Counter[GameObjectType.SwakGreen] + " = " + (GameData.Counter[GameObjectType.SwakGreen] * Swak.GreenValue);
            GameObject.Find("BlueText").guiText.text = "x " + GameData.Counter[GameObjectType.SwakBlue] + " = " + (GameData.Counter[GameObjectType.SwakBlue] * Swak.BlueValue);
            GameObject.Find("RedText").guiText.text = "x " + GameData.Counter[GameObjectType.SwakRed] + " = " + (GameData.Counter[GameObjectType.SwakRed] * Swak.RedValue);
            GameObject.Find("SpikeText").guiText.text = "x " + GameData.Counter[GameObjectType.SwakSpike] + " = " + (GameData.Counter[GameObjectType.SwakSpike] * Swak.SpikeValue);
            GameObject.Find("SwakoText").guiText.text = "x " + GameData.Counter[GameObjectType.Swako] + " = " + (GameData.Counter[GameObjectType.Swako] * Swak.SwakoValue);
            GameObject.Find("GoldText").guiText.text = "x " + GameData.Counter[GameObjectType.SwakGold] + " = " + (GameData.Counter[GameObjectType.SwakGold] * Swak.GoldValue);
            GameObject.Find("BonusText").guiText.text = GameData.Bonus.ToString();
            // Bonus plus Score is the final total. The same sum drives the score achievements and
            // the high-score checks further down.
            GameObject.Find("TotalText").guiText.text = (GameData.Bonus + GameData.Score).ToString();

            // Every stored total is read before any branching, with 0 as the default for a missing
            // key. The achievement checks below therefore see the Classic/Timer totals and the
            // Zombie totals whatever mode just ended.
            int totalKill = PlayerPrefs.GetInt("TotalKillCount", 0);
            int totalGreen = PlayerPrefs.GetInt("TotalGreenCount", 0);
            int totalBlue = PlayerPrefs.GetInt("TotalBlueCount", 0);
            int totalRed = PlayerPrefs.GetInt("TotalRedCount", 0);
            int totalSpike = PlayerPrefs.GetInt("TotalSpikeCount", 0);
            int totalSwako = PlayerPrefs.GetInt("TotalSwakoCount", 0);
            int totalGold = PlayerPrefs.GetInt("TotalGoldCount", 0);
            int totalFury = PlayerPrefs.GetInt("TotalFuryCount", 0);
            int totalFocus = PlayerPrefs.GetInt("TotalFocusCount", 0);
            int totalHeal = PlayerPrefs.GetInt("TotalHealCount", 0);
            int totalTime = PlayerPrefs.GetInt("TotalTimeCount", 0);
            int totalAmmo = PlayerPrefs.GetInt("TotalAmmoCount", 0);
            // TotalPlayTime and GlobalPlayTime get the same increment below, so they rise
            // together; each has its own achievement thresholds.
            float totalPlayTime = PlayerPrefs.GetFloat("TotalPlayTime", 0.0f);
            float globalPlayTime = PlayerPrefs.GetFloat("GlobalPlayTime", 0.0f);

            int totalZombieKill = PlayerPrefs.GetInt("TotalZombieKillCount", 0);
            int totalGreenZombie = PlayerPrefs.GetInt("TotalGreenZombieCount", 0);
            int totalBlueZombie = PlayerPrefs.GetInt("TotalBlueZombieCount", 0);
            int totalRedZombie = PlayerPrefs.GetInt("TotalRedZombieCount", 0);
            int totalSpikeZombie = PlayerPrefs.GetInt("TotalSpikeZombieCount", 0);
            int totalSwakoZombie = PlayerPrefs.GetInt("TotalSwakoZombieCount", 0);

            // Classic and Timer share one set of kill totals, and Zombie keeps its own, so their
            // kill achievements are counted separately.
            if (GameData.GameMode == GameMode.Classic || GameData.GameMode == GameMode.Timer)
            {
                // The run's kills add all six Swak types, Gold included. For example, 10 green, 5
                // blue, 3 red, 0 spike, 1 Swako and 1 gold add 20 to TotalKillCount.
                totalKill = totalKill + GameData.Counter[GameObjectType.SwakGreen] + GameData.Counter[GameObjectType.SwakBlue] + GameData.Counter[GameObjectType.SwakRed] + GameData.Counter[GameObjectType.SwakSpike] + GameData.Counter[GameObjectType.Swako] + GameData.Counter[GameObjectType.SwakGold];
                totalGreen = totalGreen + GameData.Counter[GameObjectType.SwakGreen];
                totalBlue = totalBlue + GameData.Counter[GameObjectType.SwakBlue];
                totalRed = totalRed + GameData.Counter[GameObjectType.SwakRed];
                totalSpike = totalSpike + GameData.Counter[GameObjectType.SwakSpike];
                totalSwako = totalSwako + GameData.Counter[GameObjectType.Swako];
                totalGold = totalGold + GameData.Counter[GameObjectType.SwakGold];

                // The totals are written back at once. Achievements and high scores below do not
                // depend on a later save.
                PlayerPrefs.SetInt("TotalKillCount", totalKill);
                PlayerPrefs.SetInt("TotalGreenCount", totalGreen);
                PlayerPrefs.SetInt("TotalBlueCount", totalBlue);
                PlayerPrefs.SetInt("TotalRedCount", totalRed);
                PlayerPrefs.SetInt("TotalSpikeCount", totalSpike);
                PlayerPrefs.SetInt("TotalSwakoCount", totalSwako);
                PlayerPrefs.SetInt("TotalGoldCount", totalGold);
            }
            else if (GameData.GameMode == GameMode.Zombie)
            {
                // Gold kills are added to the Zombie kill total here, but no separate Zombie gold
                // total is stored.
                totalZombieKill = totalZombieKill + GameData.Counter[GameObjectType.SwakGreen] + GameData.Counter[GameObjectType.SwakBlue] + GameData.Counter[GameObjectType.SwakRed] + GameData.Counter[GameObjectType.SwakSpike] + GameData.Counter[GameObjectType.Swako] + GameData.Counter[GameObjectType.SwakGold];
                totalGreenZombie = totalGreenZombie + GameData.Counter[GameObjectType.SwakGreen];
                totalBlueZombie = totalBlueZombie + GameData.Counter[GameObjectType.SwakBlue];
                totalRedZombie = totalRedZombie + GameData.Counter[GameObjectType.SwakRed];
                totalSpikeZombie = totalSpikeZombie + GameData.Counter[GameObjectType.SwakSpike];
                totalSwakoZombie = totalSwakoZombie + GameData.Counter[GameObjectType.Swako];

                PlayerPrefs.SetInt("TotalZombieKillCount", totalZombieKill);
                PlayerPrefs.SetInt("TotalGreenZombieCount", totalGreenZombie);
                PlayerPrefs.SetInt("TotalBlueZombieCount", totalBlueZombie);
                PlayerPrefs.SetInt("TotalRedZombieCount", totalRedZombie);
                PlayerPrefs.SetInt("TotalSpikeZombieCount", totalSpikeZombie);
                PlayerPrefs.SetInt("TotalSwakoZombieCount", totalSwakoZombie);
            }

            // Bonus pickups and play time are counted in every mode, unlike kills, which go to the
            // total of the current mode only.
            totalFury = totalFury + GameData.Counter[GameObjectType.BonusFury];
            totalFocus = totalFocus + GameData.Counter[GameObjectType.BonusFocus];
            totalHeal = totalHeal + GameData.Counter[GameObjectType.BonusHeal];
            totalTime = totalTime + GameData.Counter[GameObjectType.BonusTime];
            totalAmmo = totalAmmo + GameData.Counter[GameObjectType.BonusAmmo];
            totalPlayTime = totalPlayTime + GameData.PlayTime;
            globalPlayTime = globalPlayTime + GameData.PlayTime;

            // TotalPlayTime and GlobalPlayTime are saved as floats to keep fractional play time.
            PlayerPrefs.SetInt("TotalFuryCount", totalFury);
            PlayerPrefs.SetInt("TotalFocusCount", totalFocus);
            PlayerPrefs.SetInt("TotalHealCount", totalHeal);
            PlayerPrefs.SetInt("TotalTimeCount", totalTime);
            PlayerPrefs.SetInt("TotalAmmoCount", totalAmmo);
            PlayerPrefs.SetFloat("TotalPlayTime", totalPlayTime);
            PlayerPrefs.SetFloat("GlobalPlayTime", globalPlayTime);

            // Every threshold is tested on its own against the lifetime total, not the single run.
            // A total of 6000 unlocks the ids for 5000, 1000 and 500 in one pass, and thresholds
            // already met are unlocked again on each later game over. The order of these checks
            // has no effect on the result.
            if (totalKill >= 50000)
                AchievementManager.Instance.UnlockAchievement(3);
            if (totalKill >= 10000)
                AchievementManager.Instance.UnlockAchievement(2);
            if (totalKill >= 5000)
                AchievementManager.Instance.UnlockAchievement(1);
            if (totalKill >= 1000)
                AchievementManager.Instance.UnlockAchievement(0);
            if (totalKill >= 500)
                AchievementManager.Instance.UnlockAchievement(25);
            // Each colour has a five-step ladder from 100 to 10000 kills, read from the
            // Classic/Timer totals.
            if (totalGreen >= 10000)
                AchievementManager.Instance.UnlockAchievement(42);
            if (totalGreen >= 5000)
                AchievementManager.Instance.UnlockAchievement(41);
            if (totalGreen >= 1000)
                AchievementManager.Instance.UnlockAchievement(12);
            if (totalGreen >= 500)
                AchievementManager.Instance.UnlockAchievement(40);
            if (totalGreen >= 100)
                AchievementManager.Instance.UnlockAchievement(39);
            if (totalBlue >= 10000)
                AchievementManager.Instance.UnlockAchievement(46);
            if (totalBlue >= 5000)
                AchievementManager.Instance.UnlockAchievement(45);
            if (totalBlue >= 1000)
                AchievementManager.Instance.UnlockAchievement(13);
            if (totalBlue >= 500)
                AchievementManager.Instance.UnlockAchievement(44);
            if (totalBlue >= 100)
                AchievementManager.Instance.UnlockAchievement(43);
            if (totalRed >= 10000)
                AchievementManager.Instance.UnlockAchievement(50);
            if (totalRed >= 5000)
                AchievementManager.Instance.UnlockAchievement(49);
            if (totalRed >= 1000)
                AchievementManager.Instance.UnlockAchievement(14);
            if (totalRed >= 500)
                AchievementManager.Instance.UnlockAchievement(48);
            if (totalRed >= 100)
                AchievementManager.Instance.UnlockAchievement(47);
            // The Zombie ladders read Zombie totals, which change only after a Zombie run but are
            // checked after every mode.
            if (totalZombieKill >= 50000)
                AchievementManager.Instance.UnlockAchievement(84);
            if (totalZombieKill >= 10000)
                AchievementManager.Instance.UnlockAchievement(83);
            if (totalZombieKill >= 5000)
                AchievementManager.Instance.UnlockAchievement(82);
            if (totalZombieKill >= 1000)
                AchievementManager.Instance.UnlockAchievement(81);
            if (totalZombieKill >= 500)
                AchievementManager.Instance.UnlockAchievement(80);
            if (totalGreenZombie >= 10000)
                AchievementManager.Instance.UnlockAchievement(100);
            if (totalGreenZombie >= 5000)
                AchievementManager.Instance.UnlockAchievement(99);
            if (totalGreenZombie >= 1000)
                AchievementManager.Instance.UnlockAchievement(98);
            if (totalGreenZombie >= 500)
                AchievementManager.Instance.UnlockAchievement(97);
            if (totalGreenZombie >= 100)
                AchievementManager.Instance.UnlockAchievement(96);
            if (totalBlueZombie >= 10000)
                AchievementManager.Instance.UnlockAchievement(105);
            if (totalBlueZombie >= 5000)
                AchievementManager.Instance.UnlockAchievement(104);
            if (totalBlueZombie >= 1000)
                AchievementManager.Instance.UnlockAchievement(103);
            if (totalBlueZombie >= 500)
                AchievementManager.Instance.UnlockAchievement(102);
            if (totalBlueZombie >= 100)
                AchievementManager.Instance.UnlockAchievement(101);
            if (totalRedZombie >= 10000)
                AchievementManager.Instance.UnlockAchievement(110);
            if (totalRedZombie >= 5000)
                AchievementManager.Instance.UnlockAchievement(109);
            if (totalRedZombie >= 1000)
                AchievementManager.Instance.UnlockAchievement(108);
            if (totalRedZombie >= 500)
                AchievementManager.Instance.UnlockAchievement(107);
            if (totalRedZombie >= 100)
                AchievementManager.Instance.UnlockAchievement(106);
            // Each bonus type has a ladder from 25 to 500 pickups, counted across all modes.
            if (totalFury >= 500)
                AchievementManager.Instance.UnlockAchievement(30);
            if (totalFury >= 250)
                AchievementManager.Instance.UnlockAchievement(29);
            if (totalFury >= 100)
                AchievementManager.Instance.UnlockAchievement(28);
            if (totalFury >= 50)
                AchievementManager.Instance.UnlockAchievement(8);
            if (totalFury >= 25)
                AchievementManager.Instance.UnlockAchievement(27);
            if (totalFocus >= 500)
                AchievementManager.Instance.UnlockAchievement(34);
            if (totalFocus >= 250)
                AchievementManager.Instance.UnlockAchievement(33);
            if (totalFocus >= 100)
                AchievementManager.Instance.UnlockAchievement(32);
            if (totalFocus >= 50)
                AchievementManager.Instance.UnlockAchievement(9);
            if (totalFocus >= 25)
                AchievementManager.Instance.UnlockAchievement(31);
            if (totalHeal >= 500)
                AchievementManager.Instance.UnlockAchievement(38);
            if (totalHeal >= 250)
                AchievementManager.Instance.UnlockAchievement(37);
            if (totalHeal >= 100)
                AchievementManager.Instance.UnlockAchievement(36);
            if (totalHeal >= 50)
                AchievementManager.Instance.UnlockAchievement(10);
            if (totalHeal >= 25)
                AchievementManager.Instance.UnlockAchievement(35);
            if (totalTime >= 500)
                AchievementManager.Instance.UnlockAchievement(79);
            if (totalTime >= 250)
                AchievementManager.Instance.UnlockAchievement(78);
            if (totalTime >= 100)
                AchievementManager.Instance.UnlockAchievement(77);
            if (totalTime >= 50)
                AchievementManager.Instance.UnlockAchievement(76);
            if (totalTime >= 25)
                AchievementManager.Instance.UnlockAchievement(75);
            if (totalAmmo >= 500)
                AchievementManager.Instance.UnlockAchievement(94);
            if (totalAmmo >= 250)
                AchievementManager.Instance.UnlockAchievement(93);
            if (totalAmmo >= 100)
                AchievementManager.Instance.UnlockAchievement(92);
            if (totalAmmo >= 50)
                AchievementManager.Instance.UnlockAchievement(91);
            if (totalAmmo >= 25)
                AchievementManager.Instance.UnlockAchievement(90);
            // The Swako ladders are written in ascending order, unlike the others. Because the
            // checks are independent, this order does not matter.
            if (totalSwako >= 10)
                AchievementManager.Instance.UnlockAchievement(66);
            if (totalSwako >= 25)
                AchievementManager.Instance.UnlockAchievement(67);
            if (totalSwako >= 50)
                AchievementManager.Instance.UnlockAchievement(64);
            if (totalSwako >= 100)
                AchievementManager.Instance.UnlockAchievement(68);
            if (totalSwako >= 250)
                AchievementManager.Instance.UnlockAchievement(69);
            // The Zombie Swako ladder uses the same 10 to 250 steps against the Zombie-only Swako
            // total.
            if (totalSwakoZombie >= 10)
                AchievementManager.Instance.UnlockAchievement(116);
            if (totalSwakoZombie >= 25)
                AchievementManager.Instance.UnlockAchievement(117);
            if (totalSwakoZombie >= 50)
                AchievementManager.Instance.UnlockAchievement(118);
            if (totalSwakoZombie >= 100)
                AchievementManager.Instance.UnlockAchievement(119);
            if (totalSwakoZombie >= 250)
                AchievementManager.Instance.UnlockAchievement(120);
            // Gold has a single threshold of 5 lifetime kills, taken from the Classic/Timer total.
            if (totalGold >= 5)
                AchievementManager.Instance.UnlockAchievement(65);
            // The play-time thresholds are in the units of GameData.PlayTime. Values 900, 1800 and
            // 3600 apply to TotalPlayTime, and 7200 and 18000 apply to GlobalPlayTime.
            if (totalPlayTime >= 900.0)
                AchievementManager.Instance.UnlockAchievement(61);
            if (totalPlayTime >= 1800.0)
                AchievementManager.Instance.UnlockAchievement(21);
            if (totalPlayTime >= 3600.0)
                AchievementManager.Instance.UnlockAchievement(62);
            if (globalPlayTime >= 7200.0)
                AchievementManager.Instance.UnlockAchievement(63);
            if (globalPlayTime >= 18000.0)
                AchievementManager.Instance.UnlockAchievement(22);

            // The score achievements and high score depend on the mode that just ended, and each
            // mode has its own ladder and high-score key. Classic stores its best under
            // "ArcadeHighScore".
            if (GameData.GameMode == GameMode.Classic)
            {
                if (GameData.Bonus + GameData.Score >= 500)
                    AchievementManager.Instance.UnlockAchievement(59);
                if (GameData.Bonus + GameData.Score >= 1000)
                    AchievementManager.Instance.UnlockAchievement(17);
                if (GameData.Bonus + GameData.Score >= 5000)
                    AchievementManager.Instance.UnlockAchievement(18);
                if (GameData.Bonus + GameData.Score >= 10000)
                    AchievementManager.Instance.UnlockAchievement(19);
                if (GameData.Bonus + GameData.Score >= 25000)
                    AchievementManager.Instance.UnlockAchievement(60);

                // The stored best is replaced only when strictly beaten. A tie keeps the old value
                // and does not show the HighScore badge.
                if (GameData.Bonus + GameData.Score > PlayerPrefs.GetInt("ArcadeHighScore", 0))
                {
                    PlayerPrefs.SetInt("ArcadeHighScore", GameData.Bonus + GameData.Score);
                    GameObject.Find("HighScore").guiTexture.enabled = true;
                }
            }
            else if (GameData.GameMode == GameMode.Timer)
            {
                if (GameData.Bonus + GameData.Score >= 500)
                    AchievementManager.Instance.UnlockAchievement(55);
                if (GameData.Bonus + GameData.Score >= 1000)
                    AchievementManager.Instance.UnlockAchievement(56);
                if (GameData.Bonus + GameData.Score >= 2500)
                    AchievementManager.Instance.UnlockAchievement(57);
                if (GameData.Bonus + GameData.Score >= 3000)
                    AchievementManager.Instance.UnlockAchievement(16);
                if (GameData.Bonus + GameData.Score >= 3500)
                    AchievementManager.Instance.UnlockAchievement(58);
                // Timer mode also rewards low totals, down to -3500. A total of -1200 unlocks ids
                // 70 and 71.
                if (GameData.Bonus + GameData.Score <= -500)
                    AchievementManager.Instance.UnlockAchievement(70);
                if (GameData.Bonus + GameData.Score <= -1000)
                    AchievementManager.Instance.UnlockAchievement(71);
                if (GameData.Bonus + GameData.Score <= -2500)
                    AchievementManager.Instance.UnlockAchievement(72);
                if (GameData.Bonus + GameData.Score <= -3000)
                    AchievementManager.Instance.UnlockAchievement(73);
                if (GameData.Bonus + GameData.Score <= -3500)
                    AchievementManager.Instance.UnlockAchievement(74);

                // Since the stored best defaults to 0, a Timer total of zero or below can never
                // become the first saved high score.
                if (GameData.Bonus + GameData.Score > PlayerPrefs.GetInt("TimeTrialHighScore", 0))
                {
                    PlayerPrefs.SetInt("TimeTrialHighScore", GameData.Bonus + GameData.Score);
                    GameObject.Find("HighScore").guiTexture.enabled = true;
                }
            }
            else if (GameData.GameMode == GameMode.Zombie)
            {
                // The Zombie ladder uses the same 500 to 25000 steps as Classic, with its own ids.
                if (GameData.Bonus + GameData.Score >= 500)
                    AchievementManager.Instance.UnlockAchievement(111);
                if (GameData.Bonus + GameData.Score >= 1000)
                    AchievementManager.Instance.UnlockAchievement(112);
                if (GameData.Bonus + GameData.Score >= 5000)
                    AchievementManager.Instance.UnlockAchievement(113);
                if (GameData.Bonus + GameData.Score >= 10000)
                    AchievementManager.Instance.UnlockAchievement(114);
                if (GameData.Bonus + GameData.Score >= 25000)
                    AchievementManager.Instance.UnlockAchievement(115);

                // The Zombie best is kept under its own key, separate from Classic and Timer.
                if (GameData.Bonus + GameData.Score > PlayerPrefs.GetInt("ZombieHighScore", 0))
                {
                    PlayerPrefs.SetInt("ZombieHighScore", GameData.Bonus + GameData.Score);
                    GameObject.Find("HighScore").guiTexture.enabled = true;
                }
            }
        }
    }

    private void Update()
    {
        // Escape returns to the Menu scene with an asynchronous load.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.LoadLevelAsync("Menu");
    }
}
