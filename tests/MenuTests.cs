/*
 * Plays the menu scene through the typed commands of Play: taps on named buttons, key presses and
 * timed waits. Each fact then checks the text dump returned by Screen(), the printed lines in
 * Output, or the game's static state. Restart quits and boots again on the same prefs file, so an
 * assertion after it checks what was saved rather than what is held in memory.
 */
using System.Linq;
using GameStart;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 1 to 13 of shared/JOBS.md, the menu scene, each played through the start.
/// </summary>
public class MenuTests : Play
{
    [Fact]
    public void LaunchGivesANewPlayerRobotOneThenLoadsSavedMoney()
    {
        // A new player starts with 0 coins and owns robot 1, which the later buy attempts rely on.
        Assert.Contains("txt_money: 0", Screen());
        Assert.Contains("sound: Menu", Output);
        Assert.Equal(1, PlayerData.SelectedRobot.prefabID);
        Assert.True(Shop.AlreadyPurchased(1));

        // Written straight into PlayerPrefs, so only the reload in Restart can bring it to the
        // screen.
        PlayerPrefs.SetInt("Money", 700);
        Restart();

        Assert.Contains("txt_money: 700", Screen());
    }

    [Fact]
    public void ShopWalksTheRobotsListAndHidesTheArrowsAtItsEnds()
    {
        Run("tap OpenShop");
        var first = Screen();
        Assert.Contains("txt_robotName: Rover", first);
        Assert.DoesNotContain("[btn_prev]", first);
        Assert.Equal(5, Commands.Points(UIShop.Instance.img_hpPoints, UIShop.Instance.sprite_hpPoint));

        Run("tap btn_next", "tap btn_next");
        var last = Screen();
        Assert.Contains("txt_robotName: Boomer", last);
        Assert.Contains("txt_robotPrice: Price: 3000", last);
        Assert.DoesNotContain("[btn_next]", last);

        Run("tap btn_prev");
        Assert.Contains("txt_robotDesc: Fast and light, a small bomb.", Screen());
        Assert.Equal(7, Commands.Points(UIShop.Instance.img_speedPoints, UIShop.Instance.sprite_speedPoint));
    }

    [Fact]
    public void BuyingARobotPaysItsPriceOrOffersAVideo()
    {
        Run("tap OpenShop", "tap btn_next", "tap btn_buy");
        // With 0 coins, buying Dart opens the out-of-money offer instead of a purchase.
        Assert.Contains("Out of money", UIShop.Instance.txt_confirmQuestion.text);

        // key M gives 5000 coins, so the second buy attempt asks to confirm Dart.
        Run("tap btn_confirmNo", "key M", "tap btn_buy");
        Assert.Contains("Dart", UIShop.Instance.txt_confirmQuestion.text);
        Run("tap btn_confirmYes");
        Restart();

        // 5000 - 3500 = 1500 is Dart's price, and the value survives the restart.
        Assert.Equal(3500, PlayerData.Money);
        Assert.True(Shop.AlreadyPurchased(2));
    }

    [Fact]
    public void AUsedRobotIsDrivenInTheNextRound()
    {
        Run("key M", "tap OpenShop", "tap btn_next", "tap btn_buy", "tap btn_confirmYes", "tap btn_use");
        Assert.Contains("[btn_use off]", Screen());

        Run("tap BackToMenu", "tap StartGame", "wait 0.5");

        Assert.Equal("Dart", Player.Name);
    }

    [Fact]
    public void UpgradesCostThreeHundredALevelUpToFiveAndChangeThePlayersRobot()
    {
        Run("key M", "tap OpenShop");
        for (int level = 1; level <= 5; level++)
        {
            Run("tap btn_buyStat2", "tap btn_confirmYes");
        }
        // The five levels cost 300, 600, 900, 1200 and 1500, 4500 in all, leaving 5000 - 4500 =
        // 500.
        Assert.Equal(5000 - 300 * (1 + 2 + 3 + 4 + 5), PlayerData.Money);
        Assert.Equal(5, PlayerData.ExplodeRadius_stat.CurLvl);
        Assert.Contains("[btn_buyStat2 off]", Screen());
        // Counts the occurrences of "ad: interstitial": splitting on it gives one more piece than
        // there are matches.
        Assert.Equal(2, Output.Split("ad: interstitial").Length - 1);

        // From 500 coins, level 1 of stat 1 costs 300 and leaves 200, so the next level at 600
        // fails.
        Run("tap btn_buyStat1", "tap btn_confirmYes", "tap btn_buyStat1");
        Assert.Contains("Out of money", UIShop.Instance.txt_confirmQuestion.text);

        Run("tap btn_confirmNo", "tap BackToMenu", "tap StartGame", "wait 0.5");
        // Five radius levels give 22 + 7.5 = 29.5, and one acceleration level gives 7 in the
        // round.
        Assert.Equal(22 + 5 * 1.5f, Player.DamageRadius);
        Assert.Equal(6 + 1, Player.AccelerationTime);
    }

    [Fact]
    public void RewardedVideosPayTheMostFirstThenByTheTimeSinceTheLastOne()
    {
        Run("tap OpenShop", "tap btn_buyStat1", "tap btn_confirmYes");
        // A new player has 0 coins, so the upgrade offer pays by video, and the first video pays
        // 500.
        Assert.Equal(500, PlayerData.Money);
        Run("tap btn_next", "tap btn_next", "tap btn_buy", "tap btn_confirmYes");
        // Boomer's 3000 price is out of reach, and the video watched right after the first pays
        // only 10.
        Assert.Equal(510, PlayerData.Money);

        Restart();
        Run("tap OpenShop", "tap btn_buyStat1", "tap btn_confirmYes");

        Assert.Equal(10, PlayerData.Money);
    }

