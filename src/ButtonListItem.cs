/*
 * Spawnable list entry that wraps a MenuButton and, when pressed, passes its type and item id to
 * the callback given to SetAction. Create and CreateFilter differ only in the prefab they spawn.
 */
using UnityEngine;
using System;

public class ButtonListItem : MonoBehaviour
{
	public enum Type
	{
		FilterTier,
		FilterManufacturer,
		Car,
		Upgrade,
		GarageCar,
		Decal,
		Daily
	}

	private const string PREFAB_PATH = "Prefabs/ButtonListItem";
	private const string FILTER_PREFAB_PATH = "Prefabs/FilterButtonListItem";

	public MenuButton button;
	public Type type;

	public string itemId;

	public StringLabel nameDisplay;
	public SpriteRenderer iconRenderer;

	public static ButtonListItem Create()
	{
		return CreationHelper.Spawn<ButtonListItem>(PREFAB_PATH, new Vector3());
	}

	public static ButtonListItem CreateFilter()
	{
		return CreationHelper.Spawn<ButtonListItem>(FILTER_PREFAB_PATH, new Vector3());
	}

	public void SetRoller(Roller roller)
	{
		button.roller = roller;
	}

	public void SetTier(string tier)
	{
		nameDisplay.Refresh("dealer_tier", tier);
		// Ids for tiers are the tier string prefixed with "T", so tier "3" gives "T3" and the type
		// FilterTier.
		itemId = "T" + tier;
		iconRenderer.sprite = MenuSprites.GetTierSprite(tier);
		type = Type.FilterTier;
	}

	private Action<Type, string> onPressAction;

	public void SetAction(Action<Type, string> onPressAction)
	{
		this.onPressAction = onPressAction;
	}

	private void PressedAction()
	{
		// With no action set, a press does nothing.
		if(onPressAction != null)
		{
			onPressAction(type, itemId);
		}
	}
}
