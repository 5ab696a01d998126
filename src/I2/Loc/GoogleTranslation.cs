/*
 * Provides a lazily created hidden host object for I2.Loc code and a serializable callback that
 * sends a named message to a target.
 */
using UnityEngine;
using System;

namespace I2.Loc
{
	public class CoroutineManager : MonoBehaviour {
		static CoroutineManager mInstance;

		public static CoroutineManager pInstance
		{
			get
			{
				if (mInstance == null)
				{
					GameObject go = new GameObject("GoogleTranslation");
					go.hideFlags = HideFlags.HideAndDontSave;
					mInstance = go.AddComponent<CoroutineManager> ();
				}
				return mInstance;
			}
		}
	}

	[Serializable]
	public class EventCallback
	{
		public MonoBehaviour Target;
		public string MethodName = string.Empty;
		public EventCallback() { }

		public void Execute( UnityEngine.Object Sender = null)
		{
			// Does nothing when the target is missing or destroyed, or outside play mode.
			// DontRequireReceiver means no error is raised if no component on the GameObject has
			// the method.
			if (Target && Application.isPlaying)
				Target.gameObject.SendMessage(MethodName, Sender, SendMessageOptions.DontRequireReceiver);
		}
	}
}
