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
    if (image) {
      Color c = image.color;
      c.a = percentComplete;
      image.color = c;
    } else {
      SpriteRenderer sprite = Blackout.GetComponent<SpriteRenderer>();
      Color c = sprite.color;
      c.a = percentComplete;
      sprite.color = c;
    }
  }
}
