/*
 * Turns an object about its Y axis at a speed in degrees per second, unless turning is switched
 * off.
 */
using UnityEngine;

public class RotateStandart : IRotate
{
    public bool canRotate { get; private set; }

    public RotateStandart(bool _enableRotation = true)
    {
        canRotate = _enableRotation;
    }

    public void Rotate(GameObject entity, float speed)
    {
        if (!canRotate)
            return;

        // Scaled by frame time: speed 25 over a 0.02 s frame turns 0.5 degrees.
        var a = speed * Time.deltaTime;

        entity.transform.Rotate(0, a, 0);
    }

    public void EnableRotate()
    {
        canRotate = true;
    }

    public void DisableRotate()
    {
        canRotate = false;
    }
}
