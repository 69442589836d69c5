using System;
using System.Collections.Generic;
using System.Linq;
using Nightingale.Utilities;
using UnityEngine;

/// <summary>
/// The current car's paint shop, with the car in the showcase: its colour presets and the decal
/// colours in two ColorPickers, which paint the car as the player scrolls them, and its decals in a
/// list placed itemSpacing apart down from decalList. A pressed decal is shown on the car; one the
/// car owns is put on, another is offered on the buy button for its price.
/// </summary>
public class CustomizePane : Pane
{
	public CarShowcase showcase;
	public ColorPicker colorPicker;
	public ColorPicker decalColorPicker;
	public Transform decalList;
	public float itemSpacing = 150f;
	public PriceButton buyButton;

	readonly List<ButtonListItem> decalItems = new List<ButtonListItem>();
	string shownDecalId;

	PlayerCar Car {
		get { return CarManager.Instance.CurrentPlayerCar; }
	}

	public override void Init()
	{
		colorPicker.Init();
		decalColorPicker.Init();
		colorPicker.scrollList.onCurrentChanged = ColorChanged;
		decalColorPicker.scrollList.onCurrentChanged = DecalColorChanged;
	}

	protected override void WillShow()
	{
		showcase.SetForCustomize();
		showcase.SetActive(true);
		base.WillShow();
	}

	protected override void WillHide()
	{
		showcase.SetActive(false);
		TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.CustomizeLeft);
	}

	public override void Refresh()
	{
		CarData data = Car.Data;
		showcase.ShowCurrentPlayerCar();
		colorPicker.LoadColors(data.colorIds.Select(id => CarManager.Instance.GetColor(id).bodyColor).ToArray(), Array.IndexOf(data.colorIds, Car.currentColorId));
		decalColorPicker.LoadColors(GameData.instance.decalColors.Select(GameData.ParseColor).ToArray(), Car.currentDecalColorId);

		foreach (ButtonListItem item in decalItems)
			Destroy(item.gameObject);
		decalItems.Clear();
		for (int i = 0; i < data.decals.Length; i++) {
			ButtonListItem item = ButtonListItem.Create();
			item.transform.SetParent(decalList, false);
			item.transform.localPosition = new Vector3(0f, -i * itemSpacing, 0f);
			item.type = ButtonListItem.Type.Decal;
			item.itemId = data.decals[i].decalId;
			item.nameDisplay.RefreshWithId("decal_" + item.itemId);
			item.SetAction(DecalPressed);
			decalItems.Add(item);
		}
		ShowDecal(Car.GetCurrentDecalId());
	}

	void ColorChanged(int index)
	{
		int colorId = Car.Data.colorIds[index];
		if (colorId != Car.currentColorId) {
			Car.currentColorId = colorId;
			CarManager.Instance.Save();
			showcase.SetCurrentCarColorIndex(index);
			TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.CustomizeColorChanged);
		}
	}

	void DecalColorChanged(int colorId)
	{
		if (colorId != Car.currentDecalColorId) {
			Car.currentDecalColorId = colorId;
			CarManager.Instance.Save();
			showcase.SetCurrentCarDecalColorId(colorId);
		}
	}

	void ShowDecal(string decalId)
	{
		shownDecalId = decalId;
		showcase.SetCurrentCarDecal(decalId);
		bool owned = Car.OwnsDecal(decalId);
		buyButton.SetActive(!owned);
		if (!owned)
			buyButton.Set(Car.Data.GetDecal(decalId).price);
	}

	void DecalPressed(ButtonListItem.Type type, string decalId)
	{
		ShowDecal(decalId);
		if (Car.OwnsDecal(decalId) && decalId != Car.GetCurrentDecalId()) {
			Car.SetDecal(decalId);
			TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.CustomizeDecalChanged);
		}
	}

	void BuyAction()
	{
		Price price = Car.Data.GetDecal(shownDecalId).price;
		if (!Car.TryBuyDecal(shownDecalId)) {
			PopupManager.CreateInsufficientFundsPopup((int)PlayerData.Cash < price.Cash ? CurrencyType.Cash : CurrencyType.Premium);
			return;
		}

		TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.CustomizeDecalBought);
		ShowDecal(shownDecalId);
	}
}
