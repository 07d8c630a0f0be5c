/*
 * Water trigger volume. It finds the ObjectBase on the root of the entering collider, calls
 * DestroyRobot on a robot, and moves a flag to the nearest GameController coast point.
 */
using UnityEngine;

public class WaterTrigger : MonoBehaviour {

	void OnTriggerEnter (Collider col) {
		ObjectBase obj = col.transform.root.GetComponent<ObjectBase> ();
		if (obj == null) {
			return;
		}
		//destroy robot if it went to water
		if (obj.GetType () == typeof(Robot)) {
			((Robot)obj).DestroyRobot (true, false); //not check damage, not apply physics
		} 
		// These are exact type checks, so subclasses of Robot or Flag do not match.
		if (obj.GetType () == typeof (Flag)) {
			GameObject[] coastPoints = GameController.Instance.coastPoints;
			Transform nearPoint = null;
			float distance = 9999999f;
			foreach (GameObject point in coastPoints) {
				float calcDist = Vector3.Distance (point.transform.position, obj.transform.position);
				if (calcDist < distance) {
					distance = calcDist;
					nearPoint = point.transform;
				}
			}
			obj.transform.position = nearPoint.position;
		}
	}

}
