/*
 * Drives one row of a ranking list. LGAwake caches the row's sprites and labels, and the Init
 * overloads copy a player's name, score and rank into them. ChangeRank picks the decorations:
 * ranks 1 to 3 get a coin badge, higher ranks get a numeric label, and isMe selects a separate
 * background set, so isMe must be set before Init is called. The self row is filled through the
 * LGMyRankItemData overload, which clears itemData, so the parameterless Init only refreshes rows
 * built from LGRankItemData.
 */
using UnityEngine;

public class RankItemInfo : LGBaseMonoBehaviour
{
	GameObject m_go_bgSprite;
	UISprite m_spr_bgSprite;
	
	GameObject m_go_head;
	
	GameObject m_go_name;
	UILabel m_label_name;
	
	GameObject m_go_num;
	UILabel m_label_num;
	
	GameObject m_go_ring;
	UISprite m_spr_ring;
	
	
	GameObject m_go_rank;
	UILabel m_label_rank;
	
	GameObject m_go_coin;
	UISprite m_spr_coin;
	
	LGRankItemData itemData;
	LGMyRankItemData myData;
	
	public bool isMe = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Caches the NGUI components once so the Change methods don't look them up on each call; the
	/// head is kept only as a GameObject, and ChangeHead fetches its sprite each time.
	/// </summary>
	protected override void LGAwake()
	{
		Bind(ref m_go_bgSprite, "LG_Spr_bgSprite");
		m_spr_bgSprite = m_go_bgSprite.GetComponent<UISprite>();
		
		Bind(ref m_go_head, "LG_Spr_Head");
		
		Bind(ref m_go_name, "LG_Labl_Name");
		m_label_name = m_go_name.GetComponent<UILabel>();
		
		Bind(ref m_go_num, "LG_Labl_Num");
		m_label_num = m_go_num.GetComponent<UILabel>();
		
		Bind(ref m_go_ring, "LG_Spr_Ring");
		m_spr_ring = m_go_ring.GetComponent<UISprite>();
		
		Bind(ref m_go_rank, "LG_Labl_Rank");
		m_label_rank = m_go_rank.GetComponent<UILabel>();
		
		Bind(ref m_go_coin, "LG_Spr_Coin");
		m_spr_coin = m_go_coin.GetComponent<UISprite>();
	}
	
	public void ChangeHead(string str)
	{
		m_go_head.GetComponent<UISprite>().spriteName = str;
	}
	
	public void ChangeName(string str)
	{
		m_label_name.text = str;
	}
	
	public void ChangeNum(int num)
	{
		m_label_num.text = num.ToString();
	}
	
	/// <summary>
	/// Ranks above 3 show the number and hide the coin, while ranks up to 3 show a coin matching
	/// the rank. For example, rank 2 with isMe false gives ring rank_ring_01, coin rank_coin_02 and
	/// background rank_backBg_04. A rank of 0 or below takes the coin branch but leaves the coin
	/// and background sprites as they were.
	/// </summary>
	public void ChangeRank(int rank)
	{
		if(isMe == false)
		{
			if(rank > 3)
			{
				NGUITools.SetActive(m_go_rank, true);
				NGUITools.SetActive(m_go_coin,  false);
				NGUITools.SetActive(m_go_ring, true);
				
				m_spr_ring.spriteName = "rank_ring_02";
				m_spr_bgSprite.spriteName = "rank_backBg_06";
				
				m_label_rank.text = rank.ToString();
			}
			else
			{
				NGUITools.SetActive(m_go_rank, false);
				NGUITools.SetActive(m_go_coin,  true);
				NGUITools.SetActive(m_go_ring, true);
				
				m_spr_ring.spriteName = "rank_ring_01";
				if(rank == 1)
				{
					m_spr_coin.spriteName = "rank_coin_01";
					m_spr_bgSprite.spriteName = "rank_backBg_03";
				}
				else if(rank == 2)
				{
					m_spr_coin.spriteName = "rank_coin_02";
					m_spr_bgSprite.spriteName = "rank_backBg_04";
				}
				else if(rank == 3)
				{
					m_spr_coin.spriteName = "rank_coin_03";
					m_spr_bgSprite.spriteName = "rank_backBg_05";
				}
			}
		}
		else
		{
			// The player's own row always uses background rank_backBg_02, whatever the rank; only
			// the ring, coin and rank label vary.
			if(rank > 3)
			{
				NGUITools.SetActive(m_go_rank, true);
				NGUITools.SetActive(m_go_coin,  false);
				NGUITools.SetActive(m_go_ring, true);
				
				m_spr_ring.spriteName = "rank_ring_02";
				m_spr_bgSprite.spriteName = "rank_backBg_02";	
				
				m_label_rank.text = rank.ToString();
			}
			else
			{
				NGUITools.SetActive(m_go_rank, false);
				NGUITools.SetActive(m_go_coin,  true);
				NGUITools.SetActive(m_go_ring, true);
				
				m_spr_ring.spriteName = "rank_ring_01";
				
				m_spr_bgSprite.spriteName = "rank_backBg_02";	
				if(rank == 1)
				{
					m_spr_coin.spriteName = "rank_coin_01";
				}
				else if(rank == 2)
				{
					m_spr_coin.spriteName = "rank_coin_02";
				}
				else if(rank == 3)
				{
					m_spr_coin.spriteName = "rank_coin_03";
				}
			}
		}
		
	}
	
	public void Init(LGRankItemData data)
	{
		itemData = data;
		ChangeName(data.strName);
		ChangeNum(data.iScore);
		ChangeRank(data.iRank);
	}
	
	public void Init(LGMyRankItemData data)
	{
		myData = data;
		// With itemData cleared, the parameterless Init does nothing for this row until the
		// LGRankItemData overload is used again.
		itemData = null;
		ChangeName(data.strName);
		ChangeNum(data.iScore);
		ChangeRank(data.iRank);
	}
	
	/// <summary>
	/// Redraws the row from the stored LGRankItemData; it does nothing if no data was stored or if
	/// the last call used the self overload.
	/// </summary>
	public void Init()
	{
		if(itemData != null)
		{
			ChangeName(itemData.strName);
			ChangeNum(itemData.iScore);
			ChangeRank(itemData.iRank);
		}
	}
}
