using UnityEngine;

namespace NarrativeScenario
{
    /// <summary>
    /// A trigger area that speaks its line when the Player walks in, then hands over to the next
    /// narrative and puts the previous one away.
    /// </summary>
    public class GenericNarrativeDialog : MonoBehaviour
    {
        public float duration = 5;
        public GameObject nextNarrative;
        public GameObject prevNarrative;
        public DialogueSpeaker speaker;
        public string text;
        public bool freeze;

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.CompareTag("Player"))
            {
                GameManager.Instance.dialogueManager.Display(speaker, text, duration, freeze);
                if (nextNarrative != null)
                    nextNarrative.SetActive(true);
                if (prevNarrative != null)
                    prevNarrative.SetActive(false);
            }
        }
    }
}
