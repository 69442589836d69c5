using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class MonoBehExtensions
{
	public static void CancelInvoke(this MonoBehaviour mb, Action method) { throw new System.NotImplementedException(); }
	public static void Invoke(this MonoBehaviour mb, Action method, float time) { throw new System.NotImplementedException(); }
	public static void Reinvoke(this MonoBehaviour mb, Action method, float time) { throw new System.NotImplementedException(); }
	public static void ReinvokeRepeating(this MonoBehaviour mb, Action method, float time, float repeatRate) { throw new System.NotImplementedException(); }
	public static Coroutine StartCoroutine(this MonoBehaviour mb, Func<IEnumerator> routine) { throw new System.NotImplementedException(); }
}
