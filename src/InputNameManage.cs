/*
 * Drives a nickname entry screen. On wake it binds the input, two labels and two buttons, and
 * loads a name library JSON whose "first" and "name" lists feed the random-name button. Init
 * resets the OK button, sets the hint text and fills in a random name. Every frame, Update
 * rebuilds the display label from the input, cut to a width budget. On confirm, the name is
 * checked, then sent to the server; the reply handler either switches to the rank view or shows
 * the server's message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 游戏昵称输入
/// </summary>
public class InputNameManage : LGSocketMonoBehaviour {
    GameObject m_go_InputName;  //昵称输入
    UIInput m_input_InputName;
    GameObject m_go_InfoLabel; //提示文字
    UILabel m_lab_InfoLabel;
    GameObject m_go_InputLabel; //自动显示的文字
    UILabel m_lab_InputLabel;
    GameObject m_go_RangeBtn;  //随机昵称按钮
    GameObject m_go_OkBtn;      //确定按钮

    Dictionary<string, object> nameData;  //用于存储名字
    /// <summary>
    /// FinishInputNameFun rejects any input containing one of these, so a name with a space is
    /// refused outright.
    /// </summary>
    List<string> specialChar = new List<string>() { " ", "/", "\\", ":", "*", "\"", "<", ">", "|","$","%","&" };

    //播放进入动画
    bool isPlayAnimation = true;

    /// <summary>
    /// 名字长度限制
    /// </summary>
    public int m_lenth=0;
    /// <summary>
    /// Width budget for ValidateLabelValue: characters below '~' cost 1 and all others cost 2, so
    /// 12 fits 12 ASCII characters or 6 wide ones.
    /// </summary>
    private int m_lenthMax = 12;
    public string label_value = string.Empty;
    bool islen = true;

    
    void Start () {

    }

    protected override void LGAwake() {
        //昵称输入
        Bind(ref m_go_InputName, "LG_Go_InputName");
        m_input_InputName = m_go_InputName.GetComponent<UIInput>();

        //提示文字
        Bind(ref m_go_InfoLabel, "LG_Lbl_InfoLabel");
        m_lab_InfoLabel = m_go_InfoLabel.GetComponent<UILabel>();

        //自动显示的文字
        Bind(ref m_go_InputLabel, "LG_Lbl_InputLabel");
        m_lab_InputLabel = m_go_InputLabel.GetComponent<UILabel>();

        //随机昵称按钮
        Bind(ref m_go_RangeBtn, "LG_Btn_RangeBtn");
        UIEventListener.Get(m_go_RangeBtn).onClick = RangeNameFun;

        //确定按钮
        Bind(ref m_go_OkBtn, "LG_Btn_OkBtn");
        m_go_OkBtn.GetComponent<NormalButton>().NormalButtonOnClick = FinishInputNameFun;

        //读取名字库的txt文件
        string txt_name = TxtHelper.ReadTxtFileToString("TxtFiles/PlayerNames");

        // If the text is not a JSON object the cast yields null, and RangeNameFun then does
        // nothing.
        nameData = Json.Deserialize(txt_name) as Dictionary<string, object>;
    }

    public void Init() {
        //先把按钮的状态还原出来
        m_go_OkBtn.GetComponent<NormalButton>().Reset();
        m_lab_InfoLabel.text = LanguageManager.GetInstance().Get(100006);

        //随机产生一个玩家昵称
        RangeNameFun(null);
    }

    //随机产生昵称
    public void RangeNameFun(GameObject go) {
        if (nameData != null) {
            string name = string.Empty;

            List<object> firstArr = DictionaryUnity.GetSafeListValue(nameData, "first");
            List<object> nameArr = DictionaryUnity.GetSafeListValue(nameData, "name");

            // The int overload of Random.Range excludes its upper bound, so indexes stay within
            // 0..Count-1; an empty list would make the index invalid and throw.
            name = firstArr[UnityEngine.Random.Range(0, firstArr.Count)].ToString() + nameArr[UnityEngine.Random.Range(0, nameArr.Count)].ToString();
            m_input_InputName.value = name;
        }
    }

    //输入名字完成
    public void FinishInputNameFun(GameObject go) {
        Debug.Log ("setName!!" + m_input_InputName.label.width);
        foreach (var special in specialChar) {
            if (m_input_InputName.value.IndexOf (special) > -1) {
                CommonPromptUIManage.Show (LanguageManager.GetInstance().Get(100056), CommonPromptBtnType.ok);
                return;
            }
        }
        // This local hides the field of the same name; the minimum-length test counts characters,
        // not width units.
        string label_value = m_input_InputName.label.text;

        //名字长度最少为2个字符（不论中英）
        if (label_value.Length >= 2) {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["name"] = label_value;

            SendMessage("rank.rankHandler.setName", data, FinishInputNameHandler);
        }
        else {
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100035), CommonPromptBtnType.ok);
        }        
    }

    void FinishInputNameHandler(Dictionary<string, object> msg) {
        var result = DictionaryUnity.GetSafeStringValue(msg, "msg");

        // Success is detected only by the reply's "msg" text equalling localized string 100024.
        if (result == LanguageManager.GetInstance().Get(100024)) {//如果设置玩家昵称信息成功
            //播放提示框
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100026), CommonPromptBtnType.ok);

            CommonData.m_iRanlKey = 1;

            UIController.instance.AppearController(UIController.instance.m_go_Rank);

            //消失主界面
            UIController.instance.DisappearMain();

            //自己消失
            UIController.instance.DisappearController(this.gameObject);

        } else {//如果设置玩家昵称信息失败
            //显示失败提示
            CommonPromptUIManage.Show(result, CommonPromptBtnType.ok);
        }
    }

    void Update () {
        // Empty input shows placeholder text 100057 instead of running the width check.
        if (m_input_InputName.value.Length <=0) {
            m_lab_InputLabel.text = LanguageManager.GetInstance().Get(100057);
        } else {
            m_lab_InputLabel.text = ValidateLabelValue();
        }
    }

    private string ValidateLabelValue()
    {        
        m_lenth = 0;
        int label_valueLenth = 0;
        label_value = string.Empty;
        StringBuilder lable_value = new StringBuilder(m_input_InputName.value.Length);
        for (int i = 0; i < m_input_InputName.value.Length; i++)
        {
            char ch = m_input_InputName.value[i];
            // Both bounds are exclusive, so '\0' and '~' itself take the two-unit branch.
            if (ch > '\x0000' && ch < '~')
            {
                // A character that doesn't fit is skipped rather than ending the loop. For
                // "abcdefghijk中l", the 11 letters cost 11, 中 would make 13 and is dropped, and "l"
                // brings the total to 12, giving "abcdefghijkl".
                if (m_lenth + 1 <= m_lenthMax)
                {
                    m_lenth++;
                    label_valueLenth++;
                    lable_value.Append(ch);
                }
            }
            else
            {
                if (m_lenth + 2 <= m_lenthMax)
                {
                    m_lenth++;
                    m_lenth++;
                    label_valueLenth++;
                    lable_value.Append(ch);
                }
            }
        }

        if (m_lenth > 0)
        {
            // label_valueLenth counts every appended character, so this takes the whole builder;
            // with nothing appended, label_value stays empty.
            label_value = lable_value.ToString(0, label_valueLenth);
        }

        return label_value;
    }
}
