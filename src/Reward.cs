using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public struct Reward
{
	public Reward(int cash, int premiumCurrency, int xp) { }
	public int Cash { get; set; }
	public int PremiumCurrency { get; set; }
	public int Xp { get; set; }
	public static Reward operator +(Reward a, Reward b) { throw new System.NotImplementedException(); }
}
