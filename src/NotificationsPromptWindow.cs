/*
 * Asks the player to allow notifications for one place in the game. ShowFor records the place.
 * Both the allow and the close button mark that place as asked with the answer, report a
 * notification_popup event with the place name and the answer, and then hide. Escape is registered
 * but does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationsPromptWindow : Window, IEscapeBackable
{
    Notifications.Place currentPlace;

    public void ShowFor(Notifications.Place place)
    {
        // Open through ShowFor rather than Show so that currentPlace matches the place being asked
        // about.
        currentPlace = place;
        Show();
    }

    void ReportDecision(bool allowed)
    {
        Notifications.Instance.MarkAskedForNotifs(currentPlace, allowed);
        string eventName = "notification_popup";
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("screen", currentPlace.ToString());
        eventParams.Add("have_allowed", allowed);
        Analytics.ReportEvent(eventName, eventParams);
    }

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    void AllowAction()
    {
        ReportDecision(true);
        Hide();
    }

	void CloseAction()
    {
        ReportDecision(false);
        Hide();
    }

    public void EscapeButtonAction()
    {
    }
}
