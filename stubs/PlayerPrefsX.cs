// Stand-in for PlayerPrefsX, a third-party helper script, written from its callers: booleans and
// int arrays kept through PlayerPrefs.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX {
	public static bool GetBool (string name, bool defaultValue) => PlayerPrefs.GetInt (name, defaultValue ? 1 : 0) == 1;

	public static void SetBool (string name, bool value) => PlayerPrefs.SetInt (name, value ? 1 : 0);

	// A key never saved gives a fresh array of defaultSize entries of defaultValue.
	public static int[] GetIntArray (string key, int defaultValue, int defaultSize) {
		string saved = PlayerPrefs.GetString (key, null);
		if (saved == null) return Enumerable.Repeat (defaultValue, defaultSize).ToArray ();
		return saved.Length == 0 ? new int[0] : saved.Split (',').Select (int.Parse).ToArray ();
	}

	public static void SetIntArray (string key, int[] intArray) => PlayerPrefs.SetString (key, string.Join (",", intArray));
}
