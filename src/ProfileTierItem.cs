/*
 * Writes two preformatted time strings into the quarter and half time text meshes.
 */
using UnityEngine;

public class ProfileTierItem : MonoBehaviour {

	public TextMesh quarterTimeDisplay, halfTimeDisplay;
	
	public void SetTimes(string quarterTime, string halfTime) {
		quarterTimeDisplay.text = quarterTime;
		halfTimeDisplay.text = halfTime;
	}

}
