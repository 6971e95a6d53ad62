/*
 * Exercises the reader model and its helper types with xUnit. Most readers are parsed from
 * server-style JSON text passed through J, checked property by property, then written back with
 * ToPost and compared key by key. Protobuf configuration goes in as hex built by Hex and comes
 * back in the post body as base64, so that check compares bytes rather than strings. Other tests
 * derive identity from the serial, hardware support from the fourth Version component, result
 * codes from status-word text, and RSSI averages from samples timestamped relative to
 * DateTime.Now. Each test builds its own objects, so no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.cyrodor.Access.Models;
using com.cyrodor.Access.Models.ModelsExtension;
using com.cyrodor.Access.Models.ModelsExtension.ModelsEnum;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using Xunit;
using static Json;

// Readers: identity, configuration, support, replies, signal and sync (003b jobs 1-10).
public class ReaderTests
{
    /// <summary>
    /// Serializes any protobuf message into a fresh MemoryStream and returns its bytes as uppercase
    /// hex with no separators, which is the form the CONFIGURATIONS field is given in below.
    /// </summary>
    static string Hex<T>(T message)
    {
        var stream = new MemoryStream();
        // ToArray returns the whole written buffer whatever the stream position is, so no rewind
        // is needed before reading the bytes.
        ProtoBuf.Serializer.Serialize(stream, message);
        return Convert.ToHexString(stream.ToArray());
    }

    /// <summary>
    /// Builds an empty Reader and fills it in place from the JSON, so every field the JSON omits
    /// keeps its constructor default.
    /// </summary>
    static Reader Parsed(string json)
    {
        var r = new Reader();
        r.Parse(J(json));
        return r;
    }

    [Fact]
    public void ReaderIsReadWithItsConfigurationAndWrittenBack()
    {
        // The configuration object is the input, encoded inline, and it is also the expected bytes
        // of the round trip.
        var config = new Configuration { enableLeashingV3 = true, helperLeashingConfig = new HelperLeashingConfig { maxActivationRange = 450 } };
        var r = Parsed(@"{'READER_KEY':21,'SERIAL_NUMBER':'000000A1000000B2','NAME':'SABRE-Front Door','FRIENDLY_NAME':'Lobby',
            'TYPE':'Parking gate','SENSOR_TYPE':'GATE','POWER_STRENGTH':'20 dBm','AUTO_DISCONNECT':'-90','STATUS':'P',
            'LOCATION':'@48.85,2.35,0z','CO_ORDINATE':'12;40','BUILDING_SYSTEM_KEY':11,'DEVICE_NUMBER':0,'ANTI_PASSBACK':'2.5',
            'CONFIGURATIONS':'" + Hex(config) + @"','DEVICE_OUTPUT':['{3}','{5}'],'WIEGAND_OUTPUT':'OSDP_LINES',
            'FIRMWARES_TO_UPDATE':[{'FIRMWARE_KEY':7,'TARGET_S_O_C':'SA','STATUS':'R','VERSION_NUMBER':'2.1'}],'UPDATED':1700000000000,
            'PRIMARY_CONTACT':{'USER_KEY':5,'USERNAME':'ann'},'CUSTOM':{'LEASHING_DISTANCE':3}}");
        Assert.Equal((21L, "SABRE-Front Door", "Lobby"), (r.ID, r.Name, r.FriendlyName));
        // TxPower is read as the number 20 from the text '20 dBm', and AutoDisconnect as a signed
        // byte from '-90'; the post body must reproduce both original strings.
        Assert.Equal((ReaderType.ParkingGate, SensorType.GATE, 20, (sbyte)-90), (r.Type, r.SensorType, r.TxPower, r.AutoDisconnect));
        // STATUS 'P' maps to ReaderStatus.Pending while the boolean Status stays false, so the two
        // properties cannot stand in for each other.
        Assert.Equal((ReaderStatus.Pending, false), (r.ReaderStatus, r.Status));
        // LOCATION '@48.85,2.35,0z' yields latitude 48.85 and longitude 2.35, and CO_ORDINATE
        // '12;40' splits at the semicolon into X 12 and Y 40.
        Assert.Equal((48.85, 2.35, 12d, 40d), (r.LocationLatitude, r.LocationLongtitude, r.CoOrdinateX, r.CoOrdinateY));
        Assert.Equal((11L, 0L, 2.5), (r.BuildingSystemId, r.DeviceNumber, r.AntiPassBack));
        // The braced entries '{3}' and '{5}' in DEVICE_OUTPUT become the plain integers 3 and 5.
        Assert.Equal(new[] { 3, 5 }, r.InLineIotModuleOutput);
        // The hex CONFIGURATIONS text is decoded into OneConfigData, so the nested activation
        // range set above reads back as 450.
        Assert.Equal(450u, r.OneConfigData.helperLeashingConfig.maxActivationRange);
        // Target 'SA' and status 'R' map to FirmwareType.SOCApplication and
        // FirmwareStatus.Release.
        Assert.Equal((FirmwareType.SOCApplication, FirmwareStatus.Release), (r.FirmwaresToUpdate[0].TargetSOC, r.FirmwaresToUpdate[0].Status));
        Assert.Equal((WiegandOutput.OSDP_LINES, "ann", 3L), (r.WiegandOutput, r.PrimaryContact.UserName, r.Custom.LeashingDistance));
        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20), r.LastChange);

        // Sets the key list that the post body is expected to carry as FIRMWARE_KEYS_TO_UPDATE.
        r.FirmwaresKeyToUpdate = new List<long> { 7 };
        var post = r.ToPost();
        Assert.Equal(("P", "20 dBm", "Parking gate", "-90"), ((string)post["STATUS"], (string)post["POWER_STRENGTH"], (string)post["TYPE"], (string)post["AUTO_DISCONNECT"]));
        Assert.Equal(("@48.85,2.35,0z", "12;40", 11L, 0L), ((string)post["LOCATION"], (string)post["CO_ORDINATE"], (long)post["BUILDING_SYSTEM_KEY"], (long)post["DEVICE_NUMBER"]));
        // CONFIGURATIONS was read as hex but is written as base64, so both sides are turned into
        // bytes before they are compared.
        Assert.Equal(Convert.FromHexString(Hex(config)), Convert.FromBase64String((string)post["CONFIGURATIONS"]));
        Assert.Equal(new[] { 3, 5 }, post["DEVICE_OUTPUT"].Select(t => (int)t));
        Assert.Equal(7L, (long)post["FIRMWARE_KEYS_TO_UPDATE"][0]);
        Assert.Equal(("OSDP_LINES", "000000A1000000B2", "ann"), ((string)post["WIEGAND_OUTPUT"], (string)post["SERIAL_NUMBER"], (string)post["PRIMARY_CONTACT"]["USERNAME"]));
        Assert.Equal(1700000000000L, (long)post["UPDATED"]);
        // Values that were never set, a secondary contact and a relay state, must be absent from
        // the post body, not written as null.
        Assert.False(post.ContainsKey("SECONDARY_CONTACT_KEY") || post.ContainsKey("RELAY_STATE"));
    }

    [Fact]
    public void ReaderIdentityComesFromItsSerial()
    {
        var r = new Reader { Serial = "000000A1000000B2" };
        // The serial has 16 hex digits: '000000A1' gives card system id 0xA1 and '000000B2' gives
        // reader id 0xB2.
        Assert.Equal((0xA1, 0xB2), (r.CardSystemIdFromSerial, r.ReaderIdFromSerial));
        Assert.Equal(Reader.generateReaderID(0xA1, 0xB2), Reader.generateReaderID("000000A1000000B2"));
        // The cache id packs both halves into one long with the card system id in the high 32
        // bits, 0xA1 << 32 | 0xB2, written as decimal text.
        Assert.Equal((0xA1L << 32 | 0xB2).ToString(), r.CacheId());
        Assert.Equal(0xA1, r.CardSystemID);
        // An empty serial gives -1 instead of throwing.
        Assert.Equal(-1, Reader.generateReaderID(""));
        Assert.True(r.Equals(new Reader { Serial = "000000A1000000B2" }));
        // SimplyReaderName drops the first word of the name and returns 'Front' from the two-word
        // name.
        Assert.Equal("Front", Reader.SimplyReaderName("000000A1000000B2", "SABRE Front"));
        Assert.True(new Reader { Serial = Reader.DEFAULT_SERIAL }.IsNewReader());

        var p = new SerialParser("0000ABCD00001234");
        Assert.Equal(("ABCD", "1234"), (p.BeaconMajor, p.BeaconMinor));
        var fromIds = new SerialParser(0x0102, 0x0304);
        // When the parser is built from numbers, the id text follows machine byte order: on
        // little-endian hardware 0x0102 becomes 00000201. The expected string therefore depends on
        // BitConverter.IsLittleEndian.
        Assert.Equal(BitConverter.IsLittleEndian ? "00000201" + "00000403" : "00000102" + "00000304", fromIds.ManufactureDataID);
        var parsed = new SerialParser();
        // A parse from JSON splits MANUFACTURE_DATA_ID in the same way, and ToPost writes the full
        // 16-digit text back unchanged.
        parsed.Parse(J("{'MANUFACTURE_DATA_ID':'0000ABCD00001234','DOOR_NAME':'Front','S_A_B_R_KEY':'k'}"));
        Assert.Equal(("ABCD", "Front"), (parsed.BeaconMajor, parsed.DoorName));
        Assert.Equal("0000ABCD00001234", (string)parsed.ToPost()["MANUFACTURE_DATA_ID"]);
    }

    [Theory]
    [InlineData(ChipType.EASY_RELAY, true, false, false, false)]
    [InlineData(ChipType.SPADE_WIEGAND_HID, false, true, true, true)]
    [InlineData(ChipType.ELECTRON_IIC_HID, false, false, false, true)]
    [InlineData(ChipType.EASY_IOT_SENSOR_G3, false, false, true, true)]
    [InlineData(ChipType.DECAL, false, false, false, false)]
    public void ReaderHardwareSupportFollowsItsChip(ChipType chip, bool relay, bool hidModule, bool gen3or4, bool wifi)
    {
        // Only the fourth Version component holds the chip value, and GetChipType must return that
        // chip.
        var r = new Reader { Version = new Version(1, 0, 240, (int)chip) };
        Assert.Equal((chip, relay, hidModule, gen3or4, wifi), (r.GetChipType(), r.IsRelayOrInline(), r.IsHidRModule(), r.IsGen3OrGen4(), r.IsSupportWifi()));
        // For every chip listed, support for auth command v2 is expected to match wifi support.
        Assert.Equal(wifi, r.IsSupportAuthCommandV2());
        // HardwareInfo answers IsHidRModule from its raw hardwareType alone and must agree with
        // the reader's answer for the same chip.
        Assert.Equal(hidModule, new HardwareInfo { hardwareType = (uint)chip }.IsHidRModule());
        Assert.Equal((int)chip, r.HardwareType);
    }

    [Fact]
    public void ReaderFirmwareSupportFollowsItsConfigTags()
    {
        var r = new Reader { OneConfigData = new Configuration { enableLeashingV3 = true, autoSenseOsdp = true } };
        // With no support tags, IsSupportOneCommand is false even though the configuration enables
        // leashing v3.
        Assert.False(r.IsSupportOneCommand());
        // With no helperLeashingConfig the helper range falls back to 900. Adding tags leaves it
        // at 900, and only an explicit maxActivationRange overrides it.
        Assert.Equal(900, r.getLeashingV3HelperRange());
        // With these four tag values present, the three capability checks below pass, while global
        // transport key and self enroll stay off.
        r.ConfigSupportTag = new ConfigSupportTags { Tags = new List<uint> { 39, 54, 57, 60 } };
        Assert.True(r.IsSupportOneCommand() && r.IsSupportBeaconWakeup() && r.IsSupportLeashingV3ContinuedAuthentication());
        Assert.False(r.IsSupportGlobalTransportKey() || r.HasSelfEnrollValue());
        Assert.Equal(900, r.getLeashingV3HelperRange());
        r.OneConfigData.helperLeashingConfig = new HelperLeashingConfig { maxActivationRange = 300 };
        Assert.Equal(300, r.getLeashingV3HelperRange());
        // Setting autoSenseOsdp in the configuration is enough for IsOsdpCardOutput.
        Assert.True(r.OneConfigData.IsOsdpCardOutput());

        // Wifi profile support needs a WifiConfigSupportTag entry and also a wifi-capable chip.
        // Switching the chip to ELECTRON_UART_HID turns it off even though the tag is still
        // present.
        Assert.False(r.IsSupportWifiProfile());
        r.WifiConfigSupportTag = new ConfigSupportTags { Tags = new List<uint> { 1 } };
        Assert.True(r.IsSupportWifiProfile());
        r.Version = new Version(1, 0, 0, (int)ChipType.ELECTRON_UART_HID);
        Assert.False(r.IsSupportWifiProfile());
    }

    /// <summary>
    /// Spaces inside a word are tolerated, as in '90 00', and a three-byte text still maps to a
    /// known code. Text that cannot be parsed, such as 'zz', gives UNKNOW and Error. An unlisted
    /// word such as 1234 keeps 0x1234 as its code and maps to DataInvalid.
    /// </summary>
    [Theory]
    [InlineData("90 00", ResponseCode.SUCCESS, ConfigResultCode.Success)]
    [InlineData("AB 6D 00", ResponseCode.NO_SUPPORT, ConfigResultCode.NotSupport)]
    [InlineData("6982", ResponseCode.ST_SECURITY_ERROR, ConfigResultCode.WrongKeyError)]
    [InlineData("zz", ResponseCode.UNKNOW, ConfigResultCode.Error)]
    [InlineData("1234", (ResponseCode)0x1234, ConfigResultCode.DataInvalid)]
    public void ReaderStatusWordsBecomeResultCodes(string word, ResponseCode code, ConfigResultCode result)
    {
        Assert.Equal((code, result), (word.ToResponseCode(), word.ToResponseCode().ToConfigResultCode()));
    }

    [Fact]
    public void ReaderRepliesAreRead()
    {
        // SUCCESS renders as '9000' both as text and as its two bytes in hex.
        Assert.Equal(("9000", "9000"), (ResponseCode.SUCCESS.AsString(), Convert.ToHexString(ResponseCode.SUCCESS.AsBytes())));
        // An empty DATA_ENC counts as no reply and maps to BlueDidNotRespond, while the non-empty
        // payload below maps to Success.
        var empty = new ReaderCommandResponse(J("{'DATA_ENC':'','ACTION_CODE':'REBOOT','CONFIG_PROCESS_UUID':'u1'}"));
        Assert.Equal((ConfigResultCode.BlueDidNotRespond, SabreActionCode.REBOOT, "u1"), (empty.ResultCode, empty.ActionCode, empty.ConfigProcessUuid));
        var answered = new ReaderCommandResponse(J("{'DATA_ENC':'A1B2','ACTION_CODE':'SAVING'}"));
        Assert.Equal((ConfigResultCode.Success, "A1B2"), (answered.ResultCode, answered.DataEncrypted));
        Assert.Equal("A1B2", (string)answered.ToPost()["DATA_ENC"]);

        var check = new ReaderCommandCheckResponse(J(@"{'DATA':['c1','c2'],'WARNING_CODES':['S000003W','X1'],'DEVICE_TYPE':4,
            'BLE_MAC_ADDRESS':'AA:BB','EXTENSION_CONFIGS':[{'ORIGINAL_STEP':'WriteName','EXTENSION_STEPS':['WriteUUID','Reboot']}]}"));
        Assert.Equal(new[] { "c1", "c2" }, check.Datas);
        // Only the recognised warning code becomes an enum entry; the unknown 'X1' is dropped
        // instead of failing the parse.
        Assert.Equal(new[] { CHECK_CONFIG_WARNING.WARNING_WRITE_VAS_CONFIG_IS_REQUIRED }, check.CheckConfigWarnings);
        Assert.Equal((4, "AA:BB"), (check.DeviceType, check.BleMacAddress));
        // Each extension config keeps its steps in order, so index 1 is the second step listed.
        Assert.Equal(("WriteName", "Reboot"), (check.Extensions[0].OriginalStep, check.Extensions[0].ExtensionSteps[1]));
    }

    /// <summary>
    /// Distance in metres picks one of four icons: 1.5 gives RSSI4, 3 gives RSSI3, 5 gives RSSI2,
    /// and both 9 and 0 give RSSI1. A zero distance therefore shares the icon of the farthest case.
    /// </summary>
    [Theory]
    [InlineData(0, "RSSI1.png")]
    [InlineData(1.5, "RSSI4.png")]
    [InlineData(3, "RSSI3.png")]
    [InlineData(5, "RSSI2.png")]
    [InlineData(9, "RSSI1.png")]
    public void ReaderDistanceSetsItsSignalIcon(double metres, string icon)
    {
        // The reader starts at distance 7 and is then changed, so the icon must follow the updated
        // Distance and not the starting one.
        Assert.Equal(icon, new Reader { Distance = 7 }.With(r => r.Distance = metres).RSSIImage);
    }

    [Fact]
    public void ReaderSignalIsAveragedOverAWindow()
    {
        // All samples are timestamped from this single reading of the clock, so their ages are 1,
        // 2 and 30 seconds when the averages are taken.
        var now = DateTime.Now;
        var r = new Reader();
        // With no samples the average is -200 and the reader counts as not seen.
        Assert.Equal(-200, r.AverageRssi(5000, 5000));
        Assert.False(r.IsSeen(5000));
        r.RecentBeaconRssi.Add(new RssiInfo { Rssi = -70, DateUpdate = now.AddSeconds(-1) });
        r.RecentBleRssi.AddRange(new[] { new RssiInfo { Rssi = -50, DateUpdate = now.AddSeconds(-2) }, new RssiInfo { Rssi = -60, DateUpdate = now.AddSeconds(-1) }, new RssiInfo { Rssi = -10, DateUpdate = now.AddSeconds(-30) } });
        // Within the 5000 ms windows the 30-second-old -10 is excluded. The result of -62.5
        // matches averaging the beacon mean of -70 with the BLE mean of -55, that is (-50 + -60) /
        // 2. It is not the mean of all three samples, which would be -60.
        Assert.Equal(-62.5, r.AverageRssi(5000, 5000));
        Assert.True(r.IsSeen(5000));
        // RSSIText is expected as '-68', which differs from the windowed average above.
        Assert.Equal("-68", r.RSSIText);

        var adjust = new RangeAdjust();
        // The three RSSI strings become preservedPowers and are paired with fixed distances of 30,
        // 60 and 90 cm.
        adjust.Parse(J("{'NAME':'Pixel','RSSI_1':'-55','RSSI_2':'-66','RSSI_3':'-72','CHIP_TYPE':9}"));
        Assert.Equal(new[] { -55, -66, -72, 30, 60, 90 }, adjust.preservedPowers.Concat(adjust.preservedDistancesInCm));
        // Blanking Rssi_1 drops both that power and its 30 cm distance, so the two lists stay the
        // same length.
        adjust.Rssi_1 = "";
        Assert.Equal(new[] { -66, -72, 60, 90 }, adjust.preservedPowers.Concat(adjust.preservedDistancesInCm));
        // Every row of the bundled STICKER.RSSI_DATA table must parse, and the number of rows must
        // equal its ROWS_COUNT field.
        var table = Newtonsoft.Json.Linq.JObject.Parse(STICKER.RSSI_DATA)["ROWS"].Select(row => { var a = new RangeAdjust(); a.Parse((Newtonsoft.Json.Linq.JObject)row); return a; });
        Assert.Equal(new[] { -51, -58, -67 }, table.First(a => a.Name == "Samsung S8").preservedPowers);
        Assert.Equal((int)Newtonsoft.Json.Linq.JObject.Parse(STICKER.RSSI_DATA)["ROWS_COUNT"], table.Count());
    }

    [Fact]
    public void ReaderChangesFromTheServerAreMerged()
    {
        // The local copy has a name-read time, leashing off and a polling interval of 5. The
        // server copy carries leashing 'T', a polling interval of 30 and an OTP of 99.
        var local = new Reader { Serial = "000000A1000000B2", ReadNameTime = DateTime.Now, LeashingEnable = false, PollingInterval = 5 };
        var server = Parsed("{'SERIAL_NUMBER':'000000A1000000B2','LEASHING_STATUS':'T','POLLING_INTERVAL_MS':30,'REQUEST_OTP':99}");
        // A difference is found before merging. After UpdateModelDb, which changes the local
        // object in place and returns it, the same server copy no longer differs.
        Assert.True(local.IsChangedModelDb(server));
        Assert.Same(local, local.UpdateModelDb(server));
        Assert.Equal((true, 30, 99L), (local.LeashingEnable, local.PollingInterval, local.OtpPin));
        Assert.False(local.IsChangedModelDb(server));
        // HasHardwareInfo is true for the local reader and false for the parsed one; of the two,
        // only the local reader had ReadNameTime set.
        Assert.True(local.HasHardwareInfo());
        Assert.False(server.HasHardwareInfo());
    }

    [Fact]
    public void DoorOpenResultsBecomeCodesAndText()
    {
        // ConnectTimeout maps to a text key and to the BLE_CONNECTTIMEOUT number. LeashingV3Failed
        // has no BLE mapping and gives empty text and -1.
        Assert.Equal(("BLE_ERROR_CONNECT_TIMEOUT", (int)ErrorCodes.BLE_CONNECTTIMEOUT), (OpenResult.ConnectTimeout.GetBleErrorText(), OpenResult.ConnectTimeout.GetBleErrorCode()));
        Assert.Equal(("", -1), (OpenResult.LeashingV3Failed.GetBleErrorText(), OpenResult.LeashingV3Failed.GetBleErrorCode()));
        Assert.Equal(OpenResult.Busy, new OpenDoorResult(OpenResult.Busy, "Front").Result);
    }

    [Fact]
    public void ModelsBecomeFirmwareModels()
    {
        var ba = new BuildingAccess { ID = 3, ActivationDistance = 200, BuildingSystemID = 11, CardInfo = "A1B2", CardWiegand = "0F", IsDefault = true };
        var credential = ba.ToFirmwareModel();
        // ToFirmwareModel turns the signed ids into unsigned fields and IsDefault into 1.
        Assert.Equal((3u, 200u, 11u, 1), (credential.Id, credential.activationRange, credential.buildingSystemId, credential.isDefault));
        // Hex text becomes raw bytes: 'A1B2' and '0F' yield 0xA1, 0xB2 and 0x0F.
        Assert.Equal(new byte[] { 0xA1, 0xB2, 0x0F }, credential.cardInfo.Concat(credential.cardWiegand));
        var cs = new CardSystem { ID = 5, BuildingSystemID = 11, AesKey = "00FF" }.ToFirmwareModel();
        // The AES key '00FF' becomes the masterKey bytes and reads back as the same hex.
        Assert.Equal((5u, 11u, "00FF"), (cs.Id, cs.buildingSystemId, Convert.ToHexString(cs.masterKey)));

        var format = new CardFormat { ID = 2, CardTypeID = 4, CardRange = "1-9", Facility = "12", Type = "NXP DESFire EV1/EV2/EV3 " };
        var simple = (com.cyrodor.Access.Models.SimpleModels.CardFormat)format.ToFirmwareModel();
        Assert.Equal((2L, 4L, "1-9", "12"), (simple.ID, simple.CardTypeID, simple.CardRange, simple.Facility));
        // SupportEmbeddedWiegand is expected to be true for this format type.
        Assert.True(format.SupportEmbeddedWiegand());
        var company = (com.cyrodor.Access.Models.SimpleModels.Company)new Company { ID = 7, Name = "Corp" }.ToFirmwareModel();
        Assert.Equal((7L, "Corp"), (company.ID, company.Name));
        // The building access reaches its format through the card system's provider delegate.
        // GetFormatType lowercases the type and keeps its trailing space.
        Assert.Equal("nxp desfire ev1/ev2/ev3 ", new BuildingAccess { CardSystem = new CardSystem { CardFormatProvider = () => format } }.GetFormatType());
    }
}

static class ReaderTestExtensions
{
    /// <summary>
    /// Applies the change to the item and returns the same instance, so a mutation can be chained
    /// inside an expression, as the signal-icon test does.
    /// </summary>
    public static T With<T>(this T item, Action<T> change)
    {
        change(item);
        return item;
    }
}
