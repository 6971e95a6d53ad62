using System;
using Cyteno.Core.Location;

namespace Cyteno.Core.Services
{
    /// <summary>The device's position: checks, updates and the last fix; the platform does the work in its do-members.</summary>
    public abstract class GPSService : IGPSService
    {
        Action<LocationServiceStatus> checkCallback;
        Action<GPSLocation> updater;
        GPSLocation current;
        bool repeat;

        public void Check(Action<LocationServiceStatus> onFinish) => doCheck(onFinish);

        /// <summary>The unit now; onFinish may later get the unit of the device's country.</summary>
        public UnitType GetDefaultUnitType(Action<UnitType> onFinish) => doGetDefaultUnitType(onFinish);

        public GPSLocation GetPosition() => doGetPosition();

        public bool IsFakeGPS() => doIsFakeGPS();

        /// <summary>Each fix goes to updated; without repeat, updates stop after the first.</summary>
        public void StartUpdate(bool repeat, Action<GPSLocation> updated, long minTime, float minDistance) => doStartUpdate(repeat, updated, minTime, minDistance);

        public void StopUpdate() => doStopUpdate();

        protected void startUpdate(bool repeat, Action<GPSLocation> updated, long minTime, float minDistance) => StartUpdate(repeat, updated, minTime, minDistance);

        protected void setCheckCallback(Action<LocationServiceStatus> onFinish) => checkCallback = onFinish;

        protected void notifyStatus(LocationServiceStatus status) => checkCallback?.Invoke(status);

        protected void setRepeat(bool value) => repeat = value;

        protected bool isRepeat() => repeat;

        /// <summary>Replaces the update callback, so restarting with the one held does not call it twice.</summary>
        protected void addUpdater(Action<GPSLocation> updated) => updater = updated;

        protected Action<GPSLocation> getUpdater() => updater;

        protected void setCurrent(GPSLocation location) => current = location;

        protected GPSLocation getCurrent() => current;

        protected abstract void doCheck(Action<LocationServiceStatus> onFinish);
        protected abstract UnitType doGetDefaultUnitType(Action<UnitType> onFinish);
        protected abstract GPSLocation doGetPosition();
        protected abstract bool doIsFakeGPS();
        protected abstract void doStartUpdate(bool repeat, Action<GPSLocation> updated, long minTime, float minDistance);
        protected abstract void doStopUpdate();
    }

    public class GPSLocation
    {
        readonly double lat, lon, accuracy;

        public GPSLocation(double lat, double lon, double accuracy)
        {
            this.lat = lat;
            this.lon = lon;
            this.accuracy = accuracy;
        }

        public double getLat() => lat;

        public double getLon() => lon;

        /// <summary>In metres.</summary>
        public double getAccuracy() => accuracy;
    }

    public enum UnitType
    {
        Metter,
        Ta,
    }

    public enum LocationServiceStatus
    {
        Available,
        DenyLocationService,
    }
}
