using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// Sets text on a TextMesh Pro label, turning tags such as [gold] into the label's inline sprites
/// of that name.
/// </summary>
[RequireComponent(typeof(TextMeshPro))]
public class SpritableTextMeshPro : MonoBehaviour
{
	[SerializeField]
	TextMeshPro label;

	public TextMeshPro tmPro {
		get {
			if (label == null)
				label = GetComponent<TextMeshPro>();
			return label;
		}
	}

	public void SetText(string text)
	{
		tmPro.text = Regex.Replace(text, @"\[(\w+)\]", "<sprite name=\"$1\">");
	}
}
