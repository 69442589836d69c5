using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One currency page of the shop: its packs in a centred row, in the order of the shop data.
/// </summary>
public class ShopPage : MonoBehaviour
{
	const string ItemPrefabPath = "Prefabs/ShopItem";

	public float itemWidth = 220f;

	public void InitItems(List<ShopData.Item> items)
	{
		float startX = -(items.Count - 1) * itemWidth / 2f;

		for (int i = 0; i < items.Count; i++)
		{
			ShopItem item = CreationHelper.SpawnLocal<ShopItem>(ItemPrefabPath, transform, new Vector3(startX + itemWidth * i, 0f, 0f));
			item.Setup(items[i]);
		}
	}
}
