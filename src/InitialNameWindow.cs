/*
 * First-run window where the player picks a display name, optionally prefilled from the game
 * services profile. While enabled it listens for game services auth events. A successful login
 * fills in the name and greys out the login button; a failed login turns the button back on. The
 * name field starts with a localized placeholder, and ConfirmAction only accepts a changed value:
 * it stores the name (or PLAYER if empty), completes the NameChosen tutorial event and hides.
 * Escape does nothing, so skip and confirm are the only ways out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MIVEFEN;

public class InitialNameWindow : Window, IEscapeBackable
{
    public OnScreenKeyboardField nameField;
    /// <summary>
    /// Localized placeholder text; ConfirmAction compares against it to detect an untouched field.
    /// </summary>
    string initialName;
    /// <summary>
    /// Makes NameAction clear the field only on the first tap, so text typed later is kept when the
    /// keyboard reopens.
    /// </summary>
    bool cleared;

    [SerializeField]
    private TMPStringLabel gpgsButtonLabel;
    [SerializeField]
    private SpriteRenderer gpgsUnderlay;
    [SerializeField]
    private Material basicUnderlayMaterial;
    [SerializeField]
    private Material grayUnderlayMaterial;

    public GameObject gPlusButton, fbButton;

    /// <summary>
    /// Set only in Start from an already authenticated player; ConfirmAction reports accept_name
    /// only when the confirmed name differs from it.
    /// </summary>
    string gameServiceName;

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled window from
        // reacting to auth results.
        GameServices.PlayerAuthdEvent += GameServicesPlayerAuthSuccess;
        GameServices.PlayerAuthFailedEvent += GameServicesPlayerAuthFailure;
    }

    private void OnDisable()
    {
        GameServices.PlayerAuthdEvent -= GameServicesPlayerAuthSuccess;
        GameServices.PlayerAuthFailedEvent -= GameServicesPlayerAuthFailure;
    }

    void Start()
    {
        initialName = StringManager.Get("name_choose_tap_to_enter");
        nameField.SetText(initialName);
        nameField.AddDoneCallback(NameConfirmed);

        if (GameServices.IsPlayerAuthenticated())
        {
            gameServiceName = GameServices.GetPlayerName();
            if (!String.IsNullOrEmpty(gameServiceName))
            {
                nameField.SetText(gameServiceName);
            }
        }

        // The button shows the login text and basic material only while no player is
        // authenticated.
        RefreshGPGSButton(!GameServices.IsPlayerAuthenticated());
    }

    private void RefreshGPGSButton(bool active)
    {
        if (active)
        {
            gpgsUnderlay.material = basicUnderlayMaterial;
            gpgsButtonLabel.Refresh("name_choose_login_with");
        }
        else
        {
            gpgsUnderlay.material = grayUnderlayMaterial;
            gpgsButtonLabel.Refresh("logged_in_new");
        }
    }

    void OnDestroy()
    {
        nameField.RemoveDoneCallback(NameConfirmed);
    }

    void NameConfirmed()
    {
    }

    void GameServicesPlayerAuthSuccess()
    {
        string name = GameServices.GetPlayerName();
        if (!String.IsNullOrEmpty(name))
        {
            nameField.SetText(name);
        }

        RefreshGPGSButton(false);
    }

    void GameServicesPlayerAuthFailure()
    {
        RefreshGPGSButton(true);
    }

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);

        // In the first session the name_popup flag is added to the pending 1st_session_start
        // event, and that event is reported at once.
        if (GameSessionInfo.IsFirst())
        {
            string eventName = "1st_session_start";
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("name_popup", 1);
            Analytics.AddPendingEvent(eventName, eventParams);
            Analytics.ReportPendingEvent("1st_session_start");
        }

        Analytics.ReportFirebaseEvent("show_privacy_policy");
    }
    
    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    public void EscapeButtonAction()
    {
        // Do Nothing
    }

    void SkipAction()
    {
        TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.NameChosen);
        PlayerData.SetName("PLAYER");
        Hide();
    }

    void NameAction()
    {
        if (!cleared)
        {
            nameField.text = string.Empty;
            cleared = true;
        }
        nameField.ToggleKeyboard(true);

        Analytics.ReportFirebaseEvent("choose_name");
    }

    void ConfirmAction()
    {
        // Tapping confirm while the placeholder is still shown does nothing; an emptied field
        // stores PLAYER instead.
        if (nameField.text != initialName)
        {
            TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.NameChosen);
            if (!String.IsNullOrEmpty(nameField.text))
            {
                PlayerData.SetName(nameField.text);
            }
            else
            {
                PlayerData.SetName("PLAYER");
            }
            Hide();

            Analytics.ReportFirebaseEvent("ok_privacy_policy");
            // Compares the field text read after hiding against the game services name, so keeping
            // the prefilled name does not count as accepting a new one.
            if (nameField.text != gameServiceName)
            {
                Analytics.ReportFirebaseEvent("accept_name");
            }
        }
    }

    void LoginGPlusAction()
    {
        if( Device.IsConnected() )
        {
            // The button is greyed before the auth result arrives, and the failure handler turns
            // it back on.
            RefreshGPGSButton(false);
            GameServices.AuthenticatePlayer(false);
        }
        else
        {
            PopupManager.CreateNoNetPopup();
        }

        Analytics.ReportFirebaseEvent("privacy_policy_google");
    }

    void PrivacyPolicy()
    {
        if (Device.IsConnected())
        {
            Application.OpenURL("http://policy.example/privacy_policy.txt");
        }
        else
        {
            PopupManager.CreateNoNetPopup();
        }
    }
}
