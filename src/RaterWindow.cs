/*
 * Rating prompt with a main group offering later, low and high answers, and a thanks group. Each
 * answer is passed to the StandardRater407 instance of StandardRaterBase and reported as a
 * Firebase event. Later closes the window; low and high switch to the thanks group, which closes
 * on its button.
 */
using MIVEFEN.Rater.Standard;
using UnityEngine;


public class RaterWindow : Window,IEscapeBackable
{
    public GameObject mainGroup;
    public GameObject thanksGroup;
    
    public override void Show()
    {
        base.Show();
        mainGroup.SetActive(true);
        thanksGroup.SetActive(false);
        EscapeButtonHandler.Register(this);
        Analytics.ReportFirebaseEvent("rater_show");
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    void ShowThanks()
    {
        thanksGroup.SetActive(true);
        mainGroup.SetActive(false);
    }

    public void NoAction()
    {
        StandardRaterBase<StandardRater407>.Instance.NoAction();
        Analytics.ReportFirebaseEvent("rater_later");
        Hide();
    }

    public void LowAction()
    {
        StandardRaterBase<StandardRater407>.Instance.LowAction();
        Analytics.ReportFirebaseEvent("rater_1");
        ShowThanks();
    }

    public void HighAction()
    {
        StandardRaterBase<StandardRater407>.Instance.HighAction();
        Analytics.ReportFirebaseEvent("rater_5");
        ShowThanks();
    }

    void ThanksAction()
    {
        Hide();
    }

    public void EscapeButtonAction()
    {
        // Escape acts as the later answer while the main group is shown and as the thanks button
        // while the thanks group is shown.
        if (mainGroup.activeSelf)
        {
            NoAction();
        }
        else if (thanksGroup.activeSelf)
        {
            ThanksAction();
        }
    }

}
