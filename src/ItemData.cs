/*
 * Serializable table row with an item's type, colour string, remark and resource numbers.
 */
using System;
using UnityEngine;


[Serializable]
public class ItemData : Data
{
	public int type;
	public string color = string.Empty;
	public int remark;
	public int resource;
}
