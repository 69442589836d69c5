using UnityEngine;

/// <summary>
/// MenuButton that counts presses only while enabled. Set shows or hides the object and switches
/// the label to the enabledText or disabledText id. It starts disabled.
/// </summary>
public class ToggleMenuButton : MenuButton
{
	public StringLabel labelDisplay;
	public TMPStringLabel labelDisplayTMP;
	public SpriteRenderer bg;
	public string enabledText;
	public string disabledText;

	private bool buttonEnabled = false;

	public bool invertEnabled = false;

	public bool transparentWhenDisabled = false;

	public GameObject onIfEnabled = null;

	public void Set(bool active, bool buttonEnabled)
	{
		gameObject.SetActive(active);

		this.buttonEnabled = buttonEnabled;

		if(!buttonEnabled)
		{
			// Either label may be missing; each present one is refreshed.
			if(labelDisplay)
			{
				labelDisplay.RefreshWithId(disabledText);
			}

			if(labelDisplayTMP)
			{
				labelDisplayTMP.RefreshWithId(disabledText);
			}
		}
		else
		{
			if(labelDisplay)
			{
				labelDisplay.RefreshWithId(enabledText);
			}

			if(labelDisplayTMP)
			{
				labelDisplayTMP.RefreshWithId(enabledText);
			}
		}

		if(onIfEnabled != null)
		{
			// onIfEnabled is shown when the button is disabled and hidden when enabled.
			onIfEnabled.SetActive(!buttonEnabled);
		}
	}

	protected override bool IsPressValid()
	{
		return base.IsPressValid() && buttonEnabled;
	}
}
