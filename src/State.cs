/// <summary>
/// Names three states with fixed integer values 0, 1 and 2, so casts and serialized numbers map
/// consistently.
/// </summary>
public enum State
{
    Stable = 0,
    Moveble = 1,
    Stoped = 2,
}
