/*
 * Login reward row. award is stored as "id:count", for example "5:20", and is parsed into both
 * numbers the first time either property is read.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LoginPackData : Data
{
	public int waitTime;
	public string award = string.Empty;
	
	private int _awardId;
	private int _awardNum;
	
	public int AwardId
	{
		get
		{
			// A zero cache value triggers parsing.
			if (_awardId == 0)
				jxAward();
			return _awardId;
		}
	}
	
	public int AwardNum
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
		string[] awardArray = award.Split (':');
		_awardId = int.Parse (awardArray [0]);
		_awardNum = int.Parse (awardArray [1]);
	}
}
