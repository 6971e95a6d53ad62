/*
 * Forwards scanning requests to the shared ScanningService. EnableScanning and TapOnBadge run on a
 * pool task and answer through onResult, while StartWatching and StopWatching run on the caller's
 * thread. The two callback properties write straight into the service, so every holder of
 * Instance() shares them.
 */
using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

namespace Cyrodor.Refulgent
{
    /// <summary>What Scanning.Instance() gives the async wrapper.</summary>
    public interface IScanning
    {
        void EnableScanning(bool isTurnOn, Action<string> onResult);

        void TapOnBadge(long credentialId, Action<string> onResult);

        bool StartWatching();

        bool StopWatching();

        Action<string> OnRangingChanged { set; }
    }

    /// <summary>The scanning core for the async wrapper: answers off the caller's thread; onOpen hears each door opened.</summary>
    public class Scanning : IScanning
    {
        static readonly Scanning instance = new Scanning();

        static ScanningService Core => ScanningService.Instance;

        public static IScanning Instance() => instance;

        public Action<string> onOpen
        {
            get => Core.Opened;
            // Assigning replaces the service's earlier handler; onOpen += adds one, because it
            // goes through the getter.
            set => Core.Opened = value;
        }

        public Action<string> OnRangingChanged
        {
            // Write-only: the service keeps whichever value was set last.
            set => Core.RangingChanged = value;
        }

        public void EnableScanning(bool isTurnOn, Action<string> onResult) => Task.Run(() => onResult(Core.EnableScanning(isTurnOn)));

        public void TapOnBadge(long credentialId, Action<string> onResult) => Task.Run(() => onResult(Core.AuthenticateManual(credentialId)));

        public bool StartWatching() => Core.Watch(true);

        public bool StopWatching() => Core.Watch(false);
    }
}
