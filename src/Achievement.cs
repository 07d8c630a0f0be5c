/*
 * Base achievement data, plus a static helper that records an achievement for the player once,
 * saves player data and raises the achievement event.
 */
using UnityEngine;

public class Achievement : ObjectBase
{
    public Sprite sprite;
    public string Desc;
    public bool opened;

    public static void AddAchievementToPlayer(Achievement achievement)
    {
        if (PlayerData.Achievements.ContainsKey(achievement.prefabID))
        {
            return;
        }
        else
        {
            PlayerData.Achievements.Add(achievement.prefabID, achievement);
            PlayerData.SavePlayerData();

            EventsContainer.CallGetAchieve();
        }
    }
}
