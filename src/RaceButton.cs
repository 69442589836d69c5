/*
 * MenuButton that counts presses only while enabled. When disabled, it dims its labels and arrows
 * to half alpha and freezes its animator. It starts disabled until SetEnabled(true).
 */
using UnityEngine;

public class RaceButton : MenuButton
{
	public TextMesh labelDisplay;
	public TMPro.TextMeshPro tmpLabelDisplay;
	public SpriteRenderer[] arrowRenderers;

	private bool buttonEnabled = false;
	public Animator animator;

	public void SetEnabled(bool buttonEnabled)
	{
		this.buttonEnabled = buttonEnabled;

		if(labelDisplay)
		{
			labelDisplay.SetAlpha(buttonEnabled ? 1.0f : 0.5f);
		}

		if(tmpLabelDisplay)
		{
			var color = tmpLabelDisplay.color;
			color.a = buttonEnabled ? 1.0f : 0.5f;
			tmpLabelDisplay.color = color;
		}

		foreach(var arrow in arrowRenderers)
		{
			arrow.SetSpriteAlpha(buttonEnabled ? 1.0f : 0.5f);
		}

		if(buttonEnabled)
		{
			animator.speed = 1.0f;
		}
		else
		{
			// Speed 0 freezes the animation on its current frame rather than resetting it.
			animator.speed = 0.0f;
		}
	}

	protected override bool IsPressValid()
	{
		return base.IsPressValid() && buttonEnabled;
	}
}
