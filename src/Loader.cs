using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the startup screen from a persistent object. It initializes Global in stages, reports
/// session analytics, loads the Menu scene asynchronously, and then either shows the privacy policy
/// or waits briefly for an entry interstitial. The bar and label advance at each stage, with label
/// texts drawn from strings. ContinueWithLoad is the single finish point, reached directly or
/// through InterstitialClosedEvent when the ad closes. It restores saves and menu input, then
/// destroys the loader.
/// </summary>
public class Loader : MonoBehaviour, IEscapeBackable
{
	public TextMesh waitLabel;
	public ProgressBar bar;
	public MIVEFEN.Other.Info.PrivacyPolicy privacyPolicy;

	/// <summary>
	/// Shared by Load and LoadManual so the label switches to the fourth text only once, when scene
	/// progress first passes 0.5.
	/// </summary>
	private bool changedTextOnLoad = false;

	void Awake()
	{
		instance = this;
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
		// Keeps this object and its running coroutines alive when Menu replaces the current scene.
		GameObject.DontDestroyOnLoad(gameObject);

		// Closing the entry ad finishes loading; the handler is removed in OnDestroy.
		MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.InterstitialClosedEvent += EntryAdClosed;
	}

	void Start()
	{
		// Menu input stays blocked from here until ContinueWithLoad.
		MenuControl.InputSuppressedByLoader = true;
		Application.backgroundLoadingPriority = ThreadPriority.High;

		// Fills the six texts indexed 0 to 5 by the stages; this must happen before Load starts.
		for(var i = 0; i < 6; i++)
		{
			usedStrings.Add(strings.PopRandom());
		}

		StartCoroutine("Load");
	}

	public void EscapeButtonAction()
	{

	}

	void OnDestroy()
	{
		MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.InterstitialClosedEvent -= EntryAdClosed;
		EscapeButtonHandler.Deregister(this);
		instance = null;
	}

	public void EntryAdClosed()
	{
		ContinueWithLoad();
	}

	public static bool allowGpsSignInAfterAd = false;

	private IEnumerator Load()
	{
		bar.Set(0.1f);
		waitLabel.text = usedStrings[0];
		// Each yield gives one frame, so the bar and label render before the next blocking step.
		yield return null;

		Global.Init();
		// Saves stay suppressed until Autodestroy.
		SaveManager.Instance.SuppressSaves = true;


		bar.Set(0.2f);
		waitLabel.text = usedStrings[1];
		yield return null;

		Global.LateInit();
		bar.Set(0.4f);
		waitLabel.text = usedStrings[2];
		yield return null;

		ReportToAnalytics();

		if(GameSessionInfo.IsFirst())
		{
			CreationHelper.SpawnScriptInstance<FirstSessionAnalyticsTimer>(PersistentAnchor.Get());
		}

		yield return null;

		// When useGoogleDrive is set, Load stops here and the scene load runs only through
		// LoadManualStart.
		if(!GameServices.useGoogleDrive)
		{
			AsyncOperation asyncOp = SceneManager.LoadSceneAsync("Menu");

			while(!asyncOp.isDone)
			{
				yield return null;

				if(!changedTextOnLoad && asyncOp.progress > 0.5f)
				{
					changedTextOnLoad = true;
					waitLabel.text = usedStrings[3];
				}

				// Scene progress maps onto the bar from 0.4 to 0.6, so progress 0.5 shows 0.5.
				bar.Set(0.4f + asyncOp.progress * 0.2f);

			}

			// With a privacy policy object present, the ad wait is skipped and the flow continues
			// from that object.
			if(privacyPolicy != null)
			{
				privacyPolicy.gameObject.SetActive(true);
			}
			else
			{
				yield return StartCoroutine("WaitForInterstitialCache");
			}
		}
	}

	/// <summary>
	/// Static, so LoadManual starts at most once per application run, even across Loader instances.
	/// </summary>
	private static bool loadManualStarted = false;

	public void LoadManualStart()
	{
		if(loadManualStarted)
		{
			return;
		}

		loadManualStarted = true;

		StartCoroutine("LoadManual");
	}

	private IEnumerator LoadManual()
	{
		AsyncOperation asyncOp = SceneManager.LoadSceneAsync("Menu");

		while(!asyncOp.isDone)
		{
			yield return null;

			if(!changedTextOnLoad && asyncOp.progress > 0.5f)
			{
				changedTextOnLoad = true;
				waitLabel.text = usedStrings[3];
			}

			bar.Set(0.4f + asyncOp.progress * 0.2f);

		}

		if(privacyPolicy != null)
		{
			privacyPolicy.gameObject.SetActive(true);
		}
		else
		{
			yield return StartCoroutine("WaitForInterstitialCache");
		}
	}

