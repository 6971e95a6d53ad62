// Stand-in for System.Json (the Xamarin framework's assembly): only imported by the code so far.
namespace System.Json
{
    public abstract class JsonValue
    {
    }
}
