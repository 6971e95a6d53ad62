using System;

namespace Cyrodor.Access.Leashing
{
    /// <summary>
    /// The start of the trusted-issuer wallet: data is the address of the server that names the
    /// trusted issuers.
    /// </summary>
    public class TrustedIssuerPlugin
    {
        static readonly TrustedIssuerPlugin instance = new TrustedIssuerPlugin();

        public static TrustedIssuerPlugin Instance() => instance;

        public void Initialize(string data, string applicationUUID, Action<string> onResult)
        {
            JavaModulePlugin.Instance().Keep(data, applicationUUID);
            onResult(JavaModulePlugin.Version);
        }
    }
}
