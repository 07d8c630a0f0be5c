/*
 * Chooses spawn points and times respawns. Spawn points are found once per scene with
 * FindObjectsOfType and cached in a static list. RespawnObject records the object in the static
 * ObjectsToRespawn dictionary, raises an event and starts WaitToRespawn. That coroutine counts
 * down, places the object at a random point of its team or at any point, marks the point busy for
 * pointBusyTime and removes the record. OnDestroy clears both statics so the next scene rescans.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public static Spawner Instance;

    public static List<SpawnPoint> SpawnPoints { get; private set; }    //Список точек спавна всех юнитов и подразделений
    /// <summary>
    /// Keyed by the object's Id, so one object can have only one record; it is static and shared by
    /// all Spawner instances.
    /// </summary>
    public static Dictionary<uint, ObjectToRespawn> ObjectsToRespawn = new Dictionary<uint, ObjectToRespawn>();

    [SerializeField] float pointBusyTime = 2f;                   //время, после которого точка спавна считается опять свободной

    /// <summary>
    /// Points that are not busy are preferred. When all of the team's points are busy, it picks
    /// among all of them. The team must own at least one point, because indexing an empty list
    /// throws.
    /// </summary>
    public static SpawnPoint GetRandomSpawnPointFromTeam(Team team)
    {
        if (SpawnPoints == null)
            UpdateSpawnPointsData();

        List<SpawnPoint> freePoints = new List<SpawnPoint>();   //список свободных точек спавна

        foreach (SpawnPoint point in SpawnPoints)
        {
            if ((point.team == team) && (!point.busy))
            {
                freePoints.Add(point);
            }
        }

        if (freePoints.Count == 0)      //если свободных точек нет то выбираем из списка всех точек
        {
            foreach (SpawnPoint point in SpawnPoints)
            {
                if (point.team == team) freePoints.Add(point);
            }
        }

        // The int overload of Random.Range excludes its maximum: with 3 points, n is 0, 1 or 2.
        int n = Random.Range(0, freePoints.Count);     //выбираем случайную точку спавна из подходящей команды

        SpawnPoint returnPoint = freePoints[n];

        return returnPoint;
    }

    public static SpawnPoint GetRandomSpawnPoint()
    {
        if (SpawnPoints == null)
            UpdateSpawnPointsData();

        int n = Random.Range(0, SpawnPoints.Count);     //выбираем случайную точку спавна

        SpawnPoint returnPoint = SpawnPoints[n];

        return returnPoint;
    }

    /// <summary>
    /// This is an instance method because the timer runs as a coroutine on this component.
    /// </summary>
    public void SetPointIsTemporalyBusy(SpawnPoint point)
    {
        point.busy = true;              //сначала делаем точку спавна ненадлежащей для спавна

        StartCoroutine(SpawnPointBusyTimer(point));     //запускаем корутину которая освободит точку спавна после таймера
    }

    static void UpdateSpawnPointsData()
    {
        if (SpawnPoints != null) SpawnPoints.Clear();
        else SpawnPoints = new List<SpawnPoint>();

        // Only the active SpawnPoint objects found at the first request are cached, and they stay
        // cached until ClearData.
        SpawnPoint[] spawnPoints = FindObjectsOfType<SpawnPoint>();

        foreach (SpawnPoint point in spawnPoints)
        {
            SpawnPoints.Add(point);
        }
    }

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;

        ClearData();
    }

    void ClearData()
    {
        SpawnPoints = null;
        ObjectsToRespawn.Clear();
    }

    static void AddObjectToRespawn(ObjectToRespawn toResp, float respTime)
    {
        uint objId = toResp.Obj.Id;

        // A second record for the same Id is refused, but RespawnObject still raises its event and
        // starts its coroutine.
        if (ObjectsToRespawn.ContainsKey(objId))
        {
            print("error add obj to respawn: objectsList already contains obj id: " + objId);
            return;
        }

        ObjectsToRespawn.Add(objId, toResp);
    }

    static void RemoveObjectFromRespawn(uint id)
    {
        if (!ObjectsToRespawn.ContainsKey(id))
        {
            print("error remove obj from respawn: list not contain obj id: " + id);
            return;
        }

        ObjectsToRespawn.Remove(id);
    }

    public void RespawnObject(ObjectBase obj, float afterTime = 1f, bool newObject = false, bool relativeTeam = true)
    {
        ObjectToRespawn toResp = new ObjectToRespawn(obj, afterTime);
        AddObjectToRespawn(toResp, afterTime);
        EventsContainer.CallAddObjectToRespawn(toResp);

        StartCoroutine(WaitToRespawn(toResp, afterTime, newObject, relativeTeam));
    }

    static void Spawn(ObjectBase obj, Vector3 position, Quaternion rotation, bool newObject = false)              //спавн игрового объекта
    {
        if (newObject) ObjectController.CreateObject(obj, position, rotation);
        else ObjectController.EnableObject(obj, position, rotation);
    }

    public IEnumerator WaitToRespawn(ObjectToRespawn toResp, float timeLeft, bool newObject, bool relativeTeam)
    {
        // The countdown stops at once when the round ends. The object is then not spawned, and its
        // record stays until ClearData.
        while (timeLeft > 0f && !GameController.endRound)
        {
            timeLeft -= Time.deltaTime;
            toResp.UpdateTime(timeLeft);

            yield return null;
        }

        if (!GameController.endRound)
        {
            SpawnPoint spawnPoint = null;
            ObjectBase obj = toResp.Obj;

            if (relativeTeam)
            {
                // Team spawning needs an ITeam component. Without one, spawnPoint stays null and
                // the object is not placed, but its record is still removed.
                ITeam team = obj.GetComponent<ITeam>();

                if (team != null)
                {
                    spawnPoint = GetRandomSpawnPointFromTeam(team.ObjectTeam);
                }
                else
                {
                    print("error spawn from team: interface iTeam no found in object");       //на случай если появятся объекты не являющиеся юнитами
                }
            }
            else
            {
                spawnPoint = GetRandomSpawnPoint();
            }

            if (spawnPoint != null)
            {
                Spawn(obj, spawnPoint.transform.position, spawnPoint.transform.rotation, newObject);
                // The point is marked busy so that following respawns prefer other free points for
                // pointBusyTime seconds.
                SetPointIsTemporalyBusy(spawnPoint);
            }
            else
            {
                print("error spawn object: spawn point is null");
            }

            RemoveObjectFromRespawn(obj.Id);
        }

        yield return null;
    }

    IEnumerator SpawnPointBusyTimer(SpawnPoint point)      //обработчик таймера бездействия точки спавна
    {
        float time = pointBusyTime;

        while (time > 0f)
        {
            time -= Time.deltaTime;

            yield return null;
        }

        // Each call runs its own timer, so when marks overlap the point is freed as soon as the
        // earliest timer ends.
        point.busy = false;     //точка спавна свободна

        yield return null;
    }
}
