/*
 * Shared game enums; every member starts at 1, so an unset zero field matches none of them.
 */
using UnityEngine;

//enums for all project
public enum Team {
	Team_red = 1,
	Team_blue = 2,
}

public enum RobotType {
	Default = 1,
	Runner = 2,
	Bomber = 3,
}

public enum ControlType {
	Player = 1,
	AI = 2,
}

public enum CamViewMode {
	Object = 1,
	Top = 2,
}

public enum TargetType {
	Robot = 1,
	Flag = 2,
	FlagPoint = 3,
}

public enum ObjectSide {
	Friend = 1,
	Enemy = 2,
	Neutral = 3,
}
