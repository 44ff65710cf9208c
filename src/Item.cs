using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item of the store. price is in coins, or -1 for an item paid by watching a rewarded ad;
/// products[0] is what using it gives.
/// </summary>
public class Item : MonoBehaviour
{
    public int price;
    public List<GameObject> products;

    /// <summary>
    /// Grants the item by having the store use it.
    /// </summary>
    public void Purchase()
    {
        EconomyManager.instance.OnItemUsed(this);
    }
}
