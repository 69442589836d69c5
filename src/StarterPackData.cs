using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class StarterPackData
{
	public string carId { get; set; }
	public StarterPackData.CurrencyPack currency1 { get; set; }
	public StarterPackData.CurrencyPack currency2 { get; set; }
	public float discountPercent { get; set; }
	public string id { get; set; }
	public float referenceCost { get; set; }
	public bool HasCar() { throw new System.NotImplementedException(); }
	public bool HasCurrency1() { throw new System.NotImplementedException(); }
	public bool HasCurrency2() { throw new System.NotImplementedException(); }
	public bool HasUnlimitedFuel() { throw new System.NotImplementedException(); }
	public class CurrencyPack
	{
		public int amount { get; set; }
		public string picId { get; set; }
		public CurrencyType type { get; set; }
	}
}
