/*
 * Screen scripts inherit SendMessage, which hands the request to the shared NetworkHelper; that
 * helper logs and drops it when there is no connection.
 */
using System.Collections.Generic;
using LGBaseDLL;

/// <summary>
/// 需要和服务器通信的界面脚本的基类
/// </summary>
public class LGSocketMonoBehaviour : LGBaseMonoBehaviour
{
    /// <summary>
    /// 发送请求，服务器的回复在主线程中交给callback（可以为null）
    /// </summary>
    public void SendMessage(string route, Dictionary<string, object> body, System.Action<Dictionary<string, object>> callback)
    {
        NetworkHelper.instance.Request(route, body, callback);
    }
}