    [Fact]
    public void AchievementsPanelListsTheOwnedOnesInPrefabIdOrder()
    {
        PlayerPrefs.SetInt("Achieve_5", 5);
        PlayerPrefs.SetInt("Achieve_2", 2);
        Restart();
        // A second AchievsManager is made and destroyed, and a wait lets a frame pass before the
        // first one's panel is used.
        Object.Destroy(new GameObject("second").AddComponent<AchievsManager>().gameObject);
        Run("wait 0.1");

        Run("tap OpenAchievements");
        var screen = Screen();

        Assert.Contains("txt_name: Maxed out", screen);
        Assert.Contains("txt_name: Flag bearer", screen);
        // The keys were saved as 5 and then 2, so the order on screen comes from the ids, not from
        // the saving order.
        Assert.True(screen.IndexOf("Maxed out") < screen.IndexOf("Flag bearer"));
        Assert.DoesNotContain("First upgrade", screen);
        Assert.DoesNotContain("txt_money", screen);
    }

    [Fact]
    public void UpgradeAchievementsUnlockOnceEachWithAPopup()
    {
        int unlocked = 0;
        EventsContainer.GetAchieve count = () => unlocked++;
        // The event is static, so the counter is removed in finally; otherwise it would stay
        // attached in later tests.
        EventsContainer.OnGetAchieve += count;
        try
        {
            // Four M presses give 20000 coins, enough for all four stats at 4500 each, 18000 in
            // all.
            Run("key M", "key M", "key M", "key M", "tap OpenShop", "tap btn_buyStat1", "tap btn_confirmYes");
            Assert.Equal("First upgrade", UIAchievements.Instance.txt_achieveName.text);
            for (int stat = 1; stat <= 4; stat++)
            {
                while (PlayerData.Stats[stat].CurLvl < 5)
                {
                    Run("tap btn_buyStat" + stat, "tap btn_confirmYes");
                }
            }
            Assert.Equal("Fully upgraded", UIAchievements.Instance.txt_achieveName.text);
            Assert.True(UIAchievements.Instance.achievePanel.activeSelf);
            // The popup stays up for about 3 seconds, then hides itself.
            Run("wait 3.1");
            Assert.False(UIAchievements.Instance.achievePanel.activeSelf);
        }
        finally
        {
            EventsContainer.OnGetAchieve -= count;
        }
        // Three unlocks in all, and the restart shows that ids 1, 2 and 3 were saved.
        Assert.Equal(3, unlocked);
        Restart();
        Assert.Equal(new[] { 1, 2, 3 }, PlayerData.Achievements.Keys.OrderBy(k => k));
    }

    [Fact]
    public void TutorialOpensAndGoesBackToTheMenu()
    {
        Run("tap OpenTutorial");
        var tutorial = Screen();
        Assert.Contains("txt_tutorial: ", tutorial);
        Assert.DoesNotContain("[StartGame]", tutorial);

        Run("tap BackToMenu");
        Assert.Contains("[StartGame]", Screen());
    }

    [Fact]
    public void ResetButtonSavesANewPlayerAndTheRKeyClearsProgress()
    {
        Run("key M", "tap OpenShop", "tap btn_next", "tap btn_buy", "tap btn_confirmYes", "tap btn_use",
            "tap btn_buyStat1", "tap btn_confirmYes", "tap BackToMenu", "tap ResetPlayerData",
            "tap OpenShop", "tap btn_buyStat1");
        // After the reset, the upgrade fails for lack of money, so the reset cleared the coins.
        Assert.Contains("Out of money", UIShop.Instance.txt_confirmQuestion.text);
        Restart();
        Assert.Equal(0, PlayerData.Money);
        Assert.Equal(0, PlayerData.AccelerationTime_stat.CurLvl);
        Run("tap StartGame", "wait 0.5");
        Assert.Equal(1, Player.prefabID);

        Restart();

        // M adds 5000 coins, but R clears them again before the screen is read.
        Run("key M", "key R", "wait 0.1");
        Assert.Contains("txt_money: 0", Screen());
    }

    [Fact]
    public void ExitQuitsWithTheLastRewardedVideoTimeSaved()
    {
        Run("tap OpenShop", "tap btn_buyStat1", "tap btn_confirmYes", "tap BackToMenu", "tap ExitGame");

        Assert.True(Engine.Quitting);
        // Points the engine at the test's prefs file again after the quit, before the saved time
        // is read.
        Engine.PrefsFile = prefs;
        long saved = long.Parse(PlayerPrefs.GetString("LastShowTime"));
        // The saved time may be at most a minute older than now, the span of the test.
        Assert.InRange(RewardController.GetTimeNowInSeconds() - saved, 0, 60);
    }

    [Fact]
    public void MKeyAddsFiveThousandCoins()
    {
        Run("key M", "wait 0.1");

        Assert.Contains("txt_money: 5000", Screen());
    }

    [Fact]
    public void StartGameShowsTheLoadingBarThenTheGameSceneWithItsMusic()
    {
        Object.Destroy(new GameObject("second").AddComponent<ScenesManager>().gameObject);
        // A 0.05 s wait stops the load partway through, so the bar must be visible and partly
        // filled.
        Run("tap StartGame", "wait 0.05");
        Assert.True(ScenesManager.Instance.loadingBar.activeSelf);
        Assert.InRange(ScenesManager.Instance.img_bar.fillAmount, 0.1f, 0.9f);

        Run("wait 0.5");

        Assert.Equal(ScenesManager.gameSceneIndex, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("sound: Game", Output);
    }
}
