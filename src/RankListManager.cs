using System.Collections.Generic;
using UnityEngine;

public class RankListManager : LGBaseMonoBehaviour
{
	public 	List<RankItemInfo> 	m_ItemList = new List<RankItemInfo>();
	
	// Use this for initialization
	void Start () 
	{
		ListReset();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected override void LGAwake()
	{
		// Every child named LG_Go_Item is collected, in m_list order.
		foreach(var variable in m_list)
		{
			if(variable.name == "LG_Go_Item")
			{
				m_ItemList.Add(variable.GetComponent<RankItemInfo>());
			}
		}
	}
	
	void ListReset()
	{
	}
	
	void Init()
	{
	}
}
