/*
 * Reports whether the device has a connected active network, and tests whether a host and port
 * accept a TCP connection within a timeout. Disposal tears down the connectivity-change hookup and
 * the cached connectivity manager.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Cyteno.Core.Shared.Services;

using Android.Net;
using Android.Net.Wifi;

namespace Cyteno.Core.Android.Services
{
    using Log = global::Android.Util.Log;

    public class NetworkDroid : NetworkBase
    {
        #region Class Members
        const String TAG = "[Cyteno.Core.Android.Services.NetworkDroid]";
        #endregion Class Members

        #region Instance Members
        ConnectivityManager _connectivityManager;
        bool _isDisposed = false;
        ConnectivityChangeReceiver _connectivityChangeReceiver;

        protected ConnectivityManager ConnectivityManager
        {
            get
            {
                // Fetched once and cached. The "as" cast leaves null if the service is not a
                // ConnectivityManager.
                return _connectivityManager = _connectivityManager ?? CytenoActivity.GetContext().GetSystemService("connectivity") as ConnectivityManager;
            }
        }
        #endregion Instance Members

        #region NetworkService Implementaion

        protected override bool doIsConnected
        {
            get
            {
                bool result = false;

                try
                {
                    var activeConnection = ConnectivityManager.ActiveNetworkInfo;
                    // No active network gives a null ActiveNetworkInfo, which counts as not
                    // connected.
                    result = (activeConnection != null) && activeConnection.IsConnected;
                }
                catch (Exception ex)
                {
                    // Any failure reading the state, such as a missing permission, is logged and
                    // reported as disconnected.
                    Log.Error(TAG,"Unable to get connected state - do you have ACCESS_NETWORK_STATE permission? - error: "+ ex.ToString());
                    result = false;
                }
                return result;
            }
        }

        protected override void doDispose(bool disposing)
        {
            // The guard makes a repeated dispose skip the cleanup, while base.doDispose still runs
            // on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_connectivityChangeReceiver != null)
                    {
                        CytenoActivity.GetContext().UnregisterReceiver(_connectivityChangeReceiver);
                    }

                    // The static callback is cleared for all instances, not only this one.
                    ConnectivityChangeReceiver.ConnectionChanged = null;

                    if (_connectivityManager != null)
                    {
                        _connectivityManager.Dispose();
                        _connectivityManager = null;
                    }
                }

                _isDisposed = true;
            }
            base.doDispose(disposing);
        }

        protected override Task<bool> doIsReachableAsync(string host, int port, int msTimeout)
        {
            // Runs on the thread pool so the blocking wait below does not block the caller.
            return Task.Run(() =>
            {
                try
                {
                    using (var socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                    {
                        // WaitOne returns true once the connect attempt finishes, whether it
                        // succeeded or not, within msTimeout. Socket.Connected tells the two
                        // apart: a quickly refused port returns true from WaitOne but false
                        // overall. Leaving the using block disposes the socket.
                        return socket.BeginConnect(host, port, null, null).AsyncWaitHandle.WaitOne(msTimeout, true) && socket.Connected;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(TAG,"Unable to reach: "+host+" Error: "+ ex.ToString());
                }
                return false;
            });
        }

        #endregion NetworkService Implementaion
    }
}
