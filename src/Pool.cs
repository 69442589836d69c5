using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// poolItems holds only the free items. Getting an item removes it, and PlaceItem adds it back.
/// </summary>
public class Pool : MonoBehaviour
{
    protected Transform anchor;

    public List<PoolItem> poolItems;

    public int Size
    {
        get { return poolItems.Count; }
    }

    //Method for initializing the pool based on an existing items that were gathered via the code or designer
    public virtual void Init()
    {
        if (anchor == null)
            anchor = this.transform;

        InitItems();
    }

    public virtual void Init(int size)
    {
        // Capacity never goes below the current count, which List would refuse.
        poolItems.Capacity = Mathf.Max(size, poolItems.Count);
        Init();
    }
    //Method for initializing the pooled items
    public void InitItems()
    {
        foreach (PoolItem item in poolItems)
        {
            item.Init(this);
        }
    }

    //Getter for items in the pool
    public virtual T GetRandomItem<T>() where T : PoolItem
    {
        return poolItems.PopRandom() as T;
    }

    //Returns the item from the pool at the given slot
    public virtual T GetItem<T>(int slot = 0) where T : PoolItem
    {
        // An out-of-range slot yields null rather than throwing.
        if (poolItems.Count <= slot)
        {
            return null;
        }

        return poolItems.Pop(slot) as T;
    }

    /// <summary>
    /// Same lookup as GetItem but leaves the item in the pool.
    /// </summary>
    public virtual T PeekItem<T>(int slot = 0) where T : PoolItem
    {
        if (poolItems.Count <= slot)
        {
            return null;
        }

        return poolItems[slot] as T;
    }

    //Method for placing an item back the pool
    public void PlaceItem(PoolItem poolItem)
    {
        // The item is listed as free before ResetItem runs, then re-parented under the anchor.
        poolItems.Add(poolItem);
        poolItem.ResetItem();
        poolItem.transform.parent = anchor;
    }
}
