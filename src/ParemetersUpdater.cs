/*
 * Inspector-set bonus values, all 0 by default, for hit points, damage, speeds, acceleration,
 * blast radius and two respawn delays; the class only stores them.
 */
using UnityEngine;

public class ParemetersUpdater : MonoBehaviour
{
	public float hitPoints_bonus = 0;
	public float damage_bonus = 0;
	public float moveSpeed_bonus = 0;
    public float rotateSpeed_bonus = 0;
    public float accelTime_bonus = 0;
	public float explodeRadius_bonus = 0;
	public float respawnAfterDestroyTime_bonus = 0;
    public float respawnAfterSuicideTime_bonus = 0;

}
