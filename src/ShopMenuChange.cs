/// <summary>
/// 商店的分页
/// </summary>
public enum ShopMenuChange
{
    Item,       //道具
    Strength,   //体力
    Money,      //银币
    Diamond,    //钻石
}
