/*
 * Exposes a TestTrigger method taking a GameObject, with an empty body.
 */
using UnityEngine;

public class RaycastTriggerTest : MonoBehaviour
{
    public void TestTrigger(GameObject sender)
    {
    }
}
