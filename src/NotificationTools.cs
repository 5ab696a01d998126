/*
 * Lazily created singleton that schedules iOS local notifications. When the app is paused or loses
 * focus, it queues three localized reminders for 24, 48 and 168 hours later. When the app comes
 * back, it cancels all of them. The _added flag, checked under a lock, stops pause and focus-loss,
 * which can both fire, from scheduling the set twice.
 */
using UnityEngine;
using UnityEngine.iOS;
using System;
using I2.Loc;


public class NotificationTools : MonoBehaviour
{
	private static NotificationTools _tools;
	public static NotificationTools Tools
	{
		get
		{
			if(_tools == null)
			{
				GameObject localNotification = new GameObject();
				localNotification.name = "NotificationTools";
				
				_tools = localNotification.AddComponent<NotificationTools>();
				DontDestroyOnLoad(localNotification);
			}
			return _tools;
		}
	}
	public void Init()
	{
		// Removes notifications left over from an earlier session.
		CleanNotification();
	}
	
	
	////切出游戏时调用
	private void OnApplicationPause(bool paused)
	{
		addGameNotification (paused);
	}
	
	//trun on or off
	private void OnApplicationFocus(bool focus)
	{
		// Focus is inverted so that true always means the player is leaving the app.
		addGameNotification (!focus);
	}
	
	
	private bool _added;
    public readonly object _syncObject = new object();
	void addGameNotification(bool state)
	{
        lock (_syncObject)
        {
            if (state)
            {
                if (!_added)
                {
                    // Texts come from the I2 localization keys Push1, Push2 and Push3.
                    NotificationMessage(ScriptLocalization.Get("Push1"), DateTime.Now.AddHours(24), false);
                    NotificationMessage(ScriptLocalization.Get("Push2"), DateTime.Now.AddHours(48), false);
                    NotificationMessage(ScriptLocalization.Get("Push3"), DateTime.Now.AddHours(168), false);

                    _added = true;
                }
            }
            else
            {
                if (_added)
                {
                    CleanNotification();
                }            
            }
        }
	}
	
	
	////创建本地每日通知
	public void NotificationMessage(string message, int hour, bool isRepeatDay)
	{
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		
		// Builds today's date at the given hour, which must be 0–23 or DateTime throws. The date
		// is not moved forward if that hour has already passed.
		DateTime newDate = new DateTime (year, month, day, hour, 0, 0);
		NotificationMessage (message, newDate, isRepeatDay);
	}

	public void NotificationMessage(string message, DateTime newDate, bool isRepeatDay)
	{
		LocalNotification localNotification = new LocalNotification();
		localNotification.fireDate = newDate;
		localNotification.alertBody = message;
		if (isRepeatDay)
		{
			// A repeating notification fires again every day.
			localNotification.repeatInterval = CalendarUnit.Day;
		}
		NotificationServices.ScheduleLocalNotification(localNotification);
	}
	
	//取消推送
	private void CleanNotification()
	{
		// Cancels every local notification the app has scheduled, not only the three added here.
		NotificationServices.CancelAllLocalNotifications();
		_added = false;
	}
}
