using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

namespace Cyrodor.Refulgent
{
    /// <summary>The credential-system catalogue for the async wrapper: answers off the caller's thread.</summary>
    public class CredentialSystem
    {
        static readonly CredentialSystem instance = new CredentialSystem();

        public static CredentialSystem Instance() => instance;

        public void GetAll(Action<string> onResult) => Task.Run(() => onResult(CredentialSystemService.Instance.GetAll()));
    }

    /// <summary>The identity-system catalogue for the async wrapper: answers off the caller's thread.</summary>
    public class IdentitySystem
    {
        static readonly IdentitySystem instance = new IdentitySystem();

        public static IdentitySystem Instance() => instance;

        public void GetAll(Action<string> onResult) => Task.Run(() => onResult(IdentitySystemService.Instance.GetAll()));
    }
}

// Imported by the wrappers; nothing in them is used yet.
namespace Cyrodor.Refulgent.CredentialModels { }
namespace Cyrodor.Refulgent.Model { }
namespace Cyrodor.Refulgent.Utils { }
