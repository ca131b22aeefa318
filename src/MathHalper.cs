using System;

/// <summary>
/// 数学和时间的辅助方法
/// </summary>
public class MathHalper
{
    /// <summary>
    /// 服务器的时间戳（秒）转本地时间
    /// </summary>
    public static DateTime ConverTimestampToTime(int timestamp)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp).ToLocalTime();
    }
}
