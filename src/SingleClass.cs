/*
 * Singleton base for MonoBehaviours. Interface is set in Awake and cleared in OnDestroy, so it is
 * null before the object wakes and after it is destroyed.
 */
using UnityEngine;

public abstract class SingleClass<T> : MonoBehaviour where T : SingleClass< T >
{
	#region 单例
	private static T _interface;
    public static T Interface
	{
		get
		{
			return _interface;
		}
	}

    /// <summary>
    /// Subclasses that override this must call base.Awake, or Interface stays null.
    /// </summary>
    protected virtual void Awake()
	{
	    _interface = this as T;
	}

    protected virtual void OnDestroy()
    {
        _interface = null;
    }

	#endregion
}
