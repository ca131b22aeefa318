/*
 * Builds every screen of UIScene as a child of this UI root, then opens and closes them. Start
 * reopens the right screens when the player returns already logged in. Opening and closing reach
 * each screen's script by reflection, through ShowPlay(bool) or Init(). Server replies replace
 * shared CommonData and refresh whichever screens are open. Update starts the run scene once the
 * item-choice screen closes after a start.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// UI根节点：持有所有界面，负责打开和关闭界面
/// </summary>
public class UIController : LGSocketMonoBehaviour
{
    /// <summary>
    /// Set in LGAwake, so the UIController that woke last is the one kept here.
    /// </summary>
    public static UIController instance;

    /// <summary>
    /// LGAwake assigns every field below from AddScreen, replacing inspector values; a field stays
    /// null when its prefab is missing.
    /// </summary>
    public GameObject m_go_Login;                   //登录
    public GameObject m_go_AnnouncementUI;          //公告
    public GameObject m_go_SettingUI;               //设置
    public GameObject m_go_InputActivationCode;     //兑换码
    public GameObject m_go_LuckyDrawUI;             //幸运抽奖
    public GameObject m_go_SignInUI;                //签到
    public GameObject m_go_MainUI;                  //主界面
    public GameObject m_go_ChangRoleUI;             //选择角色
    public GameObject m_go_PlayResources;           //资源条
    public GameObject m_go_RoleUI;                  //角色和汽车
    public GameObject m_go_Shop;                    //商店
    public GameObject m_go_RangeBuyUI;              //随机礼包
    public GameObject m_go_PremiumGiftBagUI;        //首充礼包
    public GameObject m_go_MailUI;                  //邮件
    public GameObject m_go_Rank;                    //排行榜
    public GameObject m_go_RankRewardUI;            //排行奖励
    public GameObject m_go_InputName;               //输入昵称
    public GameObject m_go_RewardUI;                //任务和成就
    public GameObject m_go_ActivityUI;              //兑换活动
    public GameObject m_go_ChangeCheckpointUI;      //选择关卡
    public GameObject m_go_ChangeItemUI;            //选择道具
    public GameObject m_go_Mask;                    //遮罩

    protected override void LGAwake()
    {
        instance = this;

        // 顶层界面（等待、进度条、提示框）跨场景保留，只创建一次，登录界面一开始就要用
        if (CommonPromptUIManage.instance == null)
            Instantiate(Resources.Load("UI/TopView"));

        m_go_AnnouncementUI = AddScreen("AnnouncementUI");
        m_go_SettingUI = AddScreen("SettingUI");
        m_go_InputActivationCode = AddScreen("InputActivationCode");
        m_go_LuckyDrawUI = AddScreen("LuckyDrawUI");
        m_go_SignInUI = AddScreen("SignInUI");
        m_go_MainUI = AddScreen("MainUI");
        m_go_ChangRoleUI = AddScreen("ChangRoleUI");
        m_go_PlayResources = AddScreen("PlayResources");
        m_go_RoleUI = AddScreen("RoleUI");
        m_go_Shop = AddScreen("Shop");
        m_go_RangeBuyUI = AddScreen("RangeBuyUI");
        m_go_PremiumGiftBagUI = AddScreen("PremiumGiftBagUI");
        m_go_MailUI = AddScreen("MailUI");
        m_go_Rank = AddScreen("Rank");
        m_go_RankRewardUI = AddScreen("RankRewardUI");
        m_go_InputName = AddScreen("InputName");
        m_go_RewardUI = AddScreen("RewardUI");
        m_go_ActivityUI = AddScreen("ActivityUI");
        m_go_ChangeCheckpointUI = AddScreen("ChangeCheckpointUI");
        m_go_ChangeItemUI = AddScreen("ChangeItemUI");
        m_go_Mask = AddScreen("Mask");
        AddScreen("NewGuide");
        m_go_Login = AddScreen("Login");
    }

    void Start()
    {
        // 从跑酷回来：已登录时不再显示登录界面，打开CommonData.m_UIKey指定的界面（1主界面，3角色界面）
        if (CommonData.m_haveLogin)
        {
            NGUITools.SetActive(m_go_Login, false);
            AppearMain();
            // Only one extra screen opens. With m_UIKey 3 the role screen opens and the random
            // gift is skipped even past step 14. Any other key opens only the gift, and only from
            // step 14.
            if (CommonData.m_UIKey == 3)
                AppearController(m_go_RoleUI);
            // 新手第14步以后，回到主界面时弹出随机礼包
            else if (PlayerPrefs.GetInt("NowNewGuideKey") >= 14)
                AppearController(m_go_RangeBuyUI);
            // Without a network the cached player data is kept as it is.
            if (CommonFuntion.IsConnectNetwork())
                UpDataResousce();
        }
    }

    // 从UI/下的界面文件创建界面，没有的界面为null
    private GameObject AddScreen(string name)
    {
        GameObject prefab = Resources.Load("UI/" + name) as GameObject;
        if (prefab == null)
            return null;
        GameObject go = NGUITools.AddChild(gameObject, prefab);
        // Renaming drops the (Clone) suffix Unity gives copies, so Program.FindActive can find a
        // screen by names such as UI Root/MainUI.
        go.name = name;
        return go;
    }

    /// <summary>
    /// 打开界面：有ShowPlay的调用ShowPlay(true)，否则调用Init()
    /// </summary>
    public void AppearController(GameObject go)
    {
        if (go == null)
            return;
        // Activated before the entry method runs, so that method sees the screen already active.
        NGUITools.SetActive(go, true);
        // Init runs only when no component has a ShowPlay(bool); a screen with both gets only
        // ShowPlay.
        if (!CallEntry(go, "ShowPlay", true))
            CallEntry(go, "Init");
        // 幸运抽奖的ShowPlay只播动画，次数和碎片由Init取
        if (go == m_go_LuckyDrawUI)
            go.GetComponent<LuckyDrawManage>().Init();
        // 资源条和主界面一起显示
        if (go == m_go_MainUI)
            AppearController(m_go_PlayResources);
        // 新手第14步：还没做过汽车引导时，主界面引导到汽车按钮
        if (go == m_go_MainUI && CommonData.newGuideKey != null && CommonData.newGuideKey.iUplockCar == 0)
            go.GetComponent<MainUIManager>().CountiueGuide();
        // 开始游戏的回复成功后才有本局的角色属性
        if (go == m_go_ChangeItemUI)
            CommonData.m_CurrentRunningRole = null;
    }

    public void AppearMain()
    {
        AppearController(m_go_MainUI);
    }

    public void DisappearMain()
    {
        DisappearController(m_go_MainUI);
        DisappearController(m_go_PlayResources);
    }

    /// <summary>
    /// 返回登录界面
    /// </summary>
    public void BackLogin()
    {
        DisappearMain();
        AppearController(m_go_Login);
    }

    /// <summary>
    /// 关闭界面：有ShowPlay的先调用ShowPlay(false)
    /// </summary>
    public void DisappearController(GameObject go)
    {
        if (go == null)
            return;
        // ShowPlay(false) runs while the screen is still active; a screen without it is just
        // deactivated.
        CallEntry(go, "ShowPlay", false);
        NGUITools.SetActive(go, false);
    }

    // 调用界面脚本上的入口方法，找不到时返回false
    private bool CallEntry(GameObject go, string method, params object[] args)
    {
        // Components are tried in GetComponents order, and only the first match is invoked. With
        // no args the method must take no parameters; with any args it must take exactly one bool,
        // so a parameterless ShowPlay is not found. Private methods declared in a base class are
        // not found.
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo info = mb.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, args.Length == 0 ? new System.Type[0] : new System.Type[] { typeof(bool) }, null);
            if (info != null)
            {
                info.Invoke(mb, args);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 从服务器获取最新的玩家数据
    /// </summary>
    public void UpDataResousce()
    {
        SendMessage("user.playerHandler.getInfo", null, OnGetPlayerInfo);
    }

    void OnGetPlayerInfo(Dictionary<string, object> msg)
    {
        Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
        // A new LGPlayerInfo replaces the shared one rather than updating it.
        CommonData.m_PlayerInfo = new LGPlayerInfo(DictionaryUnity.GetSafeDictionaryValue(result, "player"));
        // Only screens that are open now are refreshed from the new data.
        if (m_go_PlayResources.activeSelf)
            m_go_PlayResources.GetComponent<PlayResourcesManage>().Init();
        // 选择道具界面打开着时重新加载道具（买道具后数量变化）
        if (m_go_ChangeItemUI.activeSelf)
            m_go_ChangeItemUI.GetComponent<ChangeItemUIManage>().InitData();
        // 商店打开着时刷新体力（买体力后）
        if (m_go_Shop.activeSelf)
            m_go_Shop.GetComponent<ShopManage>().UpdateEnergy();
    }

    /// <summary>
    /// 更新玩家数据，并刷新打开着的主界面
    /// </summary>
    public void UpDataResousceAndMain()
    {
        UpDataResousce();
        // The main screen's Init is called right after the request is sent, not from
        // OnGetPlayerInfo.
        if (m_go_MainUI.activeSelf)
            m_go_MainUI.GetComponent<MainUIManager>().Init();
    }

    /// <summary>
    /// 从服务器获取商店列表
    /// </summary>
    public void GetShopItemData()
    {
        SendMessage("shop.shopHandler.getList", null, OnGetShopItemData);
    }

    void OnGetShopItemData(Dictionary<string, object> msg)
    {
        CommonData.m_ShopBuffItemList = new LGShopListData(msg);
    }

    /// <summary>
    /// Runs every frame. Because AppearController clears the role when the item screen opens,
    /// closing that screen loads RunScene only once the role is set again and b_playGame is true.
    /// </summary>
    void Update()
    {
        // 选择道具界面在开始游戏成功后关闭：显示进度条，进入跑酷场景
        if (m_go_ChangeItemUI != null && !m_go_ChangeItemUI.activeSelf && CommonData.m_CurrentRunningRole != null
            && m_go_ChangeItemUI.GetComponent<ChangeItemUIManage>().b_playGame)
        {
            LoadBarManage.instance.Show();
            LoadBarManage.instance.ShowBar();
            Application.LoadLevel("RunScene");
        }
    }
}
