/*
 * Stand-in for Unity's Component, Behaviour and MonoBehaviour, with coroutines and Invoke timers
 * (run by Engine.Frame) and the yield instructions WaitForSeconds (scaled time), WaitForEndOfFrame and
 * WaitForFixedUpdate. A component's name is its GameObject's name; messages are found by name (Engine.Send).
 */
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool coreAwoken, coreLive, coreStarted;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!coreAwoken || !gameObject.activeInHierarchy) return;
				if (value) Engine.ActivateComponent(this);
				else if (coreLive) { coreLive = false; Engine.Send(this, "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopRoutines(c => c.owner == this && c.method == methodName);
		public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(c => c.owner == this && c.routine == routine);
		public void StopCoroutine(Coroutine routine) => Engine.StopRoutines(c => c == routine);
		public void StopAllCoroutines() => Engine.StopRoutines(c => c.owner == this);
		/// <summary>
		/// The method name is not checked here, and a name with no matching method is dropped
		/// without a message when it comes due, since Engine.Send just returns false; Unity logs an
		/// error when an Invoke cannot call its method.
		/// </summary>
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal int frame;
		internal float until;
		internal Coroutine parent;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
