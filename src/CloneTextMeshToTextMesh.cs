/*
 * Each frame, copies fromTextMesh's text into the TextMesh on this same object.
 */
using UnityEngine;

public class CloneTextMeshToTextMesh : MonoBehaviour
{
	public TextMesh fromTextMesh;
	private TextMesh toTextMesh;

	void Start()
	{
		toTextMesh = GetComponent<TextMesh>();
	}

	void Update()
	{
		toTextMesh.text = fromTextMesh.text;
	}
}
