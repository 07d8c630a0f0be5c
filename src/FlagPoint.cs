/*
 * A map spot that holds flags. Its team comes from the inspector, and AddFlag sorts an arriving
 * flag into the own-team or enemy slot, moves it onto the point and announces the placement.
 */
using UnityEngine;

public class FlagPoint : ObjectBase
{
    [SerializeField]
    Team objectTeam;
    public override Team ObjectTeam
    {
        get
        {
            return objectTeam;
        }

        set
        {
            objectTeam = value;
        }
    }

    public Flag flag { get; private set; }
    public Flag flagEnemy { get; private set; }

    /// <summary>
    /// GameController treats a flag of another team ending up in flagEnemy as a win for this
    /// point's team.
    /// </summary>
    public void AddFlag(Flag flg, ObjectBase owner)
    {
        if (flg.ObjectTeam == ObjectTeam)
        {
            flag = flg;
        }
        else
        {
            flagEnemy = flg;
        }
        flg.flagPoint = this;
        flg.gameObject.transform.position = transform.position;
        EventsContainer.CallSetFlagToFlagPoint(this, owner);
    }
}
