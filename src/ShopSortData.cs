/*
 * Shop sort group row. propid lists ShopData ids separated by ':', and randomprice is the group's
 * price.
 */
using UnityEngine;


[System.Serializable]
public class ShopSortData : Data
{
	private int[] _itemAry;

	public string propid = string.Empty;
	public int randomprice;

	public int[] ItemAry {
		get {
			if(_itemAry == null)
			{
				// "3:7:9" gives [3,7,9]; the array is built once and then reused.
				string[] items = propid.Split(':');
				_itemAry = new int[items.Length];
				for(int i = 0; i < _itemAry.Length; i++)
				{
					_itemAry[i] = int.Parse(items[i]);
				}
			}
			return _itemAry;
		}
	}
}
