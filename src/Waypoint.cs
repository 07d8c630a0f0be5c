/*
 * A waypoint that copies its team into ObjectTeam on Awake and adds a trigger sphere of
 * triggerRadius.
 */
using UnityEngine;

public class Waypoint : ObjectBase {

	public Team team;
	SphereCollider _col;
	public float triggerRadius = 3;

	// Use this for initialization
	void Awake () {
		ObjectTeam = team;
		if (_col == null) {
			_col = gameObject.AddComponent<SphereCollider> ();
		}
		_col.isTrigger = true;
		_col.radius = triggerRadius;
	}
}
