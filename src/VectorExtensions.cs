using UnityEngine;

public static class VectorExtensions
{
    /// <summary>
    /// The same vector with z = 0.
    /// </summary>
    public static Vector3 NoZ(this Vector3 v)
    {
        return new Vector3(v.x, v.y, 0);
    }
}
