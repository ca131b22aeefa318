using UnityEngine;

public class NoOpenUIManage : LGBaseMonoBehaviour
{

	// Use this for initialization
	private void Start () 
	{
	
	}

	/// <summary>
	/// A tap anywhere on this screen closes it.
	/// </summary>
	protected override void LGAwake()
	{
		UIEventListener.Get (gameObject).onClick = ItemBackBtnFun;
	}

	/// <summary>
	/// 返回按钮
	/// </summary>
	/// <param name="go">Go.</param>
	public void ItemBackBtnFun(GameObject go)
	{
		Debug.Log("Back");
		UIController.instance.DisappearController(gameObject);
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}
}
