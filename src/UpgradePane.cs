using Nightingale.Utilities;
using UnityEngine;

/// <summary>
/// The current car's upgrades, one type at a time: the picture of its level, the car's stats, and
/// the next level's price or the countdown of the level on its way. Buying pays the level and asks
/// in the DeliveryWindow whether to wait for it or to skip the wait.
/// </summary>
public class UpgradePane : Pane
{
	public SpriteRenderer upgradePic;
	public StatDisplayGroup statGroup;
	public PriceButton buyButton;
	public DeliveryButtonGroup deliveryGroup;
	public DeliveryWindow deliveryWindow;

	int selected;

	PlayerCar Car {
		get { return CarManager.Instance.CurrentPlayerCar; }
	}

	UpgradeType Type {
		get { return PlayerCar.UpgradeTypes[selected]; }
	}

	public override void Init()
	{
		deliveryWindow.Init();
	}

	public override void Refresh()
	{
		CarUpgradeStatus status = Car.upgradeStatuses[Type];
		upgradePic.sprite = MenuSprites.GetUpgradeSprite(Type, status.UnlockedLevel);

		CarParams carParams = Car.GetParams();
		statGroup.SetBoundsForTier(Car.Data.tier);
		statGroup.Set(carParams.Stats);
		statGroup.SetRating(carParams.Rating);

		Price? price = Car.GetUpgradePrice(Type);
		buyButton.SetActive(price.HasValue);
		if (price.HasValue)
			buyButton.Set(price.Value);

		int seconds = CarManager.SecondsLeft(status.deliveryEnd);
		deliveryGroup.SetActive(status.deliveryEnd.HasValue);
		if (status.deliveryEnd.HasValue)
			deliveryGroup.SetDelivery(GameData.instance.upgrades.GetSkipPrice(seconds), seconds);
	}

	void Update()
	{
		if (deliveryGroup.gameObject.activeSelf && !Car.upgradeStatuses[Type].deliveryEnd.HasValue)
			Refresh();
	}

	public void NextUpgradeAction()
	{
		selected = (selected + 1) % PlayerCar.UpgradeTypes.Length;
		Refresh();
	}

	public void PrevUpgradeAction()
	{
		selected = (selected + PlayerCar.UpgradeTypes.Length - 1) % PlayerCar.UpgradeTypes.Length;
		Refresh();
	}

	void BuyAction()
	{
		if (Car.TryBuyUpgrade(Type)) {
			TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.UpgradeBought);
			CarManager.Instance.ShowDeliveryConfirmation(Car, Type);
		} else {
			PopupManager.CreateInsufficientFundsPopup(CurrencyType.Cash);
		}
		Refresh();
	}

	void SkipDeliveryAction()
	{
		CarManager.Instance.ShowDeliveryConfirmation(Car, Type);
	}
}
