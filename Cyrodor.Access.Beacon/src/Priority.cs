/// <summary>
/// A region's state, as the beacon library reports it: outside 0, inside 1.
/// </summary>
public enum Priority
{
    Outside = 0,
    Inside = 1
}
