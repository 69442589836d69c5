/*
 * Runs the post-race results screen: on the first WillShow, ShowResults reads Race.current, fills
 * the player and opponent panels, starts the reward count-up and car animation, credits rewards
 * and stats, and picks the bottom-bar buttons. It then schedules timed steps: the best-time badge
 * at 4 s, and the popups, top-bar refresh and bottom-bar slide-in at 7 s. Until the bar starts
 * moving, skipCollider blocks both hiding and menu input. SkipAction (reached through
 * PrepareToHide) completes every tween and runs whichever timed step has not run yet, guided by
 * the flag fields. The button actions go to other panes, store purchases or rewarded ads, and most
 * of them report an analytics event.
 */
using System.Collections.Generic;
using DG.Tweening;
using Gameplay.MachineData;
using Menu.PlayerInfo;
using MIVEFEN.Analytics;
using MIVEFEN.Ads;
using MIVEFEN.UI;
using UnityEngine;

public class ResultsPane : Pane  {
	
	/// <summary>
	/// Set from Race.current in ShowResults and kept for the button actions and popups; WillHide
	/// nulls only Race.current, not this field.
	/// </summary>
	public Race race;
	public ResultsRacerInfo playerDisplay;
	public ResultsRacerInfo opponentDisplay;
	public ResultsRewards rewardDisplays;
	public GameObject newBest;
	/// <summary>
	/// While active, CanHide returns false and ShowFinished keeps menu input suppressed; it is
	/// turned off when the bottom bar starts sliding in, or in SkipAction.
	/// </summary>
	public GameObject skipCollider;
	public TextMesh totalCashDisplay;
	public TextMesh totalPremiumDisplay;
	public GameObject totalPremiumGroup;

	public GameObject restartButton;
	
	/// <summary>
	/// Result of ProfileData.RaceCompleted; stays false for Daily and Tutorial races, where that
	/// call is skipped.
	/// </summary>
	bool isPlayerBest;
	
	public Transform bottomBar;
	public ResultsButtonGroup buttons;
	public ResultsCarAnim carAnim;

	/// <summary>
	/// bestShown, popupsRolled and topBarRefreshed record which timed steps already ran, so
	/// SkipAction runs only the missing ones and none twice.
	/// </summary>
	bool bestShown;
	bool popupsRolled;
	bool topBarRefreshed;
	bool shownResults;
	bool shownRankingWindow;
	bool shared;
	/// <summary>
	/// Makes SkipAction a one-time action.
	/// </summary>
	bool skippedAlready;


	protected override void WillShow()
	{
		base.WillShow();

		// shownResults is never cleared in this class, so the results are built only on the first
		// show of this instance.
		if (!shownResults)
			ShowResults();

		// Removed again in WillHide and WillDestroy.
		PlayerData.FuelTankExtendedEvent += FuelTankExtendedCallback;

		MenuControl.InputSuppressed = true;
	}

	protected override void ShowFinished()
	{
		base.ShowFinished();

		// WillShow suppressed input unconditionally; here it stays suppressed only while the skip
		// collider is still up.
		MenuControl.InputSuppressed = skipCollider.activeSelf;
	}

	protected override void WillHide()
	{
		base.WillHide();

		carAnim.Clear();
		carAnim.SetActive(false);

		MenuControl.instance.RemovePane(type);

		PlayerData.FuelTankExtendedEvent -= FuelTankExtendedCallback;

		// Restores and redisplays the car only when pre-race upgrades were saved for this race.
		if (CarManager.Instance.preRacePlayerUpgrades.HasValue)
		{
			CarManager.Instance.RestorePreRaceUpgrades();
			InfoBar.instance.ResetCar();
		}

		Race.current = null;
	}

	/// <summary>
	/// Pairs with PrepareToHide: SkipAction turns the collider off, after which this returns true.
	/// </summary>
	public override bool CanHide ()
	{
		return !skipCollider.activeSelf;
	}	
	
