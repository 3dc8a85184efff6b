/*
 * Each frame, tints the sprite with the highlight colour while the key named in key is held, and
 * resets it to white otherwise.
 */
using UnityEngine;

public class InstructionButton : MonoBehaviour
{
    public string key;
    protected readonly Color highlight = new Color(243.0f/255.0f, 171.0f/255.0f, 1.0f, 1.0f);

    void Update()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (Input.GetKey(key)) {
            sr.color = highlight;
        } else {
            sr.color = Color.white;
        }
    }
}
