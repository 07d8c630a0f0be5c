/*
 * Each frame reads the cross-platform Vertical and Horizontal axes and drives the Target robot.
 * Forward speed is MoveSpeed times Vertical, and turning is base_rotateSpeed times Horizontal.
 * Nothing happens while Target is null.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MoveController : MonoBehaviour
{
    public static MoveController Instance;
    public Robot Target;
    /// <summary>
    /// Horizontal values whose magnitude is at or below this do not turn: 0.2 is ignored, while 0.5
    /// turns at half the base speed.
    /// </summary>
    public float rotateDead = 0.2f;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Target == null) return;

        UpdateMove();
        UpdateRotate();
    }

    private void UpdateRotate()
    {
        // Inside the dead zone curRotateSpeed keeps its last value.
        if (CrossPlatformInputManager.GetAxis("Horizontal") > rotateDead ||
            CrossPlatformInputManager.GetAxis("Horizontal") < -rotateDead)
        {
            Target.curRotateSpeed = Target.base_rotateSpeed * (CrossPlatformInputManager.GetAxis("Horizontal"));
            Target.Rotation.Rotate(Target.gameObject, Target.curRotateSpeed);
        }
    }

    private void UpdateMove()
    {
        // curMoveSpeed is overwritten every frame, so releasing the stick sets it to 0.
        Target.curMoveSpeed = Target.MoveSpeed * (CrossPlatformInputManager.GetAxis("Vertical"));

        Target.Movement.Move(Target.gameObject, Target.transform.forward, Target.curMoveSpeed);
    }
}
