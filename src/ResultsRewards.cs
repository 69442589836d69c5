using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ResultsRewards : MonoBehaviour
{
	public void ForceFinish() { throw new System.NotImplementedException(); }
	public void SetActive(bool active) { throw new System.NotImplementedException(); }
	public void SetAnimated(int baseCash, int idealShiftCash, int idealStartCash, int decalCash, int premium, float duration) { throw new System.NotImplementedException(); }
}
