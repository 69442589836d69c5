/*
 * Base window whose Show and Hide go through the virtual SetActive, so subclasses can replace how
 * visibility works while IsActive reports it.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
	public virtual void Show()
	{
		SetActive(true);
	}

	public virtual void Hide()
	{
		SetActive(false);
	}

	public virtual void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

    public virtual bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
