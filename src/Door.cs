using UnityEngine;

/// <summary>
/// No behaviour of its own; Awake and Update are empty.
/// </summary>
public class Door : MonoBehaviour
{
    void Awake()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
