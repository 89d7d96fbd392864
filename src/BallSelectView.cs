/*
 * Empty view for the ball screen, whose show and hide behaviour comes from ScreenBaseView.
 */
using UnityEngine;

public class BallSelectView : ScreenBaseView {
}
