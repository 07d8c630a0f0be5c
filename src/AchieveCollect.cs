/*
 * Base for achievements unlocked by reaching a numeric threshold, count.
 */
using UnityEngine;

public class AchieveCollect : Achievement
{
    public int count = 100;
}
