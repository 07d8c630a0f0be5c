/*
 * Attribute holding inspector limits, with a serializable range whose GetRandomValue picks a float
 * between rangeStart and rangeEnd, both ends inclusive in Unity's float overload.
 */
using System;
using UnityEngine;

public class MinMaxRangeAttribute : PropertyAttribute
{
    public float minLimit;
    public float maxLimit;

    public MinMaxRangeAttribute(float minLimit, float maxLimit)
    {
        this.minLimit = minLimit;
        this.maxLimit = maxLimit;
    }

    [Serializable]
    public class MinMaxRange
    {
        public float rangeStart;
        public float rangeEnd;

        public float GetRandomValue()
        {
            return UnityEngine.Random.Range(rangeStart, rangeEnd);
        }
    }
}
