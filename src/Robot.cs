/*
 * Runs one robot unit through its lives: moving with a speed boost, carrying a flag, taking
 * damage, blowing itself up and being disabled until it respawns. Its stats are base fields, and
 * for a robot whose control is Player some of them also get upgrade levels from PlayerData added
 * on. OnEnable resets the per-life state each time the robot comes back. Trigger contacts pick up
 * flags and hand them in at the robot's own team point. DestroyRobot drops any flag it carries,
 * throws out the crashed model and passes the object to ObjectController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Robot : ObjectBase, IDamage
{
	public GameObject Model;
	public GameObject CrashedModelPref;

	private GameObject CrashedModel;
	public GameObject ExplodePrefab;
	public GameObject DestroyPrefab;
	public Transform flagPoint;

	public Color color = Color.white;

	/// <summary>
	/// The Range limits use the constants at the end of the class; hitPointsLeft is refilled from
	/// HitPoints on every enable.
	/// </summary>
	[Range(1, maxHitPoints)]
    public float base_hitPoints = 1;
    public float hitPointsLeft = 1;

    [Range(1, maxDamage)]
    public int base_damage = 1;
    public float base_damageRadius = 22;

    [Range(1, maxMoveSpeed)]
    public float base_moveSpeed = 1;
    public float base_rotateSpeed = 25;

	public float base_accelerationTime = 6;
	public float base_accelerationCD = 40;
	public float base_suicideCD = 5;

	public int Price;
	public string Desc;

    public float base_respawnTimeAfterKill = 40;
    public float base_respawnTimeAfterSuicide = 20;

	private bool _suicide = false;

	public RobotType robotType;

	public Flag gettedFlag { get; private set; }

    public float HitPoints { get { return base_hitPoints; } }
    /// <summary>
    /// Multipliers stack: base 4 with boost (1.5) gives 6, and carrying a flag with speedFactor 0.8
    /// then gives 4.8.
    /// </summary>
    public float MoveSpeed
    {
        get
        {
            float s = base_moveSpeed;

            if (acceleration)
                s *= accelerationFactor;

            if (gettedFlag != null)
                s *= gettedFlag.speedFactor;

            return s;
        }
    }

	public int Damage { get { return base_damage; } }
    /// <summary>
    /// The upgrade bonus is level times value per level: base 22 at level 3 with 2 per level gives
    /// 28.
    /// </summary>
    public float DamageRadius
    {
        get
        {
			float r = base_damageRadius;
			if (control == ControlType.Player)
			{
				r += PlayerData.ExplodeRadius_stat.CurLvl * PlayerData.ExplodeRadius_stat.ValuePerLvl;
			}
			return r;
        }
    }

    public float AccelerationTime
	{
		get
		{
			float r = base_accelerationTime;
			if (control == ControlType.Player)
			{
				r += PlayerData.AccelerationTime_stat.CurLvl * PlayerData.AccelerationTime_stat.ValuePerLvl;
			}
			return r;
		}
    }

    public float RespawnAfterKillTime
    {
        get
        {
			float r = base_respawnTimeAfterKill;
			if (control == ControlType.Player)
			{
				r += PlayerData.TimeAfterDestroy_stat.CurLvl * PlayerData.TimeAfterDestroy_stat.ValuePerLvl;
			}
			return r;
        }
    }

	public float RespawnAfterSuicideTime
	{
		get
		{
			float r = base_respawnTimeAfterSuicide;
			if (control == ControlType.Player)
			{
				r += PlayerData.TimeAfterSuicide_stat.CurLvl * PlayerData.TimeAfterSuicide_stat.ValuePerLvl;
			}
			return r;
		}
	}
	
	public float SuicideCD { get { return base_suicideCD; } }
	public float AccelerationCD { get { return base_accelerationCD; } }

    public float curMoveSpeed { get; set; }
    public float curRotateSpeed { get; set; }

	public float curRespawnAfterKillTime { get; private set; }
	public float curRespawnAfterSuicideTime { get; private set; }

	public float curSuicideCD { get; private set; }
	public float curAccelerationCD { get; private set; }

	public bool acceleration { get; private set; }
	public bool getFlag { get; private set; }

	public GameObject obj { get; private set; }

	public float RespawnTime { get; private set; }

	public DirectMove Movement { get; private set; }
	public RotateStandart Rotation { get; private set; }

	public Animator anim { get; private set; }

	public bool friendlyFire { get; set; }

	/// <summary>
	/// curMoveSpeed takes MoveSpeed here once, while there is no boost and no flag, so it holds the
	/// plain base speed.
	/// </summary>
	private void Awake()
	{
		curMoveSpeed = MoveSpeed;
		curRotateSpeed = base_rotateSpeed;
		curAccelerationCD = 0;

		Movement = new DirectMove(true);
		Rotation = new RotateStandart(true);

		anim = GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// Runs on each respawn. RespawnTime goes back to the kill delay until Suicide overrides it.
	/// Suicide is blocked for SuicideCD seconds after the robot spawns.
	/// </summary>
	private void OnEnable()
	{
		_suicide = false;
		hitPointsLeft = HitPoints;
		curAccelerationCD = 0;
		acceleration = false;
		RespawnTime = RespawnAfterKillTime;
		StartCoroutine(SuicideCdTimer());

		// DestroyRobot detaches this model and clears the field, so a new crashed model is built
		// for each life.
		if(CrashedModel == null && CrashedModelPref != null)
		{
			CrashedModel = Instantiate(CrashedModelPref);
            CrashedModel.transform.SetParent(transform);
			CrashedModel.SetActive(false);
			CrashedModel.transform.localPosition = Vector3.zero;
			CrashedModel.transform.localEulerAngles = Vector3.zero;
			CrashedModel.AddComponent<CrashModelDestroyer>();
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		// The root of the collider's hierarchy is checked, so a child collider still finds the
		// flag or point component.
		var s = col.transform.root.GetComponent<ObjectBase>();
		if (s != null)
		{
			// This is an exact type match, so subclasses of Flag or FlagPoint do not count here.
			if (s.GetType() == typeof(Flag))
			{
				var flg = (Flag)s;

				if (gettedFlag == null)
				{
					// A robot takes a loose flag, or one held at another team's point, but never a
					// flag sitting at its own team's point.
					if (flg.flagPoint == null || flg.flagPoint.ObjectTeam != ObjectTeam)
					{
						GetFlag(flg);
					}
				}
			}
			if (s.GetType() == typeof(FlagPoint))
			{
				var point = (FlagPoint)s;

				if (point != null && point.ObjectTeam == ObjectTeam)
				{
					print("enter to own flag point");

					if (gettedFlag != null)
					{
						SetFlagToFlagPoint(point);
					}
				}
			}
		}
	}

	private void Update()
	{
		UpdateAnim();
	}
	private void UpdateAnim()
	{
		if (anim == null)
			return;

		// Speeds between -1 and 1 count as idle: a current speed of 6 against a base of 4 gives a
		// blend of 1.5, while 0.5 gives 0.
		float blend = curMoveSpeed / base_moveSpeed;

		if (curMoveSpeed <= 1 && curMoveSpeed >= -1)
			blend = 0;

		anim.SetFloat("Blend", blend);
	}

	/// <summary>
	/// The flag is parented to the carry point and its collider is turned off so it cannot set off
	/// triggers while carried.
	/// </summary>
	private void GetFlag(Flag flg)
	{
		if (flg == null || flg.gameObject == null)
			return;

		if (gettedFlag != null)
		{
			DropFlag(this.transform.position);
		}

		gettedFlag = flg;
		gettedFlag.transform.localScale = Vector3.one;
		gettedFlag.transform.SetParent(flagPoint);
		gettedFlag.transform.localPosition = Vector3.zero;
		gettedFlag.flagPoint = null;
		gettedFlag.col.enabled = false;
		// A model without an Animator skips the animation, as UpdateAnim does.
		if (anim != null)
			anim.Play("GetFlag");

		EventsContainer.CallPickUpFlag(this, gettedFlag);
	}
	/// <summary>
	/// The drop event fires before the field is cleared, and the flag is passed to it as an
	/// argument.
	/// </summary>
	private void DropFlag(Vector3 pos)
	{
		if (gettedFlag == null || gettedFlag.gameObject == null)
			return;

		gettedFlag.gameObject.transform.SetParent(null);
		gettedFlag.gameObject.transform.localScale = Vector3.one;
		gettedFlag.gameObject.transform.position = pos;
		gettedFlag.col.enabled = true;

		EventsContainer.CallDropFlag(this, gettedFlag);

		gettedFlag = null;
	}
	private void SetFlagToFlagPoint(FlagPoint point)
	{
		if (gettedFlag == null)
			return;

		// The point receives the flag first; after that DropFlag places the flag at the point and
		// clears what the robot carries.
		point.AddFlag(gettedFlag, this);
		DropFlag(point.transform.position);
	}
	
	public void Stay()
	{
		curMoveSpeed = 0;
	}	

	public void SpawnModelObj(Transform point)
	{
		if (obj != null)
		{
			Destroy(obj);
		}
		obj = Instantiate(Model, point.position, point.rotation);
	}

	/// <summary>
	/// Half volume marks a self-destruct. destroyObj picks removal for good or disabling for
	/// RespawnTime.
	/// </summary>
	public void DestroyRobot(bool respawn, bool destroyObj)
	{
		float s = 1f;

		if (_suicide)
		{
			s = 0.5f;
		}

		SoundManager.PlayAtPoint(transform.position, SoundManager.Instance.sound_destroy, s);

		hitPointsLeft = 0;
		if (gettedFlag != null)
		{
			DropFlag(this.transform.position);
		}

		if (DestroyPrefab != null)
		{
            Instantiate(DestroyPrefab, transform.position, transform.rotation);
		}

		if(CrashedModel != null)
		{
			// The crashed model is detached so it stays in the scene while this object is off, and
			// it is pushed outward from just above the robot.
			CrashedModel.transform.SetParent(null);
			CrashedModel.SetActive(true);

			var rbs = CrashedModel.GetComponentsInChildren<Rigidbody>();
			foreach (var rb in rbs)
			{
				rb.AddExplosionForce(600, transform.position + Vector3.up, 25);
			}

			CrashedModel = null;
		}

		if(destroyObj == true)
			ObjectController.DestroyObject(this);
		else
			ObjectController.DisableObject(this, true, RespawnTime);
	}
	public void GetDamage(int damage, ObjectBase sender)
	{
		// Damage equal to the remaining points kills: 3 points left and 3 damage destroys the
		// robot, while 2 damage leaves 1 point. The kill event comes before the destroy.
		if (hitPointsLeft <= damage)
		{
			EventsContainer.CallKillObject(sender, this);
			DestroyRobot(true, false);
		}
		else
			hitPointsLeft -= damage;
	}

	public void Suicide()
	{
		// hitPointsLeft is 0 after a destroy, so a robot that is already down cannot blow itself
		// up again.
		if (curSuicideCD > 0 || hitPointsLeft < 1)
		{
			return;
		}

		Bomb bomb = new Bomb(DamageRadius, this, ExplodePrefab);
		bomb.Shoot(Damage);

		RespawnTime = RespawnAfterSuicideTime;
		// This flag makes DestroyRobot play its sound at half volume.
		_suicide = true;
		EventsContainer.CallSuicide(this);
		DestroyRobot(true, false);
	}
	public void Acceleration()
	{
		// Blocked during an active boost and while the acceleration cooldown runs.
		if (acceleration || curAccelerationCD > 0)
			return;

		acceleration = true;
		EventsContainer.CallAcceleration(this);

		// The two timers run side by side from the same moment. With the defaults the boost lasts
		// 6 s and the next boost is allowed 40 s after this one started.
		StartCoroutine(AccelerationTimer());
		StartCoroutine(AccelerationCdTimer());
	}

	private IEnumerator AccelerationTimer()
	{
		float time = AccelerationTime;

		while (time > 0 && acceleration)
		{
			time -= Time.deltaTime;
			yield return null;
		}
		acceleration = false;

		yield return null;
	}
	private IEnumerator AccelerationCdTimer()
	{
		curAccelerationCD = AccelerationCD;
		while (curAccelerationCD > 0)
		{
			curAccelerationCD -= Time.deltaTime;
			yield return null;
		}

		yield return null;
	}
	private IEnumerator SuicideCdTimer()
	{
		curSuicideCD = SuicideCD;
		while (curSuicideCD > 0)
		{
			curSuicideCD -= Time.deltaTime;
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// These are const so the Range attributes above can use them.
	/// </summary>
	public const float maxHitPoints = 800;
	public const float maxDamage = 900;
	public const float maxMoveSpeed = 10;
	public const float accelerationFactor = 1.5f;
}
