/*
 * Each frame, shows whichever of four sprites faces the player, found once by tag in Awake,
 * choosing by whichever component of the offset is larger.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    private Transform playerPos = null;
    public Sprite[] sprites;

    // 0 - 3, for west, east, north, south
    protected SpriteRenderer spriteRenderer;

    void Awake()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerPos = player.transform;
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        Vector3 toPlayer = playerPos.position - transform.position;
        float x = toPlayer[0];
        float y = toPlayer[1];

        Sprite s;

        // Equal components take the vertical branch: an offset of (3, -3) shows sprites[3], and
        // (0, 0) shows sprites[2].
        if (Mathf.Abs(x) > Mathf.Abs(y))
        {
            if (x < 0)
            {
                s = sprites[0];
            }
            else
            {
                s = sprites[1];
            }
        }
        else
        {
            if (y < 0)
            {
                s = sprites[3];
            }
            else
            {
                s = sprites[2];
            }
        }

        spriteRenderer.sprite = s;
    }
}
