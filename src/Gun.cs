/*
 * Shows the sprite that matches this gun's Weapon value, taken from a static array in Awake.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

public class Gun : MonoBehaviour
{
    public Weapon weapon;
    public int ammo;
    /// <summary>
    /// Static and shared by every Gun. Slots 0 to 3 follow the Weapon enum order, and any slot left
    /// unset gives the renderer a null sprite.
    /// </summary>
    public static Sprite[] sprites = new Sprite[4];

    public enum Weapon{
        Basic, Uzi, Shotgun, Laser
    }

    public void Awake()
    {
        SetImage(this.weapon);
    }

    private void SetImage(Weapon weapon)
    {
        SpriteRenderer renderer = this.gameObject.GetComponent<SpriteRenderer>();

        Sprite newSprite;
        switch (weapon)
        {
            case Weapon.Basic:
                newSprite = Gun.sprites[0];
                break;
            case Weapon.Uzi:
                newSprite = Gun.sprites[1];
                break;
            case Weapon.Shotgun:
                newSprite = Gun.sprites[2];
                break;
            case Weapon.Laser:
                newSprite = Gun.sprites[3];
                break;
            // Values outside the enum fall back to the Basic sprite.
            default:
                newSprite = Gun.sprites[0];
                break;
        }

        renderer.sprite = newSprite;
    }
}
