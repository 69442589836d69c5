/*
 * Builds Resources paths for menu sprites from ids, enum names and numbers. The static getters
 * load the sprite on every call. The instance getters go through GetCached, which keeps each
 * result by its full path on the shared instance. CleanUp destroys that instance, so the next
 * Instance access spawns a fresh one with an empty cache.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu's sprites: the fixed ones set on its prefab, and the rest loaded from Resources by id.
/// The instance is made on first use and kept across scenes; it caches the large sprites (maps,
/// loaders, currencies, difficulties) until CleanUp drops it.
/// </summary>
public class MenuSprites : MonoBehaviour
{
	const string PrefabPath = "Prefabs/MenuSprites";

	static MenuSprites instance;

	public Sprite checkSprite;
	public Sprite crossSprite;
	public Sprite errorSprite;
	public Sprite iconUnlock;
	public Sprite policeBadge;
	public Sprite[] dailyCharacters;

	readonly Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

	public enum CurrencySpriteType
	{
		CashBig,
		PremiumOrangeBig,
	}

	public static MenuSprites Instance {
		get {
			if (instance == null) {
				instance = CreationHelper.Spawn<MenuSprites>(PrefabPath);
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public static void CleanUp()
	{
		if (instance != null)
			Destroy(instance.gameObject);
		// Cleared even when the object is already gone, so the next Instance access spawns a new
		// one.
		instance = null;
	}

	public static Sprite GetSprite(string name)
	{
		return Resources.Load<Sprite>(name);
	}

	public static Sprite GetBigCharacterSprite(string id)
	{
		return GetSprite("Sprites/Characters/Big/" + id);
	}

	public static Sprite GetSmallCharacterSprite(string id)
	{
		return GetSprite("Sprites/Characters/Small/" + id);
	}

	public static Sprite GetCharacterNameSprite(string id)
	{
		return GetSprite("Sprites/Characters/Names/" + id);
	}

	public static Sprite GetIAPSprite(string id)
	{
		return GetSprite("Sprites/IAP/" + id);
	}

	/// <summary>
	/// Tier 3 loads Sprites/Tiers/tier_3; the string overload builds the same path.
	/// </summary>
	public static Sprite GetTierSprite(int tier)
	{
		return GetTierSprite(tier.ToString());
	}

	public static Sprite GetTierSprite(string tier)
	{
		return GetSprite("Sprites/Tiers/tier_" + tier);
	}

	/// <summary>
	/// The enum's name and the level are joined by an underscore, so level 2 gives a path ending in
	/// the type's name followed by _2.
	/// </summary>
	public static Sprite GetUpgradeSprite(UpgradeType upgradeType, int upgradeLevel)
	{
		return GetSprite("Sprites/Upgrades/" + upgradeType + "_" + upgradeLevel);
	}

	/// <summary>
	/// The enum's name ends the path, so CashBig reads Sprites/Currency/CashBig.
	/// </summary>
	public Sprite GetCurrencySprite(CurrencySpriteType type)
	{
		return GetCached("Sprites/Currency/" + type);
	}

	public Sprite GetDifficultySprite(RaceDifficulty difficulty)
	{
		return GetCached("Sprites/Difficulty/" + difficulty);
	}

	public Sprite GetMapSprite(string mapPicId)
	{
		return GetCached("Sprites/Maps/" + mapPicId);
	}

	public Sprite GetTierLoaderSprite(int currentTier)
	{
		return GetCached("Sprites/Loaders/tier_" + currentTier);
	}

	Sprite GetCached(string path)
	{
		Sprite sprite;
		// A missing sprite is stored as null too, so later calls for that path return null without
		// loading again.
		if (!cache.TryGetValue(path, out sprite)) {
			sprite = GetSprite(path);
			cache.Add(path, sprite);
		}
		return sprite;
	}
}
