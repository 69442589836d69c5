/*
 * When the object starts, it unloads unused assets and then forces a garbage collection.
 */
using System;
using UnityEngine;

public class IntersceneLoader : MonoBehaviour
{
	void Start()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
