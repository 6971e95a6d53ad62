/*
 * Holds the fields of one certificate record as plain properties, and extends the base class's
 * key-to-property table so each upper-case key names the property its data fills. GetKeyPair turns
 * the stored private-key and certificate strings into BouncyCastle objects. It converts each
 * string with AsByteArray, parses the key with PrivateKeyFactory and the certificate with
 * X509CertificateParser, then wraps both in a CertificateKeyPair. The pair is cached in iKeyPair,
 * so PrivateKey and Cert should be set before the first successful call; changing them afterwards
 * does not rebuild a pair already cached.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Security;

namespace com.cyrodor.Access.Models
{
    public class CertificateData : BaseIdentity
    {
		public const string BASIC_CONST_KEY = "BASIC_CONST";
		public const string CERT_KEY = "CERT";
		public const string CREATE_DATE_KEY = "CREATE_DATE";
		public const string END_DATE_KEY = "END_DATE";
		public const string ERROR = "ERROR";
		public const string ISSUER_NAME_KEY = "ISSUER_NAME";
		public const string KEY_USAGE_KEY = "KEY_USAGE";
		public const string KEY_USAGE_EXT_KEY = "KEY_USAGE_EXT";
		public const string MESSAGE = "MESSAGE";
		public const string P12_KEY = "P12";
		public const string PRIVATE_KEY_KEY = "PRIVATE_KEY";
		public const string SIG_ALG_KEY = "SIG_ALG";
		public const string SIG_ALG_NAME_KEY = "SIG_ALG_NAME";
		public const string SIG_ALG_OLD_KEY = "SIG_ALG_OLD";
		public const string SIG_KEY = "SIG";
		public const string START_DATE_KEY = "START_DATE";
		public const string STATUS_KEY = "STATUS";
		public const string SUBJECT_NAME_KEY = "SUBJECT_NAME";
		public const string TBS_CERT_KEY = "TBS_CERT";
		public const string VERSION_KEY = "VERSION";
		
		/// <summary>
		/// Cached result of GetKeyPair; it stays null until both the key and the certificate have
		/// been parsed, and none of the setters below clear it.
		/// </summary>
		private CertificateKeyPair iKeyPair = null;
		
		private int basicConst;
		public int BasicConst
		{
			get
			{
				return basicConst;
			}
			set
			{
				basicConst = value;
			}
		}

		private string cert = null;
		public String Cert
        {
			get
			{
				return cert;
			}
			set
			{
				cert = value;
			}
		}

		/// <summary>
		/// The DateTime and int fields are value types, so unset dates read as DateTime.MinValue
		/// and unset ints as zero, unlike the string fields, which start null.
		/// </summary>
		private DateTime createDate;
		public DateTime CreateDate
		{
			get
			{
				return createDate;
			}
			set
			{
				createDate = value;
			}
		}

		private DateTime endDate;
		public DateTime EndDate
		{
			get
			{
				return endDate;
			}
			set
			{
				endDate = value;
			}
		}

		private string error = null;
		public string Error
		{
			get
			{
				return error;
			}
			set
			{
				error = value;
			}
		}

		private string issuerName = null;
		public string IssuerName
        {
			get
			{
				return issuerName;
			}
			set
			{
				issuerName = value;
			}
		}

		private string keyUsage = null;
		public string KeyUsage
		{
			get
			{
				return keyUsage;
			}
			set
			{
				keyUsage = value;
			}
		}

		private string keyUsageExt = null;
		public String KeyUsageExt
		{
			get
			{
				return keyUsageExt;
			}
			set
			{
				keyUsageExt = value;
			}
		}

		private string message = null;
		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}

		private string p12 = null;
		public string P12
		{
			get
			{
				return p12;
			}
			set
			{
				p12 = value;
			}
		}

		private string privateKey = null;
		public string PrivateKey
		{
			get
			{
				return privateKey;
			}
			set
			{
				privateKey = value;
			}
		}

		private string serialNumber = null;
		public string SerialNumber
        {
			get
			{
				return serialNumber;
			}
			set
			{
				serialNumber = value;
			}
		}

		private string sig = null;
		public string Sig
		{
			get
			{
				return sig;
			}
			set
			{
				sig = value;
			}
		}

		private string sigAlg = null;
		public string SigAlg
		{
			get
			{
				return sigAlg;
			}
			set
			{
				sigAlg = value;
			}
		}

		private string sigAlgName = null;
		public string SigAlgName
        {
			get
			{
				return sigAlgName;
			}
			set
			{
				sigAlgName = value;
			}
		}

		private string sigAlgOld = null;
		public string SigAlgOld
		{
			get
			{
				return sigAlgOld;
			}
			set
			{
				sigAlgOld = value;
			}
		}

		private DateTime startDate;
		public DateTime StartDate
        {
			get
			{
				return startDate;
			}
			set
			{
				startDate = value;
			}
		}

		private string status = null;
		public string Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}
		
		private string subjectName  = null;
		public string SubjectName
		{
			get
			{
				return subjectName;
			}
			set
			{
				subjectName = value;
			}
		}

		private string tbsCert = null;
		public string TbsCert
        {
			get
			{
				return tbsCert;
			}
			set
			{
				tbsCert = value;
			}
		}

		private int version;
		public int Version
        {
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		private string fileName;
		/// <summary>
		/// JsonIgnore makes Json.NET skip this property; the DataMember name only matters to
		/// serializers that read DataContract attributes.
		/// </summary>
		[JsonIgnore]
		[DataMember(Name = "U_R_L")]
		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		}

		private string filePassword;
		/// <summary>
		/// Kept out of JSON in the same way as FileName.
		/// </summary>
		[JsonIgnore]
		[DataMember(Name = "PASSPHRASE")]
		public string FilePassword
		{
			get
			{
				return filePassword;
			}
			set
			{
				filePassword = value;
			}
		}

		/// <summary>
		/// Adds one entry per certificate key to the base map, each value naming the property that
		/// receives that key's data. Indexer assignment overwrites any entry the base map already
		/// holds for the same key instead of throwing on a duplicate.
		/// </summary>
		protected override IDictionary<string, string> fieldMap()
		{
			IDictionary<string, string> map = base.fieldMap();
			map[BASIC_CONST_KEY] = "BasicConst";
			map[CERT_KEY] = "Cert";
			map[CREATE_DATE_KEY] = "CreateDate";
			map[END_DATE_KEY] = "EndDate";
			// ERROR and MESSAGE lack the _KEY suffix but act as keys here just like the other
			// constants.
			map[ERROR] = "Error";
			map[ISSUER_NAME_KEY] = "IssuerName";
			map[KEY_USAGE_KEY] = "KeyUsage";
			map[KEY_USAGE_EXT_KEY] = "KeyUsageExt";
			map[MESSAGE] = "Message";
			// The P12 key is spelled the same as its property name, so the constant fills both
			// sides.
			map[P12_KEY] = P12_KEY;
			map[PRIVATE_KEY_KEY] = "PrivateKey";
			map[SIG_KEY] = "Sig";
			map[SIG_ALG_KEY] = "SigAlg";
			map[SIG_ALG_NAME_KEY] = "SigAlgName";
			map[SIG_ALG_OLD_KEY] = "SigAlgOld";
			map[START_DATE_KEY] = "StartDate";
			map[STATUS_KEY] = "Status";
			map[SUBJECT_NAME_KEY] = "SubjectName";
			map[TBS_CERT_KEY] = "TbsCert";
			map[VERSION_KEY] = "Version";
			return map;
		}

		/// <summary>
		/// Returns the cached pair if there is one; otherwise it tries to build it. When either
		/// string fails the IsNotNull check, or no certificate object results, it returns null and
		/// caches nothing, so a later call tries again.
		/// </summary>
		public CertificateKeyPair GetKeyPair()
		{
			if (iKeyPair != null)
			{
				return iKeyPair;
			}

			RsaPrivateCrtKeyParameters iPriv = null;
			X509Certificate iCert = null;
			if (PrivateKey.IsNotNull() && Cert.IsNotNull())
            {
				// The cast requires an RSA private key with CRT parameters; any other key type
				// returned by PrivateKeyFactory raises an uncaught InvalidCastException here.
				iPriv = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(PrivateKey.AsByteArray());
				var certBuf = Cert.AsByteArray();
				X509CertificateParser Parser = new X509CertificateParser();
				// ReadCertificate reads a single certificate from the buffer, so only the first
				// one is used.
				iCert = Parser.ReadCertificate(certBuf);
			} else
            {
				iPriv = null;
            }

			// CertificateKeyPair is constructed only when both the key and the certificate were
			// obtained.
			if (iPriv != null && iCert != null)
            {
				iKeyPair = new CertificateKeyPair(iPriv, iCert);
			} else
            {
				iKeyPair = null;
            }

			return iKeyPair;
		}

	}
}
