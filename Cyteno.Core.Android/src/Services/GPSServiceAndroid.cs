/*
 * Android implementation of the shared GPS service. A platform LocationManager feeds fixes through
 * the nested listener into UpdateCurrent. UpdateCurrent stores the latest position, runs any
 * pending unit-type lookup and passes the fix to the registered updater. doStartUpdate first runs
 * doCheck, and only when that reports Available does it register the listener with the enabled
 * providers. The unit type is resolved lazily: doGetDefaultUnitType queues a reverse-geocode that
 * runs on the next fix. Mock-location detection uses the per-fix flag above SDK level 18 and the
 * secure settings value at or below it.
 */
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Provider;
using System;
using System.Collections.Generic;
using Cyteno.Core.Services;
using Xamarin.Forms;

namespace Cyteno.Core.Android.Services
{
    using Device = Xamarin.Forms.Device;
    using Location = global::Android.Locations.Location;

    public class GPSServiceAndroid : GPSService
    {
        private const string TAG = "GPS_Service_Android";

        /// <summary>
        /// One listener instance is shared by every provider registered in doStartUpdate, so
        /// RemoveUpdates with it in doStopUpdate detaches all of them at once.
        /// </summary>
        private LocationListener mListener;
        private LocationManager mLocationManager;

        /// <summary>
        /// Copied from the most recent fix and read by IsFakeGPS only above SDK level 18.
        /// </summary>
        private bool isMock = false;

        /// <summary>
        /// These are static, so pending unit-type work is shared by all instances.
        /// doGetDefaultUnitType sets them and EnsureUnitType clears them.
        /// </summary>
        private static Action<GPSLocation> check_point_updater;
        private static Action<UnitType> unittype_updater;

        private bool IsMock
        {
            get { return isMock; }
            set { isMock = value; }
        }

        public GPSServiceAndroid()
        {
            mLocationManager = CytenoActivity.GetContext().GetSystemService(Context.LocationService) as LocationManager;
            mListener = new LocationListener();
            mListener.setLocationChangedCallback(UpdateCurrent);
            mListener.setProviderEnabledCallback(ProviderChanged);
        }

