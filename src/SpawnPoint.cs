using UnityEngine;

public class SpawnPoint : ObjectBase
{
    /// <summary>
    /// Used by Spawner to match a point to a unit's team.
    /// </summary>
    public Team team;        //к какой команде относится точка спавна
    /// <summary>
    /// Set by Spawner for pointBusyTime seconds after a spawn.
    /// </summary>
    public bool busy;        //занята ли точка спавна
}
