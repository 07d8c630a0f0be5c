/*
 * Common base for spawnable scene objects. Id, side and control type are read-only from outside
 * and change only through the Set methods. ObjectTeam is virtual.
 */
using UnityEngine;

public abstract class ObjectBase : MonoBehaviour, ITeam
{
    public int prefabID;
    public string Name;

    public uint Id { get; private set; }
    public ObjectSide Side { get; private set; }
    public ControlType control { get; private set; }

    public void SetObjectID(uint val)
    {
        Id = val;
    }

    public void SetObjectSide(ObjectSide side)
    {
        Side = side;
    }

    public void SetControlType(ControlType t)
    {
        control = t;
    }

    public virtual Team ObjectTeam { get; set; }
}
