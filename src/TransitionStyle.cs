/*
 * Six transition styles; None is zero and therefore the default.
 */
using UnityEngine;

public enum TransitionStyle
{
    None,
    BindingSwipe,
    ZoomInThenOut,
    BatmanSpin,
    FadeToBlack,
    BlackFrames
}
