// Stand-in for Javax.Crypto and Javax.Crypto.Spec (Mono.Android).
namespace Javax.Crypto
{
    public interface ISecretKey : Java.Security.IKey
    {
    }
}

namespace Javax.Crypto.Spec
{
    public class SecretKeySpec : Java.Lang.Object, ISecretKey
    {
        readonly byte[] key;

        public SecretKeySpec(byte[] key, string algorithm)
        {
            this.key = (byte[]) key.Clone();
            Algorithm = algorithm;
        }

        public string Algorithm { get; }

        public string Format => "RAW";

        public byte[] GetEncoded() => (byte[]) key.Clone();
    }
}
