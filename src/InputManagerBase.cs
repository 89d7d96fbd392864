/*
 * Base class for swipe-to-throw input. Static events broadcast touch start, update, end and cancel
 * to any listeners, and one instance is created lazily as either the TrueTouch or Classic
 * subclass. Each frame Update sends touch or mouse input to the subclass's abstract handlers, but
 * only while ALLOW_INPUT is true and no UI element is selected. It then calls the HandleUpdate
 * hook.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using AlvaRa;

public abstract class InputManagerBase : MonoBehaviour
{
    /// <summary>
    /// A static gate shared by all instances; Game turns it off during setup and at round end.
    /// </summary>
    public static bool ALLOW_INPUT = true;
    public static bool USE_TRUETOUCH_INPUT = true;
    protected static float MAX_THROW_SPEED = 5.8f;

    public static System.Action<Vector3> onHandleTouchStartEvent;
    public static System.Action<Vector3> onHandleTouchUpdateEvent;
    public static System.Action<Vector3> onHandleTouchEndEvent;
    public static System.Action onHandleCancelTouchEvent;

    protected bool _touchInputUsed;

    protected Vector3 _touchInputStart;
    protected Vector3 _touchInputEnd;

    protected Vector3 _currentPos;
    protected Vector3 _previousPos;

    protected Ray _ray = new Ray();
    protected RaycastHit _rayHit;

    public float swipeAveraging { protected get; set; }

    /// <summary>
    /// Converts the layer index to a bitmask; for example, a Ramp layer at index 8 gives 256.
    /// </summary>
    protected int _rampLayer { get { return 1 << LayerMask.NameToLayer( "Ramp" ); } }

    public float maxSwipeSpeed = 5.2f;

    protected int _rayDistance = 20;
    /// <summary>
    /// Thresholds are squared screen pixels, compared against sqrMagnitude: 100 is 10 px and 40000
    /// is 200 px.
    /// </summary>
    protected float _minSwipeSqrDelta = 100;
    protected float _maxSwipeSqrDelta = 40000;


    private static InputManagerBase _instance;
    public static InputManagerBase instance
    {
        get
        {
            if( _instance == null )
            {
                GameObject go = new GameObject( "InputManager" );

                InputManagerBase manager;

                // The flag is read only when the instance is first created; changing it afterwards
                // has no effect.
                if( USE_TRUETOUCH_INPUT )
                {
                    manager = go.AddComponent<InputManagerTrueTouch>();
                }
                else
                {
                    manager = go.AddComponent<InputManagerClassic>();
                }

                _instance = manager;
            }

            return _instance;
        }
    }

    public void Destroy()
    {
    }
    
    private void Update()
    {
        // Needs an EventSystem in the scene, since EventSystem.current is dereferenced. A selected
        // UI object suppresses gameplay input.
        if( ALLOW_INPUT && EventSystem.current.currentSelectedGameObject == null )
        {
            if( Input.touchSupported )
            {
                Input_Touch( Time.deltaTime );
            }
            else
            {
                Input_Mouse( Time.deltaTime );
            }
        }

        // HandleUpdate runs every frame, even while input is disabled.
        HandleUpdate();
    }

    protected virtual void HandleUpdate()
    {
    }

    protected abstract void Input_Touch( float deltaTime );
    protected abstract void Input_Mouse( float deltaTime );
}
