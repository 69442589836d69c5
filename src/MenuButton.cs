/*
 * Button that starts a press on touch down and tracks whether the drag leaves a deadzone. Touches
 * are forwarded to an optional Roller. On release it plays a sound and invokes methodToCall on
 * control if IsPressValid holds. Subclasses add conditions by overriding IsPressValid.
 */
using UnityEngine;

public class MenuButton : Button
{
	public Roller roller;
	private bool wasPressed;
	private float pressedTime;

	private bool hasLeftDeadzone;
	private Vector2 initialInput;

	public string actionName;
	private float deadzoneLength = 100.0f;
	public float deadzoneOverride = -1.0f;

	void Awake()
	{
		// -1 means no override, so the default 100 applies.
		if(!Mathf.Approximately(deadzoneOverride, -1.0f))
		{
			deadzoneLength = deadzoneOverride;
		}

		// Pixels become a fraction of screen height, then the value is squared to compare with a
		// squared magnitude: 100 px on a 1000 px screen gives 0.01, and a 120 px vertical drag
		// (0.0144) leaves it.
		deadzoneLength /= Screen.height;
		deadzoneLength *= deadzoneLength;
	}

	public override void OnTouchDown()
	{
		if(MenuControl.InputEnabled)
		{
			if(roller != null)
			{
				roller.Pressed(Input.mousePosition);
			}

			initialInput = Input.mousePosition;
			pressedTime = Time.time;
			hasLeftDeadzone = false;

			var flash = GetComponent<MenuButtonFlash>();
			if (flash)
				flash.OnPress();

			wasPressed = true;
		}
	}

	public override void OnTouchDrag()
	{
		if(MenuControl.InputEnabled)
		{
			if(!hasLeftDeadzone)
			{
				var delta = (Vector2)Input.mousePosition - initialInput;
				var normalizedDelta = new Vector2(delta.x / Screen.width, delta.y / Screen.height);
				if(normalizedDelta.SqrMagnitude() > deadzoneLength)
				{
					hasLeftDeadzone = true;
				}
			}

			if(roller != null)
			{
				roller.Dragged(Input.mousePosition);
			}
		}
	}

	public override void OnTouchUp()
	{
		// Only presses that began while input was enabled act on release.
		if(wasPressed)
		{
			if(IsPressValid())
			{
				MenuAudio.instance.PlayButtonSound();

				control.Invoke(methodToCall, 0);
			}

			if(roller != null)
			{
				roller.Released();
			}

			var flash = GetComponent<MenuButtonFlash>();
			if (flash)
				flash.OnRelease();
		}

		wasPressed = false;
	}

	protected virtual bool IsPressValid()
	{
		var actionRestricted = TutorialManager.Instance.IsActionRestricted(actionName);

		// A press is valid if the touch stayed in the deadzone, lasted under 2.5 s, and the
		// tutorial does not restrict actionName.
		return !hasLeftDeadzone && (Time.time - pressedTime) < 2.5f && !actionRestricted;
	}

	public virtual void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
