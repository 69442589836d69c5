using UnityEngine;

/// <summary>
/// One screen of the menu. MenuControl runs the lifecycle: Init once, then for each showing
/// WillShow (which refreshes), StartShow and, once the transition is over, ShowFinished; hiding
/// asks CanHide (or PrepareToHide when refused) and then WillHide. WillDestroy runs when the menu
/// goes away.
/// </summary>
public class Pane : MonoBehaviour
{
	public PaneType type;

	public virtual void Init()
	{
	}

	public virtual void Refresh()
	{
	}

	public virtual bool CanHide()
	{
		return true;
	}

	public virtual void PrepareToHide()
	{
	}

	public virtual void WillDestroy()
	{
	}

	protected virtual void WillShow()
	{
		Refresh();
	}

	protected virtual void StartShow()
	{
	}

	protected virtual void ShowFinished()
	{
	}

	protected virtual void WillHide()
	{
	}

	public void Show()
	{
		gameObject.SetActive(true);
		WillShow();
		StartShow();
	}

	public void FinishShow()
	{
		ShowFinished();
	}

	public void Hide()
	{
		WillHide();
		gameObject.SetActive(false);
	}
}
