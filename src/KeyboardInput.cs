/*
 * Builds a PlayerInput from Unity's input manager on each call: raw movement axes, a
 * pressed-this-frame and a held flag for each fire direction in the order up, left, down, right,
 * and a reset flag set only on the frame Fire3 goes down.
 */
using UnityEngine;

public class KeyboardInput : IPlayerInputSource
{
    public PlayerInput GetInput()
    {
        Vector2 moveInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

        bool fireUpPressed = Input.GetButtonDown("FireUp");
        bool fireUp = Input.GetButton("FireUp");
        bool fireLeftPressed = Input.GetButtonDown("FireLeft");
        bool fireLeft = Input.GetButton("FireLeft");
        bool fireDownPressed = Input.GetButtonDown("FireDown");
        bool fireDown = Input.GetButton("FireDown");
        bool fireRightPressed = Input.GetButtonDown("FireRight");
        bool fireRight = Input.GetButton("FireRight");
        bool[] fireInput = {fireUpPressed, fireUp, fireLeftPressed, fireLeft, fireDownPressed, fireDown, fireRightPressed, fireRight};
        bool reset = Input.GetButtonDown("Fire3");

        return new PlayerInput(moveInput, fireInput, reset);
    }

}
