using System;

/// <summary>
/// One button of a popup: its look, the action it runs (none is allowed), whether pressing it
/// closes the popup, and its label's string id.
/// </summary>
public class PopupButtonParams
{
	public readonly PopupButton.Variant variant;
	public readonly Action action;
	public readonly bool closesPopup;
	public readonly string labelId;

	public PopupButtonParams(PopupButton.Variant variant, Action action, bool closesPopup, string labelId)
	{
		this.variant = variant;
		this.action = action;
		this.closesPopup = closesPopup;
		this.labelId = labelId;
	}
}
