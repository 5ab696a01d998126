/*
 * Lazily created singleton that bridges the game to native Android classes through
 * UnityCallAndroid. It lives on a GameObject named "NativeConnect" that survives scene loads.
 * Calls that expect a reply first store a callback under a fixed key such as "Login" or "Video".
 * The native side then delivers a "key|payload" string to InvokeEvent, which routes the payload to
 * the stored callback. Analytics events go to the native side and, when the native build flag
 * allows it, to the Adjust SDK as well.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.adjust.sdk;

public class NativeConnect : MonoBehaviour
{
	private static NativeConnect _connect;

	private NativeConnect()
	{
	}
	
	public static NativeConnect Connect
	{
		get
		{
			if (_connect == null) {
				GameObject nativeConnect = new GameObject ();
				nativeConnect.name = "NativeConnect";
				
				_connect = nativeConnect.AddComponent<NativeConnect> ();
				// Keeps the bridge object, and with it every registered callback, alive across
				// scene changes.
				DontDestroyOnLoad (nativeConnect);
			}
			return _connect;
		}
	}

	#region sdk callback
	/// <summary>
	/// Only one callback is kept per key. Registering again replaces the old callback, unlike the
	/// chaining done in EventManage.
	/// </summary>
	private Dictionary<string, Action<string>> eventCallBackDic = new Dictionary<string, Action<string>>();
	
	public void addListener(string key, Action<string> callBack)
	{
		if (eventCallBackDic.ContainsKey (key)) {
			eventCallBackDic[key] = callBack;
		}
		else
		{
			eventCallBackDic.Add(key, callBack);
		}
	}

    /// <summary>
    /// Splits on '|': "Login|abc" passes "abc" to the Login callback, and a bare "Exit" passes an
    /// empty string. Any parts after the second one are dropped, and unknown keys are ignored.
    /// </summary>
    public void InvokeEvent(string info)
	{
        string[] infos = info.Split ('|');

		if (eventCallBackDic.ContainsKey (infos[0]))
		{
            eventCallBackDic[infos[0]](infos.Length >= 2 ? infos[1] : string.Empty);
		}
	}
	#endregion
	

	#region 安卓公共变量
	private const string AndroidConnectClassName = "com.AlsaVex.SDK.UnityConnect";
	private const string AndroidAdsClassName = "com.AlsaVex.SDK.AdsManager";
	private const string AndroidConfigClassName ="com.AlsaVex.QiuQiu.BuildConfig";

	public bool UserAdjust {
		get {
            // Read from the Java class on every access; the value is not cached.
            return UnityCallAndroid.GetStaticVariable<bool>(AndroidConfigClassName, "USER_ADJUST");
		}
	}
	public bool SDKChangeAccount {
		get {
            return UnityCallAndroid.GetStaticVariable<bool>(AndroidConfigClassName, "SDK_CHANGE_ACCOUNT");
		}
	}
	#endregion

	#region 安卓工具api
	public void showToast(string str) {
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "showToast", str);
	}
	public void vibrate(string str) {
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "vibrate", str);
	}
	public void closeVibrate() {
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "closeVibrate", string.Empty);
	}
	#endregion

	#region 安卓sdk接口
	/// <summary>
	/// Callbacks are stored before the native call so the reply can find them. A null callback
	/// leaves any earlier registration for that key in place.
	/// </summary>
	public void callLogin(string info, Action<string> callbackLogin, Action<string> callbackChangeAccount)
	{
		if (callbackLogin != null) {
			addListener ("Login", callbackLogin);
		}
		if (callbackChangeAccount != null) {
			addListener ("ChangeAccount", callbackChangeAccount);
		}
		
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "callSDKLogin", info);
	}
	public void callExit(string info, Action<string> callBackExit)
	{
		if (callBackExit != null) {
			addListener ("Exit", callBackExit);
		}
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "callSDKExit", info);
	}
	public void callChangeAccount(string info)
	{
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "callSDKChangeAccount", info);
	}
	public void callReportRoleInfo(string info)
	{
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "callSDKReportRoleInfo", info);
	}
	public void callPay(string payinfo)
	{
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "callSDKPay", payinfo);
	}
	
	public void postEvent(string category, string action, string label)
	{
		// All three values must be non-empty; otherwise the event is only logged as an error and
		// not sent.
		if(string.IsNullOrEmpty (category) || string.IsNullOrEmpty (action) || string.IsNullOrEmpty (label))
		{
			Debug.LogError ("PostEvent parameter have null");
			return;
		}

		if (UserAdjust) {
			// The category becomes the Adjust event name, and action and label become one callback
			// parameter pair.
			AdjustEvent adjustEvent = new AdjustEvent (category);
			adjustEvent.addCallbackParameter (action, label);
			Adjust.trackEvent (adjustEvent);
		}
		
		// Joined with '#': category "ui", action "click" and label "start" are sent as
		// "ui#click#start".
		string info = string.Format ("{0:s}#{1:s}#{2:s}", category, action, label);
		UnityCallAndroid.CallStaticFunction (AndroidConnectClassName, "postEvent", info);
	}
	#endregion
	
	#region 安卓广告接口
	public void showBanner()
	{
		UnityCallAndroid.CallStaticFunction (AndroidAdsClassName, "showBanner", string.Empty);
	}
	public void hideBanner()
	{
		UnityCallAndroid.CallStaticFunction (AndroidAdsClassName, "hideBanner", string.Empty);
	}
	public void showBlock(Action<string> callBackBlock)
	{
		if(callBackBlock != null)
			addListener ("Block", callBackBlock);
		
		UnityCallAndroid.CallStaticFunction (AndroidAdsClassName, "showBlock", string.Empty);
	}

	public bool VideoState
	{
		get{
			// Asks the native ads class each time it is read.
			return UnityCallAndroid.CallStaticFunction<bool>(AndroidAdsClassName, "getVideo_State", string.Empty);
		}
	}

	public void showVideo(Action<string> callBackVideo)
	{
		if(callBackVideo != null)
			addListener ("Video", callBackVideo);

		UnityCallAndroid.CallStaticFunction (AndroidAdsClassName, "showVideo", string.Empty);
	}
	#endregion
}
