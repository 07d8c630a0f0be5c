/*
 * Keeps a static registry of live objects keyed by uint id and manages their life cycle.
 * CreateObject instantiates a copy and registers it under the lowest free id. DestroyObject
 * unregisters and destroys. DisableObject hides an object, can hand it to the Spawner, and raises
 * an event; EnableObject reactivates one in place. Because the dictionary is static, OnDestroy
 * clears it so that stale entries do not outlive this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectController : MonoBehaviour
{
	public ObjectController()
	{

	}

	static Dictionary<uint, ObjectBase> _objects = new Dictionary<uint, ObjectBase>();

	public static Dictionary<uint, ObjectBase> Objects
	{
		get
		{
			return _objects;
		}
		private set { _objects = value; }
	}

	public static uint GetNewID()
	{
		uint id = 1;
		// Linear scan for the lowest unused id from 1: with ids 1, 2 and 4 taken, it returns 3.
		for (; Objects.ContainsKey(id); id++);
		return id;
	}

    static void AddObject(ObjectBase newObj)
    {
        // An unregistered object still at the default Id 0 passes this check, since GetNewID never
        // issues 0.
        if (Objects.ContainsKey(newObj.Id))
            return;
        newObj.SetObjectID(GetNewID());
        Objects.Add(newObj.Id, newObj);
    }

    static void RemoveObject(uint id)
    {
        if (!Objects.ContainsKey(id))
            return;
        Objects.Remove(id);
    }

    public static void DestroyAll()
	{
		foreach(var item in Objects)
		{
			if (item.Value != null)
			{
                // This passes a GameObject, so it binds to Unity's inherited destroy call rather
                // than DestroyObject(ObjectBase). The dictionary is not touched while it is being
                // enumerated.
                DestroyObject(item.Value.gameObject);
			}
		}

		Objects.Clear();
	}

	void OnDestroy()
	{
		Objects.Clear();
	}

	public static void RemoveAll(bool respawn)
	{
		foreach (var item in Objects)
		{
            // Every registered object is disabled with respawn time 0, and all stay in the
            // registry.
            DisableObject(item.Value, respawn, 0);
		}
	}

    public static ObjectBase CreateObject(ObjectBase obj, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Instantiate(obj.gameObject, position, rotation);
        ObjectBase component = copy.GetComponent<ObjectBase>();
        AddObject(component);
        return component;
    }

    public static ObjectBase EnableObject(ObjectBase obj, Vector3 position, Quaternion rotation)
    {
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.gameObject.SetActive(true);
        EventsContainer.CallEnableObject(obj);
        return obj;
    }

    public static void DestroyObject(ObjectBase obj)
    {
        // Detaching the main camera stops it being destroyed along with the player robot's
        // hierarchy.
        if (obj == GameController.playerRobot)
        {
            Camera.main.transform.SetParent(null);
        }

        RemoveObject(obj.Id);
        Destroy(obj.gameObject);
    }

    public static void DisableObject(ObjectBase obj, bool respawn, float respawnTime = 0f)
    {
        if (obj == GameController.playerRobot)
        {
            Camera.main.transform.SetParent(null);
        }

        // Deactivation comes before respawn scheduling and the event, so listeners see the object
        // already inactive.
        obj.gameObject.SetActive(false);

        if (respawn)
        {
            Spawner.Instance.RespawnObject(obj, respawnTime);
        }

        EventsContainer.CallDisableObject(obj);
    }
}
