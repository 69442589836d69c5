using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class UpgradePane : Pane
{
	public void NextUpgradeAction() { throw new System.NotImplementedException(); }
	public void PrevUpgradeAction() { throw new System.NotImplementedException(); }
}
