/*
 * Returns the text of the Resources text asset at path, or logs an error and returns an empty
 * string.
 */
using UnityEngine;

/// <summary>
/// 读取Resources下的文本文件
/// </summary>
public class TxtHelper
{
    public static string ReadTxtFileToString(string path)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("no txt file " + path);
            return string.Empty;
        }
        return asset.text;
    }
}
