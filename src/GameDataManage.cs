/*
 * Sits on the game manager's scene object: the skill level table in level order, and a PlayerPrefs
 * key check.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataManage : SingleClass<GameDataManage>
{
    private PRO_ArtifactDATA[] _list_ArtifactDATA;

    /// <summary>
    /// The PRO_ArtifactDATA rows in id order: index 0 is level 0, the last index the top level.
    /// </summary>
    public PRO_ArtifactDATA[] List_ArtifactDATA
    {
        get
        {
            if (_list_ArtifactDATA == null)
            {
                List<PRO_ArtifactDATA> list = new List<PRO_ArtifactDATA>(DataManage.Manage.getTable<PRO_ArtifactDATA>().table.Values);
                list.Sort((a, b) => a.id.CompareTo(b.id));
                _list_ArtifactDATA = list.ToArray();
            }
            return _list_ArtifactDATA;
        }
    }

    public static bool isHaveId(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
}
