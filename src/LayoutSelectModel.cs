/*
 * Layout selection screen that keeps one companion object active only while the screen is hidden.
 * It also attaches a chosen layout object under a fixed parent at that parent's origin.
 */
using UnityEngine;
using System.Collections;

public class LayoutSelectModel : ScreenBaseModel
{
    private static LayoutSelectModel _instance = null;
    public static LayoutSelectModel instance { get { return _instance; } }

    [SerializeField]
    private GameObject                      _activateWithScreenObject;
    [SerializeField]
    private ScrollableItemSelectionModel    _layoutScrollComponent;
    [SerializeField]
    private Transform                       _layoutGeoParent;

    protected override void Awake()
    {
        _instance = this;
        // With this handler subscribed, every activation change flips _activateWithScreenObject to
        // the opposite state.
        onActivateScreenEvent += ActivateColliderOnHide;
    }

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        // One extra frame is waited after the base start finishes.
        yield return null;
    } // End of function Start

    public void ActivateColliderOnHide(bool active)
    {
        if (_activateWithScreenObject != null)
            _activateWithScreenObject.SetActive(!active);

    }// End of function ActivateColliderOnHide

    public void UpdateSelectedLayout(GameObject layout)
    {
        // Assigning transform.parent keeps the world position, so the next line is needed to snap
        // the layout to the parent's origin. World rotation and scale are kept.
        layout.transform.parent = _layoutGeoParent;
        layout.transform.localPosition = Vector3.zero;
    }//End of function UpdateSelectedLayout
}// End of class LayoutSelectModel
