// Stand-in for Mono's I18N.West assembly that ships with Xamarin.Android: CP1252 hands on to the
// runtime's own code page 1252.
using System.Text;

namespace I18N.West
{
    public class CP1252 : Encoding
    {
        static readonly Encoding windows1252;

        static CP1252()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            windows1252 = Encoding.GetEncoding(1252);
        }

        public CP1252() : base(1252) { }

        public override string EncodingName => windows1252.EncodingName;

        public override int GetByteCount(char[] chars, int index, int count) => windows1252.GetByteCount(chars, index, count);

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) => windows1252.GetBytes(chars, charIndex, charCount, bytes, byteIndex);

        public override int GetCharCount(byte[] bytes, int index, int count) => windows1252.GetCharCount(bytes, index, count);

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex) => windows1252.GetChars(bytes, byteIndex, byteCount, chars, charIndex);

        public override int GetMaxByteCount(int charCount) => windows1252.GetMaxByteCount(charCount);

        public override int GetMaxCharCount(int byteCount) => windows1252.GetMaxCharCount(byteCount);
    }
}
