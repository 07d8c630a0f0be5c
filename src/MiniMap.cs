/*
 * Gives each object announced through EventsContainer.OnCreateObject a minimap marker. Awake
 * subscribes and OnDestroy unsubscribes. For each object it adds a MinimapTarget component and
 * picks a sprite from the object's exact type and whether it is the player robot. It then sets a
 * friend or enemy side from the team, chooses a colour, and asks the component to build its sprite
 * child.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
	public static MiniMap Instance;

	public Sprite sprite_player;
	public Sprite sprite_robot;
	public Sprite sprite_flag;
	public Sprite sprite_flagPoint;

	public Color col_player;
	public Color col_friend;
	public Color col_enemy;
	public Color col_neutral;

	public void UpdateTargets()
	{

	}

	// Use this for initialization
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}

		EventsContainer.OnCreateObject += AttachTargetToObject;
	}

	void OnDestroy()
	{
		Instance = null;
		EventsContainer.OnCreateObject -= AttachTargetToObject;
	}

	public void AttachTargetToObject(ObjectBase obj)
	{
		// An object that already carries a marker is skipped, so repeated creation events do not
		// stack markers.
		if (obj.GetComponent<MinimapTarget>() != null)
		{
			return;
		}

		Sprite targetSprite = null;
		TargetType type = TargetType.Robot;

		// GetType compares exact types, so a subclass of Robot, FlagPoint or Flag falls through
		// all three branches and gets a null sprite with the Robot type.
		if (obj.GetType() == typeof(Robot))
		{
			if (obj == GameController.playerRobot)
			{
				targetSprite = sprite_player;
				
			}
			else
			{
				targetSprite = sprite_robot;
			}

			type = TargetType.Robot;
		}
		else if (obj.GetType() == typeof(FlagPoint))
		{
			targetSprite = sprite_flagPoint;

			type = TargetType.FlagPoint;
		}
		else if (obj.GetType() == typeof(Flag))
		{
			targetSprite = sprite_flag;
			type = TargetType.Flag;
		}

		MinimapTarget targetComponent = obj.gameObject.AddComponent<MinimapTarget>();
		targetComponent.sprite_target = targetSprite;
		targetComponent.targetType = type;

		// Side is set only to Friend or Enemy here: any team other than the player's counts as
		// Enemy.
		if (obj.ObjectTeam == GameController.playerTeam)
		{
			targetComponent.targetSide = ObjectSide.Friend;
		}
		else
		{
			targetComponent.targetSide = ObjectSide.Enemy;
		}

		// The player robot is drawn white, whatever its side colour would be.
		if (obj != GameController.playerRobot)
		{
			switch (targetComponent.targetSide)
			{
				case ObjectSide.Friend: targetComponent.color = col_friend; break;
				case ObjectSide.Enemy: targetComponent.color = col_enemy; break;
				case ObjectSide.Neutral: targetComponent.color = col_neutral; break;
			}
		}
		else
		{
			targetComponent.color = Color.white;
		}

		targetComponent.CreateTarget();
	}
}
