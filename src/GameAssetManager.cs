/*
 * Downloads an LZMA-compressed asset bundle when the given version is newer than the one stored in
 * PlayerPrefs. It then writes the download to disk, decodes it into the bundle file and records
 * the new version. GetResourceBundle loads that file only after an update has finished in the
 * current session, because IsUpdated is a static field that is not saved. CheckVersion relies on
 * Awake having already set m_instance.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using SevenZip.Compression.LZMA;
using UnityEngine;

public class GameAssetManager : MonoBehaviour
{
	public static readonly string PathURL = Application.persistentDataPath + "!/assets/";

	public static readonly string FileName = "ResourceBundle.assetbundle";

	private static readonly string ZipName = "ResourceBundle.zip";

	private static GameAssetManager m_instance;

	public static bool IsUpdated;

	private string versionName = "AssetBundleVersion";

	private void Awake()
	{
		m_instance = this;
	}

	/// <summary>
	/// A missing PlayerPrefs key counts as out of date, so the first run always downloads. For
	/// example, with stored version 3, a call with 4 downloads and a call with 3 does nothing.
	/// </summary>
	public static void CheckVersion(int version, string downloadUrl)
	{
		if (PlayerPrefs.HasKey(m_instance.versionName))
		{
			if (version > PlayerPrefs.GetInt(m_instance.versionName))
			{
				m_instance.StartCoroutine(m_instance.UpdateAssetBundle(version, downloadUrl));
			}
		}
		else
		{
			m_instance.StartCoroutine(m_instance.UpdateAssetBundle(version, downloadUrl));
		}
	}

	private IEnumerator UpdateAssetBundle(int version, string downloadUrl)
	{
		WWW www = new WWW(downloadUrl);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			// On a download error a new copy of the coroutine starts with the same arguments, and
			// there is no limit on attempts.
			StartCoroutine(UpdateAssetBundle(version, downloadUrl));
		}
		else
		{
			if (!Directory.Exists(PathURL))
			{
				Directory.CreateDirectory(PathURL);
				yield return true;
			}
			if (File.Exists(PathURL + ZipName))
			{
				File.Delete(PathURL + ZipName);
			}
			yield return true;
			File.WriteAllBytes(PathURL + ZipName, www.bytes);
			yield return true;
			Decoder coder = new Decoder();
			FileStream input = new FileStream(PathURL + ZipName, FileMode.Open);
			FileStream output = new FileStream(PathURL + FileName, FileMode.Create);
			// Reads the LZMA header: 5 property bytes, then an 8-byte decoded length that
			// BitConverter reads in machine byte order, followed by the compressed data.
			byte[] properties = new byte[5];
			input.Read(properties, 0, 5);
			byte[] fileLengthBytes = new byte[8];
			input.Read(fileLengthBytes, 0, 8);
			long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);
			coder.SetDecoderProperties(properties);
			coder.Code(input, output, input.Length, fileLength, null);
			output.Flush();
			output.Close();
			input.Close();
			// Set only after decoding and closing both streams, so GetResourceBundle never opens a
			// half-written file; the version is then stored so the next check skips this download.
			IsUpdated = true;
			PlayerPrefs.SetInt(versionName, version);
		}
	}

	public static AssetBundle GetResourceBundle()
	{
		if (IsUpdated)
		{
			return AssetBundle.CreateFromFile(PathURL + FileName);
		}
		return null;
	}

	private void Update()
	{
	}
}
