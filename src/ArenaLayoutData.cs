/*
 * Holds one arena layout row and parses its text fields only when they are first read. parameter
 * is a comma-separated list of integers, and color is a ':'-separated list of three parts. The
 * parsed results are cached in private fields, so each string is split at most once per field,
 * apart from the case noted on the colour getters.
 */
using System;

[Serializable]
public class ArenaLayoutData : Data
{
	public int fraction;
	public string parameter = string.Empty;
	public string color = string.Empty;
	public int background;
	private int[] _parameterArray;
	public int[] parameterArray
    {
        get
        {
            if (_parameterArray == null)
            {
                // For example, "3,4,5" gives [3,4,5]; any part that is not an integer makes
                // int.Parse throw.
                string[] parameters = parameter.Split(',');
                _parameterArray = new int[parameters.Length];
                for (int index = 0; index < parameters.Length; index++)
                {
                    _parameterArray[index] = int.Parse(parameters[index]);
                }
            }
            return _parameterArray;
        }
    }
	
	private string _securityHDR = string.Empty;
	private string _obstacleHDR = string.Empty;
	private string _obstacleColor = string.Empty;

	public string securityHDR
	{
		get{ 
			// An empty cache means the colour has not been parsed yet. So if the stored part is
			// itself empty, the split runs again on every read.
			if (string.IsNullOrEmpty (_securityHDR)) {
				jxColor ();
			}
			return _securityHDR;
		}
	}
	
	public string obstacleHDR
	{
		get{ 
			if (string.IsNullOrEmpty (_obstacleHDR)) {
				jxColor ();
			}
			return _obstacleHDR;
		}
	}

	public string obstacleColor
	{
		get{ 
			if (string.IsNullOrEmpty (_obstacleColor)) {
				jxColor ();
			}
			return _obstacleColor;
		}
	}

	
	private void jxColor()
	{
		// color must hold at least three parts: "a:b:c" sets obstacle colour "a", obstacle HDR "b"
		// and security HDR "c". Fewer parts make the index throw.
		string[] colorArray = color.Split (':');
		_obstacleColor = colorArray [0];
		_obstacleHDR = colorArray [1];
		_securityHDR = colorArray [2];
	}
}
