using UnityEngine;

public class Simple_Enemy : MonoBehaviour {

  public float maxVelocity = 1;
  public int damage = 1;
  public int health = 2;

    // Update is called once per frame
    void Update () {
    // Figure out where the player is
    GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
    // Looked up every frame; throws if no object is tagged Player.
    Vector3 playerLocation = playerObj.transform.position;
    // Get direction towards player
    Vector3 velocity = Vector3.ClampMagnitude(playerLocation - transform.position, maxVelocity);
    // Apply the velocity
    GetComponent<Rigidbody2D>().velocity = velocity;
  }
  
  /// <summary>
  /// Plays the attack animation only when LoseHP returns 0 for this hit.
  /// </summary>
  protected void OnTriggerEnter2D(Collider2D other) 
  {
    Player player = other.gameObject.GetComponent<Player>();
    if(player != null)
    {
      int result = player.LoseHP(damage);
      if(result == 0)
      {
        GetComponent<Animator>().SetTrigger("EnemyAttack");
      }
    }
  }

  public void LoseHealth(int loss)
  {
    health -= loss;
    if(health <= 0)
    {
      Destroy(gameObject);
    }
  }
}
