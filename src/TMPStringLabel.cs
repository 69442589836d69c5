using UnityEngine;

/// <summary>
/// Shows the text of its string id, with parameters, on the TextMesh Pro label it sits on; sprite
/// tags such as [gold] become inline sprites. With no id set it leaves the label as it is.
/// </summary>
[RequireComponent(typeof(SpritableTextMeshPro))]
public class TMPStringLabel : MonoBehaviour
{
	public string id;

	string[] parameters;

	void OnEnable()
	{
		StringManager.CurrentFontRefreshed += Show;
		Show();
	}

	void OnDisable()
	{
		StringManager.CurrentFontRefreshed -= Show;
	}

	public void RefreshWithId(string id)
	{
		Refresh(id);
	}

	public void Refresh(string id)
	{
		this.id = id;
		RefreshWithParams();
	}

	public void Refresh(string bodyId, string[] bodyParams)
	{
		id = bodyId;
		RefreshWithParams(bodyParams);
	}

	public void RefreshWithParams(params string[] parameters)
	{
		this.parameters = parameters;
		Show();
	}

	/// <summary>
	/// The number of lines the label shows; forceUpdate sets the text again first.
	/// </summary>
	public int LineCount(bool forceUpdate)
	{
		if (forceUpdate)
			Show();
		return GetComponent<SpritableTextMeshPro>().tmPro.text.Split('\n').Length;
	}

	void Show()
	{
		if (id != null)
			GetComponent<SpritableTextMeshPro>().SetText(StringManager.Get(id, parameters));
	}
}
