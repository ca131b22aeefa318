/*
 * Holds one puzzle page with up to nine fragment sprites named by number and shows those whose ids
 * are in the owned list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleInfo : LGBaseMonoBehaviour
{
	private GameObject m_go_bgSprite;
	private UISprite   m_spr_bgSprite;
	
	public int  iMyNum;//拼图下标
	private int iMyPuzzleId;
	
	public List<GameObject> m_list_PuzzleDebris = new List<GameObject>();//碎片list
	public List<int>        m_list_Debris = new List<int>();//获得的碎片list

	void Start () {
		
	}
	
	protected override void LGAwake ()
	{
		Bind(ref m_go_bgSprite, "LG_Spr_bgSprite");
		m_spr_bgSprite = m_go_bgSprite.GetComponent<UISprite>();
		
		// Collects fragment sprites 1 to 9 by name and hides them.
		for(int i=1;i<10;i++){//初始化碎片
			foreach(GameObject var in m_list){
				if(var.name == "LG_Spr_PuzzleDebris"+i.ToString()){
					m_list_PuzzleDebris.Add(var);
					NGUITools.SetActive(var,false);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Appends the server list to any ids already held, then redraws.
	/// </summary>
	public void Init(UIAtlas atlas,int puzzleId,List<int> debrisList){//初始化接口
		iMyPuzzleId = puzzleId;
		foreach(int var in debrisList){
			AddDebris(var);
		}
		SetShowDebris(atlas);
	}
	
	/// <summary>
	/// Hides every sprite and sets its atlas, then shows each owned id that has a matching sprite;
	/// ids without a matching sprite are ignored.
	/// </summary>
	public void SetShowDebris(UIAtlas atlas){//设置显示的碎片
		foreach(GameObject objVar in m_list_PuzzleDebris){
			NGUITools.SetActive(objVar,false);//首先碎片全部隐藏
			objVar.GetComponent<UISprite>().atlas = atlas;
		}
		foreach(int idVar in m_list_Debris){
			foreach(GameObject objVar in m_list_PuzzleDebris){
				if(objVar.name == "LG_Spr_PuzzleDebris"+idVar.ToString()){
					NGUITools.SetActive(objVar,true);//显示拼图碎片
					objVar.GetComponent<UISprite>().MakePixelPerfect();
					break;
				}
			}
		}
	}
	
	public void AddDebris(int debrisId){//获取到碎片接口
		m_list_Debris.Add(debrisId);
	}
	
	void Update () {
		
	}
}
