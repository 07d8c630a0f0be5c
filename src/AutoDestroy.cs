/*
 * Destroys its GameObject a set number of seconds after Start.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float time = 1f;
    void Start()
    {
        Destroy(gameObject, time);
    }
}
