using UnityEngine;

namespace Nightingale.Utilities
{
	/// <summary>
	/// A button showing a price: the premium amount with the premium icon when the price asks for
	/// premium, the cash amount with the cash icon otherwise.
	/// </summary>
	public class PriceButton : MenuButton
	{
		public TextMesh priceDisplay;
		public SpriteRenderer currencyIcon;

		public void Set(Price price)
		{
			bool premium = price.HasPremiumPrice();
			priceDisplay.text = (premium ? price.PremiumCurrency : price.Cash).ToString("n0", FormatHelper.numberFormatter);
			currencyIcon.sprite = MenuSprites.Instance.GetCurrencySprite(premium ? MenuSprites.CurrencySpriteType.PremiumOrangeBig : MenuSprites.CurrencySpriteType.CashBig);
		}
	}
}
