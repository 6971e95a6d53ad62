/// <summary>
/// Exposes Value by calling the overridable GetDefaultValue on every read, yielding null unless a
/// subclass overrides it.
/// </summary>
public abstract class ValueProviderBase : IValueSource
{
    protected virtual object GetDefaultValue() => null;
    public object Value => GetDefaultValue();

    protected ValueProviderBase()
    {
    }
}
