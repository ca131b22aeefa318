/*
 * Lazily creates a persistent object that sends the client id to the server through the inherited
 * SendMessage. It is built on first access and kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 记录客户端信息，发送推送用的ClientID
/// </summary>
public class RunningTime : LGSocketMonoBehaviour
{
    private static RunningTime m_instance;

    public static RunningTime instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("RunningTime");
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<RunningTime>();
            }
            return m_instance;
        }
    }

    public void SendClientID(string clientId)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["client_id"] = clientId;
        // With a null callback NetworkHelper stores nothing, so the server's reply is dropped.
        SendMessage("user.playerHandler.setClientId", data, null);
    }
}
