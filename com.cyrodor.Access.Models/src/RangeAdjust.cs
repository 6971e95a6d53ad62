/*
 * Stores a chip type, model, name and up to three signal-strength readings kept as strings, and
 * derives combined views from those readings. Each reading is tied to a fixed distance: Rssi_1 to
 * 30, Rssi_2 to 60 and Rssi_3 to 90. RSSI and Distance list the set readings and their distances
 * as semicolon-joined strings in the same order, and preservedPowers and preservedDistancesInCm
 * turn those strings into integer arrays. fieldMap adds this class's keys to the map built by
 * BaseIdentity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.cyrodor.Access.Models
{
    public class RangeAdjust : BaseIdentity
    {
        public const string CHIP_TYPE = "CHIP_TYPE";
        public const string MODEL = "MODEL";
        public const string NAME = "NAME";
        public const string RSSI_1 = "RSSI_1";
        public const string RSSI_2 = "RSSI_2";
        public const string RSSI_3 = "RSSI_3";

        private int _chipType;

        private string _name;

        private string _model;

        private string _rssi_1;

        private string _rssi_2;

        private string _rssi_3;

        public int ChipType
        {
            get => _chipType;
            set => _chipType = value;
        }

        /// <summary>
        /// Each set reading adds its fixed distance, and a semicolon goes before every entry except
        /// the first, so unset readings leave no gap; with no readings set the result is "".
        /// </summary>
        public string Distance
        {
            get 
            {
                var str = "";
                if (!string.IsNullOrEmpty(Rssi_1))
                    str += "30";
                if (!string.IsNullOrEmpty(Rssi_2))
                    str += (str == "" ? "" : ";") + "60";
                if (!string.IsNullOrEmpty(Rssi_3))
                    str += (str == "" ? "" : ";") + "90";

                return str;
            }
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public string Model
        {
            get => _model;
            set => _model = value;
        }

        /// <summary>
        /// Uses the same order and skip rule as Distance, so the entries line up by position:
        /// Rssi_1 "-50", Rssi_2 empty, Rssi_3 "-70" gives "-50;-70", against Distance "30;90".
        /// </summary>
        public string RSSI
        {
            get
            {
                var str = "";
                if (!string.IsNullOrEmpty(Rssi_1))
                    str += Rssi_1;
                if (!string.IsNullOrEmpty(Rssi_2))
                    str = str + (str == "" ? "" : ";") + Rssi_2;
                if (!string.IsNullOrEmpty(Rssi_3))
                    str = str + (str == "" ? "" : ";") + Rssi_3;

                return str;
            }
        }

        public string Rssi_1
        {
            get => _rssi_1;
            set => _rssi_1 = value;
        }

        public string Rssi_2
        {
            get => _rssi_2;
            set => _rssi_2 = value;
        }

        public string Rssi_3
        {
            get => _rssi_3;
            set => _rssi_3 = value;
        }

        /// <summary>
        /// Returns null, not an empty array, when no reading is set; a reading that is not an
        /// integer makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public int[] preservedPowers
        {
            get
            {
                if (!string.IsNullOrEmpty(RSSI))
                {
                    return RSSI.Split(new char[] { ';' }).Select(x => Convert.ToInt32(x)).ToArray();
                }
                return null;
            }
        }

        /// <summary>
        /// Index-aligned with preservedPowers, so element i is the distance for power i.
        /// </summary>
        public int[] preservedDistancesInCm
        {
            get
            {
                if (!string.IsNullOrEmpty(Distance))
                {
                    return Distance.Split(new char[] { ';' }).Select(x => Convert.ToInt32(x)).ToArray();
                }
                return null;
            }
        }


        /// <summary>
        /// Entries are written over the base map, so any equal key from base.fieldMap, "ID" among
        /// them, takes the value given here.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> _map = base.fieldMap();
            _map[CHIP_TYPE] = "ChipType";
            _map[MODEL] = "Model";
            _map[NAME] = "Name";
            _map[RSSI_1] = "Rssi_1";
            _map[RSSI_2] = "Rssi_2";
            _map[RSSI_3] = "Rssi_3";
            _map["ID"] = "ID";
            return _map;

        }
    }
}
