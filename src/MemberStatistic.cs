/*
 * Kill and death counters for one round participant, stored in GameController.members.
 */
using UnityEngine;

public class MemberStatistic
{
    public int kills { get; set; }
    public int deaths { get; set; }
    public ObjectBase Member { get; private set; }

    public MemberStatistic(ObjectBase member)
    {
        this.Member = member;
    }
}
