/*
 * Inventory screen view with no members of its own; all behaviour comes from ScreenBaseView.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionsView : ScreenBaseView {}
