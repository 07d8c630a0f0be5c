/*
 * Small capability contracts for game objects: team membership, shooting, taking damage from an
 * ObjectBase sender with a friendly-fire flag, and switchable movement and rotation.
 */
using UnityEngine;

public interface ITeam {
	Team ObjectTeam {
		get;
		set;
	}
}

public interface IWeapon {
	void Shoot (int damage);
}

public interface IDamage {
	bool friendlyFire {
		get;
		set;
	}
	void GetDamage (int damage, ObjectBase sender);
}

public interface IMove {
	void Move (GameObject entity, Vector3 dir, float speed);
	void EnableMove ();
	void DisableMove ();
}

public interface IRotate {
	void Rotate (GameObject entity, float speed);
	void EnableRotate ();
	void DisableRotate ();
}
