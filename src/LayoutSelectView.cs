/*
 * Layout selection view with no members of its own; all behaviour comes from ScreenBaseView.
 */
using UnityEngine;

public class LayoutSelectView : ScreenBaseView {}
