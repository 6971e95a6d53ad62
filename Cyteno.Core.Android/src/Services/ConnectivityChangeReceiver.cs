using System;
using Android.Content;

namespace Cyteno.Core.Android.Services
{
    /// <summary>Raises ConnectionChanged on each connectivity broadcast it is registered for.</summary>
    public class ConnectivityChangeReceiver : BroadcastReceiver
    {
        public static Action ConnectionChanged { get; set; }

        public override void OnReceive(Context context, Intent intent) => ConnectionChanged?.Invoke();
    }
}
