/*
 * Holds static state shared across scenes: connection and login flags, the server address, player,
 * character, car, level, task, mail and ranking data, and per-run choices such as start items and
 * the random bonus. Other classes read and overwrite these fields directly, and nothing here
 * resets them, so a value stays until someone assigns a new one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局数据
/// </summary>
public class CommonData
{
    public static bool m_haveConnectBefore = false;         //是否已经连接过服务器
    public static bool m_haveLogin = false;                 //是否已经登录
    public static int m_UIKey;                              //回到UI场景后打开的界面（1主界面，3角色界面）
    public static int m_roadPassCount;                      //本局跑过的路段数
    public static string m_loginIP;                         //服务器地址
    public static int m_loginPort;                          //服务器端口
    public static string m_ClientID = string.Empty;         //推送的ClientID
    public static string m_IOSPayString = string.Empty;     //未完成的iOS支付凭证
    public static int can_OpenCount;                        //幸运抽奖次数
    /// <summary>
    /// Created at startup, so it is never null unless reassigned.
    /// </summary>
    public static List<LGLuckyTaskListData> m_LuckyTaskList = new List<LGLuckyTaskListData>();  //抽奖任务
    public static Dictionary<string, object> m_LoginWebData;    //公告文件
    public static LGAnnouncementList m_announcementList;    //公告

    public static LGPlayerInfo m_PlayerInfo;                //玩家信息
    public static LGCharacterList m_CharacterList;          //角色列表
    public static LGCharacterInfo m_CurrentSelectCharacter; //当前选择的角色
    public static LGSignInData m_SignInData;                //签到信息
    public static DateTime m_RecoveryTime;                  //体力回复时间
    /// <summary>
    /// Built from null so that listTaskItems can be read without a server reply; GameManager.Reset
    /// falls back to an empty list only if this field itself is null.
    /// </summary>
    public static LGTaskListData m_TaskList = new LGTaskListData(null);    //每日任务（离线时没有）
    public static int iGlobalRank;                          //全服排名
    public static int m_iRanlKey;                           //排行榜是否已经初始化
    public static LGRankListData rankData;                  //排行榜数据
    public static LGCarInfo now_car;                        //当前汽车
    public static FBInfoList m_FBInfoList;                  //关卡列表
    public static FBInfo m_CurrentSelectFB;                 //当前选择的关卡
    public static LGBuyItemListData m_startGameBuffItemList; //开局道具列表
    /// <summary>
    /// GameManager.Reset only tests membership with Contains, so a duplicate entry has no extra
    /// effect, and Reset does not clear the list.
    /// </summary>
    public static List<BuffItemType> m_selectBuffItemList = new List<BuffItemType>();  //本局用到的开局道具
    /// <summary>
    /// GameManager.Reset reads this and sets it back to 0, so a purchased bonus affects one run
    /// only; f_ItemAddNum is a fraction, so 0.1 means 10 percent.
    /// </summary>
    public static int buyChangeItemAddNum;                  //随机加成的种类（1金币 2血量 3分数 4减伤）
    public static float f_ItemAddNum;                       //随机加成的比例
    public static LGRoleInfoData m_CurrentRunningRole;      //本局跑酷的角色属性
    public static LGRandomConfig m_RandomConfig;            //本局的宝箱和啤酒概率
    public static DateTime m_FinalRecoveryTime;             //体力回满时间
    public static TimeSpan m_TimeOffset;                    //服务器时间减本地时间
    public static LGUserInfo m_UserSystemInfo;              //玩家系统信息
    public static LGNewGuideData newGuideKey;               //新手步骤
    public static LGMailListData m_MailListData;            //邮件列表
    public static LGCarListData m_CarList;                  //汽车列表
    public static bool isUpLockCar = false;                 //汽车是否已开放
    public static int iActivityOnceKey = 0;                 //兑换活动引导是否已做过
    public static int iActivityExchangeCount;               //兑换活动已领取的步骤
    /// <summary>
    /// GameManager keeps only the part above 1, e.g. 1.2 becomes a 0.2 score rate.
    /// </summary>
    public static float f_TaskAddNum;                       //任务完成数的得分加成
    public static LGRoleInfoListConfigData m_roleUpInfoDataList;    //角色属性上限配置
    public static LGShopListData m_ShopBuffItemList;        //商店列表
    public static UpgradeViewItem now_buyUI;                //打开随机礼包前的界面
    /// <summary>
    /// InfiniteRoadSystem loads it from a text file only when it is still null.
    /// </summary>
    public static LGDifficultyLevelList m_DifficultyLevelList;  //难度等级的伤害配置
    public static bool m_isInRainbowRoad;                   //是否在彩虹路上
}
