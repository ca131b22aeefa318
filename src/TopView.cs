/*
 * Keeps the top-level view for popups alive across scene loads and lets other code destroy it
 * through a static call.
 */
using UnityEngine;

/// <summary>
/// 顶层界面，弹框等都放在这个界面上
/// </summary>
public class TopView : LGBaseMonoBehaviour
{
    private static TopView instance;

	public static void DestroyTopView () 
    {
        Destroy(instance.gameObject);
	}

    protected override void LGAwake()
    {
        instance = this;
        base.LGAwake();
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
