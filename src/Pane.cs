using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Pane : MonoBehaviour
{
	public PaneType type { get; set; }
	public virtual bool CanHide() { throw new System.NotImplementedException(); }
	public virtual void Init() { throw new System.NotImplementedException(); }
	public virtual void PrepareToHide() { throw new System.NotImplementedException(); }
	public virtual void Refresh() { throw new System.NotImplementedException(); }
	protected virtual void ShowFinished() { throw new System.NotImplementedException(); }
	protected virtual void StartShow() { throw new System.NotImplementedException(); }
	public virtual void WillDestroy() { throw new System.NotImplementedException(); }
	protected virtual void WillHide() { throw new System.NotImplementedException(); }
	protected virtual void WillShow() { throw new System.NotImplementedException(); }
}
