using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceTutorialElements : MonoBehaviour
{
	public GameObject gearShiftReminder { get; set; }
	public GameObject keepGreen { get; set; }
	public GameObject nitro { get; set; }
	public GameObject perfectEssential { get; set; }
	public GameObject rev { get; set; }
	public GameObject shift { get; set; }
	public GameObject shortTooFast { get; set; }
	public GameObject shortTooLate { get; set; }
	public GameObject tooFast { get; set; }
	public GameObject tooFastTap { get; set; }
	public MenuButton tutorialPopupButton { get; set; }
	public StringLabel tutorialPopupText { get; set; }
	public GameObject tutorialRestartPopup { get; set; }
}
