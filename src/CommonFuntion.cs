using System;
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// 公共方法
/// </summary>
public class CommonFuntion
{
    public static bool isShareing = false;      //是否正在分享
    public static int iShareResult = 0;         //分享结果：1成功，-1失败

    /// <summary>
    /// 是否有网络
    /// </summary>
    public static bool IsConnectNetwork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 分享截图
    /// </summary>
    public static void ShareInfomation()
    {
        ShareInfomation(null);
    }

    /// <summary>
    /// 分享截图，结果记在iShareResult后调用onResult
    /// </summary>
    public static void ShareInfomation(Action onResult)
    {
        Hashtable content = new Hashtable();
        content["image"] = Application.persistentDataPath + "!/assets/Screenshot.png";
        ShareSDK.shareContent(content, delegate(ResponseState state)
        {
            iShareResult = state == ResponseState.Success ? 1 : -1;
            if (onResult != null)
                onResult();
        });
    }
}
