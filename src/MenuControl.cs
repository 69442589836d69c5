using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu scene's controller: its panes (one field per pane, as the scene holds them) shown one
/// at a time with a history for going back, its windows, the input flags that MenuButton and the
/// popups read, the level-up popups and the start of a race, where the ambient sound gives way to
/// the carrier. Back on the menu after a race it opens the results.
/// </summary>
public class MenuControl : MonoBehaviour, IEscapeBackable
{
	public static MenuControl instance;

	public static bool InputSuppressed;
	public static bool InputSuppressedByLoader;

	public static bool InputEnabled
	{
		get { return !InputSuppressed && !InputSuppressedByLoader; }
	}

	private const float TransitionTime = 0.3f;

	public Pane mainPane;
	public ProfilePane profilePane;
	public OptionsPane optionsPane;
	public DealerPane dealerPane;
	public UpgradePane upgradePane;
	public CustomizePane customizePane;
	public GaragePane garagePane;
	public MapPane mapPane;
	public ShopPane shopPane;
	public MechanicPane mechanicPane;
	public ResultsPane resultsPane;
	public DailyPane dailyPane;
	public BossCarPane bossCarPane;

	public NotificationsPromptWindow notifPromptWindow;
	public RankingWindow rankingWindow;
	public RaterWindow raterWindow;
	public QuickUpgradesWindow quickUpgradesWindow;
	public InitialNameWindow initialNameWindow;
	public StarterPackWindow starterPackWindow;
	public AgentWindow agentWindow;
	public CreditsWindow creditsWindow;
	public SocialPromotionWindow socialWindow;

	/// <summary>
	/// Where the next GoBack leads instead of the previous pane; used once.
	/// </summary>
	public PaneType? forceNextPane;

	private Dictionary<PaneType, Pane> panes;
	private readonly List<Pane> history = new List<Pane>();
	private Pane shown;
	private RaceData pendingRace;
	private bool raceLoading;

	/// <summary>
	/// The starter pack opens by itself on the first menu of a session only.
	/// </summary>
	private static bool starterPackOffered;

	void Awake()
	{
		instance = this;
		EscapeButtonHandler.Register(this);
	}

	void Start()
	{
		panes = new Dictionary<PaneType, Pane>();
		AddPane(PaneType.Main, mainPane);
		AddPane(PaneType.Profile, profilePane);
		AddPane(PaneType.Options, optionsPane);
		AddPane(PaneType.CarShop, dealerPane);
		AddPane(PaneType.Upgrades, upgradePane);
		AddPane(PaneType.Customize, customizePane);
		AddPane(PaneType.Garage, garagePane);
		AddPane(PaneType.Map, mapPane);
		AddPane(PaneType.Shop, shopPane);
		AddPane(PaneType.Mechanic, mechanicPane);
		AddPane(PaneType.Results, resultsPane);
		AddPane(PaneType.Daily, dailyPane);
		AddPane(PaneType.BossCar, bossCarPane);

		foreach(Window window in new Window[] { notifPromptWindow, rankingWindow, raterWindow, quickUpgradesWindow, initialNameWindow, starterPackWindow, creditsWindow })
		{
			if(window != null)
			{
				window.gameObject.SetActive(false);
			}
		}
		agentWindow.Init();
		AmbientAudio.Instance.Play();

		history.Add(mainPane);
		if(Race.current != null)
		{
			if(Race.current.quitToShop)
			{
				forceNextPane = PaneType.Shop;
			}
			history.Add(resultsPane);
		}
		Display(history[history.Count - 1]);

		if(TutorialManager.Instance.Step < TutorialStep.Start)
		{
			initialNameWindow.Show();
		}
		else if(PromotionManager.Instance.HasStarterPackActive() && !starterPackOffered)
		{
			starterPackOffered = true;
			starterPackWindow.ShowForCurrent();
		}
		starterPackWindow.mainButton.SetActive(PromotionManager.Instance.HasStarterPackActive());
	}

	/// <summary>
	/// The tutorial's races start from the main pane, one after the other, once the name is chosen.
	/// </summary>
	void Update()
	{
		RaceData due = TutorialManager.Instance.GetDueRace();
		if(due != null && shown == mainPane && !raceLoading)
		{
			GoRace(due);
		}
	}

