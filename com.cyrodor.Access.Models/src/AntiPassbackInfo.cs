/*
 * Carries a user's anti-passback state and timing values. When the sensor setting equals
 * Reader.USER_MANAGE_ANTI_PASS_BACK, it packs the two time values into a four-byte block; for any
 * other setting it returns an empty array.
 */
using System;
using System.Runtime.CompilerServices;
using Object = System.Object;

namespace com.cyrodor.Access.Models
{
    public class AntiPassbackInfo
    {
        private bool _IsInAntipassbackState;
        private double _TimeRemainingMiniSecs;
        private double _TimeMiniSecs;
        private double _SensorAntiPassbackTime;

        public bool IsInAntipassbackState
        {
            get => this._IsInAntipassbackState;
            set => this._IsInAntipassbackState = value;
        }

        public double TimeRemainingMiniSecs
        {
            get => this._TimeRemainingMiniSecs;
            set => this._TimeRemainingMiniSecs = value;
        }

        public double TimeMiniSecs
        {
            get => this._TimeMiniSecs;
            set => this._TimeMiniSecs = value;
        }

        public double SensorAntiPassbackTime
        {
            get => this._SensorAntiPassbackTime;
            set => this._SensorAntiPassbackTime = value;
        }

        public byte[] BuildInfo()
        {
            // This is an exact double comparison, so any other value, even one that differs only
            // slightly, yields the empty array.
            if (SensorAntiPassbackTime == Reader.USER_MANAGE_ANTI_PASS_BACK)
            {
                var result = new byte[4];
                // Each value is truncated to Int32 and only its first two bytes are copied; on a
                // little-endian machine 1500.7 becomes 1500 (0x05DC) and is stored as DC 05, while
                // 70000 (0x11170) keeps only 0x1170.
                var timeMiniSecsBytes = BitConverter.GetBytes((Int32) TimeMiniSecs);
                var timeRemaining = BitConverter.GetBytes((Int32) TimeRemainingMiniSecs);
                
                Buffer.BlockCopy(timeMiniSecsBytes, 0, result, 0, 2);
                Buffer.BlockCopy(timeRemaining, 0, result, 2, 2);
                return result;
            }
            else
            {
                return new byte[]{};
            }
        }
    }
}
