// Stand-in for Android.Widget (Mono.Android): only imported by the code so far.
namespace Android.Widget
{
    public class FrameLayout : Android.Views.ViewGroup
    {
    }
}
