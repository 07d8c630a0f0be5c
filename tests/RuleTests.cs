/*
 * Checks single rules by calling GameController, RewardController, EventsContainer, PlayerData and
 * Spawner directly. Some tests first start a round or open the shop through the same scripted
 * driver. Each test sets up only the numbers it needs and reads back one result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, grouped by rule.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void IncomeIsByResultPlusTwentyAKill()
    {
        StartRound();
        var game = GameController.Instance;
        GameController.members[Player.Id].kills = 2;

        // With 2 kills and no result yet, income is 100 plus 2 * 20. A red win makes it -100 + 40,
        // and a blue win makes it 300 + 40.
        Assert.Equal(100 + 40, game.CalculateIncome());
        game.Win(Team.Team_red);
        Assert.Equal(-100 + 40, game.CalculateIncome());
        game.Win(Team.Team_blue);
        Assert.Equal(300 + 40, game.CalculateIncome());
    }

    [Fact]
    public void MoneyEqualToThePriceIsEnoughAndOneCoinLessIsNot()
    {
        PlayerData.SetMoney(300);
        // The first level of the stat costs 300, so exactly 300 buys it and leaves 0, with no
        // rewarded video offered.
        Run("tap OpenShop", "tap btn_buyStat1", "tap btn_confirmYes");
        Assert.Equal(1, PlayerData.AccelerationTime_stat.CurLvl);
        Assert.Equal(0, PlayerData.Money);
        Assert.DoesNotContain("ad: rewarded video", Output);

        // The next level costs 600, so 599 is one coin short.
        PlayerData.SetMoney(599);
        Run("tap btn_buyStat1");

        Assert.Contains("Out of money", UIShop.Instance.txt_confirmQuestion.text);
    }

    /// <summary>
    /// Stores the last show time as the given number of seconds ago and reloads it, so the reward
    /// is computed for that gap.
    /// </summary>
    static int RewardAfter(long seconds)
    {
        PlayerPrefs.SetString("LastShowTime", (RewardController.GetTimeNowInSeconds() - seconds).ToString());
        RewardController.LoadLastShowTime();
        return RewardController.GetReward(false);
    }

    [Fact]
    public void RewardIsTheMostForTheFirstVideoThenGrowsWithTheTimeSinceTheLast()
    {
        // With no show time loaded the reward is 500. A 100 s gap gives 23, and a 600 s gap is
        // back at 500.
        Assert.Equal(500, RewardController.GetReward(false));
        Assert.Equal(10 + 13, RewardAfter(100));
        Assert.Equal(500, RewardAfter(600));
    }

    [Fact]
    public void KillsWithinASecondOfEachOtherMakeAMultiKill()
    {
        StartRound();
        var victim = Bot(Team.Team_red);
        var counts = new List<int>();
        EventsContainer.MultiKill record = (killer, n) => counts.Add(n);
        EventsContainer.OnMultiKill += record;
        try
        {
            // Kills at 0, 0.5 and 0.8 s chain, so the event fires with 2 and then 3. The kill
            // after a 2 s gap fires nothing.
            EventsContainer.CallKillObject(Player, victim);
            Run("wait 0.5");
            EventsContainer.CallKillObject(Player, victim);
            Run("wait 0.3");
            EventsContainer.CallKillObject(Player, victim);
            Run("wait 2");
            EventsContainer.CallKillObject(Player, victim);
        }
        finally
        {
            // The handler is on a static event, so it is removed even when an assert fails,
            // keeping it out of later tests.
            EventsContainer.OnMultiKill -= record;
        }

        Assert.Equal(new[] { 2, 3 }, counts);
    }

    [Fact]
    public void AFlagIsTakenLooseOrFromTheEnemyPointAndDroppedByADestroyedCarrier()
    {
        var player = StartRound();
        Place(player, 0, -30);
        Run("wait 0.1");
        // A robot on its own flag point picks nothing up.
        Assert.Null(player.gettedFlag);

        Place(player, -40, -45);
        Run("wait 5");
        var flag = FlagOf(Team.Team_blue);
        var enemy = Bot(Team.Team_red);
        Place(enemy, 0, -30);
        Run("wait 0.1");
        Assert.Same(flag, enemy.gettedFlag);
        Place(enemy, -40, -41);
        // At 300 hit points the blast kills the carrier, and the flag drops where the carrier
        // stood.
        enemy.hitPointsLeft = 300;
        Run("tap btn_suicide");
        Assert.Null(flag.transform.parent);
        Assert.Equal(new Vector3(-40, 0, -41), flag.transform.position);

        var mate = Bot(Team.Team_blue);
        Place(mate, -40, -41);
        Run("wait 0.1");
        Assert.Same(flag, mate.gettedFlag);
        Place(mate, 0, -30);
        Run("wait 0.1");

        var home = Object.FindObjectsOfType<FlagPoint>().First(p => p.ObjectTeam == Team.Team_blue);
        // A teammate who brings the loose flag to its own point returns it there.
        Assert.Same(flag, home.flag);
        Assert.Null(home.flagEnemy);
        Assert.Null(mate.gettedFlag);
    }

    [Fact]
    public void UpgradesShortenOnlyThePlayersRespawnTimes()
    {
        PlayerData.SetRespawnTimeAfterSuicideStat(4);
        PlayerData.SetRespawnTimeAfterDestroyStat(5);
        var player = StartRound();
        Run("wait 5", "tap btn_suicide");
        // With the suicide upgrade at level 4, the player's respawn after a suicide is 18 s.
        Assert.InRange(Spawner.ObjectsToRespawn[player.Id].TimeLeft, 17.9f, 18f);

        Run("wait 18.1");
        Place(player, -40, -45);
        var enemy = Bot(Team.Team_red);
        Place(enemy, -40, -42);
        player.hitPointsLeft = 1;
        enemy.Suicide();

        // With the destroy upgrade at level 5, the player's respawn is 35 s, while the enemy bot's
        // own suicide keeps 20 s.
        Assert.InRange(Spawner.ObjectsToRespawn[player.Id].TimeLeft, 34.9f, 35f);
        Assert.InRange(Spawner.ObjectsToRespawn[enemy.Id].TimeLeft, 19.9f, 20f);
    }

    [Fact]
    public void PlayerDataKeepsMoneyLevelsRobotsAndAchievementsAcrossARestart()
    {
        PlayerData.SetMoney(1200);
        PlayerData.SetExplodeRadiusStat(3);
        PlayerData.AddNewRobotData(RobotsList.Robots[3]);
        PlayerData.SelectRobot(RobotsList.Robots[3]);
        PlayerData.AddNewAchievement(AchievsManager.Achievs[2]);
        PlayerData.SavePlayerData();

        Restart();

        Assert.Equal(1200, PlayerData.Money);
        Assert.Equal(3, PlayerData.ExplodeRadius_stat.CurLvl);
        // Robot 1 is owned from the start, and robot 3 was added above.
        Assert.Equal(new[] { 1, 3 }, PlayerData.Robots.Keys.OrderBy(k => k));
        Assert.Equal(3, PlayerData.SelectedRobot.prefabID);
        Assert.Equal(new[] { 2 }, PlayerData.Achievements.Keys);
    }
}
