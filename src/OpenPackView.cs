/*
 * View for the pack opening screen; all behavior comes from ScreenBaseView.
 */
using UnityEngine;

public class OpenPackView : ScreenBaseView
{
}
