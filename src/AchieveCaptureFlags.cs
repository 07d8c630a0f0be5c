/*
 * Grants the flag-capture achievement when the player's robot sets a flag on a point while that
 * point holds an enemy flag and enough captures are recorded.
 */
using UnityEngine;

public class AchieveCaptureFlags : AchieveCollect
{
    private void Awake()
    {
        EventsContainer.OnSetFlagToFlagPoint += UpdateSetFlagEvent;
    }

    private void OnDestroy()
    {
        EventsContainer.OnSetFlagToFlagPoint -= UpdateSetFlagEvent;
    }

    private void UpdateSetFlagEvent(FlagPoint point, ObjectBase owner)
    {
        if (PlayerData.Achievements.ContainsKey(prefabID) ||
            owner == null)
        {
            return;
        }

        if (owner != GameController.playerRobot)
        {
            return;
        }

        //если перехватили вражеский флаг
        if (point.flagEnemy != null)
        {
            //если хватит флагов для получения ачивочки
            if (PlayerData.FlagsCaptured >= count - 1)
            {
                // The threshold is count - 1, so with count 100 it unlocks once 99 captures are
                // recorded when this handler runs.
                AddAchievementToPlayer(this);
                AchievsManager.Instance.ShowNewAchieve(this);
            }
        }
    }
}
