/*
 * Holds one bool, isFullScreen, hidden from the Inspector; the class has no behaviour of its own.
 */
using UnityEngine;

public class FullScreenAdaptation : BaseManage<FullScreenAdaptation>
{	
	[HideInInspector]
	public bool isFullScreen;

	private FullScreenAdaptation()
	{
	}
}