	public override void PrepareToHide ()
	{
		SkipAction();
	}





	public void ShowResults()
	{
		race = Race.current;

		rewardDisplays.SetActive(true);

		FillPlayerResult();
		FillOpponentResult();

		// The win bonus counts only for a win outside Daily races; the same condition zeroes the
		// decal cash line passed below.
		Reward totalReward = race.GetTotalReward(race.HasPlayerWon() && race.RaceVariant != RaceVariant.Daily);

		rewardDisplays.SetAnimated(
			race.GetBaseReward().Cash,
			race.GetIdealShiftReward().Cash,
			race.GetIdealStartReward().Cash,
			race.HasPlayerWon() && race.RaceVariant != RaceVariant.Daily ? race.GetDecalReward().Cash : 0,
			totalReward.PremiumCurrency,
			5.5f);

		// Daily and Tutorial races record neither best times nor car wins.
		if (race.RaceVariant != RaceVariant.Daily && race.RaceVariant != RaceVariant.Tutorial)
		{
			string playerCarId = CarManager.Instance.CurrentPlayerCarId;
			isPlayerBest = ProfileData.RaceCompleted(race.raceData.distance, race.playerResult.timeMillis, race.raceData.Tier, playerCarId);
			if (race.HasPlayerWon())
				ProfileData.RaceWonWithCar(playerCarId);
		}
		// Hidden now and revealed by ShowBest after 4 s, or at once on skip.
		newBest.SetActive(false);

		// The reward is credited right away, not when the count-up finishes, so skipping cannot
		// change the amount granted.
		PlayerData.AddReward(totalReward);
		GameSessionInfo.RaceCompleted(race.raceData, race.HasPlayerWon());
		RaceManager.Instance.RaceCompleted(race.raceData, race.HasPlayerWon());
		ProfileData.AddShifts(race.playerResult.earlyShifts, race.playerResult.perfectShifts, race.playerResult.lateShifts);
		if (race.isPlayerBoosted)
			ProfileData.AddPowerBoost();
		ProfileData.AddReward(totalReward);

		// A pending demo tier, or an unfinished tutorial whose BossRaceLost step is not done,
		// overrides the normal win/lose button layout.
		if (RaceManager.Instance.GetLowestPendingDemoTier().HasValue ||
		    (!TutorialManager.Instance.IsDone() && !TutorialManager.Instance.StepIsDone(TutorialStep.BossRaceLost)))
		{
			buttons.SetForUnlockedTier();
		}
		else
		{
			buttons.SetFor(race.HasPlayerWon(), race.RaceVariant, race.playerResult.timeMillis, race.opponentResult.timeMillis);
		}

		const float ShowBottomBarDelay = 7f;

		// From() with SetRelative makes the bar start 600 units below its placed local Y and rise
		// back up over 0.5 s; OnStart fires once the 7 s delay ends.
		bottomBar.DOLocalMoveY(-600f, 0.5f).From().SetRelative().SetDelay(ShowBottomBarDelay).SetEase(Ease.OutSine)
				  	.OnStart(BottomBarWillAppear);

	
		carAnim.Play();

		// Timeline: badge at 4 s, opponent panel slides out at 6 s, and popups, top-bar refresh
		// and bottom bar at 7 s.
		this.Invoke(ShowBest, 4f);
		this.Invoke(RollOutPopups, ShowBottomBarDelay);
		this.Invoke(RefreshTopBarVals, ShowBottomBarDelay);

		
		// Only Influence and Boss races send the race-end analytics events.
		if (race.RaceVariant == RaceVariant.Influence || race.RaceVariant == RaceVariant.Boss)
		{
			ReportResultToAnalytics();
		}
		
		shownResults = true;
	}

	void ShowBest()
	{
		bestShown = true;
		newBest.SetActive(isPlayerBest);
	}

