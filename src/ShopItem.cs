using UnityEngine;

/// <summary>
/// One currency pack in the shop: amount, free bonus, store price and picture. Its button calls
/// PressedAction, which hands the purchase to the shop pane.
/// </summary>
public class ShopItem : MonoBehaviour
{
	public TextMesh amountDisplay;
	public TextMesh freeAmountDisplay;
	public TextMesh priceDisplay;
	public SpriteRenderer pic;

	public string itemId { get; private set; }

	public void Setup(ShopData.Item item)
	{
		itemId = item.id;

		int free = AmountOf(item, item.freeAmount);
		amountDisplay.text = AmountOf(item, item.amount).ToString("n0", FormatHelper.numberFormatter);
		freeAmountDisplay.text = "+" + free.ToString("n0", FormatHelper.numberFormatter);
		freeAmountDisplay.gameObject.SetActive(free > 0);
		priceDisplay.text = StoreManager.GetPriceStringFor(itemId);
		pic.sprite = MenuSprites.GetIAPSprite(itemId);
	}

	static int AmountOf(ShopData.Item item, Reward reward)
	{
		return item.type == CurrencyType.Cash ? reward.Cash : reward.PremiumCurrency;
	}

	void PressedAction()
	{
		GetComponentInParent<ShopPane>().ItemClicked(this);
	}
}
