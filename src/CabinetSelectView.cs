/*
 * Empty view that ScreenBaseView toggles together with the cabinet screen.
 */
using UnityEngine;

public class CabinetSelectView : ScreenBaseView {
}
