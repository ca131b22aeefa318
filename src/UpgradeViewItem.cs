/// <summary>
/// 限时购买界面的项目（按顺序随机挑选，3 不用）
/// </summary>
public enum UpgradeViewItem
{
    FirstCharge = 0,    //首买礼包
    BuyCar = 1,         //购买汽车
    UnlockRole = 2,     //解锁新角色
    /// <summary>
    /// Values jump from 2 to 4; 3 is left unused.
    /// </summary>
    OneKeyUpgrade = 4,  //首次角色进化
    Emoney = 5,         //充值购钻石
    Money = 6,          //钻石购金币
}
