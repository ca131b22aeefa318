/*
 * Reads typed values from a string-keyed dictionary of boxed objects. Each typed getter goes
 * through GetSafeKeyValue, so a missing key becomes null and then a per-type default: -1, 0f,
 * empty string or null.
 */
using System.Collections.Generic;

public class DictionaryUnity
{
    public DictionaryUnity()
    { }

    public static object GetSafeKeyValue(Dictionary<string, object> dic, string key)
    {
        object value = null;

        // A missing key leaves value null instead of throwing.
        dic.TryGetValue(key, out value);

        return value;
    }

    public static int GetSafeIntValue(Dictionary<string, object> dic, string key)
    {
        object value = GetSafeKeyValue(dic, key);
        // Unboxing needs a boxed int exactly, so a boxed long or double throws
        // InvalidCastException.
        if (value != null) return (int)(value);

        return -1;
    }

    public static float GetSafeFloatValue(Dictionary<string, object> dic, string key)
    {
        object value = GetSafeKeyValue(dic, key);
        if (value != null) return GetFloat(value);

        return 0f;
    }

    public static string GetSafeStringValue(Dictionary<string, object> dic, string key)
    {
        object value = GetSafeKeyValue(dic, key);
        // A present value that is not a string yields null, while a missing key yields an empty
        // string.
        if (value != null) return value as string;

        return string.Empty;
    }

    public static List<object> GetSafeListValue(Dictionary<string, object> dic, string key)
    {
        object value = GetSafeKeyValue(dic, key);
        List<object> v = null;
        v = value as List<object>;

        // Only a present value of the wrong type is logged; a missing key returns null silently.
        if (value != null && v == null)
            UnityEngine.Debug.LogError("key is not list type");
        return v;
    }

    public static Dictionary<string, object> GetSafeDictionaryValue(Dictionary<string, object> dic, string key)
    {
        object value = GetSafeKeyValue(dic, key);
        Dictionary<string, object> v = null;
        v = value as Dictionary<string, object>;

        if (value != null && v == null)
            UnityEngine.Debug.LogError("key is not Dictionary type");
        return v;
    }

    public static float GetFloat(object value)
    {
        float result = 0f;

        // Each numeric box is unboxed as its own type, so a boxed double 2.5 gives 2.5f; any other
        // type gives 0.
        if (value is int)
            result = (int)value;
        else if (value is double)
            result = (float)(double)(value);
        else if (value is float)
            result = (float)value;
        return result;
    }

    public static int GetIntValue(object value)
    {
        int result = 0;

        try
        {
            // Null or a non-int box throws here and is caught, so both give 0.
            result = (int)(value);
        }
        catch
        {
            result = 0;
        }

        return result;
    }
}
