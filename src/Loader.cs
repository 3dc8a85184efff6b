/*
 * On wake, instantiates the sound manager prefab and then the game manager prefab, each only if
 * its singleton Instance is still null.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameManager;
    public GameObject soundManager;

    void Awake()
    {
        if (SoundManager.Instance == null) {
            Instantiate(soundManager);
        }

        if (GameManager.Instance == null) {
            Instantiate(gameManager);
        }
    }
}
