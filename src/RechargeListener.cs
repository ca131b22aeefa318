/*
 * Registers the "onRecharge" push handler with NetworkHelper. Each push refreshes resources
 * through UIController, and the message body is ignored.
 */
using System.Collections.Generic;
using LGBaseDLL;

/// <summary>
/// 监听服务器推送的充值到账，到账后刷新资源
/// </summary>
public class RechargeListener
{
    public static void StartListen()
    {
        NetworkHelper.instance.On("onRecharge", OnRecharge);
    }

    static void OnRecharge(Dictionary<string, object> msg)
    {
        UIController.instance.UpDataResousce();
    }
}
