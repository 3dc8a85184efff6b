using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class ScoreManager : MonoBehaviour 
{
  // Starting score
  protected const int STARTING_SCORE = 100000;
  // Amount to decrement score per second
  protected const int SECOND_DECREMENT = 10;
  private bool ispaused = false;
  // score text to display time in action
  protected Text scoreText;
  // actual score value
  protected int _score;
  // This handy gadget makes sure score always stays within bounds, and updates the hud.
  protected int score 
  {
    get
    {
      return _score;
    }
    set
    {
      // Negative results clamp to 0, which also ends TickScore's loop.
      if(value >= 0)
        _score = value;
      else
        _score = 0;
      scoreText.text = _score + "";
    }
  }
  
  public void Awake()
  {
    GameObject textObj = GameObject.FindWithTag("HUDScore");
    Assert.IsNotNull(textObj,"couldn't find score object");
    scoreText = textObj.GetComponent<Text>();
    Assert.IsNotNull(scoreText, "couldn't find text attached to score object");
  }
  
  public void Start()
  {
    score = STARTING_SCORE;
    StartCoroutine("TickScore");
  }
  
  /// <summary>
  /// Drops SECOND_DECREMENT every half second, so the score falls by twice that per second (20 with
  /// the current constants). Stops once the score reaches 0.
  /// </summary>
  protected IEnumerator TickScore()
  {
    while(score > 0)
    {
      yield return new WaitForSeconds(0.5f);
      // While paused the loop keeps waiting and polling; only Reset clears the flag, so pause
      // lasts until Reset.
      if(!ispaused)
      {
        score -= SECOND_DECREMENT;
      }
    }
  }

  public void pause()
  {
    ispaused = true;
  }

  public void AddScore(int delta)
  {
    score += delta;
  }
  
  /// <summary>
  /// Does not restart TickScore, so a reset after the score hit 0 leaves it without a countdown.
  /// </summary>
  public void Reset()
  {
    ispaused = false;
    score = STARTING_SCORE;
  }
}
