/*
 * Stores booleans in PlayerPrefs as int 1 or 0, and reading treats only 1 as true. The
 * two-argument GetBool returns defaultValue when the key is missing.
 */
using UnityEngine;

public class PlayerPrefsX
{
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1 ? true : false;
	}
	
	public static bool GetBool(string key, bool defaultValue)
	{
		if(PlayerPrefs.HasKey(key))	
			return GetBool(key);
		else
			return defaultValue;
	}
}
