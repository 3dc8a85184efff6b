using UnityEngine;

/// <summary>
/// A wall that is shot down like an enemy; at 0 hp it disappears instead of dying.
/// </summary>
public class DestructableWall : BaseEnemy
{
    public override bool Die()
    {
        Disappear();
        return true;
    }

    protected virtual void Disappear()
    {
        Destroy(gameObject);
    }
}
