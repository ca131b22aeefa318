namespace LG
{
    /// <summary>
    /// 每日任务类型（任务数据的type）
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// Later members count up from 1 (AddCoin is 3), so new types go only at the end.
        /// </summary>
        UseBallNum = 1,     //跑酷局数
        CurCoin,            //单局金币
        AddCoin,            //累计金币
        CurBeerBottle,      //单局啤酒瓶
        AddBeerBottle,      //累计啤酒瓶
        CurExitDis,         //单局距离
        AddExitDis,         //累计距离
        UseItem,            //使用道具（obj为道具）
        CurTotalScore,      //单局得分
        CurShop,            //商店购买
        CurPurchase,        //充值
    }
}
