/*
 * Shows one reward tier: a finished marker once the score reaches the tier's threshold, otherwise
 * a progress label, plus the reward's icon and amount.
 */
using UnityEngine;

public class RankRewardInfo : LGBaseMonoBehaviour {
	
	GameObject m_go_Finish;
	GameObject m_go_ScoreFinishNum;
	UILabel m_lab_ScoreFinishNum;
	GameObject m_go_RewardType;
	UISprite m_spr_RewardType;
	GameObject m_go_RewardNum;
	UILabel m_lab_RewardNum;
	
	// Use this for initialization
	void Start () {
	
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_Finish, "LG_Spr_Finish");
		NGUITools.SetActive(m_go_Finish, false);
		
		Bind(ref m_go_ScoreFinishNum, "LG_Lbl_ScoreFinishNum");
		m_lab_ScoreFinishNum = m_go_ScoreFinishNum.GetComponent<UILabel>();
		
		Bind(ref m_go_RewardType, "LG_Spr_RewardType");
		m_spr_RewardType = m_go_RewardType.GetComponent<UISprite>();
		
		Bind(ref m_go_RewardNum, "LG_Lbl_RewardNum");
		m_lab_RewardNum = m_go_RewardNum.GetComponent<UILabel>();
		
	}
	
	public void Init(LGReward data, int score_now)
	{
		// Example: score 40 against threshold 100 shows [ff0000]40[-]/100, NGUI markup that
		// colours the score red.
		if(score_now >= data.iUpGradeGroupNum)
		{
			NGUITools.SetActive(m_go_Finish, true);
			NGUITools.SetActive(m_go_ScoreFinishNum, false);
		}
		else
		{
			NGUITools.SetActive(m_go_Finish, false);
			NGUITools.SetActive(m_go_ScoreFinishNum, true);
			m_lab_ScoreFinishNum.text = "[ff0000]" + score_now.ToString() + "[-]/" + data.iUpGradeGroupNum.ToString();
		}
		
		
		// The checks run in turn, so if several kinds are positive the last wins (item, then
		// diamond, then silver); if none is, the icon and amount stay unchanged.
		if(data.iSilver > 0)
		{
			m_spr_RewardType.spriteName = "main_res_money";
			// MakePixelPerfect sets the sprite to its atlas size, and the 0.9 scale is applied
			// afterwards.
			m_spr_RewardType.MakePixelPerfect();
			m_go_RewardType.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			m_lab_RewardNum.text = data.iSilver.ToString();
		}

		if(data.iEnmonery > 0)
		{
			m_spr_RewardType.spriteName = "main_res_diamond";
			m_spr_RewardType.MakePixelPerfect();
			m_go_RewardType.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			m_lab_RewardNum.text = data.iEnmonery.ToString();
		}

		if(data.iItemId > 0)
		{
			m_spr_RewardType.spriteName = data.iItemId.ToString();
			m_spr_RewardType.MakePixelPerfect();
			m_go_RewardType.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			m_lab_RewardNum.text = data.iItemNum.ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
