/*
 * Tracks the finger as a world point 1.5 units in front of the main camera and reports it each
 * frame it moves. Velocity is estimated from the last frame's motion. The swipe start drops to the
 * lowest point reached, so only upward travel counts. On release past 10 px it throws with that
 * velocity: x blended toward the whole swipe's direction, x and y capped, and forward z derived
 * from y. A shorter release cancels.
 */
using UnityEngine;
using AlvaRa;

public class InputManagerTrueTouch : InputManagerBase
{
    /// <summary>
    /// Forward speed range: x is used at zero upward speed, y at maxSwipeSpeed and above.
    /// </summary>
    [SerializeField] private Vector2 _throwForwardVelocityRange = new Vector2( 1f, 3.5f );

    /// <summary>
    /// World velocity from the latest update frame, overwritten each move and read at release.
    /// </summary>
    private Vector3 _velocity = Vector3.zero;

    protected override void Input_Touch( float deltaTime )
    {
        if( Input.touchCount == 0 )
        {
            return;
        }

        Touch touch = Input.touches[0];

        switch( touch.phase )
        {
            case TouchPhase.Began:
                _touchInputEnd = touch.position;
                _touchInputStart = touch.position;

                HandleTouchStart( _touchInputStart, deltaTime );
                break;

            case TouchPhase.Stationary:
                break;

            case TouchPhase.Moved:
                _touchInputEnd = touch.position;
                // The start follows the finger downward, so the release check measures rise from
                // the lowest point; a start at y 300, dragged to 250 then 400, leaves start 250
                // and a rise of 150.
                if( _touchInputEnd.y < _touchInputStart.y )
                {
                    _touchInputStart = _touchInputEnd;
                }

                if( !_touchInputUsed )
                {
                    // Updates stop once the gesture is consumed by a throw or cancel.
                    HandleTouchUpdate( _touchInputEnd, deltaTime );
                }
                break;

            case TouchPhase.Ended:
                if( !_touchInputUsed )
                {
                    Vector3 dif = _touchInputEnd - _touchInputStart;
                    // Releases over 10 px throw.
                    if( dif.sqrMagnitude > _minSwipeSqrDelta )
                    {
                        HandleTouchEnd();
                    }
                    else if( onHandleCancelTouchEvent != null )
                    {
                        // The cancel, and the flag that consumes the gesture, happen only when a
                        // cancel listener exists.
                        _touchInputUsed = true;
                        onHandleCancelTouchEvent();
                    }
                }
                break;

            case TouchPhase.Canceled:
                break;
        }
    }

    protected override void Input_Mouse( float deltaTime )
    {
        if( Input.GetMouseButtonDown( 0 ) )
        {
            _touchInputEnd = _touchInputStart = Input.mousePosition;
            HandleTouchStart( _touchInputStart, deltaTime );
        }
        else if( Input.GetMouseButton( 0 ) )
        {
            _touchInputEnd = Input.mousePosition;
            if( _touchInputEnd.y < _touchInputStart.y )
            {
                _touchInputStart = _touchInputEnd;
            }

            if( !_touchInputUsed )
            {
                HandleTouchUpdate( _touchInputEnd, deltaTime );
            }
        }
        else if( Input.GetMouseButtonUp( 0 ) )
        {
            if( !_touchInputUsed )
            {
                Vector3 dif = _touchInputEnd - _touchInputStart;
                if( dif.sqrMagnitude > _minSwipeSqrDelta )
                {
                    HandleTouchEnd();
                }
                else if( onHandleCancelTouchEvent != null )
                {
                    _touchInputUsed = true;
                    onHandleCancelTouchEvent();
                }
            }
        }
    }

    private void HandleTouchStart( Vector3 touchPos, float deltaTime )
    {
        if( onHandleTouchStartEvent != null )
        {
            // The consumed flag is cleared only when a start listener exists; otherwise a consumed
            // gesture stays consumed.
            _touchInputUsed = false;
            // ScreenToWorldPoint reads z as distance from the camera, placing the point 1.5 units
            // ahead.
            touchPos.z = 1.5f;
            _currentPos = Camera.main.ScreenToWorldPoint( touchPos );
            onHandleTouchStartEvent( _currentPos );
        }
    }

    private void HandleTouchUpdate( Vector3 touchPos, float deltaTime )
    {
        if( onHandleTouchUpdateEvent != null )
        {
            _previousPos = _currentPos;
            touchPos.z = 1.5f;
            _currentPos = Camera.main.ScreenToWorldPoint( touchPos );
            // Velocity comes from the world displacement since the previous update and this
            // frame's deltaTime.
            _velocity = ( _currentPos - _previousPos ).Quotient( deltaTime );
            onHandleTouchUpdateEvent( _currentPos );
        }
    }

    private void HandleTouchEnd()
    {
        if( onHandleTouchEndEvent != null )
        {
            _touchInputUsed = true;
            // The x direction of the whole swipe in screen space, from the lowest start to the
            // last point.
            float normalizedXVelocity = ( _touchInputEnd - _touchInputStart ).normalized.x;
            float velocityX = _velocity.normalized.x;
            // mod rescales x so its direction blends from the last frame's motion toward the whole
            // swipe by swipeAveraging; a zero x avoids division by using 1. With velocity (2,4,0),
            // a swipe x of 0.8 and averaging 1, velocityX ≈ 0.447, mod ≈ 1.79 and x ≈ 3.58.
            float mod = velocityX != 0 ?
                Mathf.Lerp( velocityX, normalizedXVelocity, swipeAveraging ) / velocityX : 1;

            // An unblended version, drawn in cyan beside the final velocity for comparison.
            Vector3 debugVelocity = new Vector3(
                Mathf.Min( maxSwipeSpeed, _velocity.x ),
                Mathf.Min( maxSwipeSpeed, _velocity.y ),
                Mathf.Lerp( _throwForwardVelocityRange.x, _throwForwardVelocityRange.y,
                    Mathf.InverseLerp( 0, maxSwipeSpeed, _velocity.y ) ) );
            
            _velocity.x = Mathf.Min( maxSwipeSpeed, _velocity.x * mod );
            // Only upper caps apply; negative components pass through unchanged.
            _velocity.y = Mathf.Min( maxSwipeSpeed, _velocity.y );
            // Uses the capped y; with maxSwipeSpeed 5.2 and y 2.6, InverseLerp gives 0.5 and z is
            // 1 + 0.5 × 2.5 = 2.25. A y of 0 or less gives 1, and 5.2 or more gives 3.5.
            _velocity.z = Mathf.Lerp( _throwForwardVelocityRange.x, _throwForwardVelocityRange.y,
                    Mathf.InverseLerp( 0, maxSwipeSpeed, _velocity.y ) );

            Debug.DrawRay( _currentPos, debugVelocity, Color.cyan, 4 );
            Debug.DrawRay( _currentPos, _velocity, Color.magenta, 4 );
            onHandleTouchEndEvent( _velocity );
        }
    }
}
