using System;
using System.Threading.Tasks;
using Cyteno.Core.Hash;
using Cyteno.Core.Net;
using Cyteno.Core.Security;
using Cyteno.Core.Timers;
using Xamarin.Forms;

namespace Cyteno.Core.Shared.Services
{
    public abstract class HashBase : IHash
    {
        /// <summary>The SHA-512 of the text's UTF-8 bytes, in hex.</summary>
        public string SHA512(string input) => doSHA512(input);

        protected abstract string doSHA512(string input);
    }

    public abstract class NetworkBase : INetwork
    {
        public bool IsConnected => doIsConnected;

        /// <summary>True when a TCP connection to host:port opens within msTimeout.</summary>
        public Task<bool> IsReachableAsync(string host, int port, int msTimeout) => doIsReachableAsync(host, port, msTimeout);

        public void Dispose()
        {
            doDispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract bool doIsConnected { get; }

        protected abstract Task<bool> doIsReachableAsync(string host, int port, int msTimeout);

        protected virtual void doDispose(bool disposing)
        {
        }
    }

    /// <summary>A key/value store of text that keeps its values secret; GetAsync gives null for an absent key.</summary>
    public interface ISecureStorage
    {
        Task<string> GetAsync(string key);
        bool Remove(string key);
        Task SetAsync(string key, string value);
    }

    public class SecurityBase
    {
        /// <summary>The platform's secure storage, set by the program at start-up.</summary>
        public static ISecureStorage SecureStorage { get; set; }
    }

    /// <summary>Secrets kept by key; the platform keeps them in its do-members.</summary>
    public abstract class SecurityDroidBase : SecurityBase, ISecurity
    {
        public byte[] Load(string key, bool synchronizable = false) => doLoad(key, synchronizable);

        public bool Save(string key, byte[] data, bool synchronizable = false) => doSave(key, data, synchronizable);

        public bool Remove(string key) => doRemove(key);

        protected abstract byte[] doLoad(string key, bool synchronizable);
        protected abstract bool doSave(string key, byte[] data, bool synchronizable);
        protected abstract bool doRemove(string key);
    }

    /// <summary>Raises Elapsed after Interval, once or, with Repeat, every Interval until stopped.</summary>
    public abstract class TimerBase : ITimer
    {
        protected TimeSpan _interval;
        protected bool _repeat;

        public TimeSpan Interval
        {
            get => _interval;
            set => _interval = value;
        }

        public bool Repeat
        {
            get => _repeat;
            set => _repeat = value;
        }

        public event EventHandler Elapsed;

        public void Start() => doStart();

        public void Stop() => doStop();

        public void Dispose() => doDispose();

        protected void doElapsed() => Elapsed?.Invoke(this, EventArgs.Empty);

        protected abstract void doStart();
        protected abstract void doStop();
        protected abstract void doDispose();
    }

    /// <summary>Image sizes and the conversion between Forms units and pixels.</summary>
    public interface IWindowService : IApp
    {
        Size SizeOf(FileImageSource source);
        double XFToPixel(double size);
    }
}
