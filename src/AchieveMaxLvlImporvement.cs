/*
 * Grants this achievement on an improvement event once any one of the four upgradeable stats is at
 * its maximum level, unlike the variant that needs all four.
 */
using UnityEngine;

public class AchieveMaxLvlImporvement : Achievement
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
        if (PlayerData.Achievements.ContainsKey(prefabID))
        {
            return;
        }

        // One maxed stat is enough, so this can unlock on the same event that maxes the first
        // stat.
        if (PlayerData.TimeAfterDestroy_stat.CurLvl == PlayerData.TimeAfterDestroy_stat.MaxLvl ||
            PlayerData.TimeAfterSuicide_stat.CurLvl == PlayerData.TimeAfterSuicide_stat.MaxLvl ||
            PlayerData.AccelerationTime_stat.CurLvl == PlayerData.AccelerationTime_stat.MaxLvl ||
            PlayerData.ExplodeRadius_stat.CurLvl == PlayerData.ExplodeRadius_stat.MaxLvl)
        {
            AddAchievementToPlayer(this);

            AchievsManager.Instance.ShowNewAchieve(this);
        }
    }
}
