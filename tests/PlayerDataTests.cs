using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerDataTests
{
    [Fact]
    public void MoneyAndUpgradeLevelsSurviveARestart()
    {
        Engine.PrefsFile = Path.GetTempFileName();
        PlayerData.LoadPlayerData();
        PlayerData.AddMoney(1200);
        PlayerData.SetExplodeRadiusStat(3);
        PlayerData.SavePlayerData();

        // A restart: the prefs are read again from the file.
        Engine.PrefsFile = Engine.PrefsFile;
        PlayerData.ClearData();
        PlayerData.LoadPlayerData();

        Assert.Equal(1200, PlayerData.Money);
        Assert.Equal(3, PlayerData.ExplodeRadius_stat.CurLvl);
        Assert.Equal(0, PlayerData.AccelerationTime_stat.CurLvl);
        File.Delete(Engine.PrefsFile);
    }
}
