// Stand-in for Java.Util (Mono.Android).
namespace Java.Util
{
    public interface IEnumeration : Android.Runtime.IJavaObject
    {
        bool HasMoreElements { get; }

        Java.Lang.Object NextElement();
    }

    public sealed class UUID : Java.Lang.Object
    {
        readonly System.Guid value;

        UUID(System.Guid value)
        {
            this.value = value;
        }

        public static UUID FromString(string name) => new UUID(System.Guid.Parse(name));

        public override string ToString() => value.ToString();
    }

    public sealed class Locale : Java.Lang.Object
    {
        /// <summary>
        /// Java lower-cases the language and upper-cases the country; this stub keeps both as
        /// given.
        /// </summary>
        public Locale(string language, string country)
        {
            Language = language;
            Country = country;
        }

        public string Language { get; }

        public string Country { get; }

        public override string ToString() => Country == "" ? Language : Language + "_" + Country;
    }
}
