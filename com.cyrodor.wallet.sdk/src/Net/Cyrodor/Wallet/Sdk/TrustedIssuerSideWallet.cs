using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.enums;
using com.cyrodor.wallet.sdk.lib.Models;
using com.cyrodor.wallet.sdk.lib.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Net.Cyrodor.Wallet.Sdk
{
    /// <summary>
    /// Verifiable credentials imported into the wallet and kept in its store. One is imported when it
    /// is well formed (a DID, its issuer, its subject and a proof) and its issuer is one the server
    /// names as trusted, whose public key verifies the proof: an ECDSA P-256/SHA-256 signature over the
    /// credential without its proof, its keys sorted, written without spaces.
    /// </summary>
    public class TrustedIssuerSideWallet
    {
        const string ImportedKey = "IMPORTED_CREDENTIALS", ProofType = "EcdsaSecp256r1Signature2019";
        static readonly TrustedIssuerSideWallet instance = new TrustedIssuerSideWallet();

        public static TrustedIssuerSideWallet getInstance() => instance;

        /// <summary>JSON read as written: dates stay text, so the signed content is kept byte for byte.</summary>
        static JToken Parse(string json)
        {
            using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(reader);
        }

        static JArray Imported() => (JArray) Parse(Store.Get(ImportedKey) ?? "[]");

        public string listImportedCredential() => new DataBody { Data = new JArray(Imported().Select(c => c["id"])) }.toJson();

        public string validateAndImportCredential(string credentialJsonStr)
        {
            JObject credential;
            try {
                credential = Parse(credentialJsonStr ?? "") as JObject;
            } catch (JsonException) {
                credential = null;
            }
            var proof = credential?["proof"] as JObject;
            if (!(Text(credential?["id"])?.StartsWith("did:") == true && Text(credential["issuer"]) != null && credential["credentialSubject"] is JObject
                && Text(proof?["type"]) == ProofType && Text(proof["signatureValue"]) != null))
                return Refuse(SWDKErrorCode.InvalidParameter, $"The credential is not a JSON object with a DID, an issuer, a subject and a {ProofType} proof.");
            var issuers = Server.Send(HttpMethod.Get, "api/trusted-issuers");
            if (issuers.Error != null)
                return issuers.toJson();
            var issuer = ((JArray) issuers.Data).FirstOrDefault(i => (string) i["DID"] == (string) credential["issuer"]);
            if (issuer == null)
                return Refuse(SWDKErrorCode.InvalidCredential, $"The issuer '{credential["issuer"]}' is not trusted.");
            var content = (JObject) credential.DeepClone();
            content.Remove("proof");
            using var key = ECDsa.Create();
            key.ImportSubjectPublicKeyInfo(Convert.FromBase64String((string) issuer["PUBLIC_KEY"]), out _);
            var signature = new byte[64];
            if (!Convert.TryFromBase64String((string) proof["signatureValue"], signature, out int length) || length != signature.Length
                || !key.VerifyData(Encoding.UTF8.GetBytes(Sorted(content).ToString(Formatting.None)), signature, HashAlgorithmName.SHA256))
                return Refuse(SWDKErrorCode.InvalidCredential, $"The proof is not the signature of '{credential["issuer"]}'.");
            var imported = new JArray(Imported().Where(c => (string) c["id"] != (string) credential["id"])) { credential };
            Store.Set(ImportedKey, imported.ToString(Formatting.None));
            return new DataBody { Data = true }.toJson();
        }

        static string Text(JToken token) => token?.Type == JTokenType.String ? (string) token : null;

        static JToken Sorted(JToken token)
        {
            switch (token) {
                case JObject o:
                    return new JObject(o.Properties().OrderBy(p => p.Name, StringComparer.Ordinal).Select(p => new JProperty(p.Name, Sorted(p.Value))));
                case JArray a:
                    return new JArray(a.Select(Sorted));
                default:
                    return token;
            }
        }

        static string Refuse(SWDKErrorCode code, string reason)
        {
            var refused = Server.Fail(code, reason);
            refused.Data = false;
            return refused.toJson();
        }
    }

    /// <summary>The trusted-issuer core for the async wrapper: each call runs off the caller's thread and answers through its callback.</summary>
    public class AsyncTrustedIssuerSideWallet
    {
        static readonly AsyncTrustedIssuerSideWallet instance = new AsyncTrustedIssuerSideWallet();

        public static AsyncTrustedIssuerSideWallet getInstance() => instance;

        public void listImportedCredential(Action<string> onResult) => Task.Run(() => onResult(TrustedIssuerSideWallet.getInstance().listImportedCredential()));

        public void validateAndImportCredential(string credentialJsonStr, Action<string> onResult)
            => Task.Run(() => onResult(TrustedIssuerSideWallet.getInstance().validateAndImportCredential(credentialJsonStr)));
    }
}
