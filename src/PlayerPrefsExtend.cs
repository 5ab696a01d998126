/*
 * Stores a string dictionary as one PlayerPrefs string, under the key named by
 * OS_User.Manage.allData. Each pair is written as "key#value,", so {a:1, b:2} becomes "a#1,b#2,".
 * Keys and values must not contain ',' or '#', because those are the separators. GetValue reverses
 * this and hands the result to a callback.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class PlayerPrefsExtend
{
	
	private static PlayerPrefsExtend _ppe;

	private PlayerPrefsExtend ()
	{}

	public static PlayerPrefsExtend Interface
	{
		get
		{
			if(_ppe == null)
			{
				_ppe = new PlayerPrefsExtend();
			}
			return _ppe;
		}
	}

    public void GetValue<T>(Action<Dictionary<string, string>> callBack) where T : new()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string allData = PlayerPrefs.GetString(OS_User.Manage.allData, string.Empty);

        if (!string.IsNullOrEmpty(allData))
        {
            string[] datas = allData.Split(',');
            for(int i = 0; i < datas.Length; i++)
            {
                // Skips the empty entry left after the trailing comma.
                if (!string.IsNullOrEmpty(datas[i]))
                {
                    string[] keyValue = datas[i].Split('#');
                    // Each entry needs a '#'; otherwise keyValue[1] throws. A repeated key makes
                    // Add throw.
                    dic.Add(keyValue[0], keyValue[1]);
                }
            }
        }

        if(callBack != null)
        {
            callBack(dic);
        }
    }

    public void Save(Dictionary<string, string> dic)
    {
        StringBuilder sbu = new StringBuilder();
        foreach (KeyValuePair<string, string> kvPair in dic)
        {
            sbu.Append(string.Format("{0:s}#{1:s},", kvPair.Key, kvPair.Value));
        }
        string allData = sbu.ToString();
        
        // An empty dictionary gives an empty string, and then nothing is written, so the stored
        // string keeps its old contents.
        if(!string.IsNullOrEmpty(allData))
            PlayerPrefs.SetString(OS_User.Manage.allData, allData);
	}
}
