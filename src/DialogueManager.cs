using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Assertions;


/// <summary>
/// Maps each speaker to the name shown for it; an unlisted value fails the assertion and otherwise
/// yields a placeholder.
/// </summary>
public static class DialogueSpeakerExtensions
{
    public static string Name(this DialogueSpeaker speaker)
    {
        switch(speaker)
        {
            case DialogueSpeaker.Janitor: return "Janitor";
            case DialogueSpeaker.President: return "President";
        }
        Assert.IsTrue(false, "unknown dialogue speaker");
        return "<unknown>";
    }
}

/// <summary>
/// Types a sentence into the dialogue box one character per frame. Frozen dialogue pauses the level
/// until Space dismisses it; unfrozen dialogue hides itself after a delay.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    protected GameObject textObject;

    protected GameObject playerTextObject;

    protected GameObject presidentTextObject;

    protected GameObject spaceObject;

    // lengthen until disappear the sentence after stop comming
    protected Coroutine hideDialogue;

    // lengthen until handle if press space again
    protected Coroutine typingText;

    protected bool doneTyping;
    protected string currSentence;
    
    public virtual void Awake()
    {
        
        textObject = GameObject.FindWithTag("DialogueText");
        Assert.IsNotNull(textObject, "couldn't find text");

        spaceObject = GameObject.FindWithTag("PlayerTextBox");
        Assert.IsNotNull(spaceObject, "couldn't find Space to continue text");

        presidentTextObject = GameObject.FindWithTag("PresidentTextBox");
        Assert.IsNotNull(presidentTextObject, "couldn't find president text box");

    }

    protected string text
    {
        // Writes to a Text on this object, not to textObject.
        set { this.GetComponent<Text>().text = value;}
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // skip sentence when pressing Space
        if (Input.GetKeyDown("space"))
        {
            // task if end display
            if (!doneTyping)
            {
                // The first Space press during typing only completes the sentence, so a later
                // press is needed to dismiss it.
                if (this.typingText != null)
                {
                    StopCoroutine(this.typingText);
                }
                doneTyping = true;
                textObject.GetComponent<Text>().text = currSentence;
            }
            else
            {
                // The box hides after half a second, but the level is unpaused at once here and
                // again when hide finishes. It replaces the sentence's own hide timer.
                if (this.hideDialogue != null)
                {
                    StopCoroutine(this.hideDialogue);
                }
                hideDialogue = StartCoroutine(hide(.5f));
                GameManager.Instance.levelManager.UnpauseGame();
            }
            
        }

    }

    public virtual void Display(DialogueSpeaker speaker, string dialogue, float duration, bool freeze)
    {
        
        // set this at active
        gameObject.SetActive(true);



        if (speaker == DialogueSpeaker.President)
        {
            presidentTextObject.SetActive(true);
        }
        else
        {
            presidentTextObject.SetActive(false);
        }

        // only show second textbox if pause the game
        if (freeze)
        {
            // Only frozen dialogue pauses the level and shows the box that asks for Space.
            GameManager.Instance.levelManager.PauseGame();
            spaceObject.SetActive(true);
        }
        else
        {
            spaceObject.SetActive(false);
        }

        // record current text, for display when pressing space
        currSentence = dialogue;
        // A new sentence cancels one still being typed, so two coroutines never append to the same
        // text.
        if (this.typingText != null)
        {
            StopCoroutine(this.typingText);
        }
        typingText = StartCoroutine(TypingText(dialogue));

        // stop previous hide
        if (this.hideDialogue != null)
        {
            // An older hide timer must not close the new sentence early.
            StopCoroutine(this.hideDialogue);
        }

        // wait for hide only if no frozen
        if (!freeze)
        {
            // Frozen dialogue gets no timer and stays up until dismissed with Space.
            hideDialogue = StartCoroutine(hide(duration));
        }
        

    }

    /// <summary>
    /// Advances one character per frame, so a 40-character sentence takes 40 frames.
    /// </summary>
    IEnumerator TypingText(string sentence)
    {
        doneTyping = false;
        textObject.GetComponent<Text>().text = "";

        char[] sentenceChar = sentence.ToCharArray();

        for (int i = 0; i < sentenceChar.Length; i++)
        {
            char addChar = sentenceChar[i];
            textObject.GetComponent<Text>().text += addChar;
            yield return null;
        }

        doneTyping = true;
    }

    /// <summary>
    /// Runs for unfrozen and dismissed dialogue alike, and unpauses in both cases.
    /// </summary>
    protected virtual IEnumerator hide(float delay) {
        yield return new WaitForSeconds(delay);
        presidentTextObject.SetActive(false);
        //hide
        this.gameObject.SetActive(false);
        hideDialogue = null;

        GameManager.Instance.levelManager.UnpauseGame();
    }

}
