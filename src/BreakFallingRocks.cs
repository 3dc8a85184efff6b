/*
 * Shows one sprite picked at random from the array; integer Random.Range excludes its upper bound,
 * so the index stays below the length.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class BreakFallingRocks : MonoBehaviour
{
    public Sprite[] sprites;

    private void Awake()
    {
        Assert.IsTrue(sprites.Length > 0, "no sprites to choose from");
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.sprite = sprites[Random.Range(0, sprites.Length)];
    }
}
