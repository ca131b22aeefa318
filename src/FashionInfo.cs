/*
 * A clickable fashion icon cell. Init(LGFashionClothesData) sets its id, icon sprite, lock state
 * and unlock condition, and Init(LGCharacterInfo) can afterwards mark it as worn. A click passes
 * this instance to the click delegate. The two SetFashionState overloads differ: the enum one
 * stores the state, and the bool one only shows or hides the click-highlight object.
 */
using UnityEngine;

public class FashionInfo : LGBaseMonoBehaviour
{
	private GameObject m_go_Icon;
	private UISprite m_spr_Icon;

	private GameObject m_go_ClickState;

	public int id;

	public delegate void ChangeItem(FashionInfo info);
	public ChangeItem click;

	public FashionState state;

	public UpLockFashionType upLockType;
	public int iUpLockFashionNeedNum;
	public int iNowNum;
	public string str_UpLockFashionNeedInfo;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_Icon, "LG_Spr_Icon"); 
		m_spr_Icon = m_go_Icon.GetComponent<UISprite>(); 

		Bind(ref m_go_ClickState, "LG_Spr_ClickState"); 

		UIEventListener.Get(gameObject).onClick = ChangeFun;
	}

	private void ChangeFun(GameObject go)
	{
		if(click != null)
		{
			click(this);
		}
	}

	public void SetFashionState(FashionState sta)
	{
		state = sta;
	}

    public void Init(LGCharacterInfo info)
    {
        // This can only raise the state to puton; a null or non-matching character leaves the
        // state as it was.
        if (info != null && info.iTex == id)
        {
            state = FashionState.puton;
        }
    }

	public void Init(LGFashionClothesData fashion)
	{
		id = fashion.iTex;
        // Ids that are exact multiples of 100 share sprite "100". For example, 300 gives "100" and
        // 305 gives "305".
        if (id % 100 == 0)
        {
            m_spr_Icon.spriteName = "100";
        }
        else
        {
            m_spr_Icon.spriteName = id.ToString();
        }

		// Any positive condition count locks the item, but the check below overrides this with
		// puton when the current character wears this id.
		if(fashion.iCondition_num > 0)
		{
			state = FashionState.locked;
		}
		else
		{
			state = FashionState.normal;
		}

        if (CommonData.m_CurrentSelectCharacter != null && CommonData.m_CurrentSelectCharacter.iTex == id)
        {
            state = FashionState.puton;
        }

		// An unrecognised condition type leaves upLockType at whatever it held before, and iNowNum
		// is refreshed only for "collect".
		switch(fashion.strCondition_type)
		{
		case "collect":
			upLockType = UpLockFashionType.collect;
			iNowNum = fashion.iCondition_num_now;
			break;
		case "silver":
			upLockType = UpLockFashionType.silver;
			break;
		case "emoney":
			upLockType = UpLockFashionType.money;
			break;
		}
		iUpLockFashionNeedNum = fashion.iCondition_num;
		str_UpLockFashionNeedInfo = fashion.strCondition_dsrp;
	}

	public void SetFashionState(bool flag)
	{
		NGUITools.SetActive(m_go_ClickState,flag);
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
