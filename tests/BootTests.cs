using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void LogoFadesToSplashWhichLoadsAchievementsAndMovesOnToTheMenu()
    {
        // A nonzero total play time makes it visible that reaching the splash resets it to 0.
        PlayerPrefs.SetFloat("TotalPlayTime", 500f);
        Engine.Start("Logo");

        // The logo holds for more than 1.4 s and hands over to the splash before 1.6 s.
        Engine.Run(1.4f);
        Assert.Equal("Logo", Level);
        Engine.Run(0.2f);
        Assert.Equal("Splash", Level);
        Assert.Equal(0f, PlayerPrefs.GetFloat("TotalPlayTime", -1f));
        Assert.Equal(122, AchievementManager.Instance.Count);

        // The splash lasts between 1.9 and 2.1 s before the menu loads.
        Engine.Run(1.9f);
        Assert.Equal("Splash", Level);
        Engine.Run(0.2f);
        Assert.Equal("Menu", Level);
    }

    [Fact]
    public void AchievementsLoadLockedAndSortedAndAnUnlockStaysForTheNextStart()
    {
        AchievementManager manager = AchievementManager.Instance;
        Assert.Equal(Enumerable.Range(0, 122), manager.AchievementsOrdered.Select(a => a.Id).OrderBy(id => id));
        Assert.All(manager.AchievementsOrdered, a => Assert.True(a.IsLocked));
        Assert.Equal(manager.AchievementsOrdered.Select(a => a.Order).OrderBy(o => o), manager.AchievementsOrdered.Select(a => a.Order));

        Load("Menu");
        manager.UnlockAchievement(24);
        // A repeated id and an unknown id add no unlock and no second sound, so the count stays at
        // 1.
        manager.UnlockAchievement(24);
        manager.UnlockAchievement(500);
        Engine.Frame();

        Assert.Equal(1, manager.UnlockedCount);
        Assert.Equal(1, Count("sound Achievement"));
        Assert.Contains(Engine.Show(), line => line.StartsWith("label \"Gold digger\""));
        // The banner is still up at 6.5 s and is gone by 12.1 s.
        Engine.Run(6.5f);
        Assert.Contains(Engine.Show(), line => line.StartsWith("label \"Gold digger\""));
        Engine.Run(5.6f);
        Assert.DoesNotContain(Engine.Show(), line => line.StartsWith("label \"Gold digger\""));
        RestartAchievements();
        Assert.True(Unlocked(24));
        Assert.Equal(1, AchievementManager.Instance.UnlockedCount);

        // Comments in the list are left out.
        string file = Path.Combine(System.AppContext.BaseDirectory, "Resources/Text/Achievements.xml");
        string list = File.ReadAllText(file);
        File.WriteAllText(file, list.Replace("<Achievements>", "<Achievements><!-- one --><!-- two -->"));
        try
        {
            RestartAchievements();
            Assert.Equal(122, AchievementManager.Instance.Count);
        }
        finally
        {
            // The list is restored in finally so later tests read the unchanged file.
            File.WriteAllText(file, list);
        }
    }
}
