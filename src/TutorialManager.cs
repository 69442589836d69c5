using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager Instance { get; set; }
	public TutorialStep Step { get; set; }
	public int timesFailedOpponentRace { get; set; }
	public int timesFailedPerfectStart { get; set; }
	public static void Create() { throw new System.NotImplementedException(); }
	public bool IsActionRestricted(string actionName) { throw new System.NotImplementedException(); }
	public bool IsDone() { throw new System.NotImplementedException(); }
	public void Load() { throw new System.NotImplementedException(); }
	public void PlayerLostRace(RaceVariant raceVariant) { throw new System.NotImplementedException(); }
	public void PlayerWonRace(RaceVariant raceVariant) { throw new System.NotImplementedException(); }
	public void RefreshTut() { throw new System.NotImplementedException(); }
	public bool StepIsDone(TutorialStep step) { throw new System.NotImplementedException(); }
	public void TutorialEventCompleted(TutorialEvent tutorialEvent) { throw new System.NotImplementedException(); }
}
