public enum eSellUnitType
{
    /// <summary>
    /// Values are implicit from 0, so inserting or reordering members renumbers the later ones.
    /// </summary>
    Diamond,//免费获得钻石
    Weapon,//购买武器
    AdFree,//广告去除
    WeaponHint,//武器购买不足提示
    Loto,//购买幸运大轮盘
}

//计价方式
public enum PriceType
{
    /// <summary>
    /// Implicit values from 0: RealMoney is 1, and reordering changes it.
    /// </summary>
    Diamond,//钻石
    RealMoney,//需要花钱买 苹果市场用到
}
