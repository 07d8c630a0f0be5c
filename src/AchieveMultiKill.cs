/*
 * Grants the multi-kill achievement when the player's robot reports a kill streak exactly equal to
 * count.
 */
using UnityEngine;

public class AchieveMultiKill : AchieveCollect
{
    private void Awake()
    {
        EventsContainer.OnMultiKill += CheckKillEvent;
    }

    private void OnDestroy()
    {
        EventsContainer.OnMultiKill -= CheckKillEvent;
    }

    private void CheckKillEvent(ObjectBase killer, int count)
    {
        if (PlayerData.Achievements.ContainsKey(prefabID))
        {
            return;
        }
        //если хватит убийств подряд для получения ачивочки
        if (count == this.count 
            && killer == GameController.playerRobot)
        {
            // Equality is exact: with count 3, a streak reported as 3 unlocks it, but one reported
            // as 4 does not.
            AddAchievementToPlayer(this);
            AchievsManager.Instance.ShowNewAchieve(this);
        }
    }
}