	/// <summary>
	/// Lifts the input block and the hide block when the bar begins to move; the woosh plays 0.3 s
	/// later.
	/// </summary>
	void BottomBarWillAppear()
	{
		this.Invoke(PlayBottomBarSound, 0.3f);
		skipCollider.SetActive(false);
		MenuControl.InputSuppressed = false;
	}

	void PlayBottomBarSound()
	{
		MenuAudio.instance.PlayWoosh2();
	}

	void RankingWindowClosed()
	{
		RollOutPopups();
	}
	
	/// <summary>
	/// A priority chain that triggers at most one follow-up per call: a pending boss car, a return
	/// to the Daily pane, a first ranking-win window, then (after the tutorial) the decal, upgrade,
	/// special promo and mechanic prompts, and finally pending level awards. It is called from the
	/// 7 s timer, from SkipAction and again when the ranking window closes.
	/// </summary>
	void RollOutPopups()
	{
		popupsRolled = true;

		var promo = PromotionManager.Instance;
		if (promo.PendingBossCarTier != null)
		{
			CharacterPopup popup = PopupManager.GetCleanCharPopup();
			popup.Init(null);
			popup.SetPic("seller");
			popup.SetLabel("popup_boss_hello_label");
			popup.SetBody("popup_boss_car_intro");
			popup.SetButtons(
				new PopupButtonParams(PopupButton.Variant.Orange, MenuControl.instance.ShowPendingBossCar, true, "popup_sure")
				);
		}
		else if (race.RaceVariant == RaceVariant.Daily)
		{
			// A Daily race always goes back to the Daily pane; a win also sets that pane up for
			// its animation.
			MenuControl.instance.forceNextPane = PaneType.Daily;
			if (race.HasPlayerWon())
				MenuControl.instance.dailyPane.SetForAnimation();
		}
		else if (!shownRankingWindow && race.RaceVariant == RaceVariant.Influence && race.HasPlayerWon())
		{
			// After a ranking win the ranking window shows once; closing it calls RollOutPopups
			// again, and the flag then sends that call on to the later branches.
			var rankingWindow = MenuControl.instance.rankingWindow;
			rankingWindow.SetForTier(race.raceData.Tier, true);
			rankingWindow.AnimateForNext();
			rankingWindow.SetButtonAction(RankingWindowClosed);
			rankingWindow.Show();
			shownRankingWindow = true;
		}
		else if (TutorialManager.Instance.IsDone())
		{
			var car = CarManager.Instance.CurrentPlayerCar;
			// The post-decrement runs only when the car needs customization. A prompt shows when
			// the value was 0 or less before the decrement, and the counter is then reset to 4.
			// From 4 the count goes 3, 2, 1, 0 over the next four qualifying results, and the
			// fifth shows the prompt.
			if (car.NeedsCustomization() && race.RaceVariant != RaceVariant.Daily && car.decalPromptCounter-- <= 0)
			{
				car.decalPromptCounter = 4;
				CharacterPopup popup = PopupManager.GetCleanCharPopup();
				popup.Init(null);
				popup.SetPic("agent");
				popup.SetLabel("popup_boss_hello_label");
				popup.SetBody("popup_get_decal");
				popup.SetButtons(
					new PopupButtonParams(PopupButton.Variant.Grey, null, true, "popup_no_thanks"),
					new PopupButtonParams(PopupButton.Variant.Orange, MenuControl.instance.ShowCustomize, true, "popup_sure")
					);
			}
			else if (!PlayerData.IsLevelPending() && !race.HasPlayerWon() &&
						GameSessionInfo.timesLostLastRace % 3 == 0 && !CarManager.Instance.CurrentPlayerCar.IsUpgradedToMax() &&
						race.RaceVariant != RaceVariant.Modified && race.RaceVariant != RaceVariant.Daily)
			{
				CharacterPopup popup = PopupManager.GetCleanCharPopup();
				popup.Init(null);
				popup.SetPic("agent");
				popup.SetLabel("popup_boss_hello_label");
				popup.SetBody("popup_consecutive_losses");
				popup.SetButtons(
					new PopupButtonParams(PopupButton.Variant.Grey, null, true, "popup_no_thanks"),
					new PopupButtonParams(PopupButton.Variant.Orange, MenuControl.instance.ShowUpgrades, true, "popup_sure")
					);
			}
			else if (!PlayerData.IsLevelPending() && promo.IsEligibleForSpecialPromo())
			{
				CharacterPopup popup = PopupManager.GetCleanCharPopup();
				popup.Init(GoToSpecialPromotion);
				popup.SetPic("seller");
				popup.SetLabel("popup_boss_hello_label");
				popup.SetBody("popup_special_promotion");
				popup.SetButtons(
					new PopupButtonParams(PopupButton.Variant.Orange, GoToSpecialPromotion, true, "popup_ok")
					);
			}
			else if (!PlayerData.IsLevelPending() && !race.HasPlayerWon() && GameSessionInfo.timesLostLastRace % 2 == 0 &&
						RaceManager.Instance.CalcRelativeDifficultyByTime(race.raceData.Tier, race.raceData.targetTime, race.playerCarParams.GetSimTime()) != RaceDifficulty.Impossible &&
				     	PlayerData.MechanicRaces <= 0)
			{				
				CharacterPopup popup = PopupManager.GetCleanCharPopup();
				popup.Init(GoToSpecialPromotion);
				popup.SetPic("mechanic");
				popup.SetLabel("popup_boss_hello_label");
				popup.SetBody("popup_losses_mechanic");
				popup.SetButtons(
					new PopupButtonParams(PopupButton.Variant.Grey, null, true, "popup_no_thanks"),
					new PopupButtonParams(PopupButton.Variant.Orange, MechanicAction, true, "popup_ok")
					);
			}
			else
			{
				// Pending levels are awarded only when none of the prompts above applied.
				CheckForLevels();
			}
		}
	}
	
