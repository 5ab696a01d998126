/*
 * Spins the level around the world Y axis from horizontal drags. OnDrag stores the clamped drag
 * delta and marks a drag. Each FixedUpdate rotates by that delta times a speed, which is the
 * player's Operate setting while dragging and otherwise decays to zero, so the tower coasts to a
 * stop. Nothing turns until setRotateState(true).
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 地盘旋转控制类
/// </summary>
public class OS_RotateManage : SingleClass<OS_RotateManage> ,IDragHandler {
    /// <summary>
    /// 地盘的tran
    /// </summary>
    private Transform _allBuilding;
    private Transform allBuilding {
        get {
            if ( _allBuilding == null ) {
                _allBuilding = GameObject.Find( "GameWorld/All/AllBuilding" ).transform;
            }
            return _allBuilding;
        }
    }

    /// <summary>
    /// 是否可以旋转
    /// </summary>
    private bool isCanRotate;

    private float speed {
        get {
            return OS_User.Manage.Operate;
        }
    }

    public void setRotateState ( bool isRotate ) {
        isCanRotate = isRotate;
        // Clearing X stops any leftover spin when rotation is switched on or off.
        X = 0;
    }
    private bool onDrag;
    private float X, zSpeed, mXY;

    /// <summary>
    /// 拖动事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag ( PointerEventData eventData ) {
        onDrag = true;
        X = -Input.GetAxis( "Mouse X" );
        X = Mathf.Clamp( X , -5 , 5 );
        mXY = Mathf.Sqrt( X * X );
        if ( mXY == 0 ) {
            mXY = 1;
        }
    }

    private float RiSpeed () {
        if ( onDrag ) {
            zSpeed = speed;
        } else {
            if ( zSpeed > 0 ) {
                // The decay is 7 × speed per second, so from speed 5 the spin stops in about 1/7
                // s.
                zSpeed -= speed * Time.deltaTime * 7f;
                zSpeed = Mathf.Max( zSpeed , 0 );
            } else {
                zSpeed = 0;
            }
        }
        return zSpeed;
    }

    private void FixedUpdate () {
        if ( isCanRotate ) {
            allBuilding.Rotate( new Vector3( 0 , X , 0 ) * RiSpeed() , Space.World );
            // onDrag is cleared on every step unless the button went down this frame, so coasting
            // begins as soon as OnDrag stops setting it again.
            if ( !Input.GetMouseButtonDown(0)) {
                onDrag = false;
            }
        }
    }
}
