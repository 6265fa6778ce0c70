using UnityEngine;

/// <summary>
/// A fixed set of scene objects reused in place of new instances: the objects start hidden and a
/// spawn moves one to the given place and shows it with its children.
/// </summary>
public class GameObjectPool {

	GameObject[] objects;
	int next;

	public GameObjectPool(GameObject[] pooledObjects, bool hideObjects){
		objects = pooledObjects ?? new GameObject[0];
		if(hideObjects){
			foreach(GameObject go in objects)
				go.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Shows a pooled object picked at random; null when the pool is empty.
	/// </summary>
	public GameObject SpawnRandom(Vector3 position, Quaternion rotation){
		if(objects.Length == 0)
			return null;
		return Place(objects[Random.Range(0, objects.Length)], position, rotation, true);
	}

	/// <summary>
	/// Takes the pooled objects in turn, starting again after the last.
	/// </summary>
	public GameObject Spawn(Vector3 position, Quaternion rotation, bool activate){
		if(objects.Length == 0)
			return null;
		GameObject go = objects[next];
		next = (next + 1) % objects.Length;
		return Place(go, position, rotation, activate);
	}

	GameObject Place(GameObject go, Vector3 position, Quaternion rotation, bool activate){
		go.transform.position = position;
		go.transform.rotation = rotation;
		if(activate)
			go.SetActiveRecursively(true);
		return go;
	}
}
