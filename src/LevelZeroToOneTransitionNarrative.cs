using UnityEngine;

/// <summary>
/// Ends level 0: an explosion, then the player is taken to level 1.
/// </summary>
public class LevelZeroToOneTransitionNarrative : MonoBehaviour
{
    public void StartTransition()
    {
        // On the camera, which outlives the room being left.
        GameManager.Instance.soundManager.AttachSound(Camera.main.gameObject, SoundEnum.transition01Explosion);
        GameManager.Instance.levelManager.TransitionToRoom(RoomName.Level1Room1, null);
    }
}
