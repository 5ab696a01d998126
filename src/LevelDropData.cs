/*
 * Serializable table row with a product id, a drop value, text and a localization key.
 */
using System;
using UnityEngine;


[Serializable]
public class LevelDropData : Data
{
	public int productid;
	public int leveldrop;
	public string text = string.Empty;
	public string localization = string.Empty;
}
