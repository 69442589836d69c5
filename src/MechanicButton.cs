/*
 * Shows a MechanicHelpData entry as either a paid option or a free one.
 */
using UnityEngine;

public class MechanicButton : MenuButton
{
	public StringLabel raceCountDisplay;
	public TextMesh costDisplay;
	public SpriteRenderer icon;

	/// <summary>
	/// The paid layout shows the premium cost and the icon, with the cost text shifted to x=27 to
	/// make room for the icon.
	/// </summary>
	public void SetData(MechanicHelpData data)
	{
		raceCountDisplay.RefreshWithParams(data.raceCount.ToString());
		costDisplay.text = data.premiumCost.ToString();
		costDisplay.transform.SetLocalPositionX(27.0f);

		icon.enabled = true;
	}

	/// <summary>
	/// The free layout hides the icon, so the localized free label moves back to x=0.
	/// </summary>
	public void SetFree(MechanicHelpData data)
	{
		raceCountDisplay.RefreshWithParams(data.raceCount.ToString());
		costDisplay.text = StringManager.Get("upgrades_free");
		costDisplay.transform.SetLocalPositionX(0.0f);

		icon.enabled = false;
	}
}
