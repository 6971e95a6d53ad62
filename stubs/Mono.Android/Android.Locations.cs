// Stand-in for Android.Locations (Mono.Android): the device's providers (gps, network, passive, all
// on at start) hand each fix that the host gives them (SetTestProviderLocation) to the listeners that
// requested updates from them; the geocoder knows a few countries by their bounding boxes, and fails
// as with no network while airplane mode is on.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public float Accuracy { get; set; }

        public bool IsFromMockProvider { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";

        readonly Dictionary<string, bool> providers = new Dictionary<string, bool> { [GpsProvider] = true, [NetworkProvider] = true, [PassiveProvider] = true };
        readonly List<(string Provider, ILocationListener Listener)> requests = new List<(string, ILocationListener)>();

        public bool IsProviderEnabled(string provider)
        {
            lock (requests)
                return providers.TryGetValue(provider, out var enabled) && enabled;
        }

        public IList<string> GetProviders(bool enabledOnly)
        {
            lock (requests)
                return providers.Where(p => p.Value || !enabledOnly).Select(p => p.Key).ToList();
        }

        /// <summary>A listener asking the same provider again replaces its earlier request.</summary>
        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            // minTimeMs and minDistanceM are ignored, so every fix is sent on, whereas Android
            // uses them to space out updates.
            lock (requests) {
                requests.Remove((provider, listener));
                requests.Add((provider, listener));
            }
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (requests)
                requests.RemoveAll(r => r.Listener == listener);
        }

        public void SetTestProviderEnabled(string provider, bool enabled)
        {
            lock (requests)
                providers[provider] = enabled;
            foreach (var listener in Listeners(provider)) {
                if (enabled)
                    listener.OnProviderEnabled(provider);
                else
                    listener.OnProviderDisabled(provider);
            }
        }

        /// <summary>The provider's fix goes to each listener still requesting it, when the provider is on.</summary>
        public void SetTestProviderLocation(string provider, Location location)
        {
            if (!IsProviderEnabled(provider))
                return;
            // Each listener is called on the caller's thread before this returns, whereas Android
            // posts each fix to the looper of the thread the request was made on.
            foreach (var listener in Listeners(provider)) {
                lock (requests)
                    if (!requests.Contains((provider, listener)))
                        continue;
                listener.OnLocationChanged(location);
            }
        }

        List<ILocationListener> Listeners(string provider)
        {
            lock (requests)
                return requests.Where(r => r.Provider == provider).Select(r => r.Listener).ToList();
        }
    }

    public class Address : Java.Lang.Object
    {
        public string CountryName { get; set; }
    }

    public sealed class Geocoder : Java.Lang.Object
    {
        static readonly (string Country, double South, double North, double West, double East)[] countries = {
            ("Vietnam", 8.2, 23.4, 102.1, 109.5),
            ("Australia", -43.7, -10.6, 113.2, 153.7),
            ("United States", 24.5, 49.4, -124.8, -66.9),
            ("Germany", 47.3, 55.1, 5.9, 15.0),
        };

        public Geocoder(Context context) { }

        /// <summary>
        /// Only CountryName is filled, and only from the four boxes above, so a point outside them
        /// gives an empty list; Android's geocoder fills much more of each address.
        /// </summary>
        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults)
            => Android.Provider.Settings.Global.GetString(null, Android.Provider.Settings.Global.AirplaneModeOn) == "1"
                ? throw new Java.IO.IOException("Service not Available")
                : countries.Where(c => latitude >= c.South && latitude <= c.North && longitude >= c.West && longitude <= c.East)
                .Take(maxResults).Select(c => new Address { CountryName = c.Country }).ToList();
    }
}
