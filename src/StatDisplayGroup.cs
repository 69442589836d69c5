using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class StatDisplayGroup : MonoBehaviour
{
	public void Set(StatGroup stats) { throw new System.NotImplementedException(); }
	public void SetBoundsForTier(int tier) { throw new System.NotImplementedException(); }
	public void SetRating(int rating) { throw new System.NotImplementedException(); }
}
