/// <summary>
/// 时装解锁方式
/// </summary>
public enum UpLockFashionType
{
    collect,    //收集
    silver,     //银币
    money,      //钻石
}
