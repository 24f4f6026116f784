// Stand-in for CryptoPrefs, the encrypted preferences plug-in: the values go to PlayerPrefs as they are.
using UnityEngine;

public static class CryptoPrefs
{
    public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    public static void Save() { PlayerPrefs.Save(); }
}
