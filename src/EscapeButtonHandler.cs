using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The back key: a listener kept under the persistent anchor reads Escape each frame and calls
/// EscapeButtonAction on the backable registered most recently. Registering again moves a
/// backable to the top; destroyed ones are passed over.
/// </summary>
public static class EscapeButtonHandler
{
	private static readonly List<IEscapeBackable> backables = new List<IEscapeBackable>();
	private static Listener listener;

	private class Listener : MonoBehaviour
	{
		void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Back();
			}
		}
	}

	public static void Init()
	{
		if(listener == null)
		{
			listener = PersistentAnchor.Get().gameObject.AddComponent<Listener>();
		}
	}

	public static void Register(IEscapeBackable backable)
	{
		backables.Remove(backable);
		backables.Add(backable);
	}

	public static void Deregister(IEscapeBackable backable)
	{
		backables.Remove(backable);
	}

	private static void Back()
	{
		backables.RemoveAll(b => b is Object o && o == null);
		if(backables.Count > 0)
		{
			backables[backables.Count - 1].EscapeButtonAction();
		}
	}
}
