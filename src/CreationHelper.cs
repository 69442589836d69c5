using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class CreationHelper
{
	public static T Spawn<T>(string prefabPath, Vector3 position) where T : Component { throw new System.NotImplementedException(); }
	public static T Spawn<T>(string prefabPath) where T : Component { throw new System.NotImplementedException(); }
	public static T SpawnLocal<T>(Object prefab, Transform parent) where T : Component { throw new System.NotImplementedException(); }
	public static T SpawnLocal<T>(string prefabPath, Transform parent, Vector3 localPosition) where T : Component { throw new System.NotImplementedException(); }
	public static T SpawnLocal<T>(string prefabPath, Transform parent) where T : Component { throw new System.NotImplementedException(); }
	public static T SpawnScriptInstance<T>(Transform parent) where T : Component { throw new System.NotImplementedException(); }
}
