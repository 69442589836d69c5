using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Popup : MonoBehaviour
{
	public void ButtonAction(int buttonIndex) { throw new System.NotImplementedException(); }
	public void Init(Action closeAction = null) { throw new System.NotImplementedException(); }
	public void SetBody(string bodyId) { throw new System.NotImplementedException(); }
	public void SetButtons(params PopupButtonParams[] buttons) { throw new System.NotImplementedException(); }
	public void SetLabel(string labelId) { throw new System.NotImplementedException(); }
}
