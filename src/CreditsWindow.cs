/*
 * Shows the credits text from GameData in a vertical roller and sets the roller's end to the text
 * height once layout is done. Show and Hide register and deregister it with the escape-button
 * handler.
 */
using UnityEngine;
using TMPro;

public class CreditsWindow : Window, IEscapeBackable
{
    public TextMeshPro label;
    public VerticalRoller roller;

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);
        label.text = GameData.instance.creditsJoined;
        // The short delay lets the new text lay out before its bounds are measured.
        this.Invoke(RefreshRollerEnd, 0.1f);
    }

    void RefreshRollerEnd()
    {
        roller.end = label.bounds.size.y;
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    void HideAction()
    {
        Hide();
    }

    public void EscapeButtonAction()
    {
        Hide();
    }
}
