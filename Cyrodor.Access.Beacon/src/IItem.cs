/// <summary>
/// A region the beacon service watches; the service's Register creates it.
/// </summary>
public interface IItem
{
}
