// Stand-in for Android.Media (Mono.Android): only imported by the code so far.
namespace Android.Media
{
    public abstract class MediaPlayer : Java.Lang.Object
    {
    }
}