	void AddPane(PaneType type, Pane pane)
	{
		if(pane != null)
		{
			pane.type = type;
			panes[type] = pane;
			pane.Init();
			pane.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Input held off by a transition or a pane is given back, so the next scene starts with it.
	/// </summary>
	void OnDestroy()
	{
		InputSuppressed = false;
		EscapeButtonHandler.Deregister(this);
		if(panes != null)
		{
			foreach(Pane pane in panes.Values)
			{
				pane.WillDestroy();
			}
		}
	}

	public void EscapeButtonAction()
	{
		GoBack();
	}

	/// <summary>
	/// A pane that refuses to hide is asked to prepare instead, and the change waits for the next
	/// request unless force is set.
	/// </summary>
	public void ShowPane(PaneType type, bool force)
	{
		Pane pane = panes[type];
		if(pane == shown)
		{
			pane.Refresh();
			return;
		}

		if(!CanLeave() && !force)
		{
			return;
		}

		history.Remove(pane);
		history.Add(pane);
		Display(pane);
	}

	public void GoBack()
	{
		if(!CanLeave())
		{
			return;
		}

		if(forceNextPane.HasValue)
		{
			PaneType next = forceNextPane.Value;
			forceNextPane = null;
			GoBackTo(next);
		}
		else if(history.Count > 1)
		{
			history.RemoveAt(history.Count - 1);
			Display(history[history.Count - 1]);
		}
	}

	/// <summary>
	/// Goes back through the history to the pane, or, when it is not there, shows it over the main
	/// pane.
	/// </summary>
	public void GoBackTo(PaneType type)
	{
		if(!CanLeave())
		{
			return;
		}

		Pane pane = panes[type];
		int index = history.IndexOf(pane);
		int keep = index >= 0 ? index + 1 : 1;
		history.RemoveRange(keep, history.Count - keep);
		if(index < 0)
		{
			history.Add(pane);
		}
		Display(pane);
	}

	/// <summary>
	/// Takes the pane out of the history, so going back skips it.
	/// </summary>
	public void RemovePane(PaneType type)
	{
		history.Remove(panes[type]);
	}

	public void ShowMap()
	{
		ShowPane(PaneType.Map, false);
	}

	public void ShowDealer()
	{
		ShowPane(PaneType.CarShop, false);
	}

	public void ShowGarage()
	{
		ShowPane(PaneType.Garage, false);
	}

	public void ShowCustomize()
	{
		ShowPane(PaneType.Customize, false);
	}

	public void ShowUpgrades()
	{
		ShowPane(PaneType.Upgrades, false);
	}

	/// <summary>
	/// Opens the upgrades pane on the car of a delivered upgrade; the pane shows that car's upgrades
	/// as they now stand, the delivered one among them.
	/// </summary>
	public void ShowUpgrades(string carId, UpgradeType upgradeType, int upgradeLevel)
	{
		CarManager.Instance.CurrentPlayerCarId = carId;
		ShowPane(PaneType.Upgrades, true);
	}

	public void ShowMechanic()
	{
		ShowPane(PaneType.Mechanic, false);
	}

	public void ShowProfile()
	{
		ShowPane(PaneType.Profile, false);
	}

	public void ShowOptions()
	{
		ShowPane(PaneType.Options, false);
	}

	public void ShowDaily()
	{
		ShowPane(PaneType.Daily, false);
	}

	/// <summary>
	/// Shows the boss car offer of the pending tier, which clears it.
	/// </summary>
	public void ShowPendingBossCar()
	{
		bossCarPane.SetTier(PromotionManager.Instance.PendingBossCarTier.Value);
		PromotionManager.Instance.PendingBossCarTier = null;
		ShowPane(PaneType.BossCar, false);
	}

	/// <summary>
	/// The main pane's starter pack button; a pack bought from here counts as entered by hand.
	/// </summary>
	public void ShowStarterPack()
	{
		GameSessionInfo.manuallyEnteredIntoStarter = true;
		starterPackWindow.ShowForCurrent();
	}

	public void ShowCredits()
	{
		creditsWindow.Show();
	}

	public void ShowSocial()
	{
		socialWindow.Show();
	}

	public void ShowShop()
	{
		ShowPane(PaneType.Shop, false);
	}

	public void ShowShop(CurrencyType currencyType)
	{
		shopPane.ForceWindow(currencyType);
		ShowPane(PaneType.Shop, true);
	}

	bool CanLeave()
	{
		if(shown.CanHide())
		{
			return true;
		}

		shown.PrepareToHide();
		return false;
	}

	/// <summary>
	/// Input stays off while the new pane comes in; the pane may suppress it again when it has
	/// finished showing. The mechanic's pane counts as visited for the tutorial however it is
	/// reached. On the main pane and the map the agent explains the tutorial step's task.
	/// </summary>
	void Display(Pane pane)
	{
		if(pane.type == PaneType.Mechanic)
		{
			TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.MechanicVisited);
		}

		if(IsInvoking("TransitionDone"))
		{
			CancelInvoke("TransitionDone");
			TransitionDone();
		}

		if(shown != null)
		{
			shown.Hide();
		}

		shown = pane;
		InputSuppressed = true;
		pane.Show();
		Invoke("TransitionDone", TransitionTime);

		if(pane == mainPane || pane == mapPane)
		{
			ExplainTutorialStep();
		}
	}

	/// <summary>
	/// The agent's button moves the step on to its explained sub-step, so each task is explained
	/// until the player has read it.
	/// </summary>
	void ExplainTutorialStep()
	{
		TutorialStep step = TutorialManager.Instance.Step;
		TutorialStep? explained = TutorialManager.ExplainedStep(step);
		if(explained.HasValue)
		{
			agentWindow.SetText("tutorial_agent_label", "tutorial_agent_" + step.ToString().ToLowerInvariant());
			agentWindow.SetButton("popup_ok", () => TutorialManager.Instance.Step = explained.Value);
			agentWindow.Show();
		}
	}

	void TransitionDone()
	{
		InputSuppressed = false;
		shown.FinishShow();
	}

	/// <summary>
	/// Awards one pending level and shows it; closing the popup awards and shows the next.
	/// </summary>
	public void AwardPendingLevels()
	{
		if(PlayerData.IsLevelPending())
		{
			PlayerLevelData levelData = PlayerData.AwardLevel();
			Popup popup = PopupManager.GetCleanPopup();
			popup.Init(AwardPendingLevels);
			popup.SetLabel("popup_level_up_label");
			popup.SetBody(levelData.refillFuel ? "popup_level_up_refill" : "popup_level_up", PlayerData.Level.ToString());
			popup.SetButtons(new PopupButtonParams(PopupButton.Variant.Green, AwardPendingLevels, true, "popup_ok"));
		}
	}

	/// <summary>
	/// Goes on with the race that waits in the quick upgrades window.
	/// </summary>
	public void GoRace()
	{
		GoRace(pendingRace);
	}

	/// <summary>
	/// A modified race allows cars up to its opponent's rating: a car over it first goes to the
	/// quick upgrades window, whose race button comes back here. Otherwise the race's fuel is spent
	/// and the race loads; without enough fuel nothing starts.
	/// </summary>
	public void GoRace(RaceData raceData)
	{
		if(raceData.Variant == RaceVariant.Modified && CarManager.Instance.CurrentPlayerCar.GetParams().Rating > raceData.opponent.rating)
		{
			pendingRace = raceData;
			quickUpgradesWindow.SetReqRating(raceData.opponent.rating);
			quickUpgradesWindow.SetTargetTime(raceData.targetTime, raceData.Tier);
			quickUpgradesWindow.Show();
			return;
		}

		if(!PlayerData.TrySpendingFuel(raceData.fuelCost))
		{
			PopupManager.CreateNoFuelPopup();
			return;
		}

		ProfileData.FuelUsed(raceData.fuelCost);
		if(raceData.Variant == RaceVariant.Daily)
		{
			Race.SetNewDailyRace(raceData);
		}
		else
		{
			Race.SetNew(raceData, raceData.Variant == RaceVariant.Tutorial ? raceData.playerCar : CarManager.Instance.CurrentPlayerCar.GetParams());
		}

		// The mechanic's boost goes with the race while races are left; ResultsPane counts it.
		Race.current.isPlayerBoosted = PlayerData.MechanicRaces > 0;
		PlayerData.SpendMechanicRace();
		raceLoading = true;
		AmbientAudio.Instance.SetForCarrier();
		RaceLoader.LoadMap();
	}
}
