using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MenuSprites : MonoBehaviour
{
	public static MenuSprites Instance { get; set; }
	public Sprite checkSprite { get; set; }
	public Sprite crossSprite { get; set; }
	public Sprite[] dailyCharacters { get; set; }
	public Sprite errorSprite { get; set; }
	public Sprite iconUnlock { get; set; }
	public Sprite policeBadge { get; set; }
	public static void CleanUp() { throw new System.NotImplementedException(); }
	public static Sprite GetBigCharacterSprite(string id) { throw new System.NotImplementedException(); }
	public static Sprite GetCharacterNameSprite(string id) { throw new System.NotImplementedException(); }
	public Sprite GetCurrencySprite(MenuSprites.CurrencySpriteType type) { throw new System.NotImplementedException(); }
	public Sprite GetDifficultySprite(RaceDifficulty difficulty) { throw new System.NotImplementedException(); }
	public static Sprite GetIAPSprite(string id) { throw new System.NotImplementedException(); }
	public Sprite GetMapSprite(string mapPicId) { throw new System.NotImplementedException(); }
	public static Sprite GetSmallCharacterSprite(string id) { throw new System.NotImplementedException(); }
	public static Sprite GetSprite(string name) { throw new System.NotImplementedException(); }
	public Sprite GetTierLoaderSprite(int currentTier) { throw new System.NotImplementedException(); }
	public static Sprite GetTierSprite(int tier) { throw new System.NotImplementedException(); }
	public static Sprite GetTierSprite(string tier) { throw new System.NotImplementedException(); }
	public static Sprite GetUpgradeSprite(UpgradeType upgradeType, int upgradeLevel) { throw new System.NotImplementedException(); }
	public enum CurrencySpriteType
	{
		CashBig,
		PremiumOrangeBig,
	}
}
