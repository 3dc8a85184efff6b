/*
 * A wall that takes hits like an enemy: each hit shows damageSprites[hp - 1] for the hp left, and
 * at zero hp it reveals the optional hidden room and destroys itself; LoseHP returns true in both
 * cases.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class DestructibleWallLevelZero : BaseEnemy
{
  [SerializeField]
  protected Sprite[] damageSprites;
  [SerializeField]
  public GameObject hiddenRoom;

  protected override void Start()
	{
		Assert.AreEqual(damageSprites.Length, hp, "Destructible wall must have 1 sprite per hit point");
	}

	public override bool LoseHP(int loss)
	{
		hp -= loss;
		if (hp <= 0) {
			if (hiddenRoom != null) {
					hiddenRoom.SetActive(true);
			}
			Destroy(gameObject);
			return true;
		} else {
		    SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		    spriteRenderer.sprite = damageSprites[hp - 1];
			return true;
		}
  }
}
