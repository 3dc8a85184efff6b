using UnityEngine;

// The man to protect: the game is lost when his hp runs out.
public class President : MonoBehaviour
{
    public int hp = 3;
    private bool dead = false;

    public void LoseHP(int loss)
    {
        hp = Mathf.Max(0, hp - loss);
    }

    public void CheckGameover()
    {
        if (hp <= 0 && !dead) {
            dead = true;
            GameManager.Instance.PresidentGameOver();
        }
    }
}
