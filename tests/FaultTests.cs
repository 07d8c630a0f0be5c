using System;
using UnityEngine;
using Xunit;

public class FaultTests : Play
{
    [Fact]
    public void MoneyEqualToThePriceBuysTheUpgrade()
    {
        PlayerData.SetMoney(300);

        Run("tap OpenShop", "tap btn_buyStat1", "tap btn_confirmYes");

        Assert.Equal(1, PlayerData.AccelerationTime_stat.CurLvl);
        Assert.Equal(0, PlayerData.Money);
        Assert.DoesNotContain("ad: rewarded video", Output);
    }

    [Fact]
    public void AccelerationIsRefusedDuringItsCooldown()
    {
        Run("tap StartGame", "wait 1");
        var player = GameController.playerRobot;
        player.transform.position = new Vector3(-40, 0, -45);

        Run("tap btn_acceleration", "wait 7", "tap btn_acceleration");

        Assert.False(player.acceleration);
        Assert.InRange(player.curAccelerationCD, 32f, 34f);
    }

    [Fact]
    public void ExitGameQuitsWithTheLastRewardedVideoTimeSaved()
    {
        Run("tap OpenShop", "tap btn_buyStat1", "tap btn_confirmYes", "tap BackToMenu", "tap ExitGame");

        Assert.True(Engine.Quitting);
        Engine.PrefsFile = prefs;
        long saved = long.Parse(PlayerPrefs.GetString("LastShowTime"));
        Assert.InRange(RewardController.GetTimeNowInSeconds() - saved, 0, 60);
    }
}
