using System;
using UnityEngine;

/// <summary>
/// Gives one unit of fuel per ReloadSeconds of real time while the tank is below PlayerData.MaxFuel.
/// The start of the running interval is kept in DateTimeStore, so the time the game was closed
/// counts too. Within a run the clock follows the engine's unscaled time, set from the device clock
/// at start and on every resume. On pause and quit the time to a full tank goes to the widget, the
/// watch and a local notification.
/// </summary>
public class FreeFuelTimer : MonoBehaviour
{
	public const int ReloadSeconds = 600;
	private const string StartDateKey = "FreeFuelStart";

	private static FreeFuelTimer instance;

	private DateTime syncedNow;
	private float syncedTime;

	private DateTime Now { get { return syncedNow.AddSeconds(Time.unscaledTime - syncedTime); } }

	public static void Create()
	{
		CreationHelper.SpawnScriptInstance<FreeFuelTimer>(PersistentAnchor.Get());
	}

	/// <summary>
	/// The time left until the next unit; a whole interval while none is running yet.
	/// </summary>
	public static int SecondsToNextFuel
	{
		get
		{
			DateTime? start = DateTimeStore.Get(StartDateKey);
			return start.HasValue ? Mathf.Max(0, Mathf.CeilToInt((float)(start.Value.AddSeconds(ReloadSeconds) - instance.Now).TotalSeconds)) : ReloadSeconds;
		}
	}

	void Awake()
	{
		instance = this;
		SyncClock();
		AppStateEventDispatcher.WillPause += ReportTimeToFull;
		AppStateEventDispatcher.WillQuit += ReportTimeToFull;
	}

	void OnDestroy()
	{
		AppStateEventDispatcher.WillPause -= ReportTimeToFull;
		AppStateEventDispatcher.WillQuit -= ReportTimeToFull;
	}

	void OnApplicationPause(bool paused)
	{
		if (!paused)
			SyncClock();
	}

	void SyncClock()
	{
		syncedNow = DateTime.UtcNow;
		syncedTime = Time.unscaledTime;
	}

	void Update()
	{
		if (PlayerData.IsFuelFull())
		{
			DateTimeStore.Remove(StartDateKey);
			return;
		}

		DateTime now = Now;
		DateTime? start = DateTimeStore.Get(StartDateKey);
		// A tank that has just dropped below full starts a new interval; so does a clock turned back.
		if (!start.HasValue || start.Value > now)
		{
			DateTimeStore.Set(StartDateKey, now);
			return;
		}

		int units = (int)((now - start.Value).TotalSeconds / ReloadSeconds);
		if (units > 0)
		{
			DateTimeStore.Set(StartDateKey, start.Value.AddSeconds(units * ReloadSeconds));
			PlayerData.AddFuel(units);
		}
	}

	void ReportTimeToFull()
	{
		DateTime? start = DateTimeStore.Get(StartDateKey);
		if (!start.HasValue || PlayerData.IsFuelFull())
			return;

		int fuel = (int)PlayerData.Fuel;
		DateTime full = start.Value.AddSeconds((PlayerData.MaxFuel - fuel) * ReloadSeconds);
		int tier = RaceManager.Instance.UnlockedTier;

		GraphicalNotifications.SetTimer("fuel", "Free fuel", "Tank full", Mathf.CeilToInt((float)(full - Now).TotalSeconds));
		// The watch counts up from the time the tank would have been empty.
		GraphicalNotifications.SetWatch(PlayerData.MaxFuel, start.Value.AddSeconds(-fuel * ReloadSeconds).ToLocalTime(), ReloadSeconds, tier, "T" + tier);
		if (Options.NotificationsEnabled)
			Notifications.Instance.CreateNotification("fuelrefill", full.ToLocalTime(), "Your tank is full", "Start your Engine and Race!");
	}
}
