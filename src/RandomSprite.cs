using UnityEngine;

/// <summary>
/// Shows one of its sprites, chosen at random when it wakes.
/// </summary>
public class RandomSprite : MonoBehaviour
{
    public Sprite[] sprites;

    private void Awake()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
    }
}
