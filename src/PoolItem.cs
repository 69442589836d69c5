using UnityEngine;

/// <summary>
/// Learns its owning pool only through Init. Remove before Init has no pool to return to.
/// </summary>
public class PoolItem : MonoBehaviour
{
    private Pool pool;

    //Method for setting the parent of the item
    public virtual void Init(Pool pool)
    {
        this.pool = pool;
    }

    //Method that is used to setup object before placing it back to the pool
    public virtual void ResetItem()
    {

    }

    //Method for removing the object and placing it back the Pool
    public virtual void Remove()
    {
        // Cancels pending Invoke calls so a delayed call can't fire on an item already back in the
        // pool.
        CancelInvoke();
        this.pool.PlaceItem(this);
    }
}
