using System;
using UnityEngine;

/// <summary>
/// A message box spawned by PopupManager: a label, a body and a centred row of buttons. While open
/// it takes the back key, which closes it and runs the close action given to Init; a button runs
/// its own action instead.
/// </summary>
public class Popup : MonoBehaviour, IEscapeBackable
{
	public TMPStringLabel labelDisplay;
	public TMPStringLabel bodyDisplay;
	public Transform buttonAnchor;
	public float buttonSpacing = 260.0f;

	private Action closeAction;
	private PopupButtonParams[] buttons = new PopupButtonParams[0];

	public void Init(Action closeAction = null)
	{
		this.closeAction = closeAction;
		EscapeButtonHandler.Register(this);
	}

	public void SetLabel(string labelId)
	{
		labelDisplay.RefreshWithId(labelId);
	}

	public void SetBody(string bodyId, params string[] bodyParams)
	{
		bodyDisplay.Refresh(bodyId, bodyParams);
	}

	public void SetButtons(params PopupButtonParams[] buttons)
	{
		this.buttons = buttons;

		float startX = -(buttons.Length - 1) * buttonSpacing / 2.0f;
		for(int i = 0; i < buttons.Length; i++)
		{
			PopupButton button = PopupButton.Create(buttons[i].variant, buttonAnchor, new Vector3(startX + i * buttonSpacing, 0.0f, 0.0f));
			button.Init(this, i);
			button.SetLabel(buttons[i].labelId);
		}
	}

	/// <summary>
	/// The popup closes first, so the action may open the next one.
	/// </summary>
	public void ButtonAction(int buttonIndex)
	{
		PopupButtonParams button = buttons[buttonIndex];
		if(button.closesPopup)
		{
			Close();
		}

		if(button.action != null)
		{
			button.action();
		}
	}

	public void EscapeButtonAction()
	{
		Close();
		if(closeAction != null)
		{
			closeAction();
		}
	}

	public void Close()
	{
		EscapeButtonHandler.Deregister(this);
		Destroy(gameObject);
	}
}
