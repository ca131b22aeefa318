/*
 * Static helpers used across the game: a network check, a random sign-in reward read from the text
 * table, timestamp conversion both ways, MD5 hex hashing, an NGUI rotation tween, and screenshot
 * sharing through ShareSDK. The result of a share is reported through the static iShareResult
 * field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using cn.sharesdk.unity3d;

/// <summary>
/// 公共方法
/// </summary>
public class CommonFuntion
{
    public static bool isShareing = false;      //是否正在分享
    /// <summary>
    /// Keeps its last value between shares and stays 0 until the first callback arrives.
    /// </summary>
    public static int iShareResult = 0;         //分享结果：1成功，-1失败

    /// <summary>
    /// 是否有网络
    /// </summary>
    public static bool IsConnectNetwork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 第7天签到的随机奖励：[道具id, 数量]，从签到奖励表中随机取一天
    /// </summary>
    public static List<int> SingnRangeNumList()
    {
        // The integer Random.Range excludes its upper bound, so the day is 1 to 7.
        int day = Random.Range(1, 8);
        List<int> list = new List<int>();
        // int.Parse throws if the text entry is not a whole number.
        list.Add(int.Parse(LanguageManager.GetInstance().Get(103000 + day)));
        list.Add(int.Parse(LanguageManager.GetInstance().Get(103010 + day)));
        return list;
    }

    /// <summary>
    /// 时间戳（秒）转为本地时间
    /// </summary>
    public static DateTime GetTime(string timeStamp)
    {
        // int.Parse throws on a non-numeric string or a value outside the int range.
        return MathHalper.ConverTimestampToTime(int.Parse(timeStamp));
    }

    /// <summary>
    /// 本地时间转为时间戳（秒）
    /// </summary>
    public static int ConvertDateTimeInt(DateTime time)
    {
        // The time is converted to UTC before the epoch is subtracted, and the cast drops
        // fractions, e.g. 00:01:30.9 UTC on 1970-01-01 gives 90.
        return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>
    /// MD5加密，32位小写十六进制
    /// </summary>
    public static string Encrypt(string str)
    {
        byte[] hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(str));
        // The 16 hash bytes come out as "AB-CD-..." from BitConverter, and removing the dashes and
        // lowercasing leaves 32 hex characters.
        return BitConverter.ToString(hash).Replace("-", "").ToLower();
    }

    /// <summary>
    /// 绕(x, y, z)轴旋转到angle度，用时time秒
    /// </summary>
    public static void ChangeRotation(GameObject go, float x, float y, float z, float angle, bool ignoreTimeScale, float time)
    {
        // The tween targets an absolute rotation of angle degrees about the given axis, not an
        // offset from the current one; ignoreTimeScale lets it run while Time.timeScale is 0.
        TweenRotation tween = TweenRotation.Begin(go, time, Quaternion.AngleAxis(angle, new Vector3(x, y, z)));
        tween.ignoreTimeScale = ignoreTimeScale;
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
            // Any state other than Success counts as a failure, and onResult runs only after the
            // result is stored.
            iShareResult = state == ResponseState.Success ? 1 : -1;
            if (onResult != null)
                onResult();
        });
    }
}
