/*
 * Pairs an object waiting to respawn with its remaining time. Both are replaced only through
 * UpdateObject and UpdateTime.
 */
using UnityEngine;

public class ObjectToRespawn
{
    public ObjectBase Obj { get; private set; }
    public float TimeLeft { get; private set; }

    public ObjectToRespawn(ObjectBase obj, float timeLeft)
    {
        Obj = obj;
        TimeLeft = timeLeft;
    }

    public void UpdateObject(ObjectBase newObj)
    {
        Obj = newObj;
    }

    public void UpdateTime(float newTime)
    {
        TimeLeft = newTime;
    }
}
