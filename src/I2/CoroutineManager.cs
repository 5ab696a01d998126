/*
 * Runs coroutines from static code. On first use it creates one hidden host object, and every
 * coroutine is started on that host.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace I2
{
	/// <summary>
	/// This class manages the coroutines executed in Edit Mode
	/// </summary>
	public class CoroutineManager : MonoBehaviour {
		static CoroutineManager mInstance = null;

		public static UnityEngine.Coroutine Start( IEnumerator coroutine )
		{
			if (mInstance==null)
			{
				GameObject go = new GameObject("_Coroutiner");
				// The host is hidden and never saved. It is kept across scene loads only in play
				// mode, where DontDestroyOnLoad applies.
				go.hideFlags = HideFlags.HideAndDontSave;
				mInstance = go.AddComponent<CoroutineManager>();

				if (Application.isPlaying)
					DontDestroyOnLoad(go);
			}

			return mInstance.StartCoroutine(coroutine);
		}
	}
	
}
