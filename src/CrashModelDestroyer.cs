/*
 * Removes a wrecked model in two stages. After toGroundAfter seconds it makes every child
 * rigidbody nearly weightless and disables every child collider, then destroys the object
 * destroyAfter seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CrashModelDestroyer : MonoBehaviour
{
    public float destroyAfter = 4f;

    public float toGroundAfter = 5f;

    private void OnEnable()
    {
        StartCoroutine(ToGroundTimer());
    }

    private void MoveToGround()
    {
        var cols = GetComponentsInChildren<Collider>();
        var rbs = GetComponentsInChildren<Rigidbody>();

        foreach (var rb in rbs)
        {
            rb.mass = 0.01f;
        }

        foreach (var col in cols)
        {
            col.enabled = false;
        }
    }

    private IEnumerator ToGroundTimer()
    {
        float time = toGroundAfter;

        while(time > 0f)
        {
            time -= Time.deltaTime;
            yield return null;
        }

        MoveToGround();

        // With the default values, destruction happens about 5 + 4 = 9 seconds after enabling.
        Destroy(this.gameObject, destroyAfter);

        yield return null;
    }
}
