using UnityEngine;

/// <summary>
/// Fires the normal star, then a second ring between its spokes at a separate speed.
/// </summary>
public class DoubleStarShotEnemy : StarShootingEnemy
{
    public float secondProjectileSpeed;
    public override void Attack()
    {
        base.Attack();
        Vector3[] vectors = ShiftedStarProjectileLocations();
        ShootPattern(vectors, secondProjectileSpeed);
    }

    /// <summary>
    /// With offset = 0.25, the points sit at (0.125, 0.25) and its mirrors. That gives directions
    /// about 26.6 degrees off each axis, between the base star's 45 degree spokes.
    /// </summary>
    private Vector3[] ShiftedStarProjectileLocations()
    {
        // creates a set of stars that are shifted by [offset/2] because that is the way star shooting enemy does the star shooting
        Vector3[] vectors = new Vector3[8];
        // first diagonal doubled down
        vectors[0] = new Vector3(transform.position.x + offset/2, transform.position.y + offset, transform.position.z);
        // second diagonal doubled down
        vectors[1] = new Vector3(transform.position.x - offset/2, transform.position.y + offset, transform.position.z);
        vectors[2] = new Vector3(transform.position.x + offset, transform.position.y + offset/2, transform.position.z);
        vectors[3] = new Vector3(transform.position.x + offset, transform.position.y - offset/2, transform.position.z);
        vectors[4] = new Vector3(transform.position.x - offset, transform.position.y - offset/2, transform.position.z);
        vectors[5] = new Vector3(transform.position.x - offset/2, transform.position.y - offset, transform.position.z);
        vectors[6] = new Vector3(transform.position.x + offset/2, transform.position.y - offset, transform.position.z);
        vectors[7] = new Vector3(transform.position.x - offset, transform.position.y + offset/2, transform.position.z);
        return vectors;
    }
}
