using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawned by the Loader in the player's first session. When the session ends (the first pause or the
/// quit) it adds the session's length in seconds to the pending "1st_session_end" event, sends that
/// event and removes itself.
/// </summary>
public class FirstSessionAnalyticsTimer : MonoBehaviour
{
	const string EventName = "1st_session_end";

	float startTime;

	void Awake()
	{
		startTime = Time.unscaledTime;
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			ReportSessionEnd();
		}
	}

	void OnApplicationQuit()
	{
		ReportSessionEnd();
	}

	void ReportSessionEnd()
	{
		Analytics.AddPendingEvent(EventName, new Dictionary<string, object> {
			{ "session_length", Mathf.RoundToInt(Time.unscaledTime - startTime) }
		});
		Analytics.ReportPendingEvent(EventName);

		// Disabled at once so a quit right after the pause does not report again before the destroy.
		enabled = false;
		Destroy(this);
	}
}
