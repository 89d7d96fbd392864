/*
 * Turns one swipe into a single throw. It records start and end screen points and fires once per
 * gesture: mid-drag past the long threshold, or on release past the short one. It then raycasts
 * both points into the scene and emits the start point plus a fixed-speed direction.
 */
using UnityEngine;
using AlvaRa;

public class InputManagerClassic : InputManagerBase
{
    protected override void Input_Touch( float deltaTime )
    {
        // Only the first touch is tracked.
        if( Input.touchCount == 0 )
        {
            return;
        }

        Touch touch = Input.touches[0];

        switch( touch.phase )
        {
            case TouchPhase.Began:
                // Clearing the flag at each new gesture allows exactly one throw per gesture.
                _touchInputUsed = false;
                _touchInputStart = _touchInputEnd = touch.position;
                break;

            case TouchPhase.Stationary:
                break;

            case TouchPhase.Moved:
                _touchInputEnd = touch.position;

                if( !_touchInputUsed )
                {
                    Vector3 dif = _touchInputEnd - _touchInputStart;
                    // A long drag, over 200 px, fires before release.
                    if( dif.sqrMagnitude > _maxSwipeSqrDelta )
                    {
                        HandleRaycast();
                        _touchInputUsed = true;
                    }
                }
                break;

            case TouchPhase.Ended:
                if( !_touchInputUsed )
                {
                    Vector3 dif = _touchInputEnd - _touchInputStart;
                    // On release, any drag over 10 px that has not already fired throws.
                    if( dif.sqrMagnitude > _minSwipeSqrDelta )
                    {
                        HandleRaycast();
                        _touchInputUsed = true;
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
            _touchInputUsed = false;
            _touchInputStart = _touchInputEnd = Input.mousePosition;
        }
        else if( Input.GetMouseButton( 0 ) )
        {
            _touchInputEnd = Input.mousePosition;

            if( !_touchInputUsed )
            {
                Vector3 dif = _touchInputEnd - _touchInputStart;
                // The mouse path also requires an upward drag (screen y grows upward); the touch
                // path has no such check.
                if( dif.y > 0 && dif.sqrMagnitude > _maxSwipeSqrDelta )
                {
                    HandleRaycast();
                    _touchInputUsed = true;
                }
            }
        }

        // A separate check rather than an else, so the release frame is handled even after the
        // held-button branch.
        if( Input.GetMouseButtonUp( 0 ) )
        {
            Vector3 dif = _touchInputEnd - _touchInputStart;
            if( !_touchInputUsed && dif.y > 0 && dif.sqrMagnitude > _minSwipeSqrDelta )
            {
                HandleRaycast();
                _touchInputUsed = true;
            }
        }
    }

    private void HandleRaycast()
    {
        _ray = Camera.main.ScreenPointToRay( _touchInputStart );
        // If a ray misses, the raw screen position is kept as the point.
        _previousPos = _touchInputStart;
        if( Physics.Raycast( _ray, out _rayHit ) )
        {
            _previousPos = _rayHit.point;
            // Hit points are raised by a fixed vertical offset.
            _previousPos.y += 0.0395f;
        }

        _ray = Camera.main.ScreenPointToRay( _touchInputEnd );
        _currentPos = _touchInputEnd;
        if( Physics.Raycast( _ray, out _rayHit ) )
        {
            _currentPos = _rayHit.point;
            _currentPos.y += 0.0395f;
        }

        if( onHandleTouchStartEvent != null )
        {
            onHandleTouchStartEvent( _previousPos );
        }

        if( onHandleTouchEndEvent != null )
        {
            // The direction is normalised and scaled by 5.75, so throw speed does not depend on
            // swipe length; a start of (0,0,0) and an end of (0,0,2) give (0,0,5.75).
            onHandleTouchEndEvent( ( _currentPos - _previousPos ).normalized * 5.75f );
        }
    }
}
