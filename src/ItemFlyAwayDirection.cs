/// <summary>
/// 道具被撞飞的方向
/// </summary>
public enum ItemFlyAwayDirection
{
    Forward,
    Left,
    Right,
}
