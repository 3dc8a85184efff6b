using UnityEngine;

/// <summary>
/// Swipes like BindingSwipeTransition while the camera zooms in over the first half and back out over
/// the second, ending at its starting size.
/// </summary>
public class ZoomInThenOutTransition : BindingSwipeTransition
{
  // Smallest orthographic size, as a share of the starting size, reached halfway.
  private const float ZoomedIn = 0.5f;
  private readonly float size;

  public ZoomInThenOutTransition(float duration, GameObject origin, GameObject destination, string entryDoor,
    GameObject transitionObject) : base(duration, origin, destination, entryDoor, transitionObject)
  {
    size = Camera.orthographicSize;
  }

  protected override void Update(float percentComplete)
  {
    base.Update(percentComplete);
    // PingPong rises 0 to 1 over the first half and falls back to 0 over the second.
    Camera.orthographicSize = size * (1 - (1 - ZoomedIn) * Mathf.PingPong(2 * percentComplete, 1));
  }
}
