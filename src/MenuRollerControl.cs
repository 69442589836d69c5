/*
 * Passes touches to RollerControl only for gestures that began while menu input was enabled.
 */
using UnityEngine;

public class MenuRollerControl : RollerControl
{
	private bool pressed;

	public override void OnTouchDown()
	{
		if(MenuControl.InputEnabled)
		{
			base.OnTouchDown();
			pressed = true;
		}
	}

	public override void OnTouchDrag()
	{
		if(pressed)
		{
			base.OnTouchDrag();
		}
	}

	public override void OnTouchUp()
	{
		if(pressed)
		{
			base.OnTouchUp();
		}

		// Cleared on every release, so the next gesture is checked again.
		pressed = false;
	}
}
