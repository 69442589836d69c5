/*
 * Fills one racer's result row: the arrow length from a 0 to 1 progress, a winner or loser label,
 * and the time in milliseconds formatted with FormatTimeMillis(true).
 */
using UnityEngine;

public class ResultsPlayerDisplay : MonoBehaviour {

	public ResultsArrow arrow;
	public TextMesh timeDisplay;
	public StringLabel resultDisplay;
	public SpriteRenderer pic;
		
			
	public void Set(float progress, string name, int time, bool won) {
		arrow.SetProgress(progress);
		resultDisplay.RefreshWithId(won ? "results_winner" : "results_loser");
		timeDisplay.text = time.FormatTimeMillis(true);
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
}
