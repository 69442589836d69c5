/*
 * Spawns a row of items from a list of ids, highlights one by id and passes presses on to a
 * callback. Create replaces any previous items.
 */
using Nightingale.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CompactList : MonoBehaviour
{
    public List<CompactListItem> items = new List<CompactListItem>();
    public UnityEngine.Object itemPrefab;
    
    Action<string> onItemPressed;

    public void Create(string[] ids)
    {
        ClearExisting();

        for (int i = 0; i < ids.Length; i++)
        {
            CompactListItem item = CreationHelper.SpawnLocal<CompactListItem>(itemPrefab, transform);

            // For 4 ids and width 50, startX is -100 and items sit at -100, -50, 0 and 50.
            float startX = - (ids.Length * item.width / 2f);

            item.transform.SetLocalPositionX(startX + item.width * i);

            item.Setup(this, ids[i]);
            items.Add(item);
        }
    }

    public void ClearExisting()
    {
        if (items.Count > 0)
        {
            foreach (CompactListItem item in items)
            {
                Destroy(item.gameObject);
            }

            items.Clear();
        }
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public void SetItemActive(string id)
    {
        foreach (CompactListItem item in items)
        {
            // Gives full alpha to the matching id and half alpha to the rest. Duplicate ids are
            // all highlighted.
            item.Toggle(item.itemId == id);
        }
    }

	public void SetItemPressedAction(Action<string> onItemPressed)
	{
		this.onItemPressed = onItemPressed;
	}

    public void ItemPressed(string itemId)
    {
        // Presses are ignored until SetItemPressedAction supplies a callback.
        if (onItemPressed != null)
            onItemPressed(itemId);
    }
}
