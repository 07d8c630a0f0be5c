/*
 * Grants this achievement on the first improvement-acquired event it receives. Later events return
 * early because the prefab ID is already in the player's achievements.
 */
using UnityEngine;

public class AchieveFirstImporvement : Achievement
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
        
        AddAchievementToPlayer(this);

        AchievsManager.Instance.ShowNewAchieve(this);
    }
}
