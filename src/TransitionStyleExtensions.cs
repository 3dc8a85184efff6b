/*
 * Maps each TransitionStyle to a new transition object built from the same duration, rooms, entry
 * door and transition object.
 */
using UnityEngine;

/// <summary>
/// Makes the transition of each style.
/// </summary>
public static class TransitionStyleExtensions
{
    /// <summary>
    /// Each call builds a new object, since a transition keeps its own elapsed time and captures
    /// the camera and player start and end positions when it is constructed.
    /// </summary>
    public static Transition Instantiate(this TransitionStyle style, float duration, GameObject origin,
        GameObject destination, string entryDoor, GameObject transitionObject)
    {
        switch (style)
        {
            case TransitionStyle.BindingSwipe: return new BindingSwipeTransition(duration, origin, destination, entryDoor, transitionObject);
            case TransitionStyle.ZoomInThenOut: return new ZoomInThenOutTransition(duration, origin, destination, entryDoor, transitionObject);
            case TransitionStyle.BatmanSpin: return new BatmanSpinTransition(duration, origin, destination, entryDoor, transitionObject, 2);
            case TransitionStyle.BlackFrames: return new BlackoutTransition(duration, origin, destination, entryDoor, transitionObject);
            case TransitionStyle.FadeToBlack: return new FadeToBlackTransition(duration, origin, destination, entryDoor, transitionObject);
        }
        // None: no animation, the move happens on the next Continue.
        return new Transition(0, origin, destination, entryDoor, transitionObject);
    }
}
