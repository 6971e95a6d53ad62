/*
 * Extension methods that classify a Reader and answer its feature questions, plus helpers that
 * convert device response codes and check strings. Most classification starts from GetChipType,
 * which reads the chip type from Version.Revision; the ByHardwareType variants read
 * Reader.HardwareType instead. Feature support is read from the tag lists in ConfigSupportTag and
 * WifiConfigSupportTag, and the current settings from OneConfigData. For the Wi-Fi profile, a
 * reflected property path is turned into a chain of tags, and each tag is checked one nesting
 * level down. Response codes go from hex text to ResponseCode, then to ConfigResultCode or a
 * two-byte payload.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Cyrodor.SafeAccess.CardSimLib;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using com.cyrodor.Access.Models.ModelsExtension.ModelsEnum;
using System;
using PropertyInfo = System.Reflection.PropertyInfo;

namespace com.cyrodor.Access.Models.ModelsExtension
{
    public static class ReaderExtensions
    {
        public const string SABRE_BL_NAME = "sabre-bl";
        /// <summary>
        /// ToResponseCode keeps only this many trailing characters of the input before it parses
        /// them as hex.
        /// </summary>
        private const int ResponseCodeLength = 5;
        /// <summary>
        /// Tag numbers looked up in ConfigSupportTag.Tags to tell whether the reader advertises
        /// each optional setting.
        /// </summary>
        private const uint EnableBeaconWakeupTag = 39;
        private const uint GlobalTransportKeyTag = 42;
        private const uint EnableLeashingV3Tag = 54;
        private const uint HelperLeashingConfigTag = 57;
        private const uint SelfEnrollTag = 59;
        private const uint LeashingV3ContinuedAuthenticationTag = 60;
        /// <summary>
        /// Fallback returned by getLeashingV3HelperRange when the helper range is unsupported or
        /// unset.
        /// </summary>
        private const uint DefaultMaxActivationRange = 900;
        /// <summary>
        /// Lookup for ToConfigResultCode. A ResponseCode that is not listed here maps to
        /// DataInvalid.
        /// </summary>
        private static readonly IDictionary<ResponseCode, ConfigResultCode> Mapping;

        static ReaderExtensions()
        {
            Mapping = new Dictionary<ResponseCode, ConfigResultCode>
            {
                {ResponseCode.SUCCESS, ConfigResultCode.Success},
                {ResponseCode.NO_SUPPORT, ConfigResultCode.NotSupport},
                {ResponseCode.DATA_INVALID, ConfigResultCode.DataInvalid},
                {ResponseCode.RESET_ERROR, ConfigResultCode.ResetError},
                {ResponseCode.SET_DATA_FAIL, ConfigResultCode.SetDataFail},
                {ResponseCode.TIMEOUT, ConfigResultCode.Timeout},
                {ResponseCode.WRONG_DATA_LENGTH, ConfigResultCode.WrongDataLength},
                {ResponseCode.UNKNOW, ConfigResultCode.Error},
                {ResponseCode.ST_SECURITY_ERROR, ConfigResultCode.WrongKeyError}
            };
        }
        /// <summary>
        /// Parses the hex tail of a reply. For example, "AB 90 00" keeps its last five characters
        /// "90 00", drops the space to get "9000", and casts 0x9000 to ResponseCode. Null or empty
        /// input returns UNKNOW at once. A parse failure is logged and also gives UNKNOW, so
        /// callers never see an exception.
        /// </summary>
        public static ResponseCode ToResponseCode(this String code)
        {
            var responseCode = ResponseCode.UNKNOW;

            try
            {
                if (string.IsNullOrEmpty(code))
                {
                    return ResponseCode.UNKNOW;
                }

                if (code.Length > ResponseCodeLength)
                {
                    // Input longer than five characters is cut to its tail. Shorter input is
                    // parsed whole.
                    code = code.Substring(code.Length - ResponseCodeLength, ResponseCodeLength);
                }

                code = code.Replace(" ", "");
                responseCode = (ResponseCode)Int32.Parse(code, NumberStyles.HexNumber);
            }
            catch (Exception e)
            {
                AppLogger.Error("ReaderExtensions",
                    String.Format("{0} {1}", "ToResponseCode code not existed:", code), e);
            }

            return responseCode;
        }
        /// <summary>
        /// The enum "X" format pads to the width of the enum's underlying type, and the first four
        /// hex digits are dropped. For an Int32-backed value 0x9000, "00009000" becomes "9000".
        /// </summary>
        public static string AsString(this ResponseCode code)
        {
            return code.ToString("X").Substring(4);
        }

        /// <summary>
        /// Splits the four hex digits from AsString into two bytes, high byte first. For example,
        /// "9000" becomes { 0x90, 0x00 }. The method relies on AsString returning exactly four
        /// digits.
        /// </summary>
        public static byte[] AsBytes(this ResponseCode responseCode)
        {
            byte[] responsePayload = new byte[2];

            string rp_Code = AsString(responseCode);
            var code1 = Int32.Parse(rp_Code.Substring(0, 2), NumberStyles.HexNumber);
            var code2 = Int32.Parse(rp_Code.Substring(2), NumberStyles.HexNumber);

            Byte byteCode1 = Convert.ToByte(code1);
            Byte byteCode2 = Convert.ToByte(code2);

            responsePayload[0] = byteCode1;
            responsePayload[1] = byteCode2;

            return responsePayload;
        }

        /// <summary>
        /// Any code not in Mapping is logged and reported as DataInvalid rather than throwing.
        /// </summary>
        public static ConfigResultCode ToConfigResultCode(this ResponseCode code)
        {
            var result = ConfigResultCode.DataInvalid;

            if (Mapping.ContainsKey(code))
            {
                result = Mapping[code];
            }
            else
            {
                AppLogger.Info("ToConfigResultCode", $"Response Code not existed: {code}");
            }

            return result;
        }

        /// <summary>
        /// Two chip types qualify directly. Any other chip qualifies only if it is relay, inline or
        /// an HID R module.
        /// </summary>
        public static bool IsSupportCustomMode(this Reader reader)
        {
            ChipType chipType = reader.GetChipType();

            switch (chipType)
            {
                case ChipType.EASY_USB_12V_RELAY:
                case ChipType.BODDA_UART_HID:
                {
                    return true;
                }
                default:
                {
                    return reader.IsRelayOrInline() || reader.IsHidRModule();
                }
            }
        }

        public static bool IsRelayOrInline(this Reader reader)
        {
            return reader.IsRelay() || reader.IsInline();
        }

        /// <summary>
        /// True for relay or inline chips, for both RFIDEAS_BASE and PROSSESS_BASE chips, and for
        /// either IoT sensor generation.
        /// </summary>
        public static bool IsSupportRelayLockMode(this Reader reader)
        {
            return reader.IsRelayOrInline() || reader.IsBSIorProxess() || reader.IsIotSensor();
        }

        public static bool IsHidRModule(this Reader reader)
        {
            return IsHidRModule(reader.GetChipType());
        }

        public static bool IsIotSensorG3(this Reader reader)
        {
            return IsIotSensorG3(reader.GetChipType());
        }

        public static bool IsHidRModuleG3OrG4(this Reader reader)
        {
            return IsHidRModuleG3OrG4(reader.GetChipType());
        }

        /// <summary>
        /// HardwareType of zero or less means no hardware type is known, so the answer is false
        /// before any cast. This guard is shared by every ByHardwareType method.
        /// </summary>
        public static bool IsIotSensorG3ByHardwareType(this Reader reader)
        {
            if (reader.HardwareType <= 0)
            {
                return false;
            }

            return IsIotSensorG3((ChipType) reader.HardwareType);
        }

        public static bool IsHidRModuleG3OrG4ByHardwareType(this Reader reader)
        {
            if (reader.HardwareType <= 0)
            {
                return false;
            }

            return IsHidRModuleG3OrG4((ChipType) reader.HardwareType);
        }

        public static bool IsHidRModule(this HardwareInfo hardware)
        {
            return IsHidRModule(hardware.GetChipType());
        }

        public static bool IsHidRModuleByHardwareType(this Reader reader)
        {
            if (reader.HardwareType <= 0)
            {
                return false;
            }

            return IsHidRModule((ChipType) reader.HardwareType);
        }

        /// <summary>
        /// ELECTRON_IIC_HID qualifies directly. Other chips qualify as IoT sensors, HID R modules
        /// or inline chips. IsSupportOSDP applies the same rule.
        /// </summary>
        public static bool IsSupportWifi(this Reader reader)
        {
            ChipType chipType = reader.GetChipType();
            switch (chipType)
            {
                case ChipType.ELECTRON_IIC_HID:
                    return true;
                default:
                    return reader.IsIotSensor() || reader.IsHidRModule() || reader.IsInline();
            }
        }

        public static bool IsVirtualWalletSupport(this Reader reader)
        {
            ChipType chipType = reader.GetChipType();
            return chipType == ChipType.ELECTRON_IIC_HID || chipType == ChipType.ELECTRON_UART_HID;
        }

        public static bool IsSupportOSDP(this Reader reader)
        {
            ChipType chipType = reader.GetChipType();
            switch (chipType)
            {
                case ChipType.ELECTRON_IIC_HID:
                    return true;
                default:
                    return reader.IsIotSensor() || reader.IsHidRModule() || reader.IsInline();
            }
        }

        /// <summary>
        /// Needs a known version and Wi-Fi support, and a build strictly above 230. Build 231
        /// passes and build 230 does not.
        /// </summary>
        public static bool IsSupportAuthCommandV2(this Reader reader)
        {
            if (reader.Version == null)
            {
                return false;
            }

            if (!reader.IsSupportWifi())
            {
                return false;
            }

            return reader.Version.Build > 230;
        }

        public static bool IsInline(this Reader reader)
        {
            return IsInline(reader.GetChipType());
        }

        public static bool IsInlineByHardwareType(this Reader reader)
        {
            if (reader.HardwareType <= 0)
            {
                return false;
            }

            return IsInline((ChipType) reader.HardwareType);
        }

        private static bool IsInline(ChipType chipType)
        {
            // These three chip types count as inline. IsInlineG3ByHardwareType accepts only the
            // BODDA_IIC_HID one of them.
            return chipType == ChipType.EASY_INLINE
                   || chipType == ChipType.BODDA_IIC_HID
                   || chipType == ChipType.SPADE_USB_HID;
        }

        private static bool IsBodaInline(ChipType chipType)
        {
            return ChipType.BODDA_IIC_HID == chipType;
        }

        public static bool IsInlineG3ByHardwareType(this Reader reader)
        {
            if (reader.HardwareType <= 0)
            {
                return false;
            }

            return IsBodaInline((ChipType) reader.HardwareType);
        }

        public static bool IsRelay(this Reader reader)
        {
            return reader.GetChipType() == ChipType.EASY_RELAY;
        }

        /// <summary>
        /// A reader counts as new only when its serial is exactly sixteen '0' characters. A null
        /// serial gives false.
        /// </summary>
        public static bool IsNewReader(this Reader reader)
        {
            return string.Equals(reader.Serial, "0000000000000000");
        }

        /// <summary>
        /// Reads the chip type from the firmware version's Revision field, not from HardwareType. A
        /// null reader or null Version gives UnSupported, and so does any exception thrown while
        /// reading it. Because of this, the classifiers built on this method return false for an
        /// unknown reader instead of throwing.
        /// </summary>
        public static ChipType GetChipType(this Reader reader)
        {
            ChipType chipType;

            try
            {
                if (reader?.Version == null)
                {
                    return ChipType.UnSupported;
                }

                chipType = (ChipType) reader.Version.Revision;
            }
            catch
            {
                return ChipType.UnSupported;
            }

            return chipType;
        }

        /// <summary>
        /// EASY_USB_HID counts as an HID R module, as do both chips accepted by IsHidRModuleG3OrG4.
        /// </summary>
        private static bool IsHidRModule(ChipType chipType)
        {
            if (chipType == ChipType.EASY_USB_HID)
            {
                return true;
            }

            return IsHidRModuleG3OrG4(chipType);
        }

        private static bool IsIotSensorG3(ChipType chipType)
        {
            return chipType == ChipType.EASY_IOT_SENSOR_G3;
        }

        private static bool IsHidRModuleG3OrG4(ChipType chipType)
        {
            return chipType == ChipType.SPADE_WIEGAND_HID || chipType == ChipType.BODDA_USB_HID;
        }

        public static bool IsIotSensor(this Reader reader)
        {
            return IsIotSensor(reader.GetChipType());
        }

        public static bool IsIotSensorByHardwareType(this Reader reader)
        {
            if (reader.HardwareType <= 0)
            {
                return false;
            }

            return IsIotSensor((ChipType) reader.HardwareType);
        }

        /// <summary>
        /// EASY_IOT_SENSOR counts as an IoT sensor, as does the G3 sensor chip.
        /// </summary>
        private static bool IsIotSensor(ChipType chipType)
        {
            if (chipType == ChipType.EASY_IOT_SENSOR)
            {
                return true;
            }

            return IsIotSensorG3(chipType);
        }

        public static bool IsExtender(this Reader reader)
        {
            return reader.GetChipType() == ChipType.Extender;
        }

        public static bool IsDecal(this Reader reader)
        {
            return reader.GetChipType() == ChipType.DECAL;
        }

        public static bool IsUsb(this Reader reader)
        {
            return reader.GetChipType() == ChipType.USB_BASE_OLD;
        }

        /// <summary>
        /// Only the USB_BASE_OLD chip is checked for the USB_ART_REVB STM chip type. Other chips
        /// return false.
        /// </summary>
        public static bool IsUsbKeyboard(this Reader reader)
        {
            if (reader.IsUsb())
            {
                return reader.StmChipType == StmChipType.USB_ART_REVB;
            }

            return false;
        }

        public static bool IsBSIorProxess(this Reader reader)
        {
            if (reader.GetChipType() == ChipType.RFIDEAS_BASE)
            {
                return true;
            }

            return reader.GetChipType() == ChipType.PROSSESS_BASE;
        }

        /// <summary>
        /// Only checks that the reader reported a tag list. It does not look for any particular
        /// tag.
        /// </summary>
        public static bool IsSupportOneCommand(this Reader reader)
        {
            return reader.ConfigSupportTag?.Tags != null;
        }

        public static bool IsSupportWifiOneCommand(this Reader reader)
        {
            return reader.WifiConfigSupportTag?.Tags != null;
        }

        /// <summary>
        /// Virtual wallet chips are excluded outright. Otherwise the reader must report Wi-Fi tags,
        /// and every tag on the reflected path to the wifiProfileConfig property must be advertised
        /// level by level.
        /// </summary>
        public static bool IsSupportWifiProfile(this Reader reader)
        {
            if (reader.IsVirtualWalletSupport())
            {
                return false;
            }

            return reader.WifiConfigSupportTag?.Tags != null && checkConfigSupportTag(reader.WifiConfigSupportTag, reader.WifiOneConfigData, "wifiProfileConfig");
        }

        public static bool IsSupportLeashingV3(this Reader reader)
        {
            return reader.ConfigSupportTag?.Tags?.Contains(EnableLeashingV3Tag) ?? false;
        }

        public static bool IsLeashingV3(this Reader reader)
        {
            return reader.OneConfigData?.enableLeashingV3 ?? false;
        }

        /// <summary>
        /// Continued authentication is reported only when leashing V3 is enabled in OneConfigData
        /// and its tag is advertised.
        /// </summary>
        public static bool IsSupportLeashingV3ContinuedAuthentication(this Reader reader)
        {
            if (!reader.IsLeashingV3())
            {
                return false;
            }

            return reader.ConfigSupportTag?.Tags?.Contains(LeashingV3ContinuedAuthenticationTag) ?? false;
        }

        public static bool IsEnableLeashingV3ContinuedAuthentication(this Reader reader)
        {
            return reader.OneConfigData?.leashingV3ContinuedAuthentication ?? false;
        }

        public static bool IsSupportLeashingV3HelperRange(this Reader reader)
        {
            if (!reader.IsLeashingV3())
            {
                return false;
            }

            return reader.ConfigSupportTag?.Tags?.Contains(HelperLeashingConfigTag) ?? false;
        }

        /// <summary>
        /// Returns the configured maxActivationRange only when the helper range is supported and
        /// set. Otherwise it returns 900, the same value whether support is missing or any object
        /// in the config chain is null.
        /// </summary>
        public static long getLeashingV3HelperRange(this Reader reader)
        {
            uint result;

            if (!IsSupportLeashingV3HelperRange(reader))
            {
                result = DefaultMaxActivationRange;
                return result;
            }

            var maxActivationRange = reader.OneConfigData?.helperLeashingConfig?.maxActivationRange;

            result = maxActivationRange ?? DefaultMaxActivationRange;

            return result;
        }

        public static bool IsSabreBl(this Reader reader)
        {
            return SABRE_BL_NAME.Equals(reader.Name);
        }

        public static bool IsSupportBeaconWakeup(this Reader reader)
        {
            return reader.ConfigSupportTag?.Tags?.Contains(EnableBeaconWakeupTag) ?? false;
        }

        public static bool IsSupportGlobalTransportKey(this Reader reader)
        {
            return reader.ConfigSupportTag?.Tags?.Contains(GlobalTransportKeyTag) ?? false;
        }

        public static bool HasSelfEnrollValue(this Reader reader)
        {
            return reader.ConfigSupportTag?.Tags?.Contains(SelfEnrollTag) ?? false;
        }

        /// <summary>
        /// Walks a colon-separated tag path such as "3:2". Tag 3 must be in the top-level Tags, and
        /// then tag 2 must be in the sub-message list whose parentTag is 3. A missing sub-message
        /// makes the next level fail. An empty path, meaning the field was not found, throws inside
        /// uint.Parse and is caught, so the result is false. data must not be null, because GetType
        /// runs before the try block.
        /// </summary>
        private static bool checkConfigSupportTag(ConfigSupportTags tags, object data, string fieldPath)
        {
            var path = getFieldPath(data.GetType().GetProperties(), fieldPath);
            AppLogger.Info("checkConfigSupportTag", "PATH : " + path);

            try
            {
                var levels = new[] {path};

                if (path.Contains(":"))
                {
                    levels = path.Split(':');
                }

                ConfigSupportTags currentTag = tags;
                var count = 0;
                while (count < levels.Length)
                {
                    var currentPath = levels[count];
                    var tag = uint.Parse(currentPath);

                    // currentTag becomes null when the previous level had no matching sub-message
                    // list. That counts as unsupported rather than an error.
                    if (currentTag == null || !currentTag.Tags.Contains(tag))
                    {
                        return false;
                    }

                    currentTag =
                        currentTag.subMessageSupportTags.FirstOrDefault(x => x.parentTag == tag);
                    count++;
                }

                return true;
            }
            catch (Exception e)
            {
                AppLogger.Error("checkConfigSupportTag", "check Support Tag Exception", e);
            }

            return false;
        }

        /// <summary>
        /// Depth-first search over the properties as reflection returns them, building 1-based
        /// positions joined by colons. If the target is the second property of the type of the
        /// third property, the result is "3:2". The positions are used directly as tag numbers by
        /// checkConfigSupportTag. The search stops at the first match, and an empty string means no
        /// match.
        /// </summary>
        private static string getFieldPath(PropertyInfo[] properties, string fieldPath)
        {
            var result = string.Empty;
            var count = 0;
            
            while (count < properties.Length)
            {
                var property = properties[count];
                if (property.Name == fieldPath)
                {
                    result = (count + 1).ToString();
                    break;
                }

                var subResult = getFieldPath(property.PropertyType.GetProperties(), fieldPath);

                if (!string.IsNullOrEmpty(subResult))
                {
                    // result is still empty at this point, so this sets the prefix of the current
                    // position followed by the nested path.
                    result += string.Format("{0}:{1}", count + 1, subResult);
                    break;
                }
                
                count++;
            }
            
            return result;
        }

        /// <summary>
        /// Counts as Gen3 or Gen4 when the chip is one of the G3/G4 HID R modules, the
        /// BODDA_IIC_HID inline chip or the G3 IoT sensor.
        /// </summary>
        public static bool IsGen3OrGen4(this Reader reader)
        {
            if (reader.IsHidRModuleG3OrG4() || IsBodaInline(reader.GetChipType()))
            {
                return true;
            }

            return reader.IsIotSensorG3();
        }

        /// <summary>
        /// A reader with no helper identifier is never a helper. Otherwise the identifiers are
        /// compared with case-sensitive string equality.
        /// </summary>
        public static bool IsHelper(this Reader reader, string guid)
        {
            if (!StringUtils.IsNullOrEmpty(reader.HelperIdentifier))
            {
                return reader.HelperIdentifier.Equals(guid);
            }

            return false;
        }

        /// <summary>
        /// Prefers a non-empty friendly name and falls back to Name, which may itself be null.
        /// </summary>
        public static string GetName(this Reader reader)
        {
            if (!string.IsNullOrEmpty(reader.FriendlyName))
            {
                return reader.FriendlyName;
            }

            return reader.Name;
        }

        /// <summary>
        /// The class " -/" is a range from space to '/', so besides letters and digits it keeps
        /// space and the punctuation in that range. All other characters are removed. A null name
        /// makes Regex.Replace throw ArgumentNullException.
        /// </summary>
        public static string NormalizeReaderName(this string name)
        {
            var rgx = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9 -/]");
            return rgx.Replace(name, "");
        }

        public static string ContainsUnicodeCharacter(this string text)
        {
            string builtString = default(string);

            if (!string.IsNullOrEmpty(text))
            {
                var builder = new System.Text.StringBuilder();
                // If the value of any character in the string is greater than 255 
                // then it means that the character is not part of ANSI:
                //
                // Encoding 1252 - Latin alphabet Windows Western (ANSI)
                var asciiBytes = System.Text.Encoding.GetEncoding(1252).GetBytes(text);

                for (var i = 0; i < asciiBytes.Length; i++)
                {
                    // Unmappable characters are encoded as '?' (byte 63), so a '?' byte counts
                    // only when the source character was not a real '?'. This index match assumes
                    // one byte per character.
                    if (asciiBytes[i] > 255 || (asciiBytes[i] == 63 && !text[i].Equals('?')))
                    {
                        builder.Append($"{text[i]} ");
                        continue;
                    }
                }

                builtString = builder.ToString();
            }

            if (string.IsNullOrEmpty(builtString))
            {
                return String.Empty;
            }

            return builtString.TrimEnd();
        }

        /// <summary>
        /// Anti-passback is applied after Success, Ignore or CredentialNotEffect. Every other
        /// result skips it.
        /// </summary>
        public static bool NeedApplyAntiPassback(this OpenResult openResult)
        {
            if (openResult == OpenResult.Success || openResult == OpenResult.Ignore)
            {
                return true;
            }

            return openResult == OpenResult.CredentialNotEffect;
        }

        /// <summary>
        /// OSDP output is reported when it is chosen explicitly or when auto-sensing of OSDP is on.
        /// </summary>
        public static bool IsOsdpCardOutput(this Configuration configuration)
        {
            if (configuration.sensorOutput == Configuration.CardOutput.CARD_OUTPUT_OSDP)
            {
                return true;
            }

            return configuration.autoSenseOsdp;
        }

        /// <summary>
        /// There are three routes to allow OSDP configuration. The reader can support OSDP with
        /// HidRModuleOutput equal to 3. A G3/G4 HID R module can have autoSenseOsdp set. A G3 IoT
        /// sensor can have autoSenseOsdp set. A missing OneConfigData counts as auto-sense off.
        /// </summary>
        public static bool AllowConfigOsdp(this Reader reader)
        {
            if (reader.IsSupportOSDP() && reader.HidRModuleOutput == 3)
            {
                return true;
            }

            if (reader.IsHidRModuleG3OrG4() && (reader.OneConfigData?.autoSenseOsdp ?? false))
            {
                return true;
            }

            if (!reader.IsIotSensorG3())
            {
                return false;
            }

            return reader.OneConfigData?.autoSenseOsdp ?? false;
        }
    }
}
