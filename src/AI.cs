using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Drives a robot: every updateFrequency seconds it re-aims the NavMeshAgent at Target and checks
/// nearby enemies for a self-destruct.
/// </summary>
[RequireComponent(typeof(Robot))]
public class AI : MonoBehaviour
{
    private Robot _robot;

    public Robot robot
    {
        get
        {
            if (_robot == null)
            {
                _robot = GetComponent<Robot>();
            }
            return _robot;
        }
    }

    public FlagPoint flagPointOwn
    {
        get; private set;
    }

    public FlagPoint flagPointEnemy
    {
        get; private set;
    }

    public Flag flagOwn
    {
        get; private set;
    }

    public Flag flagEnemy
    {
        get; private set;
    }

    public NavMeshAgent agent
    {
        get; private set;
    }

    public ObjectBase Target { get; private set; }

    public bool enableAI
    {
        get; private set;
    }

    public float updateFrequency = 0.5f;

    public float Agressive
    {
        get;
        private set;
    }

    private float agressiveMin = 5f;
    private float agressiveMax = 9f;

    private void Awake()
    {
        EventsContainer.OnPickUpFlag += UpdatePickUpFlagEvent;
        EventsContainer.OnDropFlag += UpdateDropFlagEvent;
        EventsContainer.OnSetFlagToFlagPoint += UpdateSetFlagToPointEvent;
    }

    private void Start()
    {
        // Agressive is compared with Random.Range(0, 100), so it acts as a percent chance per
        // enemy per check. The base is 5–9. Runner keeps 5–9, Default gets 25–45 and Bomber gets
        // 35–63.
        Agressive = Random.Range(agressiveMin, agressiveMax);
        switch (robot.robotType)
        {
            case RobotType.Runner:
                Agressive = Agressive / 1f;
                break;
            case RobotType.Default:
                Agressive = Agressive * 5f;
                break;
            case RobotType.Bomber:
                Agressive = Agressive * 7f;
                break;
        }
        EnableAI();
    }

    public void EnableAI()
    {
        enableAI = true;
    }

    public void DisableAI()
    {
        enableAI = false;

        // The agent is assigned in OnEnable, so the stop order is sent only while the component is
        // active.
        if (this.isActiveAndEnabled)
        {
            agent.SetDestination(transform.position);
        }
    }

    private void OnDestroy()
    {
        EventsContainer.OnPickUpFlag -= UpdatePickUpFlagEvent;
        EventsContainer.OnDropFlag -= UpdateDropFlagEvent;
        EventsContainer.OnSetFlagToFlagPoint -= UpdateSetFlagToPointEvent;
    }

    /// <summary>
    /// если подобрали флаг с нашей точки, то возвращаем его назад
    /// если подобрали любой флаг, то идем за ним
    /// </summary>
    /// <param name="obj"></param>
    private void UpdatePickUpFlagEvent(ObjectBase obj, Flag flag)
    {
        // Handlers stay subscribed from Awake until OnDestroy, so inactive robots must ignore
        // events here.
        if (!gameObject.activeSelf)
        {
            return;
        }
        //если подняли свой флаг
        if (obj == robot)
        {
            ReturnFlagOnPoint(flagPointOwn);
        }

        //если подняли вражеский флаг, и подобрали флаг своей команды
        else if (obj.ObjectTeam != robot.ObjectTeam && flag.ObjectTeam == robot.ObjectTeam && robot.gettedFlag == null)
        {
            // This assumes Target is already set. The robot switches to the carrier only if the
            // carrier is closer than its current target.
            float dist1 = (Target.transform.position - transform.position).magnitude;
            float dist2 = (obj.transform.position - transform.position).magnitude;
            if (dist2 < dist1)
            {
                Target = obj;
                Acceleration();
            }
        }
    }

    private void UpdateDropFlagEvent(ObjectBase obj, Flag flag)
    {
    }

    /// <summary>
    /// если мы принесли флаг на свою точку, то идём искать вражеский флаг
    /// </summary>
    /// <param name="flagPoint"></param>
    private void UpdateSetFlagToPointEvent(FlagPoint flagPoint, ObjectBase owner)
    {
        // This only reacts when this robot delivered a flag to its own team's point.
        if (owner == robot && flagPoint.ObjectTeam == robot.ObjectTeam && flagPoint.flag != null)
        {
            FindEnemyFlag(true);
        }
    }

    private void OnEnable()
    {
        // The agent is fetched or added on every enable, before the update coroutine can use it.
        agent = GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            agent = gameObject.AddComponent<NavMeshAgent>();
        }
        agent.speed = robot.MoveSpeed;

        // Coroutines stop when the object is disabled, so the timer is restarted on each enable.
        StartCoroutine(AIUpdateTimer());

        // This needs at least one team waypoint and one enemy flag. With none, indexing or the
        // distance below throws.
        var wp = FindRandomWaypoint(false);
        var flag = FindEnemyFlag(false);

