/// <summary>
/// 角色所在的路
/// </summary>
public enum PositionAtRoad
{
    Left,
    Middle,
    Right,
}
