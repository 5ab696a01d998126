/*
 * Measures the frame rate and lowers the quality level once if it is too low.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
	public float UpdateInterval = 0.5f;
	
	private float _lastInterval;
	private int _frames;
	private float _fps;
	
	void Awake()
	{
		Application.targetFrameRate = 60;
		_lastInterval = Time.realtimeSinceStartup;
		_frames = 0;
	}
	
	void Update()
	{
		_frames ++;
		
		if(Time.realtimeSinceStartup > _lastInterval + UpdateInterval)
		{
			// For example, 15 frames in 0.5 s give 30 fps. Below 40, quality drops one level and
			// this component removes itself, so the drop happens at most once.
			_fps = _frames / (Time.realtimeSinceStartup - _lastInterval);
			_frames = 0;
			_lastInterval = Time.realtimeSinceStartup;
			
			if(_fps < 40)
			{
				QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() - 1, true);
				Destroy(this);
			}
		}
	}
}
