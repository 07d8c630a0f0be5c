/*
 * Holds the player's progress in static state: money, counters, owned robots and achievements
 * keyed by prefab id, the selected robot, and four upgrade stats. LoadPlayerData first resets
 * everything through ClearData, then overlays whatever PlayerPrefs keys exist, looking robots and
 * achievements up in RobotsList and AchievsManager by id. SavePlayerData wipes all PlayerPrefs and
 * writes the current state back. Changes to Money refresh the shop when one exists.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlayerData {
	 /// <summary>
	 /// startMoney is a const declared further down; consts are compile-time values, so this starts
	 /// at 0.
	 /// </summary>
	 static int _money = startMoney;
	 public static int imporvementsCount = 0;

	public static Robot SelectedRobot { get; private set; }

	static Dictionary<int, Robot> _robots = new Dictionary<int, Robot>();

	public static Dictionary<int, Robot> Robots
	{
		get
		{
			return _robots;
		}
	}

	static Dictionary<int, Achievement> _achievements = new Dictionary<int, Achievement>();

	public static Dictionary<int, Achievement> Achievements
	{
		get
		{
			return _achievements;
		}
	}

	public static int Money
	{
		get
		{
			return _money;
		}
		// Any assignment to Money, but not to _money, pushes the new amount to an existing Shop.
		private set
		{
			_money = value;
			if (Shop.Instance != null)
			{
				Shop.Instance.UpdatePlayerParameters();
				Shop.Instance.UpdateSelectedObject();
			}
		}
	}
	public static int Rounds { get; private set; }
	public static int Kills { get; private set; }
	public static int Wins { get; private set; }
	public static int FlagsCaptured { get; private set; }

    public static void AddKills(int val)
    {
        Kills += val;
    }

    public static void AddWins(int val)
    {
        Wins += val;
    }

    public static void AddRounds(int val)
    {
        Rounds += val;
    }

    /// <summary>
    /// Ids 1 to 4 become the keys of Stats when ClearData fills it.
    /// </summary>
    public static StatBase AccelerationTime_stat = new StatBase(1, "Acceleration", statMaxLvl, accelTime_perPoint);
    public static StatBase ExplodeRadius_stat = new StatBase(2, "Blast radius", statMaxLvl, explodeRadius_perPoint);
    public static StatBase TimeAfterSuicide_stat = new StatBase(3, "Suicide prof", statMaxLvl, respTimeAfterSuicide_perPoint);
    public static StatBase TimeAfterDestroy_stat = new StatBase(4, "Immortal machine", statMaxLvl, respTimeAfterDestroy_perPoint);

    /// <summary>
    /// Empty until ClearData runs. It then holds the same four StatBase instances as the fields
    /// above, so a level change made through either is seen by both.
    /// </summary>
    public static Dictionary<int, StatBase> Stats = new Dictionary<int, StatBase>();

    public const int startMoney = 0;
    public const int startRobotId = 1;
	public const int statMaxLvl = 5;
	public const float accelTime_perPoint = 1;
	public const float explodeRadius_perPoint = 1.5f;
	public const float respTimeAfterDestroy_perPoint = -1;
	public const float respTimeAfterSuicide_perPoint = -0.5f;

    public static void SetAccelerationTimeStat(int val)
    {
        AccelerationTime_stat.CurLvl = val;
    }

    public static void SetExplodeRadiusStat(int val)
    {
        ExplodeRadius_stat.CurLvl = val;
    }

    public static void SetRespawnTimeAfterDestroyStat(int val)
    {
        TimeAfterDestroy_stat.CurLvl = val;
    }

    public static void SetRespawnTimeAfterSuicideStat(int val)
    {
        TimeAfterSuicide_stat.CurLvl = val;
    }

	public static void ResetStats()
	{
        AccelerationTime_stat.CurLvl = 0;
        ExplodeRadius_stat.CurLvl = 0;
        TimeAfterDestroy_stat.CurLvl = 0;
        TimeAfterSuicide_stat.CurLvl = 0;
	}

	/// <summary>
	/// Resets to a new-player state; the four stats are at level 0, and the starting robot stays
	/// owned and selected when RobotsList has it.
	/// </summary>
	public static void ClearData()
	{
		// Writes _money directly, bypassing the setter, so the shop is not refreshed here.
		_money = startMoney;
		Rounds = 0;
		Kills = 0;
		Wins = 0;
		FlagsCaptured = 0;
		_robots.Clear();
        _achievements.Clear();
		ResetStats();
		Stats.Clear();
        Stats.Add(AccelerationTime_stat.Id, AccelerationTime_stat);
        Stats.Add(ExplodeRadius_stat.Id, ExplodeRadius_stat);
        Stats.Add(TimeAfterSuicide_stat.Id, TimeAfterSuicide_stat);
        Stats.Add(TimeAfterDestroy_stat.Id, TimeAfterDestroy_stat);

        // Without an entry for startRobotId, the player ends with no robots, and SelectedRobot
        // keeps whatever value it had before.
        if (RobotsList.Robots.ContainsKey(startRobotId))
        {
            AddNewRobotData(RobotsList.Robots[startRobotId]);
            SelectRobot(RobotsList.Robots[startRobotId]);
        }

	}

	public static void SetMoney(int val)
	{
		Money = val;
	}

	public static void AddMoney(int val)
	{
        Debug.Log("add money: " + val);
		// The setter, and so the shop refresh, sees the raw sum; the clamp afterwards writes only
		// _money. For example, 30 plus -50 gives the setter -20, and then _money becomes 0.
		Money += val;

		if (_money < 0)
		{
			_money = 0;
		}
	}

	public static void AddFlag()
	{
		FlagsCaptured += 1;
	}

	public static void SelectRobot(Robot robot)
	{
		SelectedRobot = robot;
	}

	public static void NewRobotsData(List<Robot> data)
	{
		// Replaces the whole owned set; if two entries share a prefabID, the first one wins.
		_robots.Clear();

		foreach(Robot rb in data)
		{
			if (!Robots.ContainsKey(rb.prefabID))
			{
				Robots.Add(rb.prefabID, rb);
			}
		}
	}

	public static void AddNewRobotData(Robot data)
	{
		// Adding a prefabID that is already owned is ignored.
		if (!Robots.ContainsKey(data.prefabID))
		{
			Robots.Add(data.prefabID, data);
		}
	}

	public static void RemoveRobotData(int id)
	{
		if(Robots.ContainsKey(id))
		{
			Robots.Remove(id);
		}
	}

    public static void NewAchievemets(List<Achievement> data)
    {
        _achievements.Clear();

        foreach (Achievement achiv in data)
        {
            if (!Achievements.ContainsKey(achiv.prefabID))
            {
                Achievements.Add(achiv.prefabID, achiv);
            }
        }
    }

    public static void AddNewAchievement(Achievement data)
    {
        if (!Achievements.ContainsKey(data.prefabID))
        {
            Achievements.Add(data.prefabID, data);
        }
    }

    public static void RemoveAchievement(int id)
    {
        if (Achievements.ContainsKey(id))
        {
            Achievements.Remove(id);
        }
    }

	public static void SavePlayerData()
	{
		// DeleteAll removes every PlayerPrefs key, including RewardController's LastShowTime,
		// which is only written again when SaveLastShowTime runs.
		PlayerPrefs.DeleteAll();

		PlayerPrefs.SetInt("Money", Money);
		PlayerPrefs.SetInt("Kills", Kills);
		PlayerPrefs.SetInt("Rounds", Rounds);
		PlayerPrefs.SetInt("Wins", Wins);
		PlayerPrefs.SetInt("FlagsCaptured", FlagsCaptured);
		PlayerPrefs.SetInt("ImporvementsCount", imporvementsCount);

		if (SelectedRobot != null)
		{
			PlayerPrefs.SetInt("SelectedRobot", SelectedRobot.prefabID);
		}

		foreach (var item in Robots)
		{
			// Each owned robot becomes a presence key Robot_<prefabID>; loading checks only that
			// the key exists, not its value.
			PlayerPrefs.SetInt("Robot_" + item.Value.prefabID, item.Key);
		}

         foreach (var item in Achievements)
        {
            // Achievements follow the same presence-key scheme, with the Achieve_ prefix.
            PlayerPrefs.SetInt("Achieve_" + item.Value.prefabID, item.Key);
        }
         
        // Stat levels are saved under fixed names, not under the StatBase ids.
        PlayerPrefs.SetInt("Stat_accelerationTime", AccelerationTime_stat.CurLvl);
        PlayerPrefs.SetInt("Stat_explodeRadius", ExplodeRadius_stat.CurLvl);
        PlayerPrefs.SetInt("Stat_respawnTimeAfterDestroy", TimeAfterDestroy_stat.CurLvl);
        PlayerPrefs.SetInt("Stat_respawnTimeAfterSuicide", TimeAfterSuicide_stat.CurLvl);
   
		PlayerPrefs.Save();
	}

	public static void LoadPlayerData()
	{
        // ClearData also puts the four stats back in Stats, at level 0, and selects the starting robot.
        ClearData();

		if (PlayerPrefs.HasKey("Money"))
		{
            // Assigning Money rather than _money triggers a shop refresh when a shop exists.
            Money = PlayerPrefs.GetInt("Money");
		}

		if (PlayerPrefs.HasKey("Rounds"))
		{
			Rounds = PlayerPrefs.GetInt("Rounds");
		}

		if (PlayerPrefs.HasKey("Kills"))
		{
			Kills = PlayerPrefs.GetInt("Kills");
		}

		if (PlayerPrefs.HasKey("Wins"))
		{
			Wins = PlayerPrefs.GetInt("Wins");
		}

		if (PlayerPrefs.HasKey("FlagsCaptured"))
		{
			FlagsCaptured = PlayerPrefs.GetInt("FlagsCaptured");
		}

		if (PlayerPrefs.HasKey("ImporvementsCount"))
		{
			// ClearData does not reset this counter, so with no saved key it keeps its in-memory
			// value.
			imporvementsCount = PlayerPrefs.GetInt("ImporvementsCount");
		}


        if (PlayerPrefs.HasKey("Stat_accelerationTime"))
        {
            AccelerationTime_stat.CurLvl = PlayerPrefs.GetInt("Stat_accelerationTime");
        }

        if (PlayerPrefs.HasKey("Stat_explodeRadius"))
        {
            ExplodeRadius_stat.CurLvl = PlayerPrefs.GetInt("Stat_explodeRadius");
        }
        
        if (PlayerPrefs.HasKey("Stat_respawnTimeAfterDestroy"))
        {
            TimeAfterDestroy_stat.CurLvl = PlayerPrefs.GetInt("Stat_respawnTimeAfterDestroy");
        }

        if (PlayerPrefs.HasKey("Stat_respawnTimeAfterSuicide"))
        {
            TimeAfterSuicide_stat.CurLvl = PlayerPrefs.GetInt("Stat_respawnTimeAfterSuicide");
        }

        // With no selection ever saved, the starting robot stays owned and selected, as ClearData left it.
        if (PlayerPrefs.HasKey("SelectedRobot"))
        {
            int id = PlayerPrefs.GetInt("SelectedRobot");
            // A saved robot id no longer in RobotsList leaves the starting robot that ClearData selected.
            if (RobotsList.Robots.ContainsKey(id))
            {
                // Assigned directly, so this line selects the robot without adding it to the owned
                // set.
                SelectedRobot = RobotsList.Robots[id];
            }
        }

        // Ownership is rebuilt from the catalogue: only robots still in RobotsList with a
        // Robot_<id> key come back. The starting robot added by ClearData stays owned either way.
        foreach (var item in RobotsList.Robots)
        {
            if (PlayerPrefs.HasKey("Robot_" + item.Key))
            {
                AddNewRobotData(item.Value);
            }
        }


        // Achievements are restored the same way, checked against AchievsManager.Achievs.
        foreach (var item in AchievsManager.Achievs)
        {
            if (PlayerPrefs.HasKey("Achieve_" + item.Key))
            {
                AddNewAchievement(item.Value);
            }
        }
     
	}
}