        var distFlag = (transform.position - flag.transform.position).magnitude;
        var distWp = (transform.position - wp.transform.position).magnitude;

        //если флаг дальше маршрутного пункта, то идём к пункту, иначе к флагу
        if (distFlag > distWp)
        {
            MoveToWaypoint(wp);
        }
        else
        {
            MoveToFlag(flag);
        }
    }

    /// <summary>
    /// Ищет случайный маршрутный пункт данной команды
    /// </summary>
    /// <returns></returns>
    private Waypoint FindRandomWaypoint(bool moveTo = true)
    {
        var allWayPoints = GameObject.FindObjectsOfType<Waypoint>();
        List<Waypoint> waypointsTeam = new List<Waypoint>();
        foreach (var w in allWayPoints)
        {
            if (w.ObjectTeam == robot.ObjectTeam)
            {
                waypointsTeam.Add(w);
            }
        }

        // Integer Random.Range excludes the upper bound, so the index is always within the list.
        int rndWayPoint = Random.Range(0, waypointsTeam.Count);

        var point = waypointsTeam[rndWayPoint];

        if (moveTo)
        {
            MoveToWaypoint(point);
        }

        return point;
    }

    /// <summary>
    /// Ищет точки захвата и флаги команд, возвращает вражеский флаг
    /// </summary>
    /// <returns></returns>
    private Flag FindEnemyFlag(bool moveTo = true)
    {
        var flagPoints = GameController.Instance.flagPoints;   //точки захвата
        var flags = GameObject.FindObjectsOfType<Flag>();   //флаги

        // If a team has several points or flags, the last one enumerated wins.
        foreach (var fp in flagPoints)
        {
            if (fp.ObjectTeam == robot.ObjectTeam)
            {
                flagPointOwn = fp;
            }
            else
            {
                flagPointEnemy = fp;
            }
        }
        foreach (var f in flags)
        {
            if (f.ObjectTeam == robot.ObjectTeam)
            {
                flagOwn = f;
            }
            else
            {
                flagEnemy = f;
            }
        }

        if (moveTo)
        {
            MoveToFlag(flagEnemy);
        }

        return flagEnemy;
    }

    private void MoveToFlag(Flag flag)
    {
        Target = flag;
    }

    private void MoveToWaypoint(Waypoint point)
    {
        Target = point;
    }

    /// <summary>
    /// Возвращает флаг к своей точке
    /// </summary>
    /// <param name="flagPoint"></param>
    private void ReturnFlagOnPoint(FlagPoint flagPoint)
    {
        Target = flagPoint;
        Acceleration();
    }

    /// <summary>
    /// взрываем робота
    /// </summary>
    private void Suicide()
    {
        robot.Suicide();
    }

    private void Acceleration()
    {
        robot.Acceleration();
    }

    private void OnTriggerEnter(Collider col)
    {
        var objectBase = col.transform.root.GetComponent<ObjectBase>();
        // This is an exact type match, so subclasses of Waypoint are not treated as waypoints.
        if (objectBase != null && objectBase.GetType() == typeof(Waypoint))
        {
            var wp = (Waypoint)objectBase;
            // если Target и есть точку пути, то значит мы дошли до неё
            if (wp == Target)
            {
                print("find enemy flag");
                //если так то идём искать врагов
                FindEnemyFlag();
            }
        }
    }

    private void CheckObjects()
    {
        foreach (var stat in GameController.members)
        {
            var obj = stat.Value.Member;
            if (!obj.gameObject.activeSelf)
            {
                continue;
            }
            //если робот вражеской команды и мы не несём флаг
            if (obj.ObjectTeam != robot.ObjectTeam && robot.gettedFlag == null)
            {
                var dist = Vector3.Distance(this.transform.position, obj.transform.position);

                //если вражеский робот в радиусе атаки
                if (dist < robot.DamageRadius)
                {
                    //если у вражеского робота захваченный флаг и он в половине радиуса атаки, то взрываемся
                    if (((Robot)obj).gettedFlag != null && dist <= robot.DamageRadius * 0.5f)
                    {
                        Suicide();
                    }

                    //если цель - робот с захваченным флагом, то не взрываемся ради других
                    if (Target.GetType() == typeof(Robot) && ((Robot)Target).gettedFlag != null)
                    {
                        continue;
                    }

                    //киляем с вероятностью Agressive если есть рядом робот противоположной команды
                    if (Random.Range(0, 100) <= Agressive)
                    {
                        Suicide();
                    }
                }
            }
        }
    }

    private IEnumerator AIUpdateTimer()
    {
        float time = updateFrequency;

        while (true)
        {
            if (enableAI)
            {
                // The countdown runs only while the AI is enabled, so the first check waits a full
                // interval.
                if (time <= 0f)
                {
                    time = updateFrequency;
                    if (Target != null)
                    {
                        agent.SetDestination(Target.transform.position);
                    }
                    CheckObjects();
                }

                time -= Time.deltaTime;
            }
            yield return null;
        }
    }
}
