using UnityEngine;

/// <summary>
/// The in-race tutorial's prompts and popup, which RaceUI shows and hides as the tutorial goes.
/// </summary>
public class RaceTutorialElements : MonoBehaviour
{
	public GameObject rev;
	public GameObject keepGreen;
	public GameObject perfectEssential;
	public GameObject shift;
	public GameObject shortTooFast;
	public GameObject shortTooLate;
	public GameObject tooFast;
	public GameObject tooFastTap;
	public GameObject gearShiftReminder;
	public GameObject nitro;
	public GameObject tutorialRestartPopup;
	public StringLabel tutorialPopupText;
	public MenuButton tutorialPopupButton;
}
