/*
 * Checks that a credential from a trusted issuer is validated and imported, and that altered
 * copies are refused with a given error code. Both tests call Start first, so the trusted-issuer
 * session exists before any service call. The accepted case goes through the async service with a
 * callback, and the refused cases go through the sync service.
 */
using com.cyrodor.wallet.sdk;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WalletTests
{
    public class TrustedIssuerTests
    {
        /// <summary>Signed by the trusted issuer did:example:issuer:northwind, whose public key is in the server's data.</summary>
        const string Signed = """
            {"id":"did:example:credential:7f3a","type":["VerifiableCredential","EmployeeCredential"],"issuer":"did:example:issuer:northwind","issuanceDate":"2024-03-01T09:00:00Z","credentialSubject":{"id":"did:example:holder:ann","name":"Ann Lee","role":"Staff"},"proof":{"type":"EcdsaSecp256r1Signature2019","signatureValue":"Uc6d6GHYB+jzOrUe06CvNgkwkN+Wk8N1JB064UouHbOXe461WoTPdU5jNuV43BBn7diIhht/4rvHr9InFwkndX=="}}
            """;

        static TrustedIssuerServiceAndroid Issuers => TrustedIssuerServiceAndroid.GetInstance();

        /// <summary>The start of a Java app of trusted-issuer credentials only.</summary>
        static void Start() => SessionAsyncAndroid.GetInstance().TrustedIssuerInitializeSync(Wallet.Host, Wallet.ApplicationUUID);

        [Fact]
        public void ValidateAndImportCredential_KeepsACredentialOfATrustedIssuer()
        {
            Start();

            // SignIn.Called receives a lambda that hands the callback to the async call, and the
            // result it returns must read as true.
            Assert.True((bool) SignIn.Data(SignIn.Called(cb => TrustedIssuerServiceAsyncAndroid.GetInstance().ValidateAndImportCredential(Signed, cb))));

            Assert.Contains("did:example:credential:7f3a", SignIn.Data(Issuers.ListImportedCredential()).Values<string>());
        }

        [Theory]
        [InlineData("\"Staff\"", "\"Admin\"", 9)]
        [InlineData("did:example:issuer:northwind", "did:example:issuer:unknown", 9)]
        [InlineData("\"proof\"", "\"signature\"", 2)]
        [InlineData("{\"id\"", "[\"id\"", 2)]
        public void ValidateAndImportCredential_RefusesOneThatFailsTheCheck(string part, string changed, int code)
        {
            Start();
            // The snapshot lets the last assertion prove that a refused credential leaves the
            // imported list unchanged.
            var imported = Issuers.ListImportedCredential();

            var answer = Issuers.ValidateAndImportCredential(Signed.Replace(part, changed));

            // The type is checked before the cast, so a missing or non-boolean answer fails the
            // assertion instead of throwing.
            Assert.Equal(JTokenType.Boolean, SignIn.Data(answer).Type);
            Assert.False((bool) SignIn.Data(answer));
            Assert.Equal(code, SignIn.Error(answer));
            Assert.Equal(imported, Issuers.ListImportedCredential());
        }
    }
}
