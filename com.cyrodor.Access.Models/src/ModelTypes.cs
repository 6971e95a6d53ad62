/*
 * Collects small model types: an immutable pairing of a BouncyCastle RSA private key with its
 * X.509 certificate, enums for card bit types and card technology, constants naming the MIFARE
 * Classic bit types, an app package wrapper with its parser, and plain ID-and-name copies. None of
 * them holds logic beyond construction and the parser's empty check.
 */
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.X509;

namespace com.cyrodor.Access.Models
{
    public class CertificateKeyPair
    {
        /// <summary>
        /// Both are get-only and set once in the constructor, which does not check either for null.
        /// </summary>
        public RsaPrivateCrtKeyParameters PrivateKey { get; }
        public X509Certificate Certificate { get; }

        public CertificateKeyPair(RsaPrivateCrtKeyParameters privateKey, X509Certificate certificate)
        {
            PrivateKey = privateKey;
            Certificate = certificate;
        }
    }

    public enum CardBitType
    {
        FASC_N,
        PKI,
        MifareClassic_1k,
        MifareClassic_4k,
        MifareClassic_16k,
        MifareClassic_256bytes
    }

    public enum CardTech
    {
        ISO14443,
        MifareClassic
    }

    /// <summary>
    /// The Mifare layouts a card system can read: the MIFARE Classic bit types.
    /// </summary>
    public static class CardSystemFormat
    {
        /// <summary>
        /// These are aliases, so TypeMifareWiegand == CardBitType.MifareClassic_1k holds, and one
        /// switch cannot list both as cases.
        /// </summary>
        public const CardBitType TypeMifareWiegand = CardBitType.MifareClassic_1k;
        public const CardBitType TypeMifareStandard = CardBitType.MifareClassic_4k;
        public const CardBitType TypeMifareCustom = CardBitType.MifareClassic_16k;
        public const CardBitType TypeMifareUid = CardBitType.MifareClassic_256bytes;
    }

    /// <summary>
    /// The app package a device record names (APP_PACKAGE_NAME).
    /// </summary>
    public class AppPackage
    {
        public string Name { get; set; }
    }

    public static class AppPackageParser
    {
        /// <summary>
        /// Null or "" gives null, so callers must check the result; any other text, whitespace
        /// included, is wrapped unchanged.
        /// </summary>
        public static AppPackage Parse(string name) => string.IsNullOrEmpty(name) ? null : new AppPackage { Name = name };
    }

    /// <summary>
    /// Declares no members.
    /// </summary>
    public class WifiSSID { }
}

namespace com.cyrodor.Access.Models.SimpleModels
{
    /// <summary>
    /// Plain copies that the ToFirmwareModel extensions fill by property name.
    /// </summary>
    public class CardType
    {
        public long ID { get; set; }
        public string Name { get; set; }
    }

    public class Company
    {
        public long ID { get; set; }
        public string Name { get; set; }
    }

    public class BuildingSystem
    {
        public long ID { get; set; }
        public long CompanyID { get; set; }
        public long ActivationDistance { get; set; }
        public RelayLockType RelayLockTrigger { get; set; }
    }

    public class CardFormat
    {
        public long ID { get; set; }
        public long CardTypeID { get; set; }
        public string CardRange { get; set; }
        public string Facility { get; set; }
        public string Type { get; set; }
    }
}
