/// <summary>
/// 一种物品和数量
/// </summary>
public class LGItem
{
    public int iId;     //物品ID
    public int iNum;    //数量
}
