/*
 * Anything implementing this returns a PlayerInput each time GetInput is called.
 */
using UnityEngine;

public interface IPlayerInputSource
{
    PlayerInput GetInput();
}
