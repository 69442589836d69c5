using UnityEngine;

/// <summary>
/// The nitro button: passes touches on (to its control's method, as every MultiTouchButton does) only
/// while pressable; its sprite shows its state (0 ready, 1 burning) or that it is used up.
/// </summary>
public class NitroButton : MultiTouchButton
{
	public bool pressable;
	public SpriteRenderer underlay;
	public Sprite[] stateSprites;
	public Sprite disabledSprite;

	public void SetDisabled()
	{
		pressable = false;
		underlay.sprite = disabledSprite;
	}

	public void SetState(int state)
	{
		underlay.sprite = stateSprites[state];
	}

	public override void OnTouchDown(Vector2 touchPosition)
	{
		if (pressable)
		{
			base.OnTouchDown(touchPosition);
		}
	}
}
