/*
 * Four directions, internal so only this assembly can reference them.
 */
using UnityEngine;

internal enum RoomDirection
{
    East,
    West,
    North,
    South
}