	private IEnumerator WaitForInterstitialCache()
	{
		waitLabel.text = usedStrings[4];

		float timeout = adLoadTimeout;

		// Only non-premium players who have used at least 50 fuel get the ad wait; everyone else
		// continues at once.
		if(!PlayerData.IsPremium() && ProfileData.TotalUsedFuel >= 50)
		{
			while(!AdManager.IsEntryInterstitialReady() && timeout > 0.0f)
			{
				// The bar moves from 0.6 to 1.0 as the timeout runs down: with 5 s and 2 s
				// elapsed, 0.6 + 0.4 × 0.4 = 0.76.
				bar.Set(0.6f + 0.4f * (1.0f - timeout / adLoadTimeout));
				timeout -= Time.deltaTime;
				yield return null;
			}

			if(AdManager.IsEntryInterstitialReady())
			{
				// Showing the ad defers ContinueWithLoad to EntryAdClosed.
				AdManager.ShowEntryInterstitial();
			}
			else
			{
				ContinueWithLoad();
			}
		}
		else
		{
			ContinueWithLoad();
		}

		bar.Set(1.0f);
		waitLabel.text = usedStrings[5];
	}

	private void PrivacytPolicyClosed(bool arg0)
	{
		StartCoroutine("WaitForInterstitialCache");
	}

	private float adLoadTimeout = 5.0f;

	public void ContinueWithLoad()
	{
		// This runs on every call, before the guard.
		MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.MarkLoaderFinished();

		// A second call, such as a late ad close, returns here.
		if(continueProcessed)
		{
			return;
		}

		continueProcessed = true;

		if(InstantVideo.instance != null)
		{
			InstantVideo.instance.Refresh();
		}

		Autodestroy();
		MenuControl.InputSuppressedByLoader = false;
	}

	private bool continueProcessed = false;

	private void ReportToAnalytics()
	{
		Dictionary<string, object> analyticParams;

		// Returning players get two immediate events; a first session queues one pending event
		// instead.
		if(GameSessionInfo.sessionNumber > 1)
		{
			analyticParams = new Dictionary<string, object>()
			{
				{ "entry_hour", GetAnalyticsTime() },
				{ "burned_fuel", ProfileData.TotalUsedFuel },
				{ "equipped_car_id", "c" + CarManager.Instance.CurrentPlayerCarId },
				{ "current_tier", "T" + RaceManager.Instance.UnlockedTier },
				{ "previous_session_number", GameSessionInfo.sessionNumber - 1 },
				{ "session_number", GameSessionInfo.sessionNumber }
			};

			// notif_id is included only when LaunchNotifId is non-empty.
			if(!string.IsNullOrEmpty(Notifications.LaunchNotifId))
			{
				analyticParams.Add("notif_id",  Notifications.LaunchNotifId);
			}

			Analytics.ReportEvent("session_start_basic", analyticParams);

			const string KEY = "session_start_adv";


			analyticParams = new Dictionary<string, object>()
			{
				{ "spend_silver_upgrades", ProfileData.TotalUpgradeCash },
				{ "spend_gold_upgrades", ProfileData.TotalUpgradePremium },
				{ "spend_silver_cars", ProfileData.TotalCarCash },
				{ "spend_gold_cars", ProfileData.TotalCarPremium },
				{ "total_early", ProfileData.TotalEarlyShifts },
				{ "total_perfect", ProfileData.TotalPerfectShifts },
				{ "total_late", ProfileData.TotalLateShifts }
			};

			Analytics.ReportEvent(KEY, analyticParams);
		}
		else
		{
			const string KEY = "1st_session_start";

			analyticParams = new Dictionary<string, object>() {
				{ "loader", 1 }
			};

			Analytics.AddPendingEvent(KEY, analyticParams);
		}
	}

	private string GetAnalyticsTime()
	{
		// The hour is rounded up unless the minute is 0: 14:30 gives 15, reported as "14-15";
		// 23:30 gives 0, reported as "23-0"; 2:30 gives 3, reported as "0-3".
		int minute = DateTime.Now.Minute;

		int h = minute >= 1
			? DateTime.Now.AddHours(1).Hour 
			: DateTime.Now.Hour;

		switch(h)
		{
		case 1:
		case 2:
		case 3:
			return "0-3";
		case 4:
		case 5:
			return "3-5";
		case 0:
			return "23-0";
		default:
			return (h-1) + "-" + h;
		}
	}

	private void Autodestroy()
	{
		// Saves are re-enabled before the object goes; OnDestroy then removes the ad handler and
		// clears instance.
		SaveManager.Instance.SuppressSaves = false;

		InstantVideo.CanShowPromo(true);
		GameObject.Destroy(gameObject);
	}

	public static Loader instance = null;

	private List<string> strings = new List<string>()
	{
		"Acquiring police files...",
		"Adding little tweaks...",
		"Adjusting aerodynamics...",
		"Adjusting compression ratio...",
		"Blending colours... ",
		"Checking for imperfections...",
		"Cleaning air vents...",
		"Cooling down turbochargers...",
		"Decreasing intake temperatures...",
		"Derusting metal plates...",
		"Drawing finish line...",
		"Filling engine fluids...",
		"Filling oil...",
		"Getting crackers for celebration party...",
		"Importing cars...",
		"Kicking up the tires...",
		"Loading the game...",
		"Polishing seat upholstery...",
		"Preparing a fireworks display...",
		"Refilling nitrous tank...",
		"Replacing filters...",
		"Replacing superchargers...",
		"Saving whales...",
		"Searching for criminal records...",
		"Setting weight distribution...",
		"Shaving cats...",
		"Spinning rims...",
		"Testing fuel efficiency...",
		"Testing the bass...",
		"Tuning engines...",
		"Watering horses..."
	};

	private List<string> usedStrings = new List<string>();
}
