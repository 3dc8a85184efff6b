using UnityEngine;

/// <summary>
/// Swipes the camera and player from a starting location to an ending location.
/// </summary>
public class BindingSwipeTransition : Transition
{
  public BindingSwipeTransition(float duration, GameObject origin, GameObject destination, string entryDoor,
    GameObject transitionObject) : base(duration, origin, destination, entryDoor, transitionObject)
  {
  }

  protected override void Update(float percentComplete)
  {
    // Camera and player move with the same fraction, so they arrive at their end points together.
    Camera.transform.position = Vector3.Lerp(CameraStart, CameraEnd, percentComplete);
    Player.transform.position = Vector3.Lerp(PlayerStart, PlayerEnd, percentComplete);
  }
}
