/*
 * Drives the login screen. LGAwake binds the buttons and labels, then, on a first launch with
 * network, chains coroutines that fetch a platform config, an announcement JSON and a host
 * endpoint before opening the socket. OnConnect reveals the play button, and pressing it sends a
 * login request. The reply fills CommonData with player, character, rank, car, stage and task
 * data, then the tutorial step is requested and the sign-in, main or role-select UI opens. Without
 * network, login is built from a bundled text config and PlayerPrefs. Update enforces a 10-second
 * connect timeout through m_isStartConnect and m_startConnectTime, and ReGetPlatform restarts the
 * chain.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LGBaseDLL;
using System;
using cn.sharesdk.unity3d;

// 登录界面管理
public class LoginManage : LGSocketMonoBehaviour
{
    /// <summary>
    /// Compared with the server "version" in GetAnnouncement. Each dot-separated part is packed as
    /// two decimal digits, so "1.0.1" becomes 10001.
    /// </summary>
    private const string version = "1.0.1";


    private GameObject m_go_PlayGameBtn;    //开始做游戏的按钮
    private GameObject m_go_UI;             //UI
    private GameObject m_go_SetBtn;         //设置按钮
    private GameObject m_go_AnnounBtn;      //公告按钮
    private GameObject m_go_ExchangeBtn;    //兑换按钮
    private GameObject m_go_ActivityBtn;    //活动按钮
    private GameObject m_go_LuckydrawBtn;   //幸运抽奖按钮
    private GameObject m_go_PlayerId;       //玩家ID
    private UILabel m_lab_PlayerId;         //玩家ID UILabel
    private GameObject m_go_QQLabel;        //QQ文本
    private UILabel m_lab_QQLabel;          //QQ UILabel
    /// <summary>
    /// Set in GetPlatform and cleared by a failed download, by OnConnect or by the timeout in
    /// Update. While true, Update counts toward the timeout and GetAnnouncement may retry the host
    /// lookup.
    /// </summary>
    private bool m_isStartConnect = false;  //是否开始链接
    private float m_startConnectTime;       //开始链接时间

    /// <summary>
    /// When false, GetAnnouncement skips the host lookup and socket connect but still shows
    /// announcements and runs the version check. Changed only through SetIsConnect.
    /// </summary>
    private bool isConnect = true;

    /// <summary>
    /// Update retries every frame until CommonData.m_announcementList exists, writes the QQ label
    /// once, then clears this. Init sets it again.
    /// </summary>
    private bool isShowQQ = true;//是否显示QQ
    void Start()
    {	
		// PlayerPrefs.GetInt returns 0 for a missing key, so before any login the ID label stays
		// empty.
		if (PlayerPrefs.GetInt("playerId")> 0)
		{
			m_lab_PlayerId.text = LanguageManager.GetInstance().Get(100046)+PlayerPrefs.GetInt("playerId");
		}
		else
		{
			m_lab_PlayerId.text=string.Empty;
		}
    }

    /// <summary>
    /// 重写LGSocketMonoBehaviour中的方法。
    /// 会在Start方法前执行，用于绑定Prefab
    /// </summary>
    protected override void LGAwake()
    {
        Bind(ref m_go_PlayGameBtn, "LG_Btn_PlayGame");
        Bind(ref m_go_UI, "LG_Go_UI");
        Bind(ref m_go_SetBtn, "LG_Btn_Set");
        Bind(ref m_go_AnnounBtn, "LG_Btn_Announ");
        Bind(ref m_go_ExchangeBtn, "LG_Btn_Exchange");
        Bind(ref m_go_ActivityBtn, "LG_Btn_Activity");
        Bind(ref m_go_LuckydrawBtn, "LG_Btn_Luckydraw");
        Bind(ref m_go_PlayerId, "LG_Lbl_PlayerId");
		// Start writes to this label, so it must be fetched here rather than later.
		m_lab_PlayerId = m_go_PlayerId.GetComponent<UILabel>();
        Bind(ref m_go_QQLabel, "LG_Lbl_QQLabel");
        m_lab_QQLabel = m_go_QQLabel.GetComponent<UILabel>();

        // 绑定按钮链接事件
        m_go_PlayGameBtn.GetComponent<NormalButton>().NormalButtonOnClick = PlayGameFun;
        m_go_SetBtn.GetComponent<NormalButton>().NormalButtonOnClick = ShowSettingUIFun;
        m_go_AnnounBtn.GetComponent<NormalButton>().NormalButtonOnClick = ShowAnnounUIFun;
        m_go_ExchangeBtn.GetComponent<NormalButton>().NormalButtonOnClick = ShowExchangeUIFun;
        m_go_ActivityBtn.GetComponent<NormalButton>().NormalButtonOnClick = ShowActivityUIFun;
        m_go_LuckydrawBtn.GetComponent<NormalButton>().NormalButtonOnClick = ShowLuckydrawUIFun;

        // 初始化分享SDK
        InitShareSdk();

        // 获取平台信息
        if (!CommonData.m_haveConnectBefore && CommonFuntion.IsConnectNetwork())
            StartCoroutine(GetPlatform());
        else if(!CommonFuntion.IsConnectNetwork())
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200009), CommonPromptBtnType.ok);

        // 设置最大新手教程步骤
        PlayerPrefs.SetInt("NewGuideMaxKey",20);

        // 播放开始界面背景音乐
        AudioController.instance.PlayStartBackgroundMusic();

		// 用于记录客户端开启次数
		if (!CommonData.m_haveConnectBefore)
		{
			// Hidden until OnConnect reveals it, so the player cannot log in before the socket is
			// up.
			NGUITools.SetActive(m_go_PlayGameBtn, false);
			string partnerId = "0";//开发者ID
			string platformId = "10010";//平台ID
			string str_webbase = "http://api.game-vendor.example/Partner/2T1Y/OpenLog.ashx?";
			string url = str_webbase + "PartnerId=" + partnerId + "&PlatformId=" + platformId + "&DeviceId=" + SystemInfo.deviceUniqueIdentifier;
			WWW log = new WWW(url);
		}

        // Offline, no connection will ever reveal the button, so it is shown here to reach the
        // offline login path.
        if (!CommonFuntion.IsConnectNetwork())
            NGUITools.SetActive(m_go_PlayGameBtn, true);
    }

    /// <summary>
    /// 获取平台
    /// </summary>
    /// <returns></returns>
    IEnumerator GetPlatform()
    {
        // Only OnConnect closes this view; a failed or timed-out attempt leaves it to the prompt
        // and retry flow.
        LoadWaitingView.Show();

        // The clock starts before the request is sent, so a download that stalls counts toward
        // Update's 10-second timeout.
        m_startConnectTime = Time.time;
        m_isStartConnect = true;
        // 获取平台连接
        string url = "http://update.game-vendor.example/2t1y/PlatformConfig.txt";            // 平台连接
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            // The flag is cleared first so Update does not raise a second prompt for the same
            // failure; the prompt's OK button runs ReGetPlatform.
            m_isStartConnect = false;
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200012), CommonPromptBtnType.ok, ReGetPlatform);
            yield break;
        }
        // 读取平台
        Dictionary<string, object> data = Json.Deserialize(www.text) as Dictionary<string, object>;

        // 获取公告地址
        url = string.Empty;
        DictionaryUnity.GetSafeStringValue(data, "betaIOS");
        // The "3IN1" entry of the platform config is the URL of the announcement JSON.
        url = DictionaryUnity.GetSafeStringValue(data, "3IN1");
        StartCoroutine(GetAnnouncement(url));
    }

    /// <summary>
    /// 获取公告
    /// </summary>
    IEnumerator GetAnnouncement(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            m_isStartConnect = false;
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200012),CommonPromptBtnType.ok,ReGetPlatform);
            yield break;
        }
        // 获取公告内容
        string content = www.text;

        CommonData.can_OpenCount = 4;
        // m_LoginWebData is read again later: here for hosturl, package and version, and in
        // OnLoginResult for the asset bundle keys.
        CommonData.m_LoginWebData = new Dictionary<string, object>();
        if(content != null)
            CommonData.m_LoginWebData = Json.Deserialize(content) as Dictionary<string, object>;
        // Once this is non-null, Update can fill the QQ label.
        CommonData.m_announcementList = new LGAnnouncementList(CommonData.m_LoginWebData);       


        //Json解析
        yield return CommonData.m_LoginWebData;

        // 连接管理器
        if (isConnect)
        {
            // 获取proxyUrl 并发送请求得到Host和Port
			string hostUrl = DictionaryUnity.GetSafeStringValue(CommonData.m_LoginWebData, "hosturl");
            // The host lookup is expected to return JSON holding code 200 and a msg object with
            // host and port.
            www = new WWW(hostUrl);
            yield return www;
            Dictionary<string, object> hostData = Json.Deserialize(www.text) as Dictionary<string, object>;
            if (DictionaryUnity.GetSafeIntValue(hostData, "code") == 200)
            {
                Dictionary<string, object> data = DictionaryUnity.GetSafeDictionaryValue(hostData, "msg");
                CommonData.m_loginIP = DictionaryUnity.GetSafeStringValue(data, "host");
                CommonData.m_loginPort = DictionaryUnity.GetSafeIntValue(data, "port");
            }
            else
            {
                // For any other code, the whole announcement step repeats with the same URL while
                // the connect window is open. After the timeout clears the flag, the retries stop.
                if (m_isStartConnect)
                    StartCoroutine(GetAnnouncement(url));
                yield break;
            }
            // OnConnect runs once the socket is up and finishes the connect phase.
            NetworkHelper.instance.Connect(CommonData.m_loginIP, CommonData.m_loginPort, OnConnect);
        }

        PlayerPrefs.SetInt("PlayGameCount", 0);
        // Announcements open as soon as the web data is loaded, whether or not a connection was
        // attempted.
        UIController.instance.AppearController(UIController.instance.m_go_AnnouncementUI);

        //拿到版本号的链接 比较版本号  如何不相同 跳转到链接下载最新版本 
        string packageurl = DictionaryUnity.GetSafeStringValue(CommonData.m_LoginWebData, "package");

        if (CommonData.m_LoginWebData.ContainsKey("version"))
        {
            string ver = DictionaryUnity.GetSafeStringValue(CommonData.m_LoginWebData, "version");

            // Server and local versions are packed the same way, each part shifting the total by
            // 100. Example: "1.2.10" gives (1*100+2)*100+10 = 10210.
            string[] numbers = ver.Split('.');
            int serverversion = 0; int localversion =0;
            for (int i = 0; i < numbers.Length; i++)
            {
                serverversion *= 100;
                serverversion += int.Parse(numbers[i]);
            }

            numbers = version.Split('.');
            for (int i = 0; i < numbers.Length; i++)
            {
				localversion *= 100;
				localversion += int.Parse(numbers[i]);
            }

            // Only a strictly newer server version starts the package download; an equal or older
            // one skips it.
            if (serverversion > localversion)
            {
                www = new WWW(packageurl);

                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200001), true);
                // Progress is polled once a second to move the prompt's bar. The following yield
                // waits for the download to finish before its bytes are used.
                while (www.progress < 1)
                {
                    CommonPromptUIManage.instance.SetBarNum(www.progress);
                    yield return new WaitForSeconds(1f);
                }
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200012), CommonPromptBtnType.ok);
                    yield break;
                }
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200004), false);
                //android设备上
                //文件不存在就创建文件
                if (!Directory.Exists(Application.persistentDataPath + "!/assets/"))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "!/assets/");
                    yield return true;

                }
                // Any earlier package file is removed before the new bytes are written under the
                // same name.
                if (File.Exists(Application.persistentDataPath + "!/assets/" + "LTYY.apk"))
                {
                    File.Delete(Application.persistentDataPath + "!/assets/" + "LTYY.apk");
                }

                yield return true;
                File.WriteAllBytes(Application.persistentDataPath + "!/assets/" + "LTYY.apk", www.bytes);
                yield return true;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200005), false);
                // Android only: this asks the current Unity activity, through JNI, to run its
                // installApk method on the written file. The call fails if the activity class
                // lacks that method.
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    curActivity.Call("installApk", Application.persistentDataPath + "!/assets/" + "LTYY.apk");

            }

        }
    }

    // 初始化ShareSDK
    private void InitShareSdk()
    {
        // ShareSDK delivers its callbacks to the GameObject with this name.
        ShareSDK.setCallbackObjectName("_Helper");
    }

    // 显示设置UI
    private void ShowSettingUIFun(GameObject go)
    {
        UIController.instance.AppearController(UIController.instance.m_go_SettingUI);
    }

    // 显示公告UI
    private void ShowAnnounUIFun(GameObject go)
    {
        UIController.instance.AppearController(UIController.instance.m_go_AnnouncementUI);
    }

    // 显示兑换UI
    private void ShowExchangeUIFun(GameObject go)
    {
        UIController.instance.AppearController(UIController.instance.m_go_InputActivationCode);
    }

    // 显示活动UI
    private void ShowActivityUIFun(GameObject go)
    {
        CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100010), CommonPromptBtnType.ok);
    }

    // 显示幸运抽奖UI
    int iEnable=0;
    private void ShowLuckydrawUIFun(GameObject go)
    {
		// A saved player ID above 0 means a login has succeeded before on this device; otherwise a
		// different prompt is shown.
		if (PlayerPrefs.GetInt("playerId")>0)
		{
			if (iEnable==1)
			{
				UIController.instance.AppearController(UIController.instance.m_go_LuckyDrawUI);
			}
			else
			{
				CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200013), CommonPromptBtnType.ok);
			}
		}
		else
		{
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100049), CommonPromptBtnType.ok);
		}
    }

    // 设置链接
    public void SetIsConnect(bool flag)
    {
        isConnect = flag;
    }

    // 开始游戏
    private void PlayGameFun(GameObject go)
    {
        Debug.Log("login!!");
        EnterGame();
    }

    /// <summary>
    /// The login UI is hidden and the load bar shown. The bar then advances 0.33, 0.55, 0.72, 0.85
    /// and 1 as the login steps complete.
    /// </summary>
    void EnterGame()
    {
        LoadBarManage.instance.Show();
        LoadBarManage.instance.ShowBar();
        NGUITools.SetActive(m_go_UI, false);
        LoginFun();
    }

    // 链接回调
    void OnConnect()
    {
        LoadWaitingView.Close();
        m_isStartConnect = false;
        // The disconnect handler is attached only after a successful connect. m_haveConnectBefore
        // then stops LGAwake and ReGetPlatform from fetching the platform again.
        LGScoketClient.OnClientDisconnected = NetworkHelper.instance.OnDisconnected;
        CommonData.m_haveConnectBefore = true;

        NGUITools.SetActive(m_go_PlayGameBtn, true);

        RechargeListener.StartListen();
    }

    //请求登录
    void LoginFun()
    {
        if (CommonFuntion.IsConnectNetwork())
        {
            LoadBarManage.instance.SetBarNum(0.33f);
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["dev_id"] = SystemInfo.deviceUniqueIdentifier;
            // This overload takes a route and a reply callback. OnLoginResult continues the login
            // when the server answers.
            SendMessage("connector.entryHandler.entry", data, OnLoginResult);
        }
        else
        {
            LoadBarManage.instance.SetBarNum(0.33f);
            // Offline, the coroutine builds the session from local data and never contacts the
            // server.
            StartCoroutine(NoNetworkDealLoginMessage());
        }
    }

    /// <summary>
    /// 请求新手步骤
    /// </summary>
    /// <param name="msg"></param>
    void OnGetNowNewGuideHandler(Dictionary<string, object> msg)
    {
        LoadBarManage.instance.SetBarNum(0.85f);
        StartCoroutine(NewGuideMessage(msg));
    }

    IEnumerator NewGuideMessage(Dictionary<string,object> msg)
    {
        Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
        CommonData.newGuideKey = new LGNewGuideData(result);
        if (CommonData.newGuideKey != null)
        {
            // A step at or past NewGuideMaxKey (20, set in LGAwake) is saved as the maximum, which
            // marks the tutorial finished. For example, iStep 25 stores 20 and iStep 7 stores 7.
            if (CommonData.newGuideKey.iStep >= PlayerPrefs.GetInt("NewGuideMaxKey"))
            {
                Debug.Log("finish newguide!!");
                PlayerPrefs.SetInt("NowNewGuideKey", PlayerPrefs.GetInt("NewGuideMaxKey"));
            }
            else
            {
                Debug.Log("CommonData.newGuideKey.iStep = " + CommonData.newGuideKey.iStep);
                PlayerPrefs.SetInt("NowNewGuideKey", CommonData.newGuideKey.iStep);
            }
            yield return true;
            LoadBarManage.instance.SetBarNum(1f);

            if (UIController.instance != null)
            {
                LoadBarManage.instance.Hide();

                // 选取第一个解锁英雄
                bool isEmpty = true;
                // Replaces the provisional index-0 choice from DealLoginMessage with the first
                // unlocked character in list order.
                foreach (LGCharacterInfo info in CommonData.m_CharacterList.listCharacter) 
                {
                    if (!info.isLock)
                    {
                        isEmpty = false;
                        CommonData.m_CurrentSelectCharacter = info;
                        PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);
                        break;
                    }
                }
                if (!isEmpty)
                {
                    // A sign-in count above 0 opens the sign-in UI before the main UI.
                    if (CommonData.m_SignInData.iNum > 0)
                        UIController.instance.AppearController(UIController.instance.m_go_SignInUI);
                    else
                        UIController.instance.AppearController(UIController.instance.m_go_MainUI);
                }
                else
                    UIController.instance.AppearController(UIController.instance.m_go_ChangRoleUI);
                // The login object is deactivated only after the next UI has been opened.
                NGUITools.SetActive(gameObject, false);
            }

            // 播放背景音乐
            AudioController.instance.PlayMenuBackgroundMusic();
        }
    }

    //返回结果
    void OnLoginResult(Dictionary<string, object> msg)
    {
		CommonData.m_haveLogin = true;
        LoadBarManage.instance.SetBarNum(0.55f);
        StartCoroutine(DealLoginMessage(msg));
		// A pending iOS transaction string is reported once login succeeds. Its reply is ignored
		// because no callback is passed.
		if (CommonData.m_IOSPayString != null && CommonData.m_IOSPayString != string.Empty)
		{
			Dictionary<string, object> req = new Dictionary<string, object>();
			req["transaction"] = CommonData.m_IOSPayString;
			SendMessage("user.playerHandler.payIOS", req, null);
		}

        // 检查ab包
        if (CommonData.m_LoginWebData.ContainsKey("AssetBundleVer") && CommonData.m_LoginWebData.ContainsKey("AssetBundleUrl"))
        {
            GameAssetManager.CheckVersion(DictionaryUnity.GetSafeIntValue(CommonData.m_LoginWebData, "AssetBundleVer"), DictionaryUnity.GetSafeStringValue(CommonData.m_LoginWebData, "AssetBundleUrl"));
        }
    }

    //处理数据
    IEnumerator DealLoginMessage(Dictionary<string, object> msg)
    {
        Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
        if (result != null)
        {
            //玩家信息
            Dictionary<string, object> data = DictionaryUnity.GetSafeDictionaryValue(result, "player");
            CommonData.m_PlayerInfo = new LGPlayerInfo(data);

            //角色信息
            CommonData.m_CharacterList = new LGCharacterList(result);
            // Provisional selection that assumes a non-empty list; NewGuideMessage later switches
            // to the first unlocked character.
            CommonData.m_CurrentSelectCharacter = CommonData.m_CharacterList.listCharacter[0];
            PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);
            Debug.Log("login_id = " + CommonData.m_CurrentSelectCharacter.iId);
			

            // Saved so that Start, Init and the lucky draw button see the player ID on later
            // launches.
            PlayerPrefs.SetInt("playerId", CommonData.m_PlayerInfo.iId);

            //签到信息
            CommonData.m_SignInData = new LGSignInData(DictionaryUnity.GetSafeDictionaryValue(result, "sign"));

            //体力回复时间
            if (DictionaryUnity.GetSafeIntValue(result, "action") == 0)
            {
                CommonData.m_RecoveryTime = DateTime.MinValue;
            }
            else
            {
                CommonData.m_RecoveryTime =MathHalper.ConverTimestampToTime(DictionaryUnity.GetSafeIntValue(result, "action"));
            }

            //任务信息
            data = DictionaryUnity.GetSafeDictionaryValue(result, "rank");
            CommonData.m_TaskList = new LGTaskListData(DictionaryUnity.GetSafeDictionaryValue(result,"task"));

            //全服排名
            CommonData.iGlobalRank = DictionaryUnity.GetSafeIntValue(data, "global");
            //排行榜数据
            CommonData.m_iRanlKey = DictionaryUnity.GetSafeIntValue(data, "inited");
            // The full rank list is built only when "inited" is 1; the global rank is read
            // regardless.
            if(CommonData.m_iRanlKey == 1)
                CommonData.rankData = new LGRankListData(data);

            //汽车系统
            LGCarInfo cardata = new LGCarInfo(DictionaryUnity.GetSafeDictionaryValue(result, "vehicle"));
            // The current car is replaced only when the reply names a vehicle type above 0.
            if (cardata.iType > 0)
            {
                CommonData.now_car = cardata;
            }

            //闯关副本
            CommonData.m_FBInfoList = new FBInfoList(result);
            CommonData.m_CurrentSelectFB = CommonData.m_FBInfoList.fbInfoList[0];

            //玩家系统信息
            data = DictionaryUnity.GetSafeDictionaryValue(result, "user");
            CommonData.m_UserSystemInfo = new LGUserInfo(data);


        }
         yield return true;
        LoadBarManage.instance.SetBarNum(0.72f);

       //新手
        Dictionary<string, object> datatemp = new Dictionary<string, object>();

        // The tutorial step reply goes to OnGetNowNewGuideHandler, which picks the character and
        // opens the next UI.
        SendMessage("user.tutorialHandler.getStep", datatemp, OnGetNowNewGuideHandler);

		//记录ClientID
		if (CommonData.m_ClientID != string.Empty)
			RunningTime.instance.SendClientID(CommonData.m_ClientID);
    }

    // 没网的情况下处理登录
    IEnumerator NoNetworkDealLoginMessage()
    {
        // Offline login reads the starting player and character data from a bundled text resource
        // instead of a server reply.
        Dictionary<string, object> result = Json.Deserialize(TxtHelper.ReadTxtFileToString("TxtFiles/RoleStartDataConfig")) as Dictionary<string, object>;
        Dictionary<string, object> data = DictionaryUnity.GetSafeDictionaryValue(result, "player");
        CommonData.m_PlayerInfo = new LGPlayerInfo(data);

        //角色信息
        CommonData.m_CharacterList = new LGCharacterList(result);
        CommonData.m_CurrentSelectFB = new FBInfo();

        // A saved role type above 0 is kept. Otherwise the type defaults to 1 and the first
        // character is unlocked.
        if (PlayerPrefs.GetInt("now_role_type") > 0)
        {
        }
        else
        {
            PlayerPrefs.SetInt("now_role_type", 1);
            CommonData.m_CurrentSelectCharacter = CommonData.m_CharacterList.listCharacter[0];
            CommonData.m_CurrentSelectCharacter.isLock = false;
        }

        // Only the character whose iType matches the saved role type is selected and unlocked;
        // every other one is locked. For example, a saved type 2 selects the type-2 entry.
        foreach (LGCharacterInfo info in CommonData.m_CharacterList.listCharacter)
        {
            if (info.iType == PlayerPrefs.GetInt("now_role_type"))
            {
                CommonData.m_CurrentSelectCharacter = info;
                info.isLock = false;
            }
            else
                info.isLock = true;
            
        }
        yield return true;
        LoadBarManage.instance.SetBarNum(0.72f);

        //新手
        if (PlayerPrefs.GetInt("NowNewGuideKey") >= 0)
        {
            if (PlayerPrefs.GetInt("NowNewGuideKey") >= PlayerPrefs.GetInt("NewGuideMaxKey"))
            {
                Debug.Log("finish newguide!!");
            }

        }
        else
        {
            PlayerPrefs.SetInt("NowNewGuideKey",0);
        }

        LoadBarManage.instance.SetBarNum(1f);

        LoadBarManage.instance.Hide();
        UIController.instance.AppearController(UIController.instance.m_go_MainUI);
        NGUITools.SetActive(gameObject, false);
    }
    

    /// <summary>
    /// Returns to the login screen. It requests lottery info to refresh iEnable, shows the UI again
    /// and rewrites the player ID label.
    /// </summary>
    public void Init()
    {
        LoadBarManage.instance.Hide();

        Dictionary<string, object> data = new Dictionary<string, object>();
        data["uid"] = PlayerPrefs.GetInt("playerId");
        SendMessage("user.userHandler.getLotteryInfo", data, OnGetPuzzlesListHandler);
        isShowQQ = true;
        NGUITools.SetActive(m_go_UI, true);
        // 无网络情况下显示开始游戏按钮
        if (!CommonFuntion.IsConnectNetwork())
            NGUITools.SetActive(m_go_PlayGameBtn, true);
		m_lab_PlayerId.text = LanguageManager.GetInstance().Get(100046) + PlayerPrefs.GetInt("playerId");


        LoadBarManage.instance.SetBarState(false);
    }
	void OnGetPuzzlesListHandler(Dictionary<string, object> msg)
	{
		Dictionary<string, object> result=DictionaryUnity.GetSafeDictionaryValue(msg,"result");
		// Read by ShowLuckydrawUIFun; a value of 1 enables the draw.
		iEnable = DictionaryUnity.GetSafeIntValue(result, "enable");
	}
    void Update()
    {
        if (isShowQQ)
        {
            if (CommonData.m_announcementList != null)
            {
                m_lab_QQLabel.text = LanguageManager.GetInstance().Get(100048) + CommonData.m_announcementList.str_QQ;
                isShowQQ = false;
            }
        }

        // 若超过10s时，则让用户重新链接
        if (m_isStartConnect && (Time.time - m_startConnectTime) > 10)
        {
            m_isStartConnect = false;
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200012), CommonPromptBtnType.ok, ReGetPlatform);
        }
    }

    // 平台信息超时连接
    void ReGetPlatform()
    {
        if (!CommonData.m_haveConnectBefore && CommonFuntion.IsConnectNetwork())
        {
            // Stopping every coroutine first keeps an old, still pending request chain from
            // running alongside the new one.
            StopAllCoroutines();
            StartCoroutine(GetPlatform());
        }
        else if (!CommonFuntion.IsConnectNetwork())
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200009), CommonPromptBtnType.ok);
    }
}
