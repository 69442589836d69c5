/*
 * Fills a car row's text meshes; the two-argument Set leaves the best-time text unchanged.
 */
using UnityEngine;

public class ProfileCarItem : MonoBehaviour {

	public TextMesh nameDisplay, ratingDisplay, bestTimeDisplay;
	
	public void Set(string name, string rating) {
		nameDisplay.text = name;
		ratingDisplay.text = rating;
	}

	public void Set(string name, string rating, string bestTime) {
		nameDisplay.text = name;
		ratingDisplay.text = rating;
		bestTimeDisplay.text = bestTime;
	}

}
