/*
 * A Pool that builds its items by instantiating prefabs in round-robin order, parented under the
 * anchor. Init(size) tops the list up to size items, and the getters create one item on demand
 * when the pool is empty, so they do not return null for that reason. prefabCount must be set
 * before the first CreateItem; both Init overloads do this.
 */
using UnityEngine;

public class InstancePool : Pool
{
    public UnityEngine.GameObject[] prefabs;
    private int spawnedPrefabNum = 0;
    private int prefabCount;

    public InstancePool() { }

    //Method for instancing the prefab
    public override void Init(int size)
    {
        if (anchor == null)
            anchor = this.transform;

        // Capacity is never set below the current count, which List would reject.
        poolItems.Capacity = Mathf.Max(size, poolItems.Count);
        prefabCount = prefabs.Length;
        for (int i = poolItems.Count; i < size; i++)
        {
            CreateItem();
        }

        InitItems();
    }

    public override void Init()
    {
        prefabCount = prefabs.Length;
        base.Init();
    }

    void CreateItem()
    {
        GameObject newItem = GameObject.Instantiate(prefabs[spawnedPrefabNum]);

        PoolItem item = newItem.GetComponent<PoolItem>();
        item.Init(this);
        poolItems.Add(item);
        newItem.transform.parent = anchor;

        // Cycles the prefab index; with three prefabs, items are spawned from prefabs 0, 1, 2, 0,
        // 1 and so on.
        spawnedPrefabNum++;
        if (spawnedPrefabNum >= prefabCount)
        {
            spawnedPrefabNum = 0;
        }
    }

    public override T GetRandomItem<T>()
    {
        if (poolItems.Count == 0)
        {
            CreateItem();
        }

        return base.GetRandomItem<T>();
    }

    public override T GetItem<T>(int slot = 0)
    {
        if (poolItems.Count == 0)
        {
            CreateItem();
        }

        // Unlike the base pool, an out-of-range slot falls back to slot 0 instead of returning
        // null.
        if (poolItems.Count <= slot)
        {
            return poolItems.Pop(0) as T;
        }

        return poolItems.Pop(slot) as T;
    }
}
