// Stand-in for Xamarin.Android.Net (Mono.Android): the native HTTP stack is .NET's own handler.
namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : System.Net.Http.HttpClientHandler
    {
    }
}
