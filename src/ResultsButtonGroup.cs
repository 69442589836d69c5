/*
 * Chooses one offer for the results screen's middle button and shows its icon and banner text, and
 * also toggles the restart button. SetFor first hides every button and icon through SetAllActive.
 * It then decides by fuel left, by win or loss, by the time ratio and by game count, falling back
 * to ShowIAP. The chosen offer sets middleButton.methodToCall to the name of the action to run.
 */
using UnityEngine;

public class ResultsButtonGroup : MonoBehaviour {

	public GameObject shareButton, restartButton;
	
	[Space(10)]
	public GameObject freeFuelIcon;
	public GameObject refillIcon, extendIcon, upgradeIcon, boostIcon, dealerIcon, iapIcon;
	
	[Space(10)]
	public GameObject iapGroup;
	public Color iapBarColor;
	public SpriteRenderer iapIconPic;
	public Sprite iapCashSprite, iapPremiumSprite, iapComboSprite;
	public SpriteRenderer iapBonusPic;
	public Sprite iap10bonusSprite, iap15bonusSprite, iap20bonusSprite;

	[Space(10)]
	public GameObject middleGroup;
	public MenuButton middleButton;
	public SpriteRenderer bg;
	public TMPStringLabel description;
	
	public string currentIAPId;
	
	/// <summary>
	/// Hides the buttons, the icons and the middle group itself, so no offer appears.
	/// </summary>
	public void SetForUnlockedTier() {
		SetAllActive(false);
		middleGroup.SetActive(false);
	}
	
	public void SetFor(bool playerWon, RaceVariant variant, int playerMillis, int opponentMillis) {
		SetAllActive(false);
		
		bool videoReady = AdManager.IsRewardedVideoReady();				
		int totalGames = GameSessionInfo.totalGameCount;
		bool playerCarIsFullyUpgraded = CarManager.Instance.CurrentPlayerCar.IsUpgradedToMax();
		
		// Restart appears only after a loss outside daily races.
		if (!playerWon && variant != RaceVariant.Daily) restartButton.SetActive(true);

		// Counted on every call, whichever offer ends up shown.
		GameSessionInfo.resultsOfferShownTimes++;
		
		// Low fuel (2 or less) without unlimited fuel comes first. It offers a rewarded video if
		// one is ready, otherwise a refill on odd game counts, otherwise a tank extension if not
		// yet owned, otherwise the IAP.
		if (PlayerData.Fuel <= 2 && !PlayerData.UnlimitedFuel) {
			if (videoReady) {
				freeFuelIcon.SetActive(true);
				description.RefreshWithId("results_banner_freefuel");
				middleButton.methodToCall = "FreeFuelAction";
			} else if (totalGames % 2 == 1) {
				refillIcon.SetActive(true);
				description.Refresh("results_banner_refill", new string[] { "[gold]", GameData.instance.mechanic.fullRefillCost.ToString() });
				middleButton.methodToCall = "RefillAction";
			} else if (!PlayerData.FuelTankExtension) {
				extendIcon.SetActive(true);
				description.RefreshWithId("results_banner_extend");
				middleButton.methodToCall = "ExtendAction";
			} else {
				ShowIAP();
			}
		} else if (!playerWon) {
			// A close loss means the opponent's time is over 95% of the player's: 9600 against
			// 10000 ms gives 0.96. A fully upgraded car also enters this branch. The boost shows
			// only outside daily races when no mechanic races remain; otherwise the code falls
			// through to upgrade or IAP.
			if ((float)opponentMillis / playerMillis > 0.95f || playerCarIsFullyUpgraded) {
				if (variant != RaceVariant.Daily && PlayerData.MechanicRaces <= 0) {
					boostIcon.SetActive(true);
					description.RefreshWithId("results_banner_boost");
					middleButton.methodToCall = "MechanicAction";
					return;
				}
			}
			if (!playerCarIsFullyUpgraded && variant != RaceVariant.Daily) {
				upgradeIcon.SetActive(true);
				description.RefreshWithId("results_banner_upgrades");
				middleButton.methodToCall = "UpgradeAction";
			} else {
				ShowIAP();
			}
		} else {
			// Wins rotate by game count modulo 4: 1 shows the IAP, 2 the tank extension, 3
			// upgrades and 0 the dealer promo car. Each case falls back to the IAP when its offer
			// does not apply.
			switch (totalGames % 4) {
			case 1:
				ShowIAP();
				break;

			case 2:
				if (!PlayerData.FuelTankExtension && !PlayerData.UnlimitedFuel) {
					extendIcon.SetActive(true);
					description.RefreshWithId("results_banner_extend");
					middleButton.methodToCall = "ExtendAction";
					break;
				}
				ShowIAP();
				break;

			case 3:
				if (!playerCarIsFullyUpgraded) {
					upgradeIcon.SetActive(true);
					description.RefreshWithId("results_banner_upgrades");
					middleButton.methodToCall = "UpgradeAction";
					break;
				}
				ShowIAP();
				break;

			default:
				if (PromotionManager.Instance.GetBestNormalPromoCar() != null) {
					dealerIcon.SetActive(true);
					description.RefreshWithId("results_banner_dealer");
					middleButton.methodToCall = "SpecialPromoAction";
					break;
				}
				ShowIAP();
				break;
			}
		}
	}

