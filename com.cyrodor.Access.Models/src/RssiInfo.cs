/*
 * Pairs an integer signal-strength reading with its update time; both are plain read-write values
 * with no validation.
 */
using System;

namespace com.cyrodor.Access.Models
{
    public class RssiInfo
    {
        private int _rssi;
        private DateTime _dateupdate;
        public int Rssi
        {
            get => _rssi;
            set => _rssi = value;
        }
        public DateTime DateUpdate
        {
            get => _dateupdate;
            set => _dateupdate = value;
        }
    }
}
