/*
 * Holds the values the app's Bluetooth LE code reads: commands written as hex text, service and
 * characteristic UUIDs, beacon and advertisement settings, name prefixes, signal thresholds and a
 * per-phone signal table. There is no logic here. Const values are copied into each calling
 * assembly at compile time, while the arrays and lists are built once by the type's static
 * initialization. Most complete commands are five bytes, and some headers are three or four.
 * RSSI_DATA has 36 rows, twelve for each CHIP_TYPE of 1, 3 and 9. The type 9 rows repeat the type
 * 1 readings, and where present RSSI_1 is above RSSI_2, which is above RSSI_3.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Static, so it has no instances and every member is reached through the type name. Its only
    /// changeable state is the contents of its readonly arrays and lists, and any change to those
    /// is seen by every reader in the process.
    /// </summary>
    public static class STICKER
    {
        /// <summary>
        /// Five bytes, sent as written. It shares its first two bytes, FF 3B, with
        /// BLE_GET_ACTIVATION_RANGE, but that read form is only four bytes long.
        /// </summary>
        public const string BLE_ACTIVATION_DISTANCE = "FF3B000002";
        /// <summary>
        /// BLE_ADVERTISEMENT_NAME_SIMULATOR starts with this exact text. A StartsWith test on this
        /// value therefore also accepts the simulator name, while an equality test does not.
        /// </summary>
        public const string BLE_ADVERTISEMENT_NAME = "SABRE";

        /// <summary>
        /// Fifteen characters, the five of BLE_ADVERTISEMENT_NAME plus "-Simulator". Lowercased it
        /// becomes "sabre-simulator", which starts with NAME_SABRE, so a case-folded prefix test on
        /// that constant accepts it too.
        /// </summary>
        public const string BLE_ADVERTISEMENT_NAME_SIMULATOR = "SABRE-Simulator";
        /// <summary>
        /// The UUIDs here mix upper and lower case, so compare them case-insensitively, or as
        /// parsed Guid values, which ignore case.
        /// </summary>
        public const string BLE_ADVERTISEMENT_SERVICE_UUID = "FCCF1623-4E1C-11E6-BEB8-9E71128CAE77";
        /// <summary>
        /// Same text as BLE_ENCRYPT_SERVICE. It is not one of the entries of
        /// BLEAdvertisementServiceUUIDCollection, so a membership test on that array is false for
        /// this UUID.
        /// </summary>
        public const string BLE_ADVERTISEMENT_SERVICE_UUID_NEW = "7a420001-3285-3812-84f2-4524897cdcba";
        /// <summary>
        /// Third entry of BLEAdvertisementServiceUUIDCollection, after the primary service UUID and
        /// DFU_SERVICE. Reordering that array changes the index at which callers find this value.
        /// </summary>
        public const string BLE_ADVERTISEMENT_SERVICE_UUID_STOCK = "3420d81a-af2c-11e5-bf7f-feff819cdc9f";
        /// <summary>
        /// Five bytes. Its read counterpart BLE_GET_ANTI_PASS_BACK matches it in the first two
        /// bytes and differs from the third byte on: 01 there and 00 here, and a last byte of 00
        /// there and 02 here.
        /// </summary>
        public const string BLE_ANTI_PASS_BACK = "FF4C000002";
        /// <summary>
        /// Five bytes, and distinct from BLE_DISCONNECT despite the similar name. Its second byte
        /// is 38 where that constant has 34, so a device sees two different commands.
        /// </summary>
        public const string BLE_AUTO_DISCONNECT = "FF38000001";
        /// <summary>
        /// Three zero bytes. Together with the five-byte BLE_BEACON_HEADER that makes eight fixed
        /// bytes, which leaves 12 of the 20 bytes of BLE_MAX_PAYLOAD for anything a caller places
        /// between the two in one write.
        /// </summary>
        public const string BLE_BEACON_FOOTER = "000000";
        /// <summary>
        /// Differs from BLE_FIRMWARE_CMD only in the last byte, 08 here and 14 there. A prefix
        /// match on "FF2256" cannot tell the two apart, so compare all ten characters.
        /// </summary>
        public const string BLE_BEACON_HEADER = "FF22560008";
        /// <summary>
        /// Matches BLE_SERVICE in every group but the first, which ends in 1625 here and 1623
        /// there. A one-digit slip therefore points at a different attribute and is easy to miss.
        /// </summary>
        public const string BLE_CHARACTERISTIC = "FCCF1625-4E1C-11E6-BEB8-9E71128CAE77";
        /// <summary>
        /// Five bytes, so it fits in one write with room to spare under BLE_MAX_PAYLOAD. It is not
        /// interchangeable with BLE_AUTO_DISCONNECT, whose second byte differs.
        /// </summary>
        public const string BLE_DISCONNECT = "FF34000000";
        /// <summary>
        /// Only 2 bytes, unlike the 5-byte BLE_DISCONNECT, so the two cannot be swapped in a caller
        /// that expects a fixed length.
        /// </summary>
        public const string BLE_DISCONNECT_V29 = "4001";
        /// <summary>
        /// Begins with FF31 like BLE_DEV_CONFIGURATION. The two differ in the third byte, 01 here
        /// and 00 there, and in the last byte, 00 here and 04 there, so only a full compare
        /// separates them.
        /// </summary>
        public const string BLE_ENABLE_LED = "FF31010000";
        /// <summary>
        /// Five bytes, complete as written. The nearby BLE_ENABLE_LED opens with the same two
        /// bytes, as described above.
        /// </summary>
        public const string BLE_DEV_CONFIGURATION = "FF31000004";

        /// <summary>
        /// Commands here are hex text at two characters per byte, so 20 bytes is 40 hex characters.
        /// For example, "FF22560008" is 5 bytes and "FF205600" is 4.
        /// </summary>
        public const int BLE_MAX_PAYLOAD = 20;
        /// <summary>
        /// The read form is five bytes and complete. The write form, BLE_NAME_WRITE, begins with
        /// the same two bytes but stops at four bytes.
        /// </summary>
        public const string BLE_NAME_READ = "FF30010000";
        /// <summary>
        /// Five bytes, complete as written in this file. BLE_WRITE_LEASHING_UUID has a similar name
        /// but is only a four-byte header and begins with a different second byte.
        /// </summary>
        public const string BLE_WRITE_UUID = "FF4E000016";
        /// <summary>
        /// A four-byte header like BLE_OPEN_DOOR_HEADER_CMD, not a complete command like
        /// BLE_WRITE_UUID. Up to 16 more bytes fit if the result goes in one write of
        /// BLE_MAX_PAYLOAD bytes.
        /// </summary>
        public const string BLE_WRITE_LEASHING_UUID = "FF5D0000";

        /// <summary>
        /// 26 hex characters, which is 13 bytes: a 5-byte header plus 8 bytes of fixed data,
        /// matching the "08" in the header.
        /// </summary>
        public const string BLE_REBOOT = "FF250000081111222233334444";
        /// <summary>
        /// Same value as BLE_ADVERTISEMENT_SERVICE_UUID. Changing one without the other splits the
        /// advertised and connected service.
        /// </summary>
        public const string BLE_SERVICE = "FCCF1623-4E1C-11E6-BEB8-9E71128CAE77";
        /// <summary>
        /// Four bytes, which leaves 16 bytes, or 32 hex characters, within BLE_MAX_PAYLOAD for one
        /// write. For example, adding a 6-byte value gives 10 bytes, which is 20 hex characters.
        /// </summary>
        public const string BLE_NAME_WRITE = "FF300000";
        /// <summary>
        /// These end after 4 bytes. The variable part of the command is appended by the caller,
        /// unlike the 5-byte constants that are sent whole.
        /// </summary>
        public const string BLE_OPEN_DOOR_HEADER_CMD = "FF205600";
        /// <summary>
        /// Five bytes despite the CMD name, unlike the four-byte open-door headers. It shares the
        /// "FF2256" prefix with BLE_BEACON_HEADER.
        /// </summary>
        public const string BLE_FIRMWARE_CMD = "FF22560014";
        /// <summary>
        /// Differs from BLE_BEACON_HEADER only in the second byte, 21 here and 22 there. The last
        /// three bytes, 56 00 08, are the same in both.
        /// </summary>
        public const string BLE_MANUFACTURE_DATA_SERIAL_HEADER = "FF21560008";
        /// <summary>
        /// Differs from BLE_OPEN_DOOR_HEADER_CMD only in the third byte, 57 here and 56 there. A
        /// check on the first two bytes alone, FF20, matches this, the plain header and the custom
        /// one.
        /// </summary>
        public const string BLE_OPEN_DOOR_HEADER_CMD_INDALA = "FF205700";
        /// <summary>
        /// Third byte 60, against 56 and 57 in the other FF20 open-door headers. All three are four
        /// bytes long.
        /// </summary>
        public const string BLE_OPEN_DOOR_HEADER_CMD_CUSTOM = "FF206000";
        /// <summary>
        /// Four-byte header. Up to 16 bytes may follow within one write of BLE_MAX_PAYLOAD.
        /// </summary>
        public const string BLE_WRITE_RAW_WIEGAND_HEADER_CMD = "FF480000";
        /// <summary>
        /// Five bytes, complete. It is hex text, while DEFAULT_TXPOWER is a signed int, so the two
        /// are never compared directly.
        /// </summary>
        public const string BLE_GET_TX_POWER = "FF3A010000";
        /// <summary>
        /// The only GET_ constant here that is four bytes long. BLE_GET_TX_POWER,
        /// BLE_GET_ANTI_PASS_BACK and BLE_GET_HID_READER_VERSION are each five.
        /// </summary>
        public const string BLE_GET_ACTIVATION_RANGE = "FF3B0100";
        /// <summary>
        /// Five bytes. It matches BLE_ANTI_PASS_BACK in the first two bytes only.
        /// </summary>
        public const string BLE_GET_ANTI_PASS_BACK = "FF4C010000";
        /// <summary>
        /// Five bytes, complete. It opens with FF4B, while BLE_WRITE_LEASHING_UUID opens with FF5D,
        /// so the two leashing commands share no prefix beyond FF.
        /// </summary>
        public const string BLE_WRITE_LEASHING_ENABLE = "FF4B000001";
        /// <summary>
        /// Five bytes, sent as written.
        /// </summary>
        public const string BLE_WRITE_TAP_IN_OUT_DISTANCE = "FF3D000000";
        /// <summary>
        /// Five bytes, sent as written.
        /// </summary>
        public const string BLE_RESET_STOCK = "FF2A000000";
        /// <summary>
        /// Five bytes, sent as written.
        /// </summary>
        public const string BLE_WRITE_MAC_FOR_EXTENDER = "FF51000000";
        /// <summary>
        /// Four-byte header, leaving 16 bytes within BLE_MAX_PAYLOAD.
        /// </summary>
        public const string BLE_WRITE_KEYPAD_CONFIG = "FF540000";
        /// <summary>
        /// Unlike the other open-door headers, this does not begin with FF20. The BLE_RELAY_*
        /// strings instead begin with BLE_OPEN_DOOR_HEADER_CMD followed by the byte 10, so the two
        /// relay forms use different openings.
        /// </summary>
        public const string BLE_OPEN_DOOR_HEADER_CMD_RELAY = "FF550000";
        /// <summary>
        /// Also outside the FF20 family used by the other open-door headers. Its second byte, 56,
        /// sits next to the 55 of the relay header.
        /// </summary>
        public const string BLE_OPEN_DOOR_HEADER_CMD_USB_KEYBOARD = "FF560000";
        /// <summary>
        /// Five bytes although named WRITE. It is not one of the shorter headers.
        /// </summary>
        public const string BLE_WRITE_MIFARE_SECTORS = "FF57000001";
        /// <summary>
        /// Five bytes, and next in order after BLE_WRITE_MIFARE_SECTORS, with second byte 58
        /// against 57.
        /// </summary>
        public const string BLE_WRITE_PUSH_TO_OPEN = "FF58000001";
        /// <summary>
        /// Only 3 bytes, shorter than the other headers, so the caller supplies the rest of the
        /// header as well as the data.
        /// </summary>
        public const string BLE_WRITE_SERVER_HOST = "FF6000";
        /// <summary>
        /// Three bytes like BLE_WRITE_SERVER_HOST, so 17 bytes remain within BLE_MAX_PAYLOAD for
        /// whatever the caller appends.
        /// </summary>
        public const string BLE_WRITE_AUTHEN_TOKEN = "FF6100";
        /// <summary>
        /// Three-byte header, second byte 62.
        /// </summary>
        public const string BLE_WRITE_POLLING_API = "FF6200";
        /// <summary>
        /// Three-byte header, second byte 63.
        /// </summary>
        public const string BLE_WRITE_POLLING_INTERVAL = "FF6300";
        /// <summary>
        /// Three-byte header, second byte 64.
        /// </summary>
        public const string BLE_WRITE_CONFIG_TIME = "FF6400";
        /// <summary>
        /// Three bytes, but its second byte, 59, is out of the 60 to 65 run of its neighbours. Keep
        /// it in mind when scanning these by value.
        /// </summary>
        public const string BLE_WRITE_WIFI_CONFIG = "FF5900";
        /// <summary>
        /// Three-byte header, second byte 65. The same 17-byte room as the others applies.
        /// </summary>
        public const string BLE_WRITE_CERT_KEY = "FF6500";
        /// <summary>
        /// Five bytes. It is declared before BLE_WRITE_JITTER_FILTER_SAMPLE but has the higher
        /// second byte, 67 against 66, and a last byte of 02 against 01.
        /// </summary>
        public const string BLE_WRITE_JITTER_FILTER_RANGE = "FF67000002";
        /// <summary>
        /// Five bytes. It is the lower-numbered of the two jitter commands.
        /// </summary>
        public const string BLE_WRITE_JITTER_FILTER_SAMPLE = "FF66000001";
        /// <summary>
        /// Five bytes. It differs from BLE_WRITE_HID_R_MODULE_OUTPUT only in the second byte, 6F
        /// here and 6E there.
        /// </summary>
        public const string BLE_GET_HID_READER_VERSION = "FF6F000000";
        /// <summary>
        /// Five bytes, sent as written.
        /// </summary>
        public const string BLE_WRITE_HID_R_MODULE_OUTPUT = "FF6E000000";
        /// <summary>
        /// Three-byte header like the FF60 to FF65 group. Its second byte is 70.
        /// </summary>
        public const string BLE_WRITE_OSDP_CONFIG = "FF7000";
        /// <summary>
        /// These are plain action keys, not hex commands, and must not be passed to anything that
        /// parses hex.
        /// </summary>
        public const string WRITE_DESFIRE = "write_desfire";
        /// <summary>
        /// Snake-case action key like WRITE_DESFIRE. All six keys here hold different text, so a
        /// switch over them has no duplicate case labels.
        /// </summary>
        public const string WRITE_APPLE_VAS = "write_apple_vas";

        /// <summary>
        /// Action key. The text, not the member name, is what any comparison sees.
        /// </summary>
        public const string WRITE_SAM_APDU_CONFIG = "write_sam_apdu_config";
        /// <summary>
        /// Action key. It is unrelated to the hex BLE_WRITE_WIFI_CONFIG header despite the similar
        /// name.
        /// </summary>
        public const string WRITE_WIFI_PROFILE = "write_wifi_profile";
        /// <summary>
        /// Action key, the only one here starting with "save_" rather than "write_".
        /// </summary>
        public const string SAVE_SENSOR_DATA = "save_sensor_data";
        /// <summary>
        /// The text is "control_led", which does not match the member name. Anything keyed on the
        /// name "update_led_info" will not match this value.
        /// </summary>
        public const string UPDATE_LED_INFO = "control_led";

        /// <summary>
        /// Empty, so any membership test against it is false for every command.
        /// </summary>
        public static readonly string[] BLEOpenDoorHeaderUnsupportCmd = { };
        /// <summary>
        /// DFU_SERVICE is declared further down. That is allowed because both entries are
        /// constants, so the array never sees an unset value.
        /// </summary>
        public static readonly string[] BLEAdvertisementServiceUUIDCollection = { BLE_ADVERTISEMENT_SERVICE_UUID, DFU_SERVICE, BLE_ADVERTISEMENT_SERVICE_UUID_STOCK };
        /// <summary>
        /// 42 hex characters make 21 bytes, one more than BLE_MAX_PAYLOAD. These three relay
        /// strings share the "FF20560010" prefix and differ only in the trailing data.
        /// </summary>
        public const string BLE_RELAY_1S = "FF20560010555555551D5559A6AAAAAAAAAAAAAAA9";
        /// <summary>
        /// Same 42-character length and ten-character prefix as BLE_RELAY_1S. Edits must keep an
        /// even number of hex characters, or every later byte boundary shifts.
        /// </summary>
        public const string BLE_RELAY_3S = "FF20560010555555551D55599AAAAAAAAAAAAAAAA6";
        /// <summary>
        /// Same length and prefix as the other two relay strings. The three differ only in their
        /// last characters.
        /// </summary>
        public const string BLE_RELAY_TOOGLE = "FF20560010555555551D5559AAAAAAAAAAAAAAAA99";

        public const string BEACON_ACC = "beacon@devices.example";
        /// <summary>
        /// Same text as BLE_ADVERTISEMENT_NAME but a separate constant. Changing one does not
        /// change the other.
        /// </summary>
        public const string BEACON_ID = "SABRE";
        /// <summary>
        /// Format string with three placeholders. string.Format with fewer than three arguments
        /// throws FormatException.
        /// </summary>
        public const string BEACON_IDENTIFIER = "{0}#{1}#{2}";
        /// <summary>
        /// ushort keeps the value in 0..65535.
        /// </summary>
        public const ushort BEACON_MAJOR = 1122;
        public const string BEACON_PWD = "<BEACON_PASSWORD>";
        /// <summary>
        /// Negative, like DEFAULT_TXPOWER and RSSI_CONFIG_SELF_ENROLLMENT. As signed values -59 is
        /// greater than -62 and -68, so the comparisons reverse if a caller uses absolute values.
        /// </summary>
        public const int BEACON_POWER = -59;
        /// <summary>
        /// Image file names rather than BLE data. Renaming the image requires the same change here,
        /// and as a const the new text reaches callers only once they are rebuilt.
        /// </summary>
        public const string LIGHT_OFF = "light_off.png";
        public const string LIGHT_ON = "light_on.png";
        /// <summary>
        /// Shares its last four groups with BLE_SERVICE and BLE_CHARACTERISTIC and differs only in
        /// the first group. A prefix or suffix test alone would confuse them.
        /// </summary>
        public const string BEACON_UUID = "FCCF3FB0-4E1C-11E6-BEB8-9E71128CAE77";
        /// <summary>
        /// Neither wake-up UUID shares any group with the FCCF family or with each other. Each must
        /// be matched in full.
        /// </summary>
        public const string BEACON_FOR_WAKE_UP_UUID_1 = "f032d169-eb1e-477b-8fa9-549747557544";
        public const string BEACON_FOR_WAKE_UP_UUID_2 = "2f0d8138-765f-47c8-a9d7-c85fcd99d36e";

        /// <summary>
        /// 2500 ms is 2.5 s.
        /// </summary>
        public const int BLE_ADVERTISEMENT_WAIT_IN_MILLIS = 2500;
        /// <summary>
        /// Same value as BLE_ADVERTISEMENT_SERVICE_UUID_NEW. Keep the two equal.
        /// </summary>
        public const string BLE_ENCRYPT_SERVICE = "7a420001-3285-3812-84f2-4524897cdcba";
        /// <summary>
        /// All four encrypt UUIDs share one base and differ only in the last digit of the first
        /// group: 1 is the service, 2 is write, 3 is notify and 4 is read.
        /// </summary>
        public const string BLE_ENCRYPT_CHARACTERISTIC_NOTIFY = "7a420003-3285-3812-84f2-4524897cdcba";
        /// <summary>
        /// Declared out of numeric order (3, 4, 2 for notify, read and write). Match on the digit,
        /// not the position in this file.
        /// </summary>
        public const string BLE_ENCRYPT_CHARACTERISTIC_READ = "7a420004-3285-3812-84f2-4524897cdcba";
        public const string BLE_ENCRYPT_CHARACTERISTIC_WRITE = "7a420002-3285-3812-84f2-4524897cdcba";
        /// <summary>
        /// Four bytes. A 16-byte key after it gives 20 bytes, exactly BLE_MAX_PAYLOAD, so nothing
        /// more fits in that write.
        /// </summary>
        public const string BLE_TRANSPORT_KEY = "FF260000";
        /// <summary>
        /// Signed int, and lower than BEACON_POWER at -59. A caller comparing the two must keep the
        /// sign.
        /// </summary>
        public const int DEFAULT_TXPOWER = -68;
        /// <summary>
        /// 32 hex characters, which is 16 bytes.
        /// </summary>
        public const string DEFAULT_KEY = "00000000000000000000000000000000";
        /// <summary>
        /// Stored as hex text, while EnrollmentStart stores a five-byte command as raw bytes.
        /// Moving a command between the two forms needs conversion at two characters per byte.
        /// </summary>
        public const string DFU_ENABLE = "FF44000000";
        /// <summary>
        /// The DFU UUIDs share one base and differ in the fourth digit of the first group: 1530
        /// service, 1531 control point, 1532 packet, 1534 version.
        /// </summary>
        public const string DFU_SERVICE = "00001530-1212-EFDE-1523-785FEABCD123";
        /// <summary>
        /// The set uses 1530, 1531, 1532 and 1534, with no 1533 entry.
        /// </summary>
        public const string DFU_CONTROLPOINT_CHARACTERISTIC = "00001531-1212-EFDE-1523-785FEABCD123";
        public const string DFU_PACKET_CHARACTERISTIC = "00001532-1212-EFDE-1523-785FEABCD123";
        public const string DFU_VERSION_CHARACTERITSIC = "00001534-1212-EFDE-1523-785FEABCD123";
        /// <summary>
        /// These bytes match the hex text "FF46000000". The array stays mutable despite readonly,
        /// so callers that may alter it should copy it first.
        /// </summary>
        public static readonly byte[] EnrollmentStart = { 0xff, 0x46, 0x0, 0x0, 0x0 };
        /// <summary>
        /// Typed long, so assigning it to an int needs an explicit cast even though 2 is in range.
        /// C# converts constants implicitly only from int to narrower types.
        /// </summary>
        public const long LEASHING_POWER_DEFAULT = 2;
        /// <summary>
        /// Lowercase, while BLE_ADVERTISEMENT_NAME is uppercase, so comparing a device name to
        /// either needs case folding.
        /// </summary>
        public const string NAME_SABRE = "sabre-";
        /// <summary>
        /// Same six-character length as NAME_SABRE and differs in the second letter only. A prefix
        /// test sized for one fits the other.
        /// </summary>
        public const string NAME_SLBRE = "slbre-";
        /// <summary>
        /// Signed int, lying between BEACON_POWER at -59 and DEFAULT_TXPOWER at -68.
        /// </summary>
        public const int RSSI_CONFIG_SELF_ENROLLMENT = -62;
        /// <summary>
        /// These are strings and must be parsed before numeric use. The steps go 30 per foot: 1
        /// foot is 30, 2 feet is 60 and 3 feet is 90.
        /// </summary>
        public const string RSSI_DISTANCE_1_FOOT = "30";
        public const string RSSI_DISTANCE_2_FEET = "60";
        public const string RSSI_DISTANCE_3_FEET = "90";

        /// <summary>
        /// Entries are lowercase, so a model string must be lowercased before comparison or a
        /// case-sensitive match will miss it.
        /// </summary>
        public static readonly IList<string> SpecialDevicesSensitiveLevel = new List<string>()
        {
            "samsung sm-a5"
        };

        /// <summary>
        /// Entries are lowercase fragments rather than full model names. A full-name equality check
        /// would not match them.
        /// </summary>
        public static readonly IList<string> SpecialDevicesSimilarName = new List<string>()
        {
            "h870", "h871", "h872", "h873", "ls993", "us997", "vs998", "as993", "g600", "huawei"
        };

        /// <summary>
        /// Lowercase, so "Google Pixel" as written in RSSI_DATA only matches after lowercasing.
        /// </summary>
        public static readonly IList<string> SpecialDevicesSpecialName = new List<string>()
        {
            "motorola moto g (5) plus", "google pixel"
        };

        /// <summary>
        /// A const enum, so it is baked into callers at compile time, just like the const strings.
        /// </summary>
        public const DistanceMethod ACTIVE_DISTANCE_METHOD = DistanceMethod.Beacon;
        /// <summary>
        /// Hex text, two characters per byte. Being a const, its value is compiled into every
        /// calling assembly, so a change only takes effect once those callers are rebuilt.
        /// </summary>
        public const string DEFAULT_CHUID = "3019D4E739DB3CA86C10850845A1685821084210C21024E739F3E2341058764B16DAE3494C8A6A23E6A306B984350832303235303130313E8205893082058506092A864886F70D010702A082057630820572020103310F300D06096086480165030402010500300A06086086480165030601A082030E3082030A308201F2A0030201020204412D6834300D06092A864886F70D01010B050030473115301306035504030C0C69646F642074657374206361310C300A060355040B0C0364657631133011060355040A0C0A69646F6E64656D616E64310B3009060355040613025553301E170D3132303930353232313833395A170D3232313030333232313834305A30473115301306035504030C0C69646F642074657374206361310C300A060355040B0C0364657631133011060355040A0C0A69646F6E64656D616E64310B300906035504061302555330820122300D06092A864886F70D01010105000382010F003082010A02820101009E9315F4B4C7E1E7E398ED70165FE440DEF99CF276FBBCF2AF1CE2A87C2D4DA777AE8B32D92030321AB76DB650530BD1F9D70FD2C12EFB63DEA0D693F976045096FE492689091EE4B7D581B4D5CEC96DD9FDECA2C969196E731D698960BA4E725E3F43D58B3B6DD512F0A100F6B2616B1196B7CF1569B4A7EBE4314390B3C9E714BB41251BD674480A2567BA0CB7B3A7034564903E43B471D91B835ABEE9F203ADCD2A96E316882CEEBB8087C3C71140F0165A668381594C42C441C79B74E2166CFC8057DCEC1E84F04E8153BA00F6B3422FF05B0C06BBD8E40533D4522ECEE02DAA74C2513CD450F98E424047AB5CF4189D26BBB691D1F5FEA4E1C2EB3CB3590203010001300D06092A864886F70D01010B05000382010100069FA1CAFD371515D8ED2036BDEC4122ABA298AE359179D0DAE291D37EC5557AA3FE812B6E6E773042528F04D4CC719393E1A2BF5A55C8734864CD2BDFE9DEE27E44CC76DF73BB8C2A7C073C86578699C857B12DEA59F3526A88E5C954FF64664F3934CA3CCC9FCCFE4DBAF443513913C37003A68AB092214CCE7A7BEDA82568F10974E96C53C6A081E14967679CFB8B35904E609F49A78650ACBBFE0D709222B67EE88230D5E6062103DAE9228D5A56856A6B666218543127DCC2C4B819F5D9383076E5AED367C0AEC5CC6CFAFB9233E28FF5E919C21F26C8F0A6854A7DF358A509B9F77CB81478BB89FDF7CADA7A9E04F412730968A9981ECF0D214616FB2A3182023C30820238020101304F3047311530130603550403130C69646F642074657374206361310C300A060355040B130364657631133011060355040A130A69646F6E64656D616E64310B30090603550406130255530204412D6834300D06096086480165030402010500A081BF301706092A864886F70D010903310A06086086480165030601301C06092A864886F70D010905310F170D3136313231333038313635335A302F06092A864886F70D01090431220420496142018C292EB83F4BEE30BD0069AE26BE011778296887E125FF292F5A9B4E30550608608648016503060531493047311530130603550403130C69646F642074657374206361310C300A060355040B130364657631133011060355040A130A69646F6E64656D616E64310B3009060355040613025553300D06092A864886F70D01010B050004820100209743C02F0DE522CA2649A910A6531DE23DFF5BF49844E468C7B429D5F57804F5A81C7F83EBBEC735C81F66A60777B614A6EEAB530F774975847FD7643E262B37B9901136DEB337F0A4397795EAF9AC350CBA12A1EAE2A264C08BCF5BFB71C7CB6319EF6C1F29B8CE993B4BE2390E87E79C341DF14292124B761F07FA12CC0AD0AD8E2791CCBC28E4CDBD6617126DB0D45F3E6F736A8FFEA2A295C6A21BECAEEA8535A06AC181567AEAEBF5550139A69866DD1D3B46B38DB70ECEAE24BF80AA44C2829BFB85B6F54C18F023CBD7BBD6C20FD82AD67E0E6D95D19C6E7AEEF297F6768E20D4073CE25EE9B3168AEAFC73DA31954B76464675CC47F8CA974B6F20FE00";
        /// <summary>
        /// No unit is stated. BLE_ADVERTISEMENT_WAIT_IN_MILLIS names its unit but this value does
        /// not, so check how a caller scales it before changing it.
        /// </summary>
        public const int READ_COMMAND_APDU_TIMEOUT = 7;
        /// <summary>
        /// This is single-quoted JSON. Newtonsoft.Json accepts it, but a strict JSON parser rejects
        /// it, so keep the parser in step if the quoting is changed.
        /// </summary>
        public const string RSSI_DATA = "{'ROWS_COUNT': 36, 'ROWS': [" +
            "\n      {" +
            "\n       'ID': '13'," +
            "\n       'NAME': 'Samsung S8'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-G950F'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-51'," +
            "\n       'RSSI_2': '-58'," +
            "\n       'RSSI_3': '-67'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '14'," +
            "\n       'NAME': 'Samsung S7'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-G935T'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-52'," +
            "\n       'RSSI_2': '-62'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '15'," +
            "\n       'NAME': 'Samsum A7 (2016)'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-A710FD'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-52'," +
            "\n       'RSSI_2': '-58'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '16'," +
            "\n       'NAME': 'Samsung On5'," +
            "\n       'OS': '6'," +
            "\n       'MODEL': 'samsung SM-G550T'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-52'," +
            "\n       'RSSI_2': '-55'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '17'," +
            "\n       'NAME': 'Google Pixel 1'," +
            "\n       'OS': '8.1.0'," +
            "\n       'MODEL': 'Google Pixel'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-36'," +
            "\n       'RSSI_2': '-40'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '18'," +
            "\n       'NAME': 'LG G6'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'LGE LG-H870DS'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-49'," +
            "\n       'RSSI_2': '-54'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '19'," +
            "\n       'NAME': 'Moto E4'," +
            "\n       'OS': '7.1.1'," +
            "\n       'MODEL': 'motorola Moto E (4) Plus'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-58'," +
            "\n       'RSSI_2': '-64'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '20'," +
            "\n       'NAME': 'Mi6'," +
            "\n       'OS': '7.1.1'," +
            "\n       'MODEL': 'Xiaomi MI 6'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-48'," +
            "\n       'RSSI_2': '-56'," +
            "\n       'RSSI_3': '-58'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '21'," +
            "\n       'NAME': 'iPhone 8'," +
            "\n       'OS': '11.2.1'," +
            "\n       'MODEL': 'iPhone10,4'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-49'," +
            "\n       'RSSI_2': '-54'," +
            "\n       'RSSI_3': '-56'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '22'," +
            "\n       'NAME': 'iPhone 6'," +
            "\n       'OS': '10.3.3'," +
            "\n       'MODEL': 'iPhone7,2'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-58'," +
            "\n       'RSSI_2': '-66'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '23'," +
            "\n       'NAME': 'iPod touch (Generation 6)'," +
            "\n       'OS': '11.2.1'," +
            "\n       'MODEL': 'iPod7,1'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-46'," +
            "\n       'RSSI_2': '-51'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '24'," +
            "\n       'NAME': 'Moto G5'," +
            "\n       'OS': '7.1'," +
            "\n       'MODEL': 'motorola Moto G (5) Plus'," +
            "\n       'CHIP_TYPE': '1'," +
            "\n       'RSSI_1': '-49'," +
            "\n       'RSSI_2': '-55'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '37'," +
            "\n       'NAME': 'Samsung S8'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-G950F'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-73'," +
            "\n       'RSSI_2': '-78'," +
            "\n       'RSSI_3': '-81'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '38'," +
            "\n       'NAME': 'Samsung S7'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-G935T'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-72'," +
            "\n       'RSSI_2': '-75'," +
            "\n       'RSSI_3': '-78'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '39'," +
            "\n       'NAME': 'Samsum A7 (2016)'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-A710FD'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-71'," +
            "\n       'RSSI_2': '-75'," +
            "\n       'RSSI_3': '-77'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '40'," +
            "\n       'NAME': 'Samsung On5'," +
            "\n       'OS': '6'," +
            "\n       'MODEL': 'samsung SM-G550T'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-65'," +
            "\n       'RSSI_2': '-73'," +
            "\n       'RSSI_3': '-77'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '41'," +
            "\n       'NAME': 'Google Pixel 1'," +
            "\n       'OS': '8.1.0'," +
            "\n       'MODEL': 'Google Pixel'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-65'," +
            "\n       'RSSI_2': '-68'," +
            "\n       'RSSI_3': '-76'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '42'," +
            "\n       'NAME': 'LG G6'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'LGE LG-H870DS'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-68'," +
            "\n       'RSSI_2': '-71'," +
            "\n       'RSSI_3': '-77'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '43'," +
            "\n       'NAME': 'Moto E4'," +
            "\n       'OS': '7.1.1'," +
            "\n       'MODEL': 'motorola Moto E (4) Plus'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-67'," +
            "\n       'RSSI_2': '-71'," +
            "\n       'RSSI_3': '-77'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '44'," +
            "\n       'NAME': 'Mi6'," +
            "\n       'OS': '7.1.1'," +
            "\n       'MODEL': 'Xiaomi MI 6'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-63'," +
            "\n       'RSSI_2': '-70'," +
            "\n       'RSSI_3': '-77'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '45'," +
            "\n       'NAME': 'iPhone 8'," +
            "\n       'OS': '11.2.1'," +
            "\n       'MODEL': 'iPhone10,4'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-64'," +
            "\n       'RSSI_2': '-70'," +
            "\n       'RSSI_3': '-78'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '46'," +
            "\n       'NAME': 'iPhone 6'," +
            "\n       'OS': '10.3.3'," +
            "\n       'MODEL': 'iPhone7,2'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-64'," +
            "\n       'RSSI_2': '-67'," +
            "\n       'RSSI_3': '-77'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '47'," +
            "\n       'NAME': 'iPod touch (Generation 6)'," +
            "\n       'OS': '11.2.1'," +
            "\n       'MODEL': 'iPod7,1'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-64'," +
            "\n       'RSSI_2': '-67'," +
            "\n       'RSSI_3': '-77'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '48'," +
            "\n       'NAME': 'Moto G5'," +
            "\n       'OS': '7.1'," +
            "\n       'MODEL': 'motorola Moto G (5) Plus'," +
            "\n       'CHIP_TYPE': '3'," +
            "\n       'RSSI_1': '-70'," +
            "\n       'RSSI_2': '-73'," +
            "\n       'RSSI_3': '-74'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '49'," +
            "\n       'NAME': 'Samsung S8'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-G950F'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-51'," +
            "\n       'RSSI_2': '-58'," +
            "\n       'RSSI_3': '-67'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '50'," +
            "\n       'NAME': 'Samsung S7'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-G935T'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-52'," +
            "\n       'RSSI_2': '-62'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '51'," +
            "\n       'NAME': 'Samsum A7 (2016)'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'samsung SM-A710FD'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-52'," +
            "\n       'RSSI_2': '-58'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '52'," +
            "\n       'NAME': 'Samsung On5'," +
            "\n       'OS': '6'," +
            "\n       'MODEL': 'samsung SM-G550T'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-52'," +
            "\n       'RSSI_2': '-55'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '53'," +
            "\n       'NAME': 'Google Pixel 1'," +
            "\n       'OS': '8.1.0'," +
            "\n       'MODEL': 'Google Pixel'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-36'," +
            "\n       'RSSI_2': '-40'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '54'," +
            "\n       'NAME': 'LG G6'," +
            "\n       'OS': '7'," +
            "\n       'MODEL': 'LGE LG-H870DS'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-49'," +
            "\n       'RSSI_2': '-54'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '55'," +
            "\n       'NAME': 'Moto E4'," +
            "\n       'OS': '7.1.1'," +
            "\n       'MODEL': 'motorola Moto E (4) Plus'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-58'," +
            "\n       'RSSI_2': '-64'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '56'," +
            "\n       'NAME': 'Mi6'," +
            "\n       'OS': '7.1.1'," +
            "\n       'MODEL': 'Xiaomi MI 6'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-48'," +
            "\n       'RSSI_2': '-56'," +
            "\n       'RSSI_3': '-58'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '57'," +
            "\n       'NAME': 'iPhone 8'," +
            "\n       'OS': '11.2.1'," +
            "\n       'MODEL': 'iPhone10,4'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-49'," +
            "\n       'RSSI_2': '-54'," +
            "\n       'RSSI_3': '-56'," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '58'," +
            "\n       'NAME': 'iPhone 6'," +
            "\n       'OS': '10.3.3'," +
            "\n       'MODEL': 'iPhone7,2'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-58'," +
            "\n       'RSSI_2': '-66'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '59'," +
            "\n       'NAME': 'iPod touch (Generation 6)'," +
            "\n       'OS': '11.2.1'," +
            "\n       'MODEL': 'iPod7,1'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-46'," +
            "\n       'RSSI_2': '-51'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }," +
            "\n      {" +
            "\n       'ID': '60'," +
            "\n       'NAME': 'Moto G5'," +
            "\n       'OS': '7.1'," +
            "\n       'MODEL': 'motorola Moto G (5) Plus'," +
            "\n       'CHIP_TYPE': '9'," +
            "\n       'RSSI_1': '-49'," +
            "\n       'RSSI_2': '-55'," +
            "\n       'RSSI_3': ''," +
            "\n       'DISTANCE': '1'" +
            "\n      }]}";
    }
}
