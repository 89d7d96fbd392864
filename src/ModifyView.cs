/*
 * View for the modify screen; all behavior comes from ScreenBaseView.
 */
using UnityEngine;

public class ModifyView : ScreenBaseView
{
}
