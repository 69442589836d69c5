/*
 * Shows a random shop offer. SetRandom picks cash or premium with even odds, takes a random item
 * of that type, and shows its amount, the matching currency icon and the item's picture. The
 * object hides itself on Start.
 */
using UnityEngine;

public class ResultsIAP : MonoBehaviour {

	public GameObject cashIcon, premiumIcon;
	public TextMesh amountDisplay;
	public SpriteRenderer pic;
	
	ShopData.Item shopItem;
	
	void Start() {
		SetActive(false);
	}
	
	public void SetRandom() {
		CurrencyType iapType = (CurrencyType)(Random.Range(0, 2) == 0 ? (int)CurrencyType.Cash : (int)CurrencyType.Premium);
		shopItem = GameData.instance.shopData.GetItemsByType(iapType).GetRandom();
		int amount = shopItem.amount.Cash > 0 ? shopItem.amount.Cash : shopItem.amount.PremiumCurrency;
		amountDisplay.text = amount.ToString("n0", FormatHelper.numberFormatter);
		cashIcon.SetActive(iapType == CurrencyType.Cash);
		premiumIcon.SetActive(iapType == CurrencyType.Premium);
		pic.sprite = MenuSprites.GetIAPSprite(shopItem.id);
	}
	
	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
	
	void ButtonPressedAction() {
	}
}
