using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// The shop: currency packs by id, special offers (one per tier range, each in a cash, gold and
/// combo variant whose ids end in "_cash", "_gold" and "_combo"), starter packs and the reference
/// costs in USD of the fuel and boss car purchases.
/// </summary>
public class ShopData
{
	[XmlAttribute]
	public float extFuelReferenceCost;

	[XmlAttribute]
	public float unlFuelReferenceCost;

	/// <summary>
	/// One per boss car, bosscar_1 first.
	/// </summary>
	[XmlAttribute]
	public float[] bossCarReferenceCosts;

	[XmlElement("item")]
	public Item[] itemList;

	[XmlElement("special")]
	public SpecialItem[] specialItemList;

	[XmlElement("starterPack")]
	public StarterPackData[] starterPacks;

	Dictionary<string, Item> itemsById;
	Dictionary<string, SpecialItem> specialItemsById;

	[XmlIgnore]
	public Dictionary<string, Item> items {
		get { return itemsById ?? (itemsById = itemList.ToDictionary(item => item.id)); }
	}

	[XmlIgnore]
	public Dictionary<string, SpecialItem> specialItems {
		get { return specialItemsById ?? (specialItemsById = specialItemList.ToDictionary(item => item.id)); }
	}

	public List<Item> GetItemsByType(CurrencyType type)
	{
		return new List<Item>(Array.FindAll(itemList, item => item.type == type));
	}

	/// <summary>
	/// The offer of the highest tier not above the given one.
	/// </summary>
	public SpecialItem GetSpecialItemForTier(int tier)
	{
		SpecialItem found = specialItemList[0];
		foreach (SpecialItem item in specialItemList)
		{
			if (item.tier <= tier && item.tier > found.tier)
				found = item;
		}
		return found;
	}

	/// <summary>
	/// A currency pack: type is the currency it sells; freeAmount comes on top of amount, and an
	/// extra containing "refill" also refills the fuel.
	/// </summary>
	public class Item
	{
		[XmlAttribute]
		public string id;

		[XmlAttribute]
		public CurrencyType type;

		[XmlAttribute]
		public float referenceCost;

		[XmlAttribute]
		public string extra;

		public Reward amount;

		[XmlElement("free")]
		public Reward freeAmount;
	}

	public class SpecialItem
	{
		[XmlAttribute]
		public string id;

		[XmlAttribute]
		public int tier;

		[XmlAttribute]
		public string descriptionExtra;

		[XmlAttribute]
		public float referenceCost;

		[XmlElement("cash")]
		public Reward cashVariant;

		[XmlElement("gold")]
		public Reward goldVariant;

		[XmlElement("combo")]
		public Reward comboVariant;

		/// <summary>
		/// Offers what the player lacks: the combo when both balances are below the offer's
		/// amounts, gold when only gold is, cash otherwise.
		/// </summary>
		public string GetCurrentVariantId(int cash, int premiumCurrency)
		{
			bool lacksCash = cash < cashVariant.Cash;
			bool lacksGold = premiumCurrency < goldVariant.PremiumCurrency;
			return id + (lacksCash && lacksGold ? "_combo" : lacksGold ? "_gold" : "_cash");
		}

		public Reward GetCurrentVariantAmount(int cash, int premiumCurrency)
		{
			return GetRewardById(GetCurrentVariantId(cash, premiumCurrency));
		}

		public Reward GetRewardById(string itemId)
		{
			if (itemId.EndsWith("_gold"))
				return goldVariant;
			if (itemId.EndsWith("_combo"))
				return comboVariant;
			return cashVariant;
		}
	}
}