        /// <summary>
        /// Scans every installed package and returns true at the first one, other than this app,
        /// whose requested permissions include ACCESS_MOCK_LOCATION. A package whose info cannot be
        /// read is logged and skipped, so one failure does not end the scan.
        /// </summary>
        private bool AreThereMockPermissionApps()
        {
            bool found = false;
            PackageManager packageManager = CytenoActivity.GetContext().PackageManager;
            IList<ApplicationInfo> installedApplications = packageManager.GetInstalledApplications(PackageInfoFlags.MetaData);
            for (int i = 0; i < installedApplications.Count; i++)
            {
                try
                {
                    ApplicationInfo applicationInfo = installedApplications[i];
                    IList<string> requestedPermissions = packageManager.GetPackageInfo(applicationInfo.PackageName, PackageInfoFlags.Permissions).RequestedPermissions;

                    if (requestedPermissions != null
                        && requestedPermissions.Contains("android.permission.ACCESS_MOCK_LOCATION")
                        && requestedPermissions.Count > 0
                        && !applicationInfo.PackageName.Equals(CytenoActivity.GetContext().PackageName))
                    {
                        found = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(TAG, "areThereMockPermissionApp get ex= " + e);
                }
            }
            return found;
        }

        private static void EnsureUnitType(GPSLocation location)
        {
            // Geocoder performs a blocking lookup on whichever thread delivered the fix, and the
            // result is limited to a single address. With no network or no geocoder service the
            // lookup throws; that is logged and handled as no address found.
            IList<Address> addresses = null;
            try
            {
                addresses = new Geocoder(CytenoActivity.GetContext()).GetFromLocation(location.getLat(), location.getLon(), 1);
            }
            catch (Java.IO.IOException e)
            {
                Logger.Error(TAG, "cannot look up the country. ex= " + e);
            }
            if (addresses != null && addresses.Count > 0)
            {
                // Only one result is requested, so the last entry is the first and only address.
                string countryName = addresses[addresses.Count - 1].CountryName;
                // Every country other than Vietnam ends with Metter. For example, a fix in
                // Australia reports Metter and a fix in Vietnam reports Ta.
                UnitType unitType = UnitType.Metter;
                if (countryName == "Vietnam")
                {
                    unitType = UnitType.Ta;
                }
                else if (countryName == "United States" || countryName == "Australia")
                {
                    unitType = UnitType.Metter;
                }

                // The unit callback fires once and is then cleared. If no address was found it is
                // not invoked and stays registered.
                if (unittype_updater != null)
                {
                    unittype_updater(unitType);
                    unittype_updater = null;
                }
            }
            // This is cleared whether or not the lookup succeeded, so each queued request leads to
            // at most one geocode.
            check_point_updater = null;
        }

        protected override void doCheck(Action<LocationServiceStatus> onFinish)
        {
            string gpsProvider = LocationManager.GpsProvider;
            string networkProvider = LocationManager.NetworkProvider;
            string passiveProvider = LocationManager.PassiveProvider;

            // The callback is registered before any notifyStatus call so that the status reported
            // below reaches onFinish.
            setCheckCallback(onFinish);
            try
            {
                // A location mode of off short-circuits with DenyLocationService. If the setting
                // cannot be read, the error is logged and the provider check below decides.
                int locationMode = Settings.Secure.GetInt(CytenoActivity.GetContext().ContentResolver, Settings.Secure.LocationMode);

                if (locationMode == Settings.Secure.LocationModeOff)
                {
                    base.notifyStatus(LocationServiceStatus.DenyLocationService);
                    return;
                }
            }
            catch (Settings.SettingNotFoundException e)
            {
                Logger.Error(TAG, "cannot check the location setting. ex= " + e);
            }

            // Any one of the three providers being enabled is enough to report Available.
            if (mLocationManager.IsProviderEnabled(gpsProvider) || mLocationManager.IsProviderEnabled(networkProvider) || mLocationManager.IsProviderEnabled(passiveProvider))
            {
                base.notifyStatus(LocationServiceStatus.Available);
            }
            else
            {
                Logger.Debug(TAG, "Location provider not available");
                Logger.Debug(TAG, "Enabled location service on device and try to call LocationService.StartUpdate() again");

                base.notifyStatus(LocationServiceStatus.DenyLocationService);
            }
        }

        protected override UnitType doGetDefaultUnitType(Action<UnitType> onFinish)
        {
            // Metter is returned at once, and the country-based unit arrives later through
            // onFinish, once UpdateCurrent delivers the next fix and EnsureUnitType runs. Both
            // fields use +=, so repeated calls before a fix stack their handlers.
            check_point_updater += EnsureUnitType;
            unittype_updater += onFinish;
            return UnitType.Metter;
        }

        protected override GPSLocation doGetPosition()
        {
            return getCurrent();
        }

        protected override bool doIsFakeGPS()
        {
            return IsFakeGPS();
        }

        protected override void doStartUpdate(bool repeat, Action<GPSLocation> updated, long minTime, float minDistance)
        {
            Logger.Debug(TAG, "doStartUpdate()");
            // Sets the attribute for repeat
            setRepeat(repeat);
            // Sets the callback function for continuous update
            addUpdater(updated);
            // Starts the checking condition, to prevent conflict location service setting
            doCheck(delegate(LocationServiceStatus status)
            {
                Logger.Debug(TAG, "doStartUpdate() checking done with status: " + status.ToString());
                // Any status other than Available leaves the listener unregistered, so no fixes
                // arrive.
                if (status != LocationServiceStatus.Available)
                {
                    return;
                }
                // GetProviders(true) asks only for enabled providers, and each one is still
                // re-tested with IsProviderEnabled below.
                IList<string> providers = mLocationManager.GetProviders(true);
                if (providers.Count == 0)
                {
                    Logger.Debug(TAG, "No location provider is avaiable!");
                    return;
                }
                foreach (string provider in providers)
                {
                    Logger.Debug(TAG, provider + " provider");
                    if (mLocationManager.IsProviderEnabled(provider))
                    {
                        Logger.Debug(TAG, provider + " is enabled");
                        // RequestLocationUpdates without a Looper argument needs a thread that has
                        // one, so registration is posted to the main thread. Every enabled
                        // provider registers the same listener.
                        Device.BeginInvokeOnMainThread(delegate
                        {
                            mLocationManager.RequestLocationUpdates(provider, minTime, minDistance, mListener);
                        });
                        continue;
                    }
                    Logger.Debug(TAG, provider + " is disabled");
                }
            });
        }

        protected override void doStopUpdate()
        {
            mLocationManager.RemoveUpdates(mListener);
        }

        private bool IsFakeGPS()
        {
            // Above SDK 18 the answer comes from the last fix's IsFromMockProvider flag, so it is
            // false until a fix has arrived.
            if ((int)Build.VERSION.SdkInt > 18)
            {
                return IsMock;
            }
            string mockLocation = Settings.Secure.GetString(CytenoActivity.GetContext().ContentResolver, Settings.Secure.MockLocation);
            // At or below SDK 18, the secure MockLocation setting counts as enabled when it is
            // present and not "0".
            return mockLocation != null && !mockLocation.Equals("0");
        }

        /// <summary>
        /// Called when the listener reports a provider enabled. Any provider reports Available, and
        /// the GPS provider also restarts updates with a 2000 ms minimum interval and a 1 metre
        /// minimum distance, keeping the current repeat flag and updater.
        /// </summary>
        private void ProviderChanged(string provider)
        {
            notifyStatus(LocationServiceStatus.Available);
            if (provider.Equals(LocationManager.GpsProvider))
            {
                startUpdate(isRepeat(), getUpdater(), 2000L, 1f);
            }
        }

        private void UpdateCurrent(Location location)
        {
            Logger.Debug(TAG, "updateCurrent()");
            // IsMock holds only the latest fix, so a single real fix clears an earlier mock flag.
            // IsFakeGPS reads it only above SDK level 18; the property is missing below 18.
            if ((int)Build.VERSION.SdkInt > 18)
            {
                IsMock = location.IsFromMockProvider;
            }
            // The position is stored before the pending lookup runs, because EnsureUnitType
            // receives it through getCurrent.
            setCurrent(new GPSLocation(location.Latitude, location.Longitude, location.Accuracy));
            if (check_point_updater != null)
            {
                check_point_updater(getCurrent());
            }
            if (getUpdater() != null)
            {
                // The updater gets its own GPSLocation instance, separate from the stored current
                // one.
                getUpdater()(new GPSLocation(location.Latitude, location.Longitude, location.Accuracy));
            }
            // One-shot mode removes the listener from all providers after the first fix.
            if (!isRepeat())
            {
                doStopUpdate();
            }
        }

        /// <summary>
        /// Bridges the Java ILocationListener interface to C# delegates: each event is logged and
        /// forwarded only if its delegate is set. The service sets only the changed and enabled
        /// delegates, so disabled and status events are only logged.
        /// </summary>
        private class LocationListener : Java.Lang.Object, ILocationListener
        {
            private const string TAG = "[LocationListener]";

            private Action<Location> onLocationChanged;
            private Action<string> onProviderDisabled;
            private Action<string> onProviderEnabled;

            public LocationListener()
            {
                Logger.Debug(TAG, "Listener()");
            }

            public void OnLocationChanged(Location loc)
            {
                Logger.Debug(TAG, "Location changed");
                if (onLocationChanged != null)
                {
                    onLocationChanged(loc);
                }
            }

            public void OnProviderDisabled(string provider)
            {
                Logger.Debug(TAG, "Provider dis: " + provider);
                if (this.onProviderDisabled != null)
                {
                    this.onProviderDisabled(provider);
                }
            }

            public void OnProviderEnabled(string provider)
            {
                Logger.Debug(TAG, "Provider enabled: " + provider);
                if (this.onProviderEnabled != null)
                {
                    this.onProviderEnabled(provider);
                }
            }

            public void OnStatusChanged(string provider, Availability status, Bundle extras)
            {
                Logger.Debug(TAG, "Onstatus changed: " + provider + " --- Status: " + status.ToString());
            }

            public void setLocationChangedCallback(Action<Location> a)
            {
                onLocationChanged = a;
            }

            public void setProviderDisabledCallback(Action<string> a)
            {
                onProviderDisabled = a;
            }

            public void setProviderEnabledCallback(Action<string> a)
            {
                onProviderEnabled = a;
            }
        }
    }
}
