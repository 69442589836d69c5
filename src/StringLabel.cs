using UnityEngine;

/// <summary>
/// Shows the text of its string id, with parameters, on the TextMesh it sits on. With no id set it
/// leaves the TextMesh as it is.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class StringLabel : MonoBehaviour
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
		this.id = id;
		RefreshWithParams();
	}

	public void Refresh(string id, string param)
	{
		this.id = id;
		RefreshWithParams(param);
	}

	public void RefreshWithParams(params string[] parameters)
	{
		this.parameters = parameters;
		Show();
	}

	void Show()
	{
		if (id != null)
			GetComponent<TextMesh>().text = StringManager.Get(id, parameters);
	}
}
