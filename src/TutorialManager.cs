using System.Collections.Generic;

/// <summary>
/// The first-session tutorial: the step the player is at, moved on by the tutorial's events and by
/// the races the player finishes, and the menu actions that the steps before them hold back.
/// Saved through SaveManager.
/// </summary>
public class TutorialManager
{
	const string PrefsKey = "Tutorial";

	/// <summary>
	/// An event moves a step between from and to (both included) on to next.
	/// </summary>
	static readonly List<(TutorialEvent trigger, TutorialStep from, TutorialStep to, TutorialStep next)> Moves = new List<(TutorialEvent, TutorialStep, TutorialStep, TutorialStep)> {
		(TutorialEvent.NameChosen, TutorialStep.NotStarted, TutorialStep.Start, TutorialStep.SoloRace),
		(TutorialEvent.SoloRaceFinished, TutorialStep.SoloRace, TutorialStep.SoloRace, TutorialStep.InitialOpponentRace),
		(TutorialEvent.FirstRaceFinishedWin, TutorialStep.InitialOpponentRace, TutorialStep.InitialOpponentRace, TutorialStep.BuyCar),
		(TutorialEvent.FirstRaceFinishedLoss, TutorialStep.InitialOpponentRace, TutorialStep.InitialOpponentRace, TutorialStep.InitialOpponentRaceLost),
		(TutorialEvent.CarBought, TutorialStep.InitialOpponentRace, TutorialStep.BuyCarReceivedMoney, TutorialStep.ZoneRace),
		(TutorialEvent.ZoneRaceWon, TutorialStep.ZoneRace, TutorialStep.ZoneRaceLost, TutorialStep.InfluenceRace),
		(TutorialEvent.ZoneRaceLost, TutorialStep.ZoneRace, TutorialStep.ZoneRaceExplained, TutorialStep.ZoneRaceLost),
		(TutorialEvent.InfluenceRaceWon, TutorialStep.InfluenceRace, TutorialStep.InfluenceRaceWon, TutorialStep.BossRace),
		(TutorialEvent.BossRaceWon, TutorialStep.BossRace, TutorialStep.BossRaceLost, TutorialStep.VisitMechanic),
		(TutorialEvent.BossRaceLost, TutorialStep.BossRace, TutorialStep.BossRaceLost, TutorialStep.VisitMechanic),
		(TutorialEvent.MechanicVisited, TutorialStep.VisitMechanic, TutorialStep.VisitMechanicExplained, TutorialStep.ZeroRacesAfterRanking),
		(TutorialEvent.FinishedRaceAfterRanking, TutorialStep.VisitMechanic, TutorialStep.VisitMechanicExplained, TutorialStep.ZeroRacesAfterRanking),
		(TutorialEvent.FinishedRaceAfterRanking, TutorialStep.ZeroRacesAfterRanking, TutorialStep.ZeroRacesAfterRanking, TutorialStep.OneRaceAfterRanking),
		(TutorialEvent.FinishedRaceAfterRanking, TutorialStep.OneRaceAfterRanking, TutorialStep.OneRaceAfterRanking, TutorialStep.TwoRacesAfterRanking),
		(TutorialEvent.FinishedRaceAfterRanking, TutorialStep.TwoRacesAfterRanking, TutorialStep.TwoRacesAfterRanking, TutorialStep.DailyRace),
		(TutorialEvent.DailyRaceFinished, TutorialStep.DailyRace, TutorialStep.DailyRaceExplained, TutorialStep.TutorialFinished),
	};

	/// <summary>
	/// The step from which a MenuButton's action name (a pane or race variant) is allowed; other
	/// names are never held back.
	/// </summary>
	static readonly Dictionary<string, TutorialStep> ActionSteps = new Dictionary<string, TutorialStep> {
		{ PaneType.CarShop.ToString(), TutorialStep.InitialOpponentRaceLost },
		{ RaceVariant.Zone.ToString(), TutorialStep.ZoneRace },
		{ RaceVariant.Influence.ToString(), TutorialStep.InfluenceRace },
		{ RaceVariant.Boss.ToString(), TutorialStep.BossRace },
		{ PaneType.Mechanic.ToString(), TutorialStep.VisitMechanic },
		{ PaneType.Upgrades.ToString(), TutorialStep.VisitMechanic },
		{ PaneType.Customize.ToString(), TutorialStep.ZeroRacesAfterRanking },
		{ PaneType.Daily.ToString(), TutorialStep.DailyRace },
	};

	/// <summary>
	/// The steps whose task the menu's agent explains, each with the sub-step that the explanation
	/// moves it on to.
	/// </summary>
	static readonly Dictionary<TutorialStep, TutorialStep> ExplainedSteps = new Dictionary<TutorialStep, TutorialStep> {
		{ TutorialStep.BuyCar, TutorialStep.BuyCarReceivedMoney },
		{ TutorialStep.ZoneRace, TutorialStep.ZoneRaceExplained },
		{ TutorialStep.InfluenceRace, TutorialStep.InfluenceRaceExplained },
		{ TutorialStep.BossRace, TutorialStep.BossRaceExplained },
		{ TutorialStep.VisitMechanic, TutorialStep.VisitMechanicExplained },
		{ TutorialStep.DailyRace, TutorialStep.DailyRaceExplained },
	};

