using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawned by the Loader in the player's first session. When the session ends (the first pause or the
/// quit) it adds the session's length in seconds to the pending "1st_session_end" event, sends that
/// event with the race funnels still pending (RaceUI leaves the tutorial races' ones to it) and
/// removes itself.
/// </summary>
public class FirstSessionAnalyticsTimer : MonoBehaviour
{
	const string EventName = "1st_session_end";
	static readonly string[] RaceEventNames = { "1st_session_1tut", "1st_session_2tut", "1st_session_street", "1st_session_ranking", "1st_session_boss" };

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
		foreach (string raceEventName in RaceEventNames)
		{
			Analytics.ReportPendingEvent(raceEventName);
		}

		// Disabled at once so a quit right after the pause does not report again before the destroy.
		enabled = false;
		Destroy(this);
	}
}
