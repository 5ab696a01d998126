/*
 * Level data records that turn comma-separated strings into random picks. CheckPointData gives a
 * random parameter id and a random signed spacing on each read, and ParameterData splits its
 * parameter string into rows of numbers. Each array is parsed on first use and cached, so later
 * edits to the strings are ignored.
 */
using System;
using UnityEngine;

/// <summary>
/// 动态数据
/// </summary>
[Serializable]
public class CheckPointData : Data {

    /// <summary>
    /// 撞击的关卡
    /// </summary>
    public int checkpoint;

    /// <summary>
    /// 本关卡类型区域
    /// </summary>
    public int distribution;

    /// <summary>
    /// 参数
    /// </summary>
    public string parameter = string.Empty;

    /// <summary>
    /// 随机值
    /// </summary>
    private int[] parameterArray;
    public int parameterId {
        get {
            if ( parameterArray == null ) {
                string[] ary = parameter.Split( new char[] { ',' } );
                parameterArray = new int[ary.Length];
                for ( int i = 0; i < parameterArray.Length; i++ ) {
                    parameterArray[i] = int.Parse( ary[i] );
                }
            }
            // Each read picks a new element uniformly, so "2,5,9" returns 2, 5 or 9.
            return parameterArray[UnityEngine.Random.Range( 0 , parameterArray.Length )];
        }
    }


    /// <summary>
    /// 离当前墙体间距
    /// 撞击关卡元素时候间距
    /// </summary>
    public string interval = string.Empty;

    /// <summary>
    /// 随机间距
    /// </summary>
    private int _interval;
    private int[] intervalAry;

    public int yInterval {
        get {
            // Only the first two numbers are read, and Random.Range excludes the upper one. So
            // "3,6" yields 3, 4 or 5, and the sign then flips half the time, giving for example
            // -4.
            if ( intervalAry == null && !string.IsNullOrEmpty(interval)) {
                string[] str = interval.Split( new char[] { ',' } );
                intervalAry = new int[2];
                intervalAry[0] = int.Parse( str[0] );
                intervalAry[1] = int.Parse( str[1] );
            }
            
            // With an empty interval nothing is parsed, and the last stored value (0 at first) is
            // returned, possibly negated.
            if(intervalAry!=null)
                _interval = UnityEngine.Random.Range( intervalAry[0] , intervalAry[1] );
            if ( UnityEngine.Random.Range( 0 , 2 ).Equals( 0 ) ) {
                _interval *= -1;
            }

            return _interval;
        }
    }
}

/// <summary>
/// 参数数据
/// </summary>
[Serializable]
public class ParameterData : Data {

    /// <summary>
    /// 参数 == 
    /// 0:每条障碍数据 = 障碍数
    /// 1:障碍横坐标数,距离(X,Y);
    /// </summary>
    public string parameter = string.Empty;

    /// <summary>
    /// 过关区域临时格挡 
    /// </summary>
    private int[][] _terraceData;

    /// <summary>
    /// 地盘过关区域
    /// </summary>
    public int[][] TerraceDataAry {
        get {
            if ( _terraceData == null ) {
                // Rows are split on ':' and numbers on ',', so "4:1,2:3,5" becomes
                // [[4],[1,2],[3,5]].
                string[] ary = parameter.Split( new char[] { ':' } );
                _terraceData = new int[ary.Length][];
                for ( int i = 0; i < ary.Length; i++ ) {

                    string[] strData = ary[i].Split( new char[] { ',' } );
                    int[] data = new int[strData.Length];
                    for ( int j = 0; j < strData.Length; j++ ) {
                        data[j] = int.Parse( strData[j] );
                    }

                    _terraceData[i] = data;
                }
            }
            return _terraceData;
        }
    }
}
