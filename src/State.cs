/// <summary>
/// The numbers are given explicitly, so renaming a member keeps its stored value.
/// </summary>
public enum State
{
    Disable = 0,
    Moveble = 1,
    Stoped = 2,
}
