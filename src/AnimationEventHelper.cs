using UnityEngine;
using UnityEngine.Events;

/// <summary> Simply triggers a UnityEvent. Used for animations. </summary>
public class AnimationEventHelper : MonoBehaviour
{
    public UnityEvent onEventTriggeredEvent;

    public void TriggerEvent()
    {
        if( onEventTriggeredEvent != null )
        {
            onEventTriggeredEvent.Invoke();
        }
    }
}
