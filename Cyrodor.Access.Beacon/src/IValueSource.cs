/// <summary>
/// Declares no members, so any class can implement it with no further code.
/// </summary>
public interface IValueSource
{
}
