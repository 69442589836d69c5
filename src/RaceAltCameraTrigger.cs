/*
 * Switches the race camera to the close view while the collider named playerColliderName is inside
 * this trigger, and back to the standard view when it leaves.
 */
using UnityEngine;

public class RaceAltCameraTrigger : MonoBehaviour {
	
	public RaceCameraControl control;
	public string playerColliderName;

	void OnTriggerEnter(Collider col)
	{
		if (col.name == playerColliderName) {
			control.SwitchToStandardCloseCam();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.name == playerColliderName) {
			control.SwitchToStandardCam();
		}
	}
}
