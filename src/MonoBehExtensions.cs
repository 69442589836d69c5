using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The engine's Invoke family and StartCoroutine taking methods instead of their names. The method
/// must be the behaviour's own, as the engine calls it by name.
/// </summary>
public static class MonoBehExtensions
{
	public static void Invoke(this MonoBehaviour mb, Action method, float time)
	{
		mb.Invoke(method.Method.Name, time);
	}

	public static void CancelInvoke(this MonoBehaviour mb, Action method)
	{
		mb.CancelInvoke(method.Method.Name);
	}

	/// <summary>
	/// Invokes the method after time, replacing any invocation of it still pending.
	/// </summary>
	public static void Reinvoke(this MonoBehaviour mb, Action method, float time)
	{
		mb.CancelInvoke(method);
		mb.Invoke(method, time);
	}

	public static void ReinvokeRepeating(this MonoBehaviour mb, Action method, float time, float repeatRate)
	{
		mb.CancelInvoke(method);
		mb.InvokeRepeating(method.Method.Name, time, repeatRate);
	}

	public static Coroutine StartCoroutine(this MonoBehaviour mb, Func<IEnumerator> routine)
	{
		return mb.StartCoroutine(routine());
	}
}
