/*
 * Grants the kill-count achievement when the player's robot kills something and the player's
 * recorded kills reach the threshold. Kills by any other object are ignored.
 */
using UnityEngine;

public class AchieveKillEnemies : AchieveCollect
{
    private void Awake()
    {
        EventsContainer.OnKillObject += CheckKillEvent;
    }

    private void OnDestroy()
    {
        EventsContainer.OnKillObject -= CheckKillEvent;
    }

    private void CheckKillEvent(ObjectBase killer, ObjectBase victim)
    {
        if (PlayerData.Achievements.ContainsKey(prefabID) ||
            GameController.playerRobot != killer)
        {
            return;
        }
        //если хватит убийств для получения ачивочки
        if (PlayerData.Kills >= count - 1)
        {
            // With count 100, 99 recorded kills are enough when this handler runs.
            AddAchievementToPlayer(this);
            AchievsManager.Instance.ShowNewAchieve(this);
        }
    }
}
