using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A blackout whose alpha follows the progress, from clear to black.
/// </summary>
public class FadeToBlackTransition : BlackoutTransition
{
  public FadeToBlackTransition(float duration, GameObject origin, GameObject destination, string entryDoor,
    GameObject transitionObject) : base(duration, origin, destination, entryDoor, transitionObject)
  {
  }

  protected override void Update(float percentComplete)
  {
    Image image = Blackout.GetComponent<Image>();
    Color c = image.color;
    c.a = percentComplete;
    image.color = c;
  }
}
