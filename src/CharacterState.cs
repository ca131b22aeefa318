/// <summary>
/// 跑酷中角色的状态
/// </summary>
public enum CharacterState
{
    Normal,
    Magnet,
    Car,
    GoldMicroPhone,
    ShowSuperMan,
}
