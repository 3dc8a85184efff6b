/*
 * Two speaker values; Janitor is zero, so it is the default.
 */
using UnityEngine;

public enum DialogueSpeaker 
{
    Janitor,
    President
}
