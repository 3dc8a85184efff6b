/*
 * Floor tile whose behaviour comes entirely from RandomSprite.
 */
using UnityEngine;

public class Floor : RandomSprite
{
}
