/*
 * View for the mode select screen; all behavior comes from ScreenBaseView.
 */
using UnityEngine;

public class ModeSelectView : ScreenBaseView
{
}
