/*
 * Reward package row whose count is random. award is "id:min:max", so "1:5:10" gives id 1 and a
 * count from 5 to 10.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PackageData : Data
{
	public int waitTime;
	public string award = string.Empty;
	
	private int _awardId;
	private int[] awardNumClamp;
	
	public int AwardId
	{
		get
		{
			if (_awardId == 0)
				jxAward();
			return _awardId;
		}
	}
	
	public int AwardNum
	{
		get
		{
			if (awardNumClamp == null)
				jxAward();

			// Random.Range with integers excludes its upper bound, which is why jxAward stores max
			// + 1; a new number is drawn on every read.
			return UnityEngine.Random.Range(awardNumClamp[0], awardNumClamp[1]);
		}
	}
	
	private void jxAward()
	{
		string[] awardArray = award.Split (':');
		_awardId = int.Parse (awardArray [0]);
		awardNumClamp = new int[2];
		awardNumClamp [0]= int.Parse (awardArray [1]);
		awardNumClamp [1]= int.Parse (awardArray [2]) + 1;
	}
}
