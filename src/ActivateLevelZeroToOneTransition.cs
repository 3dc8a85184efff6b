using UnityEngine;

public class ActivateLevelZeroToOneTransition :MonoBehaviour
{
    public GameObject transition_manager_obj;

	// Use this for initialization
	void Start () {
	  // Parented under the instantiated room and kept inactive until this object is destroyed.
	  transition_manager_obj = Instantiate(transition_manager_obj);
	  transition_manager_obj.transform.SetParent(GameObject.Find("Room 6(Clone)").transform);
	  transition_manager_obj.SetActive(false);
	}

  /// <summary>
  /// The narrative starts when this object is destroyed in its active room, not when a put-away room
  /// is destroyed or its scene unloads.
  /// </summary>
  private void OnDestroy()
  {
    if (!gameObject.activeInHierarchy || !gameObject.scene.isLoaded) return;
    transition_manager_obj.SetActive(true);
    transition_manager_obj.GetComponent<LevelZeroToOneTransitionNarrative>().StartTransition();
  }
}