	void ShowIAP() {
		bg.color = iapBarColor;
		iapGroup.SetActive(true);
		ShopData shopData = GameData.instance.shopData;
		ShopData.SpecialItem iapItem = shopData.GetSpecialItemForTier(RaceManager.Instance.ClampedUnlockedTier);
		// The bonus badge follows the item's descriptionExtra text; any value other than "10" or
		// "15" gets the 20 badge.
		switch (iapItem.descriptionExtra) {
		case "10":
			iapBonusPic.sprite = iap10bonusSprite;
			break;
		case "15":
			iapBonusPic.sprite = iap15bonusSprite;
			break;
		default:
			iapBonusPic.sprite = iap20bonusSprite;
			break;
		}
		
		// The reward and the variant id both depend on the player's current cash and premium
		// balances, cast to int.
		Reward reward = iapItem.GetCurrentVariantAmount((int)PlayerData.Cash, (int)PlayerData.PremiumCurrency);
		currentIAPId = iapItem.GetCurrentVariantId((int)PlayerData.Cash, (int)PlayerData.PremiumCurrency);
		// The icon and text depend on which currencies the reward grants; if it grants neither,
		// the earlier icon and description stay.
		if (reward.Cash > 0 && reward.PremiumCurrency > 0) {
			iapIconPic.sprite = iapComboSprite;
			description.Refresh(
				"results_banner_iap_combo", 
				new string[] { "[cabl]", reward.Cash.ToString("n0", FormatHelper.numberFormatter), "[gobl]", reward.PremiumCurrency.ToString("n0", FormatHelper.numberFormatter) });
		} else if (reward.Cash > 0) {
			iapIconPic.sprite = iapCashSprite;
			description.Refresh("results_banner_iap", new string[] { "[cabl]", reward.Cash.ToString("n0", FormatHelper.numberFormatter) });
		} else if (reward.PremiumCurrency > 0) {
			iapIconPic.sprite = iapPremiumSprite;
			description.Refresh("results_banner_iap", new string[] { "[gobl]", reward.PremiumCurrency.ToString("n0", FormatHelper.numberFormatter) });
		} else {
			// Do nothing!
		}
		
		// Set even when the reward granted nothing and no IAP text was written.
		middleButton.methodToCall = "IAPAction";
	}
	
	/// <summary>
	/// middleGroup is not touched here, so SetFor leaves its visibility as it was.
	/// </summary>
	public void SetAllActive(bool active) {
		shareButton.SetActive(active);
		restartButton.SetActive(active);
		
		freeFuelIcon.SetActive(active);
		refillIcon.SetActive(active);
		extendIcon.SetActive(active);
		upgradeIcon.SetActive(active);
		boostIcon.SetActive(active);
		dealerIcon.SetActive(active);
		
		iapGroup.SetActive(active);
	}

}
