using System.Collections.Generic;

/// <summary>
/// The enabled shop items of the IAP table, by page and keyed by priority.
/// </summary>
public class ShopItemData
{
    public SortedDictionary<int, ShopItem> DiamondList = new SortedDictionary<int, ShopItem>();
    public SortedDictionary<int, ShopItem> WeaponList = new SortedDictionary<int, ShopItem>();

    /// <summary>
    /// The item sold under the store product id, or null.
    /// </summary>
    public ShopItem GetByIAPName(string sku)
    {
        foreach (SortedDictionary<int, ShopItem> list in new[] { DiamondList, WeaponList })
        {
            foreach (ShopItem item in list.Values)
            {
                if (item.IAPName == sku)
                    return item;
            }
        }
        return null;
    }
}
