/*
 * Holds the amount of health this pack restores.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class HealthPack : MonoBehaviour
{
    public int healthRecovered;
}
