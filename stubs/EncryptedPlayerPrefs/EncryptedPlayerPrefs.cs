// Stand-in for EncryptedPlayerPrefs (the Unity wiki's tamper check for PlayerPrefs). Written from the scripts' calls:
// keys, GetInt/SetInt, GetFloat/SetFloat, GetString/SetString. The value is stored plainly under its key; beside it,
// under key + "_encryption_check", a SHA-256 of the value, the key and the whole key table.
// A read whose check fails (changed value, no check, or written under another key table) gives the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	static string CheckKey (string key)
	{
		return key + "_encryption_check";
	}

	static string Check (string key, string type, string value)
	{
		string secret = keys == null ? "" : string.Join(",", keys);
		string all = type + "_" + key + "_" + secret + "_" + value;
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(all))).ToLowerInvariant();
	}

	static void Save (string key, string type, string value)
	{
		PlayerPrefs.SetString(CheckKey(key), Check(key, type, value));
	}

	static bool Valid (string key, string type, string value)
	{
		return PlayerPrefs.HasKey(key) && PlayerPrefs.HasKey(CheckKey(key))
			&& PlayerPrefs.GetString(CheckKey(key)) == Check(key, type, value);
	}

	static string Text (float value)
	{
		return value.ToString("R", CultureInfo.InvariantCulture);
	}

	public static void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		Save(key, "int", value.ToString(CultureInfo.InvariantCulture));
	}

	public static void SetFloat (string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		Save(key, "float", Text(value));
	}

	public static void SetString (string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		Save(key, "string", value);
	}

	public static int GetInt (string key, int defaultValue = 0)
	{
		int value = PlayerPrefs.GetInt(key);
		return Valid(key, "int", value.ToString(CultureInfo.InvariantCulture)) ? value : defaultValue;
	}

	public static float GetFloat (string key, float defaultValue = 0f)
	{
		float value = PlayerPrefs.GetFloat(key);
		return Valid(key, "float", Text(value)) ? value : defaultValue;
	}

	public static string GetString (string key, string defaultValue = "")
	{
		string value = PlayerPrefs.GetString(key);
		return Valid(key, "string", value) ? value : defaultValue;
	}
}
