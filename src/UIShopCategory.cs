/// <summary>
/// The shop page of an IAP table row, stored as a number: 0 the diamond page, 1 the weapon page.
/// </summary>
public enum UIShopCategory
{
    eUISC_DIAMOND,
    eUISC_WEAPON,
}
