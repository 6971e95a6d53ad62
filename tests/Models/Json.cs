using System.Runtime.Serialization;
using com.cyrodor.Access.Models;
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

public enum Level { _5, High }

/// <summary>
/// A model with one property of each kind Base converts, to test its rules on their own.
/// </summary>
public class Probe : Base
{
    [DataMember(Name = "LEVEL")] public Level Level { get; set; }
    [DataMember(Name = "ON")] public bool On { get; set; }
    [DataMember(Name = "WHEN")] public System.DateTime When { get; set; }
    [DataMember(Name = "COUNT")] public int Count { get; set; }
    [DataMember(Name = "RATE")] public double Rate { get; set; }
}
