/*
 * Raises the alpha of an Image, or of a TextMeshProUGUI if there is no Image, by alphaChange per
 * second until it reaches maxAlpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
    public float alphaChange = 0.1f;
    /// <summary>
    /// Alpha is clamped to this value, on the colour's 0 to 1 scale: 151 of 255 by default.
    /// </summary>
    public float maxAlpha = 151 / 255f;

    void Update()
    {
        Color c;

        if (gameObject.GetComponent<Image>())
        {
            c = gameObject.GetComponent<Image>().color;
        }
        else
        {
            c = gameObject.GetComponent<TMPro.TextMeshProUGUI>().color;
        }

        // With the defaults, starting at alpha 0, it takes about 5.9 seconds to reach 0.592. The
        // following check clamps overshoot and also pulls down an alpha that starts above
        // maxAlpha.
        if (c.a < maxAlpha)
        {
            c.a += alphaChange * Time.deltaTime;
        }

        if (c.a >= maxAlpha)
        {
            c.a = maxAlpha;
        }

        if (gameObject.GetComponent<Image>())
        {
            gameObject.GetComponent<Image>().color = c;
        }
        else
        {
            gameObject.GetComponent<TMPro.TextMeshProUGUI>().color = c;
        }
    }
}
