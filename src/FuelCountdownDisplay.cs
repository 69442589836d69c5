/*
 * Shows a minutes-and-seconds countdown on up to three labels, starting from the value given to
 * Set and dropping by one each second through a repeating Tick that SetActive(false) cancels.
 */
using UnityEngine;

public class FuelCountdownDisplay : MonoBehaviour {

	public StringLabel display, display2;
	public TMPStringLabel displayTMP;
	
	int currentSeconds;
	
	public void Set(int seconds, int secondsMax) {
		currentSeconds = seconds;
		this.ReinvokeRepeating(Tick, 1.0f, 1.0f);
		Refresh();
	}

	void Tick() {
		currentSeconds--;
		// Clamps at zero so the countdown stops there instead of going negative.
		if (currentSeconds <= 0) currentSeconds = 0;
		Refresh();
	}
	
	void Refresh() {
		// The parts are passed unpadded, so 125 seconds gives "2" and "5".
		int minutes = currentSeconds / 60;
		int seconds = currentSeconds % 60;
		display.RefreshWithParams(new string[] { minutes.ToString(), seconds.ToString() });
		if (displayTMP) displayTMP.RefreshWithParams(new string[] { minutes.ToString(), seconds.ToString() });
		display2.RefreshWithParams(new string[] { minutes.ToString(), seconds.ToString() });
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
		if (!active) this.CancelInvoke(Tick);
	}

}
