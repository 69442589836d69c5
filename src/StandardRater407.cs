/*
 * Configures the shared rater base with this game's session counters, its rater-window hooks and
 * an analytics reporter.
 */
using System.Collections.Generic;
using MIVEFEN.Rater;
using MIVEFEN.Rater.Standard;
using UnityEngine;
public class StandardRater407 : StandardRaterBase<StandardRater407>
{
    public override void Init()
    {
        // Passes lambdas, so the base reads the session values each time it evaluates them, not
        // the values at Init.
        Init(() => GameSessionInfo.sessionNumber, () => GameSessionInfo.totalGameCount, () => GameSessionInfo.GameBalance, () => GameSessionInfo.WonInARow, () => CanShowRaterWindow(), () => ShowRaterWindow());
        SetAnalyticsAction(ReportToAnalytics);
    }

    private bool CanShowRaterWindow()
    {
        // False when either the window or its mainGroup is unassigned.
        return MenuControl.instance.raterWindow != null && MenuControl.instance.raterWindow.mainGroup != null;
    }


    private void ShowRaterWindow()
    {
        MenuControl.instance.raterWindow.Show();
    }

    private void ReportToAnalytics(string category, string action)
    {
        var eventParams = new System.Collections.Generic.Dictionary<string, object>();
        eventParams.Add("session_number", GameSessionInfo.sessionNumber);
        // Category and action are joined with a dot, e.g. "a" and "b" give "a.b".
        eventParams.Add("choice", category + "." + action);
        Analytics.ReportEvent("rater", eventParams);
    }
}
