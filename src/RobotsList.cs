/*
 * Copies the robot prefabs set in the inspector into static lookups: a list, and a dictionary
 * keyed by prefabID.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotsList : MonoBehaviour
{
    private static Dictionary<int, Robot> _robots = new Dictionary<int, Robot>();
    public static Dictionary<int, Robot> Robots
    {
        get { return _robots; }
        private set { _robots = value; }
    }

    [SerializeField]
    private List<Robot> _list = new List<Robot>();
    public static List<Robot> list { get; private set; }

    private void Awake()
    {
        LoadData();
    }

    private void LoadData()
    {
        list = _list;
        foreach (var b in _list)
        {
            // The first prefab with a given ID wins. The dictionary is static, so entries stay
            // after this component is gone.
            if (!Robots.ContainsKey(b.prefabID))
            {
                Robots.Add(b.prefabID, b);
            }
        }
    }
}
