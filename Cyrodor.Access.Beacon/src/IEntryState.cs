/// <summary>
/// One beacon the service has seen (Element).
/// </summary>
public interface IEntryState
{
}
