using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceData
{
	public RaceData() { }
	public string DescriptionId { get; set; }
	public string NameId { get; set; }
	public int Tier { get; set; }
	public virtual RaceVariant Variant { get; set; }
	public RaceDistance distance { get; set; }
	public int fuelCost { get; set; }
	public int idealShiftCashBonus { get; set; }
	public int idealStartCashBonus { get; set; }
	public Reward loseReward { get; set; }
	public int? mapTierOverride { get; set; }
	public Opponent opponent { get; set; }
	public int targetTime { get; set; }
	public Reward winReward { get; set; }
	public Opponent GetOpponent() { throw new System.NotImplementedException(); }
}
