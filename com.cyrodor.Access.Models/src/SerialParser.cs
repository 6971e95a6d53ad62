/*
 * Holds string values for a door together with a manufacture data ID from which beacon major and
 * minor parts are cut. Setting ManufactureDataID is the central step, because its setter
 * recomputes BeaconMajor and BeaconMinor from fixed character positions, and both non-default
 * constructors go through it. fieldMap pairs nine JSON keys with properties on top of the base
 * map. ReaderTypeConverter stands apart and maps ReaderType to and from its display text,
 * accepting "Door" as an alias.
 */
#region Using

using System.Collections.Generic;

using com.cyrodor.Access.Models;

#endregion

namespace com.cyrodor.Access.Models
{
    public class SerialParser : Base
    {

        #region Constants

        const string DOOR_NAME = "DOOR_NAME";
        const string DOOR_NAME_ENC = "DOOR_NAME_ENC";
        const string MANUFACTURE_DATA_ID = "MANUFACTURE_DATA_ID";
        const string MANUFACTURE_DATA_ID_ENC = "MANUFACTURE_DATA_ID_ENC";
        const string BEACON_ENC = "BEACON_ENC";
        const string BEACON_MAJOR = "BEACON_MAJOR";
        const string BEACON_MINOR = "BEACON_MINOR";
        const string READ_DATA = "READ_DATA";
        const string READ_DOOR_NAME_ENC = "READ_DOOR_NAME_ENC";
        const string REBOOT_ENC = "REBOOT_ENC";
        const string S_A_B_R_KEY = "S_A_B_R_KEY";
        const string S_A_B_R_KEY_ENC = "S_A_B_R_KEY_ENC";

        #endregion

        #region public var

        string _BeaconEnc;
        public string BeaconEnc
        {
            get { 
                return _BeaconEnc;
            }
            set { _BeaconEnc = value; }
        }

        string _BeaconMajor;
        public string BeaconMajor
        {
            get { return _BeaconMajor; }
            set { _BeaconMajor = value; }
        }

        string _BeaconMinor;
        public string BeaconMinor
        {
            get { return _BeaconMinor; }
            set { _BeaconMinor = value; }
        }

        byte[] _Command;
        public byte[] Command
        {
            get { return _Command; }
            set { _Command = value; }
        }

        string _DoorName;
        public string DoorName
        {
            get { return _DoorName; }
            set { _DoorName = value; }
        }

        string _DoorNameEnc;
        public string DoorNameEnc
        {
            get { return _DoorNameEnc; }
            set { _DoorNameEnc = value; }
        }

        string iManufactureDataID;
        public string ManufactureDataID
        {
            get { return iManufactureDataID; }
            set
            {
                // The field is stored first; then characters 4–7 become BeaconMajor and 12–15
                // BeaconMinor, so the value must be at least 16 characters long, or Substring
                // throws ArgumentOutOfRangeException (NullReferenceException for null) after the
                // field has changed. Example: "ABCD1234EFGH5678" gives "1234" and "5678".
                iManufactureDataID = value;
                BeaconMajor = iManufactureDataID.Substring(4, 4);
                BeaconMinor = iManufactureDataID.Substring(12, 4);
            }
        }

        string _ManufactureDataIDEnc;
        public string ManufactureDataIDEnc
        {
            get { return _ManufactureDataIDEnc; }
            set { _ManufactureDataIDEnc = value; }
        }

        string _ReadData;
        public string ReadData
        {
            get { return _ReadData; }
            set { _ReadData = value; }
        }

        string _RebootEnc;
        public string RebootEnc
        {
            get { return _RebootEnc; }
            set { _RebootEnc = value; }
        }

        string _ReadDoorNameEnc;
        public string ReadDoorNameEnc
        {
            get { return _ReadDoorNameEnc; }
            set { _ReadDoorNameEnc = value; }
        }

        string _SabrKey;
        public string SabrKey
        {
            get { return _SabrKey; }
            set { _SabrKey = value; }
        }

        string _SabrKeyEnc;
        public string SabrKeyEnc
        {
            get { return _SabrKeyEnc; }
            set { _SabrKeyEnc = value; }
        }
        #endregion
        public SerialParser() { }

        public SerialParser(string serial)
        {
            ManufactureDataID = serial;
            // The same 16-character minimum applies here, and BeaconMajor and BeaconMinor end up
            // equal to the values the setter produced.
            BeaconMajor = serial.Substring(4, 4);
            BeaconMinor = serial.Substring(12, 4);
        }