	void CheckForLevels()
	{
		MenuControl.instance.AwardPendingLevels();
	}

	void RefreshTopBarVals()
	{
		topBarRefreshed = true;
		
		PlayerData.Refresh();
	}


	void FillPlayerResult()
	{
		playerDisplay.SetActive(true);

		Race.Result playerResult = race.playerResult;

		CarData playerCar = CarManager.Instance.GetCar(race.playerCarParams.id);

		// Daily races show an override car name and the police look instead of the player's own
		// car.
		string carName = race.RaceVariant == RaceVariant.Daily ? (race.raceData as DailyRaceData).carNameOverride : playerCar.displayName;
		playerDisplay.SetRacer(PlayerData.Name, carName, race.playerCarParams.Rating, playerCar.tier);
		if (race.RaceVariant == RaceVariant.Daily)
			playerDisplay.SetPolice();
		playerDisplay.SetRaceResult(race.HasPlayerWon(), playerResult.timeMillis, playerResult.finishSpeed, playerResult.timeTo60Millis, playerResult.timeTo100Millis);
		// The winner's panel animates at 2 s and the loser's at 3 s; FillOpponentResult uses the
		// same values reversed.
		playerDisplay.StartAnimation(race.HasPlayerWon() ? 2f : 3f);
	}
	
