/*
 * Stores string preferences in PlayerPrefs under the key hashed by MD5Hash.GetMd5Hash, with values
 * passed through Crypto.EncryptStringAES. LoadPref returns def if the entry is missing, empty or
 * equal to def, or if decryption throws.
 */
using OBNONO.Security;
using UnityEngine;

public class WingPlayerPrefs
{
    public static void SavePref(string key, string val)
    {
        string keyMD5 = MD5Hash.GetMd5Hash(key);
        if (string.IsNullOrEmpty(val))
        {
            // Null or empty values are stored unencrypted as an empty string, which LoadPref reads
            // back as def.
            PlayerPrefs.SetString(keyMD5, string.Empty);
        }
        else
        {
            PlayerPrefs.SetString(keyMD5, Crypto.EncryptStringAES(val, "<PREFS_ENCRYPTION_KEY>"));
        }
        Debug.Log("SAVEKEY " + keyMD5);
    }

    public static string LoadPref(string key, string def)
    {
        string keyMD5 = MD5Hash.GetMd5Hash(key);
        Debug.Log("LOADKEY " + keyMD5);

        string tmpString = PlayerPrefs.GetString(keyMD5, def);

        // Comparing with def first skips decryption when the key was absent and GetString returned
        // def.
        if (tmpString != def && !string.IsNullOrEmpty(tmpString))
		{
			string plainText = def;
	        try
			{
				plainText = Crypto.DecryptStringAES(tmpString, "<PREFS_ENCRYPTION_KEY>");
			}
			catch
			{
				return def;
			}
            return plainText;
        }
        return def;
    }

    public static void DeletePref(string key)
    {
        string keyMD5 = MD5Hash.GetMd5Hash(key);
        PlayerPrefs.DeleteKey(keyMD5);
    }
}
