using System.Collections.Generic;
using System.Linq;
using Nightingale.Utilities;
using UnityEngine;

/// <summary>
/// The dealer: the cars with a price of the unlocked tiers, or of the tier its filter buttons choose,
/// one at a time in the showcase with its name, tier and stock stats, and its price, the countdown of
/// its delivery or the owned mark.
/// Buying pays the car and asks in the DeliveryWindow whether to wait for it or to skip the wait.
/// </summary>
public class DealerPane : Pane
{
	public CarShowcase showcase;
	public TextMesh nameDisplay;
	public StringLabel tierDisplay;
	public StatDisplayGroup statGroup;
	public PriceButton buyButton;
	public DeliveryButtonGroup deliveryGroup;
	public GameObject ownedGroup;
	public GameObject specialPromoGroup;
	public DeliveryWindow deliveryWindow;
	public Transform filterParent;
	public float filterSpacing = 150f;

	string carId;
	/// <summary>
	/// The tier the filters chose; 0 for every unlocked tier.
	/// </summary>
	int tier;

	List<CarData> Cars {
		get { return GameData.instance.cars.Where(car => car.price.HasAnyPrice() && car.tier <= RaceManager.Instance.ClampedUnlockedTier && (tier == 0 || car.tier == tier)).ToList(); }
	}

	CarData Shown {
		get { return Cars.Find(car => car.id == carId) ?? Cars[0]; }
	}

	/// <summary>
	/// One filter button for each unlocked tier, in a row.
	/// </summary>
	public override void Init()
	{
		deliveryWindow.Init();
		for (int i = 1; i <= RaceManager.Instance.ClampedUnlockedTier; i++) {
			ButtonListItem filter = ButtonListItem.CreateFilter();
			filter.transform.SetParent(filterParent, false);
			filter.transform.localPosition = new Vector3((i - 1) * filterSpacing, 0f, 0f);
			filter.SetTier(i.ToString());
			filter.SetAction(FilterPressed);
		}
	}

	void FilterPressed(ButtonListItem.Type type, string itemId)
	{
		tier = int.Parse(itemId.Substring(1));
		MoveBy(0);
	}

	protected override void WillShow()
	{
		showcase.SetForDealer();
		showcase.SetActive(true);
		base.WillShow();
	}

	protected override void WillHide()
	{
		showcase.SetActive(false);
		specialPromoGroup.SetActive(false);
	}

	public override void Refresh()
	{
		CarData data = Shown;
		carId = data.id;
		PlayerCar owned = CarManager.Instance.GetPlayerCar(carId);
		bool onItsWay = owned != null && owned.deliveryEnd.HasValue;

		showcase.ShowCar(carId);
		nameDisplay.text = data.displayName;
		tierDisplay.RefreshWithParams(data.tier.ToString());
		CarParams stock = new CarParams { id = carId };
		statGroup.SetBoundsForTier(data.tier);
		statGroup.Set(stock.Stats);
		statGroup.SetRating(stock.Rating);

		buyButton.SetActive(owned == null);
		if (owned == null)
			buyButton.Set(data.price);
		ownedGroup.SetActive(owned != null && !onItsWay);
		deliveryGroup.SetActive(onItsWay);
		if (onItsWay) {
			int seconds = CarManager.SecondsLeft(owned.deliveryEnd);
			deliveryGroup.SetDelivery(GameData.instance.upgrades.GetSkipPrice(seconds), seconds);
		}
	}

	void Update()
	{
		PlayerCar owned = CarManager.Instance.GetPlayerCar(carId);
		if (deliveryGroup.gameObject.activeSelf && (owned == null || !owned.deliveryEnd.HasValue))
			Refresh();
	}

	/// <summary>
	/// Shows the best car the dealer has for the player, if there is one.
	/// </summary>
	public void SetForBestPromoForce()
	{
		CarData best = PromotionManager.Instance.GetBestNormalPromoCar();
		if (best != null) {
			carId = best.id;
			tier = 0;
		}
		Refresh();
	}

	public void SetForSpecialPromo()
	{
		SetForBestPromoForce();
		specialPromoGroup.SetActive(true);
	}

	void NextCarAction()
	{
		MoveBy(1);
	}

	void PrevCarAction()
	{
		MoveBy(-1);
	}

	void MoveBy(int step)
	{
		List<CarData> cars = Cars;
		carId = cars[(cars.IndexOf(Shown) + step + cars.Count) % cars.Count].id;
		specialPromoGroup.SetActive(false);
		Refresh();
	}

	void BuyAction()
	{
		Price price = Shown.price;
		if (!PlayerData.CanSpendResources(price)) {
			PopupManager.CreateInsufficientFundsPopup((int)PlayerData.Cash < price.Cash ? CurrencyType.Cash : CurrencyType.Premium);
			return;
		}

		CarManager.Instance.BuyCar(carId, false);
		TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.CarBought);
		CarManager.Instance.ShowDeliveryConfirmation(CarManager.Instance.GetPlayerCar(carId), null);
		Refresh();
	}

	void SkipDeliveryAction()
	{
		CarManager.Instance.ShowDeliveryConfirmation(CarManager.Instance.GetPlayerCar(carId), null);
	}
}