	void FillOpponentResult()
	{
		// Without an opponent the panel stays hidden and no slide-out is scheduled.
		if (race.opponent != null)
		{
			opponentDisplay.SetActive(true);

			Race.Result oppResult = race.opponentResult;
			
			CarData carData = CarManager.Instance.GetCar(race.opponent.carParams.id);
			opponentDisplay.SetRacer(race.opponent.Name, carData.displayName, race.opponent.rating, carData.tier);

			if (race.RaceVariant == RaceVariant.Daily)
			{
				opponentDisplay.SetCriminal((race.raceData as DailyRaceData).criminalPicIndex);
			}
			else if (race.RaceVariant == RaceVariant.Boss)
			{
				string bossPic = (race.raceData as BossRaceData).picIdOverride;
				// An empty boss picture override falls back to the map picture of the tier's boss
				// race group.
				if (string.IsNullOrEmpty(bossPic))
				{
					var ddata = RaceManager.Instance.GetTierData(race.raceData.Tier);
					var grp = ddata.bossRaceGroup;
					bossPic = grp.MapPicId;
				}
				opponentDisplay.SetBoss(MenuSprites.Instance.GetMapSprite(bossPic));
			}
			
			opponentDisplay.SetRaceResult(!race.HasPlayerWon(), oppResult.timeMillis, oppResult.finishSpeed, oppResult.timeTo60Millis, oppResult.timeTo100Millis);
			opponentDisplay.StartAnimation(race.HasPlayerWon() ? 3f : 2f);

			// Slides the opponent panel 800 units down, starting at 6 s; the swish plays on start.
			opponentDisplay.transform.DOLocalMoveY(-800f, 0.5f).SetDelay(6f).SetRelative().OnStart(OpponentWillHide);
		}
		else
		{
			opponentDisplay.SetActive(false);
		}
	}

	void OpponentWillHide()
	{
		MenuAudio.instance.PlaySwish();
	}



    public override void Refresh()
    {
        base.Refresh();
    }

	
	/// <summary>
	/// Activates the dealer pane object, navigates back to the car shop, then sets the dealer to
	/// the special promotion.
	/// </summary>
	void GoToSpecialPromotion()
	{
		MenuControl.instance.dealerPane.gameObject.SetActive(true);
		MenuControl.instance.GoBackTo(PaneType.CarShop);
		MenuControl.instance.dealerPane.SetForSpecialPromo();
	}




	/// <summary>
	/// Brings the screen to its final state at once: finishes the animations, then runs any timed
	/// step its flag shows as not yet done.
	/// </summary>
	void SkipAction()
	{
		if (skippedAlready)
			return;
			
		skippedAlready = true;

		rewardDisplays.SetActive(true);
		// The opponent panel is hidden outright instead of waiting for its slide-out.
		opponentDisplay.SetActive(false);

		carAnim.ForceFinish();
		
		// Completes every running DOTween tween, not only this pane's, and passes false for
		// callbacks; skipCollider is therefore turned off explicitly at the end.
		DOTween.CompleteAll(false);

		rewardDisplays.ForceFinish();
		
		CancelInvoke();

		if (!bestShown)
			ShowBest();
			
		if (!popupsRolled)
			RollOutPopups();
		
		if (!topBarRefreshed)
			RefreshTopBarVals();
		
		skipCollider.SetActive(false);
	}



	

	void RestartAction()
	{
		// Starts a new race with the same race data, read from the race field.
		MenuControl.instance.GoRace(race.raceData);
	}

	

	void ShareAction()
	{
		
	}

	void ProfileAction()
	{
		MenuControl.instance.GoBackTo(PaneType.Profile);
	}

	void FreeFuelAction()
	{
		// The click is counted before reporting, so the result_bar_click value sent includes this
		// click.
		GameSessionInfo.resultsOfferClicks++;
		ReportBarClickToAnalytics("fuel_video");

		if (AdManager.IsRewardedVideoReady())
		{
			AdManager.ShowRewardedVideo();
		}
		else
		{
			PopupManager.CreateNoVideoPopup();
		}
	}
	
