/*
 * Grants this achievement when an improvement is acquired and all four upgradeable stats have
 * reached their maximum level. It listens for the improvement event from Awake until it is
 * destroyed.
 */
using UnityEngine;

public class AchieveAllImporvements : Achievement
{
    private void Awake()
    {
        EventsContainer.OnAsquireImporvement += UpdateEvent;
    }

    private void OnDestroy()
    {
        EventsContainer.OnAsquireImporvement -= UpdateEvent;
    }

    private void UpdateEvent()
    {
        // An achievement the player already owns returns early, so the popup is not shown again.
        if (PlayerData.Achievements.ContainsKey(prefabID))
        {
            return;
        }

        if (PlayerData.TimeAfterDestroy_stat.CurLvl == PlayerData.TimeAfterDestroy_stat.MaxLvl &&
            PlayerData.TimeAfterSuicide_stat.CurLvl == PlayerData.TimeAfterSuicide_stat.MaxLvl &&
            PlayerData.AccelerationTime_stat.CurLvl == PlayerData.AccelerationTime_stat.MaxLvl &&
            PlayerData.ExplodeRadius_stat.CurLvl == PlayerData.ExplodeRadius_stat.MaxLvl)
        {
            AddAchievementToPlayer(this);

            AchievsManager.Instance.ShowNewAchieve(this);
        }
    }
}
