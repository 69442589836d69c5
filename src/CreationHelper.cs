/*
 * The position overloads build on the plain Spawn and SpawnLocal ones and set the placement after
 * instantiation, while SpawnScriptInstance uses AddComponent on a fresh object instead of a
 * prefab.
 */
using UnityEngine;

/// <summary>
/// Creates objects from prefabs in Resources, or new objects carrying a script.
/// </summary>
public static class CreationHelper
{
	public static T Spawn<T>(string prefabPath) where T : Component
	{
		return Object.Instantiate(Resources.Load<T>(prefabPath));
	}

	public static T Spawn<T>(string prefabPath, Vector3 position) where T : Component
	{
		T spawned = Spawn<T>(prefabPath);
		spawned.transform.position = position;
		return spawned;
	}

	/// <summary>
	/// Instantiates the prefab under parent, keeping its local placement.
	/// </summary>
	public static T SpawnLocal<T>(Object prefab, Transform parent) where T : Component
	{
		Object spawned = Object.Instantiate(prefab, parent);
		// A GameObject prefab clones to a GameObject, so T is fetched from it; a component prefab
		// clones to that component's copy, which is cast straight to T.
		GameObject go = spawned as GameObject;
		return go != null ? go.GetComponent<T>() : (T)spawned;
	}

	public static T SpawnLocal<T>(string prefabPath, Transform parent) where T : Component
	{
		// Because the prefab is loaded as T, it takes the cast branch above.
		return SpawnLocal<T>(Resources.Load<T>(prefabPath), parent);
	}

	public static T SpawnLocal<T>(string prefabPath, Transform parent, Vector3 localPosition) where T : Component
	{
		T spawned = SpawnLocal<T>(prefabPath, parent);
		spawned.transform.localPosition = localPosition;
		return spawned;
	}

	public static T SpawnScriptInstance<T>(Transform parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		// With worldPositionStays false, the new object sits at the parent's local origin rather
		// than the world origin.
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}
}