	void RefillAction()
	{
		GameSessionInfo.resultsOfferClicks++;
		ReportBarClickToAnalytics("fuel_refill");

		// On success the fuel is refilled and the offer group is hidden; otherwise the
		// insufficient-funds popup opens.
		if (PlayerData.TrySpendingPremium(GameData.instance.mechanic.fullRefillCost))
		{
			AdditionalAnalyticsData.TotalRefillsBought++;
			Analytics.ReportEvent("premium_fuel", new Dictionary<string, object>{
				{"refills_total", AdditionalAnalyticsData.TotalRefillsBought}
			});
						
			PlayerData.RefillFuel();
			buttons.middleGroup.SetActive(false);
		}
		else
		{
			PopupManager.CreateInsufficientFundsPopup(CurrencyType.Premium);
		}
	}
	
	void ExtendAction()
	{
		GameSessionInfo.resultsOfferClicks++;
		ReportBarClickToAnalytics("fuel_extend");

		// A purchase starts only when the extension is not owned and the device is connected;
		// every other case shows the no-network popup.
		if (!PlayerData.FuelTankExtension && Device.IsConnected())
		{
			// A completed purchase raises FuelTankExtendedEvent, and FuelTankExtendedCallback then
			// hides the offer group.
			StoreManager.PurchaseItem("ext_fuel");
		}
		else
		{
			PopupManager.CreateNoNetPopup();
		}
	}
	
	void CustomizeAction()
	{
		GameSessionInfo.resultsOfferClicks++;

		MenuControl.instance.GoBackTo(PaneType.Customize);
	}
	
	void UpgradeAction()
	{
		GameSessionInfo.resultsOfferClicks++;
		ReportBarClickToAnalytics("mech_upgr");
		
		MenuControl.instance.GoBackTo(PaneType.Upgrades);
	}
	
	void SpecialPromoAction()
	{
		GameSessionInfo.resultsOfferClicks++;
		MenuControl.instance.GoBackTo(PaneType.CarShop);
		MenuControl.instance.dealerPane.SetForBestPromoForce();
	}
	
	void MechanicAction()
	{
		GameSessionInfo.resultsOfferClicks++;
		ReportBarClickToAnalytics("mech_boost");
		
		MenuControl.instance.GoBackTo(PaneType.Mechanic);
	}
	
	void IAPAction()
	{
		// Set before reporting, so the event sends purchase_clicked as true.
		GameSessionInfo.resultsOfferIAPClicked = true;

		string itemId = buttons.currentIAPId;

		ReportBarClickToAnalytics(itemId);

		if (Device.IsConnected())
			StoreManager.PurchaseItem(itemId);
		else
			PopupManager.CreateNoNetPopup();
	}

	void GoNext()
	{
		AdManager.Instance.InterstitialClosedEvent -= InterstitialAdClosed;
		MenuControl.instance.GoBack();
	}

	/// <summary>
	/// Subscribes first, then leaves at once when CameBackFromGame returns false; otherwise
	/// InterstitialAdClosed calls GoNext later, and GoNext removes the handler in both paths.
	/// </summary>
	void NextAction()
	{
		AdManager.Instance.InterstitialClosedEvent += InterstitialAdClosed;

		if (!AdManager.Instance.CameBackFromGame())
		{
			// could not attempt
			GoNext();
		}
	}



	void InterstitialAdClosed()
	{
		AdManager.Instance.InterstitialClosedEvent -= InterstitialAdClosed;
		GoNext();
	}
	
	void FuelTankExtendedCallback()
	{
		buttons.middleGroup.SetActive(false);
	}





