using UnityEngine;

/// <summary>
/// Sits on the root of each room prefab; the root's position is the room's centre and the doors are
/// its children, tagged by side (EastDoor, ...; "Locked" appended while locked).
/// </summary>
public class Room : MonoBehaviour
{
    public RoomName eastRoomName;
    public RoomName westRoomName;
    public RoomName northRoomName;
    public RoomName southRoomName;

    private bool _paused;
    public bool Paused
    {
        get { return _paused; }
        set
        {
            _paused = value;
            // Stops the room's Animators while paused.
            foreach (Animator animator in GetComponentsInChildren<Animator>())
            {
                animator.enabled = !value;
            }
        }
    }

    /// <summary>
    /// A left room is put away; LevelManager reactivates the same instance on a later visit.
    /// </summary>
    public void OnExit()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The door on a side ("EastDoor"), locked or not; null when there is none.
    /// </summary>
    public Transform Door(string side)
    {
        foreach (Transform child in transform)
        {
            if (child.tag.StartsWith(side))
            {
                return child;
            }
        }
        return null;
    }
}
