using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PopupButtonParams
{
	public PopupButtonParams(PopupButton.Variant variant, Action action, bool arg2, string labelId) { }
}
