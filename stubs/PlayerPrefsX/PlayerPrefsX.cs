// Stand-in for the community PlayerPrefsX script: bools and float arrays kept in PlayerPrefs,
// written from its callers in this game.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static float[] GetFloatArray(string key)
    {
        string text = PlayerPrefs.GetString(key);
        if (text == "") { return new float[0]; }
        string[] parts = text.Split(';');
        float[] values = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        }
        return values;
    }

    /// <summary>
    /// Stores invariant round-trip text joined by semicolons, whereas the community script stores a
    /// Base64-packed binary string.
    /// </summary>
    public static void SetFloatArray(string key, float[] values)
    {
        string[] parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
        }
        PlayerPrefs.SetString(key, string.Join(";", parts));
    }
}
