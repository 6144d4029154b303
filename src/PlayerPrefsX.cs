/*
 * Stores arrays, lists and Vector3 values in Unity PlayerPrefs by joining the elements into one
 * string and splitting that string on read. Numbers and bools are separated by '|'. Strings are
 * separated by a newline unless a separator char is passed. Every setter deletes the key when
 * given no elements, saves at once, and returns false if PlayerPrefs throws. Getters return an
 * empty result when the key is absent, and the defaultValue/defaultSize overloads return a filled
 * default instead. Because an empty collection deletes the key, reading it back gives the default
 * or empty result, not a stored empty one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 数组API
/// </summary>
public static class PlayerPrefsX {
    #region : Vector3
    /// <summary>
    /// Stored as a three-element float array, so (1, 2.5, 0) becomes "1|2.5|0" in the current
    /// culture's number format.
    /// </summary>
    public static bool SetVector3(string key, Vector3 vector)
    {
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    public static Vector3 GetVector3(string key)
    {
        float[] floatArray = GetFloatArray(key);

        // A missing key gives an empty array, so this returns Vector3.zero instead of indexing
        // past the end.
        if (floatArray.Length < 3)
        {
            return Vector3.zero;
        }

        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }
    #endregion
    #region : BoolArray
    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // Empty input removes the key. A later GetBoolArray then returns an empty array, and the
        // default overload returns its defaults.
        if (boolArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return true;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // The loop appends every element except the last with a trailing '|', then appends the
        // last one alone. For example, {true, false} becomes "True|False", since a bool appends as
        // True or False.
        for (int i = 0; i < boolArray.Length - 1; i++)
        {
            sb.Append(boolArray[i]).Append("|");
        }
        sb.Append(boolArray[boolArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
            PlayerPrefs.Save();
        }
        catch (Exception ex)
        {
            // Any exception from SetString or Save is reported only as a false return.
            return false;
        }

        return true;
    }

    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // "|"[0] is the char '|', so Split gives one string for each stored element.
            string[] boolStrings = PlayerPrefs.GetString(key).Split("|"[0]);

            bool[] boolValues = new bool[boolStrings.Length];
            for (int i = 0; i < boolStrings.Length; i++)
            {
                // Convert.ToBoolean accepts True or False in any letter case and throws
                // FormatException on other text.
                boolValues[i] = Convert.ToBoolean(boolStrings[i]);
            }

            return boolValues;
        }

        return new bool[0];
    }

    /// <summary>
    /// Defaults are used only when the key is absent. A stored array comes back at its stored
    /// length, whatever defaultSize is.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }

        bool[] tempArray = new bool[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            tempArray[i] = defaultValue;
        }
        return tempArray;
    }
    #endregion
    #region : IntArray
    /// <summary>
    /// Same format as the bool version: {3, 7, 10} is stored as "3|7|10".
    /// </summary>
    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return true;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < intArray.Length - 1; i++)
        {
            sb.Append(intArray[i]).Append("|");
        }
        sb.Append(intArray[intArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
            PlayerPrefs.Save();
        }
        catch (Exception ex)
        {
            return false;
        }

        return true;
    }

    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] intStrings = PlayerPrefs.GetString(key).Split("|"[0]);

            int[] intValues = new int[intStrings.Length];
            for (int i = 0; i < intStrings.Length; i++)
            {
                // Each piece is parsed with Convert.ToInt32, which throws on text that is not an
                // integer.
                intValues[i] = Convert.ToInt32(intStrings[i]);
            }

            return intValues;
        }

        return new int[0];
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }

        int[] tempArray = new int[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            tempArray[i] = defaultValue;
        }
        return tempArray;
    }
    #endregion
    #region : List
    /// <summary>
    /// The lists use the same '|' format as the arrays, so a key written by SetIntArray can be read
    /// by GetIntList, and a key written by SetIntList by GetIntArray.
    /// </summary>
    public static bool SetIntList(string key, List<int> intList)
    {
        if (intList.Count == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return true;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < intList.Count - 1; i++)
        {
            sb.Append(intList[i]).Append("|");
        }
        sb.Append(intList[intList.Count - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
            PlayerPrefs.Save();
        }
        catch (Exception ex)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// set float list
    /// </summary>
    public static bool SetFloatList(string key, List<float> floatList)
    {
        if (floatList.Count == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return true;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < floatList.Count - 1; i++)
        {
            // Floats are appended in the current culture's format, and GetFloatList parses them
            // with float.Parse in the same culture.
            sb.Append(floatList[i]).Append("|");
        }
        sb.Append(floatList[floatList.Count - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
            PlayerPrefs.Save();
        }
        catch (Exception ex)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 获取整数类型的List
    /// </summary>
    public static List<int> GetIntList(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] intStrings = PlayerPrefs.GetString(key).Split("|"[0]);

            List<int> intValues = new List<int>();
            for (int i = 0; i < intStrings.Length; i++)
            {
                intValues.Add(Convert.ToInt32(intStrings[i]));
            }

            return intValues;
        }

        return new List<int>();
    }

    public static List<float> GetFloatList(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] floatStrings = PlayerPrefs.GetString(key).Split("|"[0]);

            List<float> floatValues = new List<float>();
            for (int i = 0; i < floatStrings.Length; i++)
            {
                floatValues.Add(float.Parse(floatStrings[i]));
            }

            return floatValues;
        }

        return new List<float>();
    }

    public static List<int> GetIntList(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntList(key);
        }

        List<int> templist = new List<int>();
        for (int i = 0; i < defaultSize; i++)
        {
            templist.Add(defaultValue);
        }
        return templist;
    }

    /// <summary>
    /// Writes the same True|False format as SetBoolArray, so either bool reader can read it.
    /// </summary>
    public static bool SetBoolList(string key, List<bool> intList)
    {
        if (intList.Count == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return true;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < intList.Count - 1; i++)
        {
            sb.Append(intList[i]).Append("|");
        }
        sb.Append(intList[intList.Count - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
            PlayerPrefs.Save();
        }
        catch (Exception ex)
        {
            return false;
        }

        return true;
    }

    public static List<bool> GetBoolList(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] boolStrings = PlayerPrefs.GetString(key).Split("|"[0]);

            List<bool> boolValues = new List<bool>();
            for (int i = 0; i < boolStrings.Length; i++)
            {
                boolValues.Add(Convert.ToBoolean(boolStrings[i]));
            }

            return boolValues;
        }

        return new List<bool>();
    }

    public static List<bool> GetBoolList(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolList(key);
        }

        List<bool> tempList = new List<bool>();
        for (int i = 0; i < defaultSize; i++)
        {
            tempList.Add(defaultValue);
        }
        return tempList;
    }
    #endregion
    #region : FloatArray
    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return true;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; i++)
        {
            sb.Append(floatArray[i]).Append("|");
        }
        sb.Append(floatArray[floatArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
            PlayerPrefs.Save();
        }
        catch (Exception ex)
        {
            return false;
        }

        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] floatStrings = PlayerPrefs.GetString(key).Split("|"[0]);

            float[] floatValues = new float[floatStrings.Length];
            for (int i = 0; i < floatStrings.Length; i++)
            {
                // Convert.ToSingle parses each piece with the current culture, matching how
                // SetFloatArray wrote it.
                floatValues[i] = Convert.ToSingle(floatStrings[i]);
            }

            return floatValues;
        }

        return new float[0];
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }

        float[] tempArray = new float[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            tempArray[i] = defaultValue;
        }
        return tempArray;
    }
    #endregion
    #region : StringArray
    /// <summary>
    /// String.Join puts the separator only between elements. An element that itself contains the
    /// separator splits into extra elements when read back.
    /// </summary>
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        // Nothing to store.
        if (stringArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return true;
        }

        try
        {
            PlayerPrefs.SetString(key, String.Join(separator.ToString(), stringArray));
            PlayerPrefs.Save();
        }
        catch (Exception ex)
        {
            return false;
        }

        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // The default separator is a newline; GetStringArray without a separator splits on the
        // same char.
        return SetStringArray(key, "\n"[0], stringArray);
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // The reader must pass the same separator that was used to store the value, or the
            // string splits wrongly.
            return PlayerPrefs.GetString(key).Split(separator);
        }

        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split("\n"[0]);
        }

        return new string[0];
    }

    public static string[] GetStringArray(string key, char separator,
                                          string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // As with the other default overloads, a present key ignores defaultValue and
            // defaultSize.
            return PlayerPrefs.GetString(key).Split(separator);
        }

        string[] tempArray = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            tempArray[i] = defaultValue;
        }
        return tempArray;
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }
    #endregion
}
