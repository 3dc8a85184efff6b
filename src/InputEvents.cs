/// <summary>
/// One recorded input paired with how many further times it repeated.
/// </summary>
public class InputEvents
{
    public readonly PlayerInput input;
    public readonly int repeats;

    public InputEvents(PlayerInput input, int repeats)
    {
        this.input = input;
        this.repeats = repeats;
    }
}