	public static TutorialManager Instance { get; private set; }

	TutorialStep step;

	/// <summary>
	/// Losses of the opponent race and failed perfect starts in it; RaceControl and RaceUI count
	/// them against the tutorial's retry limits.
	/// </summary>
	public int timesFailedOpponentRace;
	public int timesFailedPerfectStart;

	public static void Create()
	{
		Instance = new TutorialManager();
		Instance.Load();
		Instance.RefreshTut();
	}

	public TutorialStep Step {
		get { return step; }
		set {
			step = value;
			Save();
		}
	}

	public bool IsDone()
	{
		return step >= TutorialStep.TutorialFinished;
	}

	/// <summary>
	/// Whether the player has reached the step.
	/// </summary>
	public bool StepIsDone(TutorialStep tutorialStep)
	{
		return step >= tutorialStep;
	}

	public bool IsActionRestricted(string actionName)
	{
		TutorialStep allowedFrom;
		return !string.IsNullOrEmpty(actionName) && ActionSteps.TryGetValue(actionName, out allowedFrom) && step < allowedFrom;
	}

	/// <summary>
	/// The sub-step that the step moves on to once the agent has explained it; none when the step
	/// has no explanation.
	/// </summary>
	public static TutorialStep? ExplainedStep(TutorialStep tutorialStep)
	{
		TutorialStep explained;
		return ExplainedSteps.TryGetValue(tutorialStep, out explained) ? explained : (TutorialStep?)null;
	}

	/// <summary>
	/// The tutorial race that the step waits for: the solo race, then the first opponent race.
	/// </summary>
	public RaceData GetDueRace()
	{
		RaceData[] races = GameData.instance.tutorialRaces;
		return step == TutorialStep.SoloRace ? races[0] : step == TutorialStep.InitialOpponentRace ? races[1] : null;
	}

	public void TutorialEventCompleted(TutorialEvent tutorialEvent)
	{
		foreach (var move in Moves)
		{
			if (move.trigger == tutorialEvent && step >= move.from && step <= move.to)
			{
				Step = move.next;
				return;
			}
		}
	}

	public void PlayerWonRace(RaceVariant raceVariant)
	{
		RaceFinished(raceVariant, true);
	}

	/// <summary>
	/// RaceControl offers the opponent race again while retries are left; only the last loss moves on.
	/// </summary>
	public void PlayerLostRace(RaceVariant raceVariant)
	{
		RaceFinished(raceVariant, false);
	}

	void RaceFinished(RaceVariant raceVariant, bool won)
	{
		TutorialStep before = step;
		switch (raceVariant)
		{
			case RaceVariant.Tutorial:
				if (won)
					TutorialEventCompleted(step == TutorialStep.SoloRace ? TutorialEvent.SoloRaceFinished : TutorialEvent.FirstRaceFinishedWin);
				else if (timesFailedOpponentRace >= GameData.instance.tutorialData.maxStreetRaceRetries)
					TutorialEventCompleted(TutorialEvent.FirstRaceFinishedLoss);
				break;
			case RaceVariant.Zone:
				TutorialEventCompleted(won ? TutorialEvent.ZoneRaceWon : TutorialEvent.ZoneRaceLost);
				break;
			case RaceVariant.Influence:
				TutorialEventCompleted(won ? TutorialEvent.InfluenceRaceWon : TutorialEvent.InfluenceRaceLost);
				break;
			case RaceVariant.Boss:
				TutorialEventCompleted(won ? TutorialEvent.BossRaceWon : TutorialEvent.BossRaceLost);
				break;
			case RaceVariant.Daily:
				TutorialEventCompleted(TutorialEvent.DailyRaceFinished);
				break;
		}

		if (before >= TutorialStep.VisitMechanic)
			TutorialEventCompleted(TutorialEvent.FinishedRaceAfterRanking);

		RefreshTut();
	}

	/// <summary>
	/// Brings the step in line with the rest of the save: a player who owns a car is past buying
	/// one, and one who has unlocked a second tier is past the tutorial.
	/// </summary>
	public void RefreshTut()
	{
		if (step >= TutorialStep.InitialOpponentRaceLost && step < TutorialStep.ZoneRace && CarManager.Instance.CurrentPlayerCar != null)
			Step = TutorialStep.ZoneRace;

		if (!IsDone() && RaceManager.Instance.UnlockedTier > 1)
			Step = TutorialStep.TutorialFinished;
	}

	void Save()
	{
		SaveManager.Instance.SetString(PrefsKey, ((int)step).ToString());
	}

	public void Load()
	{
		int saved;
		int.TryParse(SaveManager.Instance.GetString(PrefsKey), out saved);
		step = (TutorialStep)saved;
	}
}
