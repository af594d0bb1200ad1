/*
 * Static helpers over PlayerPrefs: each save writes the value and flushes PlayerPrefs to disk at
 * once, and each load returns the given default when the key is absent. LoadImage loads a Sprite
 * from a Resources path.
 */
using UnityEngine;
///<summary>
///its Save Data Manager :)
/// </summary>

public class SaveDataManager
{
	public static void SaveIntData (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}

	public static void SaveStringData (string key, string value)
	{
		PlayerPrefs.SetString (key, value);
		PlayerPrefs.Save ();
	}

	public static void SaveFloatData (string key, float value)
	{
		PlayerPrefs.SetFloat (key, value);
		PlayerPrefs.Save ();
	}

	public static float LoadFloatData (string key, float defaultVal = 0f)
	{
		return PlayerPrefs.GetFloat (key, defaultVal);
	}

	public static int LoadIntData (string key, int defaultVal = 0)
	{
		return PlayerPrefs.GetInt (key, defaultVal);
	}

	public static string LoadStringData (string key, string defaultVal = "")
	{
		return PlayerPrefs.GetString (key, defaultVal);
	}

	public static Sprite LoadImage (string path)
	{
		// Resources.Load gives null when no Sprite exists at the path.
		var r = Resources.Load<Sprite> (path);
		return r;
	}
}
