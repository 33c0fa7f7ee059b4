using System;

/// <summary>
/// One tile of the shop, as stored in the IAP table.
/// </summary>
[Serializable]
public class ShopItem
{
    public eSellUnitType m_Type;
    public int m_ItemID;
    public int m_Amount;
    public int m_Priority;
    public PriceType m_PriceType;
    public float m_PriceValue;
    public bool m_Rebuyable;
    // The string-table key whose value is the store's product id.
    public string m_IAPName_Android;

    public string m_MainImage;
    public float m_MainImageYShift;
    public string m_String1;
    public string m_String2;
    public string m_UISFX;
    public bool m_ButtonUseSystemFont;

    public virtual string IAPName
    {
        get { return m_IAPName_Android; }
    }
}
