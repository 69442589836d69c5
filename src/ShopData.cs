using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ShopData
{
	public float[] bossCarReferenceCosts { get; set; }
	public float extFuelReferenceCost { get; set; }
	public Dictionary<string, ShopData.Item> items { get; set; }
	public Dictionary<string, ShopData.SpecialItem> specialItems { get; set; }
	public StarterPackData[] starterPacks { get; set; }
	public float unlFuelReferenceCost { get; set; }
	public List<ShopData.Item> GetItemsByType(CurrencyType type) { throw new System.NotImplementedException(); }
	public ShopData.SpecialItem GetSpecialItemForTier(int tier) { throw new System.NotImplementedException(); }
	public class Item
	{
		public Reward amount { get; set; }
		public string extra { get; set; }
		public Reward freeAmount { get; set; }
		public string id { get; set; }
		public float referenceCost { get; set; }
	}
	public class SpecialItem
	{
		public string descriptionExtra { get; set; }
		public float referenceCost { get; set; }
		public Reward GetCurrentVariantAmount(int cash, int premiumCurrency) { throw new System.NotImplementedException(); }
		public string GetCurrentVariantId(int cash, int premiumCurrency) { throw new System.NotImplementedException(); }
		public Reward GetRewardById(string itemId) { throw new System.NotImplementedException(); }
	}
}