	/// <summary>
	/// Sends three events: the race outcome, the upgrade levels and the economy and shift counts.
	/// </summary>
	void ReportResultToAnalytics()
	{
		RaceData raceData = race.raceData;

		string raceId = null;

		if (raceData.Variant == RaceVariant.Influence)
		{
			ProgressableRaceData progData = raceData as ProgressableRaceData;
			// For example, tier 2 at step 0 gives "ranking_2_1"; boss races use the last boss id
			// instead.
			raceId = "ranking_" + progData.Tier + "_" + (progData.step+1);
		}
		else
		{
			raceId = RaceManager.Instance.GetLastBossAnalyticsId();
		}

		const string evCore = "race_end_basic";
		
		// Stays "no_decal" unless a decal with a positive cash bonus is fitted; that decal counts
		// as "s_decal" when it has a cash price and "g_decal" otherwise.
		string paramDecalType = "no_decal";
		CarDecalData decal = race.playerCarParams.GetCarDecal();
		if (decal != null && decal.cashBonus > 0)
		{
			paramDecalType = decal.price.HasCashPrice() ? "s_decal" : "g_decal";
		}
		
		// time_diff is player minus opponent milliseconds, so a faster player gives a negative
		// value, e.g. 12000 - 12500 = -500.
		Analytics.ReportEvent(evCore, new Dictionary<string, object>{
			{"win_status", race.HasPlayerWon()},
			{"difficulty", race.GetRaceDifficulty().ToString()},
			{"race_id", raceId},
			{"time_diff", race.playerResult.timeMillis - race.opponentResult.timeMillis},
			{"current_tier", RaceManager.Instance.UnlockedTier},
			{"boost_used", Race.current.isPlayerBoosted},
			{"race_in_session", GameSessionInfo.totalGameCount},	
			{"last_boss", RaceManager.Instance.GetLastBossAnalyticsId()},
			{"which_decal", paramDecalType},
			{"burned_fuel", ProfileData.TotalUsedFuel},
		});
			
		CarParams par = race.playerCarParams;

		const string evUpg = "race_end_upg";
		
		// Each level is sent as a string with a "u" prefix, e.g. level 3 becomes "u3".
		Analytics.ReportEvent(evUpg, new Dictionary<string, object>{
			{"upg_engine", "u" + par.upgradeLevels[UpgradeType.Engine]},
			{"upg_turbo", "u" + par.upgradeLevels[UpgradeType.Turbo]},
			{"upg_intake", "u" + par.upgradeLevels[UpgradeType.Intake]},
			{"upg_nitro", "u" + par.upgradeLevels[UpgradeType.Nitro]},
			{"upg_body", "u" + par.upgradeLevels[UpgradeType.Body]},
			{"upg_tires", "u" + par.upgradeLevels[UpgradeType.Tires]},
			{"upg_gearbox", "u" + par.upgradeLevels[UpgradeType.Gearbox]},
		});


		
		const string evEco = "race_end_eco_skill";

		
		Analytics.ReportEvent(evEco, new Dictionary<string, object>{
			{"current_silver", PlayerData.Cash},
			{"current_gold", PlayerData.PremiumCurrency},
			{"total_silver", ProfileData.TotalCash},
			{"total_gold", ProfileData.TotalPremium},
			{"car_power", par.Stats.Power},
			{"early_count", race.playerResult.earlyShifts},
			{"perfect_count", race.playerResult.perfectShifts},
			{"late_count", race.playerResult.lateShifts},
			{"street_race_count", RaceManager.Instance.TotalStreetRacesCompleted},
			{"limited_race_count", RaceManager.Instance.TotalModifiedRacesCompleted},
		});
	}

	/// <summary>
	/// Reports which bar offer was used, along with the session's show count, click count and
	/// IAP-click flag.
	/// </summary>
	void ReportBarClickToAnalytics(string actionName)
	{
		const string evBar = "result_bar";

		Analytics.ReportEvent(evBar, new Dictionary<string, object> {
			{"result_bar_id", actionName},
			{"result_bar_show", GameSessionInfo.resultsOfferShownTimes},
			{"result_bar_click", GameSessionInfo.resultsOfferClicks},
			{"purchase_clicked", GameSessionInfo.resultsOfferIAPClicked},	
		});
	}



	
	
	public override void WillDestroy ()
	{
		base.WillDestroy();

		// in case we were destroyed without one of the items being awareded
		PlayerData.FuelTankExtendedEvent -= FuelTankExtendedCallback;
	}
}
