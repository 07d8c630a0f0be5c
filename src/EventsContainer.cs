/*
 * A static hub of game events: a producer calls a CallX method, which runs every subscribed
 * handler synchronously in the order they were added. When an event has no subscribers, the call
 * does nothing. The events are static, so they outlive any scene. A subscriber such as
 * GameController must therefore unsubscribe when it is destroyed, or the event keeps a reference
 * to it.
 */
using UnityEngine;

public static class EventsContainer
{
    public delegate void ReturnToMenu();
    public static event ReturnToMenu OnReturnToMenu;
    public static void CallReturnToMenu()
    {
        // The null check makes raising an event with no handlers a no-op, because invoking a null
        // delegate would throw NullReferenceException; every Call method below follows the same
        // pattern.
        if (OnReturnToMenu != null)
        {
            OnReturnToMenu();
        }
    }


    public delegate void Suicide(Robot robot);
    public static event Suicide OnSuicide;
    /// <summary>
    /// GameController.CheckSuicideEvent takes an ObjectBase, and a method group with a base-type
    /// parameter can still be attached to this Robot delegate; it plays the sound near the camera
    /// for the player's robot.
    /// </summary>
    public static void CallSuicide(Robot robot)
    {
        if (OnSuicide != null)
        {
            OnSuicide(robot);
        }
    }

    public delegate void Acceleration(Robot robot);
    public static event Acceleration OnAcceleration;
    public static void CallAcceleration(Robot robot)
    {
        if (OnAcceleration != null)
        {
            OnAcceleration(robot);
        }
    }

    public delegate void KillObject(ObjectBase killer, ObjectBase victim);
    public static event KillObject OnKillObject;
    /// <summary>
    /// GameController.CheckKillObjectEvent reads the position of both arguments and credits a kill
    /// to the killer and a death to the victim, so neither should be null.
    /// </summary>
    public static void CallKillObject(ObjectBase killer, ObjectBase victim)
    {
        if (OnKillObject != null)
        {
            OnKillObject(killer, victim);
        }
    }


    public delegate void CreateObject(ObjectBase obj);
    public static event CreateObject OnCreateObject;
    public static void CallCreateObject(ObjectBase obj)
    {
        if (OnCreateObject != null)
        {
            OnCreateObject(obj);
        }
    }


    public delegate void EnableObject(ObjectBase obj);
    public static event EnableObject OnEnableObject;
    public static void CallEnableObject(ObjectBase obj)
    {
        if (OnEnableObject != null)
        {
            OnEnableObject(obj);
        }
    }

    public delegate void DisableObject(ObjectBase obj);
    public static event DisableObject OnDisableObject;
    public static void CallDisableObject(ObjectBase obj)
    {
        if (OnDisableObject != null)
        {
            OnDisableObject(obj);
        }
    }


    public delegate void AddToRespawnObject(ObjectToRespawn toResp);
    public static event AddToRespawnObject OnAddObjectToRespawn;
    /// <summary>
    /// GameController keeps the entry whose Obj is the player's robot, to show its respawn
    /// countdown.
    /// </summary>
    public static void CallAddObjectToRespawn(ObjectToRespawn toResp)
    {
        if (OnAddObjectToRespawn != null)
        {
            OnAddObjectToRespawn(toResp);
        }
    }


    public delegate void ObjectsCreated();
    public static event ObjectsCreated OnObjectsCreated;
    public static void CallObjectsCreated()
    {
        if (OnObjectsCreated != null)
        {
            OnObjectsCreated();
        }
    }


    public delegate void PickUpFlag(ObjectBase obj, Flag flag);
    public static event PickUpFlag OnPickUpFlag;
    public static void CallPickUpFlag(ObjectBase obj, Flag flag)
    {
        if (OnPickUpFlag != null)
        {
            OnPickUpFlag(obj, flag);
        }
    }


    public delegate void DropFlag(ObjectBase obj, Flag flag);
    public static event DropFlag OnDropFlag;
    public static void CallDropFlag(ObjectBase obj, Flag flag)
    {
        if (OnDropFlag != null)
        {
            OnDropFlag(obj, flag);
        }
    }


    /// <summary>
    /// FlagPoint.AddFlag raises this event; owner is null when GameController places flags at round
    /// start, so only deliveries by the player's robot are counted.
    /// </summary>
    public delegate void SetFlagToFlagPoint(FlagPoint flagPoint, ObjectBase owner);
    public static event SetFlagToFlagPoint OnSetFlagToFlagPoint;
    public static void CallSetFlagToFlagPoint(FlagPoint flagPoint, ObjectBase owner)
    {
        if (OnSetFlagToFlagPoint != null)
        {
            OnSetFlagToFlagPoint(flagPoint, owner);
        }
    }

    public delegate void AsquireImporvement();
    public static event AsquireImporvement OnAsquireImporvement;
    public static void CallAsquireImporvement()
    {
        if (OnAsquireImporvement != null)
        {
            OnAsquireImporvement();
        }
    }

    public delegate void MultiKill(ObjectBase killer, int killsCount);
    public static event MultiKill OnMultiKill;
    /// <summary>
    /// GameController.CheckKillObjectEvent raises this with killsCount of at least two: the
    /// player's kills within one second of real time, counting the current one.
    /// </summary>
    public static void CallMultiKill(ObjectBase killer, int killsCount)
    {
        if (OnMultiKill != null)
        {
            OnMultiKill(killer, killsCount);
        }
    }


    public delegate void GetAchieve();
    public static event GetAchieve OnGetAchieve;
    public static void CallGetAchieve()
    {
        if (OnGetAchieve != null)
        {
            OnGetAchieve();
        }
    }
}
