using System;
using UnityEngine;

/// <summary>
/// Persistent component that turns the engine's application messages into static events. Pause and
/// resume are not passed on while Global.PauseEventSuppressed holds (the Loader scene).
/// </summary>
public class AppStateEventDispatcher : MonoBehaviour
{
	public static event Action WillPause;
	public static event Action WillResume;
	public static event Action WillQuit;

	public static void Create()
	{
		CreationHelper.SpawnScriptInstance<AppStateEventDispatcher>(PersistentAnchor.Get());
	}

	void OnApplicationPause(bool paused)
	{
		if (Global.PauseEventSuppressed())
			return;

		Action handler = paused ? WillPause : WillResume;
		if (handler != null)
			handler();
	}

	void OnApplicationQuit()
	{
		if (WillQuit != null)
			WillQuit();
	}
}
