using System.Linq;
using UnityEngine;

// One frame of controls; fire holds a pressed-this-frame and a held flag for each of up, left, down,
// right. Compared by value (null allowed), so InputRecorder merges equal frames.
public class PlayerInput
{
    public readonly Vector2 move;
    public readonly bool[] fire;
    public readonly bool reset;

    public PlayerInput(Vector2 move, bool[] fire, bool reset)
    {
        this.move = move;
        this.fire = fire;
        this.reset = reset;
    }

    public static bool operator ==(PlayerInput a, PlayerInput b)
    {
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
        return a.move == b.move && a.reset == b.reset && a.fire.SequenceEqual(b.fire);
    }

    public static bool operator !=(PlayerInput a, PlayerInput b) { return !(a == b); }

    public override bool Equals(object other) { return this == other as PlayerInput; }

    public override int GetHashCode() { return move.GetHashCode(); }
}
