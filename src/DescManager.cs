/*
 * Builds description text from a '+'-separated format string, joining shared text snippets loaded
 * by Init with two numeric placeholders.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;


public class DescManager
{
    static List<DsecPrimitive> primitives;

    public static void Init()
    {
        primitives = new List<DsecPrimitive>();
        primitives = JsonUtil.ParseGameDescDatas();
    }


    /// <summary>
    /// Tokens "cd" and "pd" become the numbers passed in, and any other token is a 1-based index
    /// into primitives. For example, "2+pd" with pd 5 gives primitives[1].desc followed by "5".
    /// Init must run first.
    /// </summary>
    public static string ParseDescString(string format, int pd = 0, int cd = 0)
    {
        StringBuilder strDesc = new StringBuilder();

        string[] descDatas = format.Split('+');
        for (int i = 0; i < descDatas.Length; i++)
        {
            if (descDatas[i] == "cd")
            {
                strDesc.Append(cd.ToString());
                continue;
            }
            if (descDatas[i] == "pd")
            {
                strDesc.Append(pd.ToString());
                continue;
            }

            int index = -1;
            // A token that is not a number, such as an empty token from an empty format or from
            // "a++b", logs an error and returns an empty string for the whole format.
            if (int.TryParse(descDatas[i], out index) == false)
            {
                Debug.LogError("exec ParseDescString failed, format:" + format); ;
                return string.Empty;
            }
            // Index 0 or any index beyond the list size is rejected, because indices start at 1.
            if (index <= 0 || index > primitives.Count)
            {
                Debug.LogError("exec ParseDescString failed, format:" + format); ;
                return string.Empty;
            }

            strDesc.Append(primitives[index - 1].desc);
        }

        return strDesc.ToString();
    }

 
}
