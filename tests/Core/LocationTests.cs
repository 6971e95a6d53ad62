/*
 * Drives the Android IGPSService through the GPS test provider of LocationManager. The tests cover
 * availability checks against the location mode and providers, one-shot and repeated updates, and
 * the mock-location flag. They also cover the default distance unit, chosen from the country of a
 * fix. Fix pushes a location into the test provider; the service's callbacks collect what it
 * passes on.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Provider;
using Cyteno.Core.Location;
using Cyteno.Core.Services;
using Xamarin.Forms;
using Xunit;
using Application = Android.App.Application;

namespace CoreTests
{
    public class LocationTests
    {
        readonly IGPSService gps;
        readonly LocationManager manager;

        public LocationTests()
        {
            Host.Start();
            // NewInstance gives each test its own service rather than a shared one, so update
            // state from one test does not reach the next.
            gps = DependencyService.Get<IGPSService>(DependencyFetchTarget.NewInstance);
            manager = (LocationManager) Application.Context.GetSystemService(Context.LocationService);
        }

        void Fix(double latitude, double longitude, bool mock = false)
            => manager.SetTestProviderLocation(LocationManager.GpsProvider, new Location(LocationManager.GpsProvider) { Latitude = latitude, Longitude = longitude, Accuracy = 5, IsFromMockProvider = mock });

        LocationServiceStatus? Check()
        {
            LocationServiceStatus? status = null;
            // status stays null unless Check calls back before returning, so the tests rely on a
            // synchronous answer.
            gps.Check(s => status = s);
            return status;
        }

        [Fact]
        public void CheckNeedsLocationOnAndAProvider()
        {
            var resolver = Application.Context.ContentResolver;
            Assert.Equal(LocationServiceStatus.Available, Check());
            // With the location mode off, the check denies even though the providers are still
            // enabled.
            Settings.Secure.PutInt(resolver, Settings.Secure.LocationMode, Settings.Secure.LocationModeOff);
            Assert.Equal(LocationServiceStatus.DenyLocationService, Check());
            Settings.Secure.PutInt(resolver, Settings.Secure.LocationMode, 3);
            // false asks for every provider, enabled or not, so the loops below disable all of
            // them and then re-enable all of them.
            var providers = manager.GetProviders(false);
            foreach (var provider in providers)
                manager.SetTestProviderEnabled(provider, false);
            // Location mode on with no provider enabled still counts as denied.
            Assert.Equal(LocationServiceStatus.DenyLocationService, Check());
            foreach (var provider in providers)
                manager.SetTestProviderEnabled(provider, true);
            Assert.Equal(LocationServiceStatus.Available, Check());
        }

        [Fact]
        public void OneShotUpdateStopsAfterTheFirstFix()
        {
            var fixes = new List<GPSLocation>();
            gps.StartUpdate(false, fixes.Add, 0, 0);
            Fix(10.77, 106.70);
            // In one-shot mode only the first fix reaches the callback, and GetPosition keeps
            // reporting it, 106.70, after the second.
            Fix(10.78, 106.71);

            Assert.Equal(10.77, Assert.Single(fixes).getLat());
            Assert.Equal(106.70, gps.GetPosition().getLon());
        }

        [Fact]
        public void RepeatedUpdatesGoOnUntilStoppedAndRestartWhenGpsComesBack()
        {
            var fixes = new List<GPSLocation>();
            gps.StartUpdate(true, fixes.Add, 0, 0);
            Fix(1, 1);
            Fix(2, 2);
            manager.SetTestProviderEnabled(LocationManager.GpsProvider, false);
            // Fix 3 arrives while GPS is disabled and is dropped. Fix 4, after re-enabling,
            // arrives without a new StartUpdate. Fix 5, after StopUpdate, does not arrive, which
            // leaves 1, 2 and 4.
            Fix(3, 3);
            manager.SetTestProviderEnabled(LocationManager.GpsProvider, true);
            Fix(4, 4);
            gps.StopUpdate();
            Fix(5, 5);

            Assert.Equal(new double[] { 1, 2, 4 }, fixes.ConvertAll(f => f.getLat()));
            Assert.Equal(5, fixes[2].getAccuracy());
        }

        [Fact]
        public void FakeGpsFollowsTheLastFix()
        {
            gps.StartUpdate(true, _ => { }, 0, 0);
            Fix(1, 1, mock: true);
            // IsFakeGPS reflects only the latest fix: a mock fix sets it, and the next real fix at
            // the same point clears it.
            Assert.True(gps.IsFakeGPS());
            Fix(1, 1);
            Assert.False(gps.IsFakeGPS());
            gps.StopUpdate();
        }

        /// <summary>
        /// A point in Vietnam must give Ta, one in Germany Metter, and one in the open Atlantic, in
        /// no country, leaves the callback value null.
        /// </summary>
        [Theory]
        [InlineData(21.03, 105.85, UnitType.Ta)]
        [InlineData(52.52, 13.40, UnitType.Metter)]
        [InlineData(0, -30, null)]
        public void DefaultUnitComesFromTheCountryOfTheNextFix(double latitude, double longitude, UnitType? expected)
        {
            UnitType? unit = null;
            // The call answers Metter at once and reports the unit for the next fix's country
            // later through the callback.
            Assert.Equal(UnitType.Metter, gps.GetDefaultUnitType(u => unit = u));
            gps.StartUpdate(false, _ => { }, 0, 0);
            Fix(latitude, longitude);

            Assert.Equal(expected, unit);
        }

        [Fact]
        public void DefaultUnitStaysWhenTheGeocoderFails()
        {
            UnitType? unit = null;
            var fixes = new List<GPSLocation>();
            gps.GetDefaultUnitType(u => unit = u);
            gps.StartUpdate(false, fixes.Add, 0, 0);
            // Airplane mode is switched on so the geocoder lookup fails; finally switches it off
            // again even if Fix throws.
            Settings.Global.PutString(Application.Context.ContentResolver, Settings.Global.AirplaneModeOn, "1");
            try {
                Fix(21.03, 105.85);
            } finally {
                Settings.Global.PutString(Application.Context.ContentResolver, Settings.Global.AirplaneModeOn, "0");
            }

            // The failed lookup leaves the unit unset, while the one-shot fix is still delivered.
            Assert.Null(unit);
            Assert.Equal(21.03, Assert.Single(fixes).getLat());
        }
    }
}
