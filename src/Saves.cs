/*
 * Static helpers around PlayerPrefs. SetData picks the store call by the value's runtime type name
 * and saves at once, and the getters return the stored value or the given default. Long values are
 * kept as decimal strings, so GetLongData parses the stored text, or the default's text when the
 * key is missing. Values of any other type are not stored.
 */
using System;
using UnityEngine;

public class Saves
{
    public static void SetData(string key, object value) {
        switch (value.GetType().ToString()) {
            case "System.Single":
                PlayerPrefs.SetFloat(key, (float)value);
                break;
            case "System.Int32":
                PlayerPrefs.SetInt(key, (int)value);
                break;
            case "System.String":
                PlayerPrefs.SetString(key, value.ToString());
                break;
            case "System.Int64":
                PlayerPrefs.SetString(key, value.ToString());
                break;
        }

        PlayerPrefs.Save();
        
    }

    
    public static float GetFloatData(string key, float def) {
        return PlayerPrefs.GetFloat(key, def);
    }

    public static int GetIntData(string key, int def) {
        return PlayerPrefs.GetInt(key, def);
    }

    public static string GetStringData(string key, string def) {
        return PlayerPrefs.GetString(key, def);
    }
    public static long GetLongData(string key, long def)
    {
        return Convert.ToInt64(PlayerPrefs.GetString(key, def.ToString()));
    }
}
