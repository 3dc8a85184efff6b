/*
 * Starts the looping triangle track on the main camera at Start.
 */
using UnityEngine;

public class RoomSoundTrack : MonoBehaviour
{
  private void Start()
  {
    SoundManager.Instance.AttachSound(Camera.main.gameObject, SoundEnum.level_triangle, true);
  }
}
