using UnityEngine;

/// <summary>
/// Takes the camera and the player from the origin room to the destination over a duration. This base
/// class moves nothing until it finishes, then puts both at their ends.
/// </summary>
public class Transition
{
  protected readonly float Duration;
  protected readonly GameObject Origin;
  protected readonly GameObject Destination;
  protected readonly GameObject TransitionObject;
  protected readonly Camera Camera;
  protected readonly GameObject Player;
  protected readonly Vector3 CameraStart;
  protected readonly Vector3 CameraEnd;
  protected readonly Vector3 PlayerStart;
  protected readonly Vector3 PlayerEnd;
  private float elapsed;

  public Transition(float duration, GameObject origin, GameObject destination, string entryDoor,
    GameObject transitionObject)
  {
    Duration = duration;
    Origin = origin;
    Destination = destination;
    TransitionObject = transitionObject;
    Camera = Camera.main;
    Player = GameObject.FindWithTag("Player");

    // The camera keeps its own z over each room's centre (the room root's position).
    Vector3 camera = Camera.transform.position;
    CameraStart = (origin == null) ? camera : new Vector3(origin.transform.position.x, origin.transform.position.y, camera.z);
    CameraEnd = new Vector3(destination.transform.position.x, destination.transform.position.y, camera.z);

    // The player ends 1.5 units inside the entry door, toward the room's centre.
    PlayerStart = Player.transform.position;
    PlayerEnd = destination.transform.position;
    Transform door = (entryDoor == null) ? null : destination.GetComponent<Room>().Door(entryDoor);
    if (door != null) {
      PlayerEnd = door.position + 1.5f * Vector3.Normalize((destination.transform.position - door.position).NoZ());
    }
  }

  /// <summary>
  /// Advances by the frame's unscaled time; false once finished.
  /// </summary>
  public bool Continue()
  {
    elapsed += Time.unscaledDeltaTime;
    float percentComplete = (Duration > 0) ? Mathf.Clamp01(elapsed / Duration) : 1;
    Update(percentComplete);
    if (percentComplete < 1) {
      return true;
    }
    Finish();
    return false;
  }

  protected virtual void Update(float percentComplete)
  {
  }

  protected virtual void Finish()
  {
    Camera.transform.position = CameraEnd;
    Player.transform.position = PlayerEnd;
    if (Origin != null && Origin != Destination) {
      Origin.GetComponent<Room>().OnExit();
    }
  }
}
