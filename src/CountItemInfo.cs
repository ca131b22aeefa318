/*
 * Shows one reward tier tied to a finished-task threshold. LGAwake binds the background sprite and
 * the amount label. Init then compares the shared finished-task count with iNeedFinishTaskCount,
 * sets isFinish, picks the background and, when the tier is met, writes iAddNum into the shared
 * CommonData.f_TaskAddNum.
 */
using UnityEngine;

public class CountItemInfo : LGBaseMonoBehaviour {

    private GameObject m_go_CountbgSprite;
    private UISprite m_spr_CountbgSprite;

    private GameObject m_go_AddNum;
    private UILabel m_lab_AddNum;

    public int iNeedFinishTaskCount;
    public float iAddNum;
    public int iMyNum;

    public bool isFinish;

    // Use this for initialization
    void Start () {
	
	}

    protected override void LGAwake()
    {
        Bind(ref m_go_CountbgSprite, "LG_Spr_CountbgSprite");
        m_spr_CountbgSprite = m_go_CountbgSprite.GetComponent<UISprite>();

        Bind(ref m_go_AddNum, "LG_Lbl_AddNum");
        m_lab_AddNum = m_go_AddNum.GetComponent<UILabel>();
    }

    public void Init()
    {
        // Reaching the threshold exactly counts as met: 5 finished against 5 needed sets isFinish.
        if (CommonData.m_TaskList.iFinishCount >= iNeedFinishTaskCount)
        {
            isFinish = true;
            // Every met tier writes this same shared field, so the last one initialised wins.
            CommonData.f_TaskAddNum = iAddNum;
            m_spr_CountbgSprite.spriteName = "reward_bg_06";
        }
        else
        {
            isFinish = false;
            m_spr_CountbgSprite.spriteName = "reward_bg_07";
        }
        // A float prints as-is, e.g. 1.5 shows "x1.5".
        m_lab_AddNum.text = "x"+ iAddNum.ToString();
    }

    // Update is called once per frame
    void Update () {
	
	}
}
