/*
 * Popup button spawned from one of three prefabs chosen by variant, under the given parent. Init
 * links it to its Popup and its index, which the button reports back on release. On press it
 * brightens through MenuButtonFlash if present. On release it restores, plays the button sound,
 * and calls the popup's ButtonAction with its index while input is enabled.
 */
using UnityEngine;

public class PopupButton : Touchable
{
	public enum Variant
	{
		Grey,
		Green,
		Orange
	}

	private const string GreyButtonPrefabPath = "Prefabs/Popups/Buttons/PopupButtonGrey";
	private const string GreenButtonPrefabPath = "Prefabs/Popups/Buttons/PopupButtonGreen";
	private const string OrangeButtonPrefabPath = "Prefabs/Popups/Buttons/PopupButtonOrange";

	private Popup control;

	public TMPStringLabel label;

	public static PopupButton Create(Variant variant, Transform parent, Vector3 pos)
	{
		// Grey is the default.
		var prefabPath = GreyButtonPrefabPath;

		switch(variant)
		{
		case Variant.Grey:
			prefabPath = GreyButtonPrefabPath;
			break;
		case Variant.Green:
			prefabPath = GreenButtonPrefabPath;
			break;
		case Variant.Orange:
			prefabPath = OrangeButtonPrefabPath;
			break;
		}

		return CreationHelper.SpawnLocal<PopupButton>(prefabPath, parent, pos);
	}

	private int buttonIndex;

	/// <summary>
	/// Must be called before the first release, since OnTouchUp uses control.
	/// </summary>
	public void Init(Popup popup, int index)
	{
		this.control = popup;
		this.buttonIndex = index;
	}

	public void SetLabel(string id)
	{
		label.RefreshWithId(id);
	}

	public override void OnTouchDown()
	{
		base.OnTouchDown();

		if(MenuControl.InputEnabled)
		{
			var flash = GetComponent<MenuButtonFlash>();
			if(flash)
			{
				flash.OnPress();
			}
		}
	}

	public override void OnTouchUp()
	{
		base.OnTouchUp();

		var flash = GetComponent<MenuButtonFlash>();
		if(flash)
		{
			flash.OnRelease();
		}

		// The sound plays on every release, but the index is reported only while input is enabled.
		MenuAudio.instance.PlayButtonSound();
		if(MenuControl.InputEnabled)
		{
			control.ButtonAction(buttonIndex);
		}
	}
}