        public SerialParser(int major, int minor)
        {
            // The cast keeps only the low 16 bits in the default unchecked context, so 65537
            // becomes 1 and -1 becomes 65535; BitConverter then yields two bytes in the platform's
            // byte order, and the hex text is padded on the left to at least eight characters.
            BeaconMajor = System.BitConverter.GetBytes((ushort)major).HexString().PadLeft(8, '0');
            BeaconMinor = System.BitConverter.GetBytes((ushort)minor).HexString().PadLeft(8, '0');
            // Assigning the joined string runs the setter, which overwrites both beacon fields
            // with characters 4–7 and 12–15; if each hex part is four characters, padding makes
            // eight, only the last four of each survive, and the beacon fields end up four
            // characters long.
            ManufactureDataID = BeaconMajor + BeaconMinor;
        }
        protected override IDictionary<string, string> fieldMap()
        {
            // Adds nine JSON-key-to-property-name pairs on top of the base map, overwriting any
            // base entry with the same key.
            var map = base.fieldMap();
            map[DOOR_NAME] = "DoorName";
            map[DOOR_NAME_ENC] = "DoorNameEnc";
            map[MANUFACTURE_DATA_ID] = "ManufactureDataID";
            map[MANUFACTURE_DATA_ID_ENC] = "ManufactureDataIDEnc";
            map[BEACON_ENC] = "BeaconEnc";
            map[REBOOT_ENC] = "RebootEnc";
            map[READ_DOOR_NAME_ENC] = "ReadDoorNameEnc";
            map[S_A_B_R_KEY] = "SabrKey";
            map[S_A_B_R_KEY_ENC] = "SabrKeyEnc";
            return map;
        }
    }

    
    /// <summary>
    /// Provides converts between the <see cref="ReaderType"/> and a <see cref="string"/> value.
    /// </summary>
    public static class ReaderTypeConverter
    {
        /// <summary>
        /// Converts string value <paramref name="value"/> to <see cref="ReaderType"/>.
        /// </summary>
        /// <param name="value">The value to convert. Null is allowed.</param>
        /// <returns>Returns the <see cref="ReaderType"/> representing by the string value. If the result is <see cref="ReaderType.GlassDoor"/>, the value is one of the following values: "Glass door", "Door", or null or whitespace.</returns>
        /// <exception cref="System.NotSupportedException">Thrown when the value could not be converted.</exception>
        /// <seealso cref="ReaderType"/>
        /// <seealso cref="To"/>
        public static ReaderType From(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return ReaderType.GlassDoor;

            // The switch compares exact, case-sensitive text, so "glass door" or a padded " Door "
            // reach the default branch and throw.
            switch (value)
            {
                case "Glass door":
                // Both strings give GlassDoor, but To returns "Glass door" for it, so From("Door")
                // does not round-trip back to "Door".
                case "Door":
                    return ReaderType.GlassDoor;
                case "Overhead door":
                    return ReaderType.OverheadDoor;
                case "Parking gate":
                    return ReaderType.ParkingGate;
                case "Warehouse door":
                    return ReaderType.WarehouseDoor;
                default: throw new System.NotSupportedException("Not support convert value: " + value);
            }
        }

        /// <summary>
        /// Converts <see cref="ReaderType"/> value <paramref name="method"/> to <see cref="string"/>.
        /// </summary>
        /// <param name="method">The <see cref="ReaderType"/> to convert.</param>
        /// <returns>Returns the <see cref="string"/> value representing by the method.</returns>
        /// <exception cref="System.NotImplementedException">Thrown when the type of the value could not be converted.</exception>
        /// <seealso cref="ReaderType"/>
        /// <seealso cref="From"/>
        public static string To(ReaderType method)
        {
            switch (method)
            {
                case ReaderType.GlassDoor:
                    return "Glass door";
                case ReaderType.OverheadDoor:
                    return "Overhead door";
                case ReaderType.ParkingGate:
                    return "Parking gate";
                case ReaderType.WarehouseDoor:
                    return "Warehouse door";
                // Reached by any ReaderType without a case here, for example an integer cast to
                // the enum; this branch throws NotImplementedException, unlike the
                // NotSupportedException thrown by From.
                default: throw new System.NotImplementedException("Not support convert value "+method.ToString());
            }
        }
    }

}
