/*
 * Types marked ProtoContract are read and written by protobuf-net. It matches each property to its
 * ProtoMember number, not its name, so a property can be renamed freely but its number must stay
 * fixed. The remaining classes have no contract attributes and are plain holders. Enums inside
 * messages travel as their numeric value, so reordering members changes what is sent and read.
 */
using System.Collections.Generic;
using ProtoBuf;
using com.cyrodor.Access.Models.ModelsExtension.ModelsEnum;

// The card-simulator library's reader and wallet contracts, with the members the models use.
// Field numbers other than the config-support tags that ReaderExtensions names are this build's own.
namespace Cyrodor.SafeAccess.CardSimLib
{
    public enum StmChipType
    {
        /// <summary>
        /// As the first member this is 0, the value a StmChipType field holds when nothing sets it.
        /// </summary>
        UNKNOWN_STM_CHIP,
        USB_ART_REVB
    }
}

namespace Cyrodor.SafeAccess.CardSimLib.Proto
{
    [ProtoContract]
    public class Configuration
    {
        public enum CardOutput
        {
            /// <summary>
            /// WIEGAND is 0 and OSDP is 1 on the wire, and 0 is also what sensorOutput holds when
            /// the field is absent.
            /// </summary>
            CARD_OUTPUT_WIEGAND,
            CARD_OUTPUT_OSDP
        }

        [ProtoMember(1)] public byte[] friendlyName { get; set; }
        [ProtoMember(2)] public CardOutput sensorOutput { get; set; }
        [ProtoMember(3)] public bool autoSenseOsdp { get; set; }
        [ProtoMember(54)] public bool enableLeashingV3 { get; set; }
        /// <summary>
        /// A nested message; when the field is absent from the data, the property stays null.
        /// </summary>
        [ProtoMember(57)] public HelperLeashingConfig helperLeashingConfig { get; set; }
        [ProtoMember(60)] public bool leashingV3ContinuedAuthentication { get; set; }
    }

    [ProtoContract]
    public class HelperLeashingConfig
    {
        [ProtoMember(1)] public uint maxActivationRange { get; set; }
    }

    /// <summary>
    /// ReaderExtensions finds wifiProfileConfig by its position, so it stays the first member.
    /// </summary>
    [ProtoContract]
    public class WifiAppConfig
    {
        [ProtoMember(1)] public byte[] wifiProfileConfig { get; set; }
    }

    /// <summary>
    /// The configuration fields a reader accepts: proto field numbers, and per sub-message the same.
    /// </summary>
    [ProtoContract]
    public class ConfigSupportTags
    {
        /// <summary>
        /// Has no initializer, so Tags stays null when the data lists no tags.
        /// </summary>
        [ProtoMember(1)] public List<uint> Tags { get; set; }
        /// <summary>
        /// Starts as an empty list, so it can be walked without a null check. Each entry is another
        /// ConfigSupportTags, so the tree can nest to any depth.
        /// </summary>
        [ProtoMember(2)] public List<ConfigSupportTags> subMessageSupportTags { get; set; } = new List<ConfigSupportTags>();
        [ProtoMember(3)] public uint parentTag { get; set; }
    }

    public class HardwareInfo
    {
        public uint hardwareType { get; set; }

        /// <summary>
        /// The cast keeps the number as it is. For example, 2 gives BODDA_UART_HID, and a number
        /// past PROSSESS_BASE (18) gives an unnamed ChipType rather than UnSupported.
        /// </summary>
        public ChipType GetChipType() => (ChipType)hardwareType;
    }

    public enum ResponseUIType
    {
        ISecureAuthenticationResult
    }

    public class SensorVersion
    {
        public SamVersion Sam { get; set; }
    }

    public class SamVersion
    {
        public byte[] Serial { get; set; }
    }

    public class HardwareInfoResponse { }
    public class DecodedWifiInfo { }
    public class SamDetail { }
    public class FactoryConfig { }
    public class OSDPConf { }
    public class Ver { }
}

namespace Cyrodor.SafeAccess.CardSimLib.Proto.BitTransformation
{
    public class TransformationAlgorithm { }
}

namespace Cyrodor.SafeAccess.CardSimLib.Proto.Wallet
{
    [ProtoContract]
    public class Credential
    {
        [ProtoMember(1)] public uint Id { get; set; }
        [ProtoMember(2)] public uint activationRange { get; set; }
        [ProtoMember(3)] public uint buildingSystemId { get; set; }
        [ProtoMember(4)] public byte[] cardInfo { get; set; }
        [ProtoMember(5)] public byte[] cardWiegand { get; set; }
        [ProtoMember(6)] public int isDefault { get; set; }
    }

    [ProtoContract]
    public class CardSystem
    {
        [ProtoMember(1)] public uint Id { get; set; }
        [ProtoMember(2)] public uint buildingSystemId { get; set; }
        [ProtoMember(3)] public byte[] masterKey { get; set; }
    }
}

namespace Cyrodor.SafeAccess.CardSimLib.Proto.WalletWiegand
{
    /// <summary>
    /// Server card-format names without spaces and hyphens; Unknow is the fallback.
    /// </summary>
    public enum CredentialFormat
    {
        /// <summary>
        /// As the first member this is 0, the default of any CredentialFormat value.
        /// </summary>
        Unknow,
        PKI,
        Farpointe2,
        GenericWiegandBitstream,
        HIDCorporate100048,
        HIDU1000,
        Indala26bitcompatible,
        XceedID40bitRS2,
        AMAG37bitS10401WithFacility
    }
}

namespace com.cyrodor.Access.Models.ModelsExtension.ModelsEnum
{
    /// <summary>
    /// Reader hardware, read from the firmware version's Revision.
    /// </summary>
    public enum ChipType
    {
        /// <summary>
        /// Members take the values 0, 1, 2 and so on in order, and GetChipType casts to them, so
        /// inserting or reordering a member shifts the type of every reader.
        /// </summary>
        UnSupported,
        EASY_USB_12V_RELAY,
        BODDA_UART_HID,
        ELECTRON_IIC_HID,
        ELECTRON_UART_HID,
        EASY_INLINE,
        BODDA_IIC_HID,
        SPADE_USB_HID,
        EASY_RELAY,
        EASY_USB_HID,
        EASY_IOT_SENSOR,
        EASY_IOT_SENSOR_G3,
        SPADE_WIEGAND_HID,
        BODDA_USB_HID,
        Extender,
        DECAL,
        USB_BASE_OLD,
        RFIDEAS_BASE,
        PROSSESS_BASE
    }
}
