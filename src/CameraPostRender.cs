/*
 * Forwards the camera's post-render callback to BallManager.instance, so the component must sit on
 * a camera to be called.
 */
using UnityEngine;

// Essentially this is needed since we render using the UI Camera's depth
// UI Camera is always going to usually be at -1000f (so, the highest element) 
// that way everything else always works
public class CameraPostRender : MonoBehaviour
{
	public void OnPostRender()
	{
        // This is called after rendering is finished
        BallManager.instance.OnPostRender();
	}
}
