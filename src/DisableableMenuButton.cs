/*
 * MenuButton whose presses count only while it is enabled, and which can optionally fade its
 * visuals to show that it is disabled. It starts disabled, so presses are ignored until
 * SetEnabled(true) is called.
 */
using UnityEngine;
using TMPro;

public class DisableableMenuButton : MenuButton
{
	private bool buttonEnabled = false;

	public bool canChangeAlpha = false;
	public float disabledAlpha;

	public void SetEnabled(bool buttonEnabled)
	{
		this.buttonEnabled = buttonEnabled;

		// When canChangeAlpha is false, the visuals are left untouched and only press handling
		// changes.
		if(canChangeAlpha)
		{
			SetAlpha(buttonEnabled ? 1.0f : disabledAlpha);
		}
	}

	public void SetAlpha(float alpha)
	{
		// This affects active SpriteRenderers, TextMeshes and TextMeshPros on this object and its
		// children, changing only alpha and keeping RGB.
		foreach(var sprite in this.gameObject.GetComponentsInChildren<SpriteRenderer>())
		{
			var color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}

		foreach(var label in this.gameObject.GetComponentsInChildren<TextMesh>())
		{
			var color = label.color;
			color.a = alpha;
			label.color = color;
		}

		foreach(var label in this.gameObject.GetComponentsInChildren<TextMeshPro>())
		{
			var color = label.color;
			color.a = alpha;
			label.color = color;
		}
	}

	protected override bool IsPressValid()
	{
		return base.IsPressValid() && buttonEnabled;
	}
}
