using UnityEngine;

/// <summary>
/// The offer of a beaten tier's boss car, the car of its last boss, in the showcase with its store
/// price. Bought in the store, it becomes the current car and the garage opens on it.
/// </summary>
public class BossCarPane : Pane
{
	public CarShowcase showcase;
	public TextMesh nameDisplay;
	public TextMesh priceDisplay;

	int tier;

	string ItemId {
		get { return "bosscar_" + tier; }
	}

	string CarId {
		get {
			BossRaceGroup bosses = RaceManager.Instance.GetTierData(tier).bossRaceGroup;
			return bosses.CarIdFromBoss(bosses.bossPicIds.Length - 1);
		}
	}

	public void SetTier(int tier)
	{
		this.tier = tier;
	}

	protected override void WillShow()
	{
		showcase.SetForDealer();
		showcase.SetActive(true);
		StoreManager.ItemPurchasedEvent += ItemPurchased;
		base.WillShow();
	}

	protected override void WillHide()
	{
		showcase.SetActive(false);
		StoreManager.ItemPurchasedEvent -= ItemPurchased;
	}

	public override void Refresh()
	{
		showcase.ShowCar(CarId);
		nameDisplay.text = CarManager.Instance.GetCar(CarId).displayName;
		priceDisplay.text = StoreManager.GetPriceStringFor(ItemId);
	}

	void BuyAction()
	{
		if (Device.IsConnected())
			StoreManager.PurchaseItem(ItemId);
		else
			PopupManager.CreateNoNetPopup();
	}

	void ItemPurchased(string id, int arg)
	{
		if (id == ItemId)
		{
			CarManager.Instance.CurrentPlayerCarId = CarId;
			MenuControl.instance.ShowPane(PaneType.Garage, true);
		}
	}
}
