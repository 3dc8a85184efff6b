/*
 * Shows the transition object's first child as a blackout from construction until Finish hides it,
 * then lets the base transition finish.
 */
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Turns on a blackout for a duration.
/// </summary>
public class BlackoutTransition : Transition
{
  public BlackoutTransition(float duration, GameObject origin, GameObject destination, string entryDoor,
    GameObject transitionObject) : base(duration, origin, destination, entryDoor, transitionObject)
  {
    Blackout.SetActive(true);
  }

  protected GameObject Blackout
  {
    // Depends on the blackout being child index 0 of TransitionObject.
    get { return TransitionObject.transform.GetChild(0).gameObject; }
  }

  protected override void Finish()
  {
    Blackout.SetActive(false);
    base.Finish();
  }
}
