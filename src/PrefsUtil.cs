/*
 * Stores booleans in PlayerPrefs as 1 or 0. On reading, any stored value above zero counts as
 * true, and a missing key gives the default.
 */
using UnityEngine;

public static class PrefsUtil {
	public static bool GetBool(string key, bool defaultValue = false) {
		int prefValue = 0;
		if (defaultValue) {
			prefValue = PlayerPrefs.GetInt(key, 1);
		} else {
			prefValue = PlayerPrefs.GetInt(key, 0);
		}
		
		if (prefValue > 0)
			return true;
		
		return false;
	}
	
	public static void SetBool(string key, bool valueToSet) {
		if (valueToSet) {
			PlayerPrefs.SetInt(key, 1);
		} else {
			PlayerPrefs.SetInt(key, 0);
		}
	}
}
