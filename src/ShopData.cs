/*
 * Shop item row with lazily parsed price and reward fields. price is either "-1" or "x:y", where
 * only y is used as the numeric price; award is "id:count".
 */
using UnityEngine;
using System;

[System.Serializable]
public class ShopData : Data
{
	public int type;
	public string price = string.Empty;
	public string award = string.Empty;
	public string labeltext = string.Empty;
	public string localization = string.Empty;
	public int resource;
	public int random;

	private float _itemPrice;

	public float ItemPrice
	{
		get
		{
			if (_itemPrice == 0)
				jxPrice();
			return _itemPrice;
		}
	}
	private void jxPrice()
	{
		if (price == "-1") 
			_itemPrice = -1;
		else 
		{
			string[] priceArray = price.Split (':');
			// "usd:0.99" gives a price of 0.99; the part before ':' is not read.
			_itemPrice = float.Parse (priceArray [1]);
		}
	}

	private int _awardId;
	private int _awardNum;

	public int awardId 
	{
		get
		{
			if (_awardId == 0)
				jxAward();
			return _awardId;
		}
	}

	public int awardNum 
	{
		get
		{
			if (_awardNum == 0)
				jxAward();
			return _awardNum;
		}
	}

	private void jxAward()
	{
		// "12:3" gives award id 12 and count 3.
		string[] awardArray = award.Split (':');
		_awardId = int.Parse (awardArray [0]);
		_awardNum = int.Parse (awardArray [1]);
	}

	public bool isRandom
	{
		get
		{
			// Only the value 1 counts as random.
			return random == 1;
		}
	}
}
