/*
 * Gives each manager subclass one lazily created instance, added as a component to the shared
 * AllManage object, which is found or else created and kept across scene loads.
 */
using UnityEngine;

/// <summary>
/// 重载这个类，让这个类和场景对象一起存在
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class BaseManage<T>:MonoBehaviour where T:BaseManage<T> {
    private static T _manage;
    public static T Manage {
        get {
            if ( _manage == null ) {
                GameObject manageGo = GameObject.Find( "AllManage" );
                if ( manageGo == null ) {
                    manageGo = new GameObject();
                    manageGo.name = "AllManage";
                    DontDestroyOnLoad( manageGo );
                }
                _manage = manageGo.AddComponent<T>();
            }
            return _manage;
        }
    }

    private void OnDestroy () {
        // Clearing the cache lets the next Manage access add a fresh component.
        _manage = null;
    }
}
