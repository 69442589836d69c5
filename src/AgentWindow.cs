/*
 * A single shared modal window that shows localized body text and one button. Pressing the button
 * hides the window and then runs the stored callback, while the escape button only hides it. The
 * window registers with EscapeButtonHandler whenever it is activated and deregisters when it is
 * deactivated.
 */
using UnityEngine;
using TMPro;

public class AgentWindow : Window, IEscapeBackable
{
    public static AgentWindow instance;

    public StringLabel labelDisplay;
    public TMPStringLabel bodyDisplay;

    public System.Action buttonAction;
    public StringLabel buttonLabelDisplay;

    public void Init()
    {
        // Init stores the static instance and starts the window hidden; OnDestroy clears the
        // instance again.
        instance = this;
        Hide();
    }

    public void SetText(string labelId, string bodyId, params string[] bodyParams)
    {
        bodyDisplay.Refresh(bodyId, bodyParams);
    }

    public void SetButton(string buttonLabelId, System.Action buttonAction)
    {
        buttonLabelDisplay.RefreshWithId(buttonLabelId);
        this.buttonAction = buttonAction;
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
        if(active)
        {
            EscapeButtonHandler.Register(this);
        }
        else
        {
            EscapeButtonHandler.Deregister(this);
        }
    }

    void ButtonPressed()
    {
        // Hiding happens before the callback runs, so a callback that shows this window again with
        // new content is not hidden straight afterwards.
        Hide();
        if (buttonAction != null)
        {
            buttonAction();
        }
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    void OnDestroy()
    {
        instance = null;
    }
}
