/*
 * Adds to the base wall's disappearance: the main overlay is always hidden, and the two narrative
 * objects, when assigned, are hidden or shown.
 */
using UnityEngine;

public class DestructableWallLevel1 : DestructableWall
{
  public GameObject HideMainOverlay;
  public GameObject NarrativeToHide;
  public GameObject NarrativeToActivate;

    protected override void Disappear()
    {
      base.Disappear();
      HideMainOverlay.SetActive (false);
      if (NarrativeToHide != null) {
        NarrativeToHide.SetActive (false);
      }
      if (NarrativeToActivate != null) {
            NarrativeToActivate.SetActive (true);
      }
    }

}
