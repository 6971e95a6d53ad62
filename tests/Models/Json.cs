using Newtonsoft.Json.Linq;

// Server JSON written with single quotes for brevity.
static class Json
{
    // Code page 1252 (Reader.FriendlyName) comes from the host, as I18N.West does on Android; the models
    // log through Cyteno.Core's DependencyService, which Forms.Init starts.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        Xamarin.Forms.Forms.Init(Android.App.Application.Context, null);
    }

    public static JObject J(string text) => JObject.Parse(text.Replace('\'', '"'));
}
