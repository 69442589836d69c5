/*
 * Each frame, copies the text of the given SpritableTextMeshPro into the TextMeshPro on this
 * object.
 */
using UnityEngine;
using TMPro;

public class CloneTextMeshProToTextMeshPro : MonoBehaviour
{
	public SpritableTextMeshPro fromTextMeshPro;
	private TextMeshPro toTextMeshPro;

	void Start()
	{
		toTextMeshPro = gameObject.GetComponent<TextMeshPro>();
	}

	void Update()
	{
		toTextMeshPro.text = fromTextMeshPro.tmPro.text;
	}
}
