/*
 * Moves an object by writing its transform directly each frame, with a switch that blocks
 * movement.
 */
using UnityEngine;

public class DirectMove : IMove
{
    public bool canMove { get; private set; }

    /// <summary>
    /// Простейшая реализация перемещения - через запись трансформ. Не учитывает физику.
    /// </summary>
    public DirectMove(bool enableMove = true)
    {
        canMove = enableMove;
    }

    public void Move(GameObject go, Vector3 dir, float speed)
    {
        if (!canMove)
        {
            return;
        }

        // Negative speed moves backwards at half rate: a speed of -4 along dir becomes -2 units
        // per second.
        if (speed < 0)
        {
            speed /= 2;
        }

        go.transform.position += dir.normalized * speed * Time.deltaTime;
    }

    public void EnableMove()
    {
        canMove = true;
    }

    public void DisableMove()
    {
        canMove = false;
    }
}
