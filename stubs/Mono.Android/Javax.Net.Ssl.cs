// Stand-in for Javax.Net.Ssl (Mono.Android): only imported by the code so far.
namespace Javax.Net.Ssl
{
    public abstract class SSLContext : Java.Lang.Object
    {
    }
}
