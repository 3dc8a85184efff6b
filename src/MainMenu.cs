/*
 * Handles the menu: PlayGame partly resets stats and loads the CutScene scene asynchronously while
 * the loading text pulses, and releasing Escape quits at any time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class MainMenu : MonoBehaviour
{

  [SerializeField]
  private Text loadingText;

  private bool isLoading = false;

  public void PlayGame()
  {
    isLoading = true;
    StatsManager.Instance.PartialReset();
    StartCoroutine(LoadNewScene());
  }

  public void QuitGame()
  {
    Application.Quit();
  }


  IEnumerator LoadNewScene()
  {
    AsyncOperation async = SceneManager.LoadSceneAsync("CutScene");
    while (!async.isDone) {
      yield return null;
    }
  }

  public void Update() {
    if (isLoading) {
      // PingPong over Time.time swings the alpha from 0 to 1 and back every two seconds.
      loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
    }

    if(Input.GetKeyUp(KeyCode.Escape))
    {
      QuitGame();
    }
  }

}
