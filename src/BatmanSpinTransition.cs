using UnityEngine;

/// <summary>
/// Everything that an ordinary ZoomInThenOutTransition has, plus a number of full spins of the camera.
/// </summary>
public class BatmanSpinTransition : ZoomInThenOutTransition
{
  public readonly float Rotations;

  public BatmanSpinTransition(float duration, GameObject origin, GameObject destination, string entryDoor,
      GameObject transitionObject, float rotations) : base(duration, origin, destination, entryDoor, transitionObject)
  {
    this.Rotations = rotations;
  }

  protected override void Update(float percentComplete)
  {
    // Spins Rotations full turns over the transition; the modulo keeps the angle in 0 to 360, e.g.
    // 2 rotations at 0.75 gives 540 % 360 = 180.
    Camera.transform.eulerAngles = new Vector3(0, 0, Rotations * 360 * percentComplete % 360);
    // Rotation is set before the base zoom update for the same frame.
    base.Update(percentComplete);
  }
}
