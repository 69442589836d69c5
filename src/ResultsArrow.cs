/*
 * Draws an arrow as a stretched bar plus a head placed at its end. The total length is clamped to
 * minWidth..maxWidth, and SetProgress maps 0 to 1 onto that range.
 */
using UnityEngine;

public class ResultsArrow : MonoBehaviour {

	public Transform mainBlock, arrowBlock;
	public float mainWidth, arrowWidth;
	public float minWidth, maxWidth, start;
	
	public void SetLength(float length) {
		length = Mathf.Clamp(length, minWidth, maxWidth);
		// The bar's x scale works out to length minus arrowWidth, so a length of 100 with an
		// arrowWidth of 20 gives 80, and the head then sits at start + 80.
		float x = (length - arrowWidth) / mainWidth;
		
		Vector3 mainScale = mainBlock.localScale;
		mainScale.x = mainWidth * x;
		mainBlock.localScale = mainScale;
		mainBlock.SetLocalPositionX(start);
		
		arrowBlock.SetLocalPositionX(start + mainScale.x);
	}
	
	public void SetProgress(float progress) {
		SetLength(minWidth + (maxWidth - minWidth) * progress);
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
}
