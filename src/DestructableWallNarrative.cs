/*
 * Shows a Janitor hint each time the object named "Player" enters the trigger, then activates the
 * next narrative object and deactivates the previous one.
 */
using UnityEngine;
using NarrativeScenario;

public class DestructableWallNarrative : GenericNarrativeDialog{
	
	private int count = 0;

	protected override void OnTriggerEnter2D(Collider2D collision){
		if (collision.gameObject.name == "Player"){
			DialogueManager d = GameManager.Instance.dialogueManager;
			
			// Post-increment compares the old count, so the first two entries show the first line
			// and every later entry shows the second.
			if (count ++ < 2)
				d.Display(DialogueSpeaker.Janitor, "This wall looks suspicious...", duration, false);
			else
				d.Display(DialogueSpeaker.Janitor, "Maybe I should shoot it!", duration, false);
			if (nextNarrative != null)
				nextNarrative.SetActive(true);
			if (prevNarrative != null)
				prevNarrative.SetActive(false);
		}
	}
}
