/*
 * Checks the remaining models and helpers read from the server or built locally: geofence polygons
 * and circles, cached media files checked by CRC-32, the portal settings script, enum and format
 * converters, filter and session parameters, sensor profiles with embedded protobuf configuration,
 * notification rules tied to this phone, and firmware and visual template payloads. Most tests
 * parse single-quoted JSON through J and compare fields, and several post the model back with
 * ToPost to check the outgoing form. The media test writes a real file under a unique name in the
 * access content folder.
 */
using System;
using System.IO;
using System.Linq;
using com.cyrodor.Access;
using com.cyrodor.Access.Models;
using com.cyrodor.Access.Models.ModelsExtension;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using ICSharpCode.SharpZipLib.Checksum;
using Newtonsoft.Json.Linq;
using Xunit;
using static Json;

// Geofences, media files, the portal script, converters, filters and the other server payloads
// (003a J11; 003b jobs 1, 2, 7, 14-18).
public class OtherJobTests
{
    [Fact]
    public void GeofencesAreReadAndPointsTested()
    {
        var fence = new GeoFencing();
        // Four corners of a square about 0.01 degrees on a side; RADIUS arrives as the string '0'.
        fence.Parse(J("{'TYPE':'BOUNDARY','RADIUS':'0','BOUNDARY_POINS':[{'LAT':48.0,'LNG':2.0},{'LAT':48.0,'LNG':2.01},{'LAT':48.01,'LNG':2.01},{'LAT':48.01,'LNG':2.0}]}"));
        Assert.Equal((GeoFencingType.Boundary, 4), (fence.Type, fence.BoundaryPoints.Count));
        var polygon = new PolyGon(fence.BoundaryPoints);
        // The centre is found with 10 but not with 600, and a point north of the square fails even
        // with 1.
        Assert.True(polygon.FindPoint(48.005, 2.005, 10));
        Assert.False(polygon.FindPoint(48.005, 2.005, 600));
        Assert.False(polygon.FindPoint(48.02, 2.005, 1));
        var built = new PolyGon();
        // Add appends to an empty PolyGon, giving one point.
        built.Add(fence.BoundaryPoints[0]);
        Assert.Equal(1, built.Count());

        // The point is about 55 m north of the centre of a 100 radius circle. It is found with 30
        // but not 60, consistent with the third value being added to the distance: 85 stays within
        // 100, 115 does not.
        var circle = new Circle(48.0, 2.0, 100);
        Assert.True(circle.FindPoint(48.0005, 2.0, 30));
        Assert.False(circle.FindPoint(48.0005, 2.0, 60));
        // The format is "@lat,lng,0z", and a latitude of 0 turns the whole result into "@0,0,0z".
        Assert.Equal("@48.5,2.25,0z", Reader.buildLocationStr(48.5, 2.25));
        Assert.Equal("@0,0,0z", Reader.buildLocationStr(0, 2.25));
    }

    [Fact]
    public void MediaFileIsResolvedAndCheckedByCrc()
    {
        // The unique name keeps one run from finding a file left by an earlier run.
        var relative = "cyrodor_access/test-" + Guid.NewGuid().ToString("N") + ".jpg";
        var full = DeviceCacher.ContentFolder(ContentFolderType.Access, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllBytes(full, new byte[] { 1, 2, 3 });
        var crc = new Crc32();
        // The CRC-32 of the three bytes written is the expected checksum.
        crc.Update(new byte[] { 1, 2, 3 });

        // The leading folder is ignored and the path is resolved from its relative part, so this
        // file and one made from the full path get the same store id.
        var good = new MediaFile("/elsewhere/" + relative, "image/jpeg", null, crc.Value);
        Assert.Equal(full, good.GetFullPath());
        Assert.Equal(relative, good.RelativePath);
        Assert.True(good.FileValid());
        Assert.Equal(good.LocalStoreId(), new MediaFile(full, "image/jpeg").LocalStoreId());

        // A checksum off by one makes FileValid false and deletes the file; a path outside the
        // content folder resolves to an empty string.
        Assert.False(new MediaFile(full, "image/jpeg", null, crc.Value + 1).FileValid());
        Assert.False(File.Exists(full));
        Assert.Equal("", new MediaFile("/nowhere/a.jpg", "image/jpeg").GetFullPath());
    }

    [Fact]
    public void PortalScriptGivesServerAndBeaconUuid()
    {
        // Server and beacon UUID are read from the script text, and a script without them gives an
        // empty Server.
        var settings = new PortalSettings("var portal = { server: \"https://access.example/api\", beaconUuid: \"2F234454-CF6D-4A0F-ADF2-F4911BA9FFA6\" };");
        Assert.Equal(("https://access.example/api", "2F234454-CF6D-4A0F-ADF2-F4911BA9FFA6"), (settings.Server, settings.BeaconUUID));
        Assert.Equal("", new PortalSettings("var other = 1;").Server);
    }

    [Theory]
    [InlineData("Door", ReaderType.GlassDoor, "Glass door")]
    [InlineData("Warehouse door", ReaderType.WarehouseDoor, "Warehouse door")]
    [InlineData("", ReaderType.GlassDoor, "Glass door")]
    public void ReaderTypesConvert(string text, ReaderType type, string written)
    {
        // "Door" and the empty string both map to GlassDoor, which is written back as "Glass
        // door".
        Assert.Equal((type, written), (ReaderTypeConverter.From(text), ReaderTypeConverter.To(ReaderTypeConverter.From(text))));
    }

    [Fact]
    public void ValueConvertersAndFormatters()
    {
        // ReaderTypeConverter rejects the lower-case "glass door" with NotSupportedException,
        // whereas SensorTypeConverter returns NOT_SET for the unmatched "Printer".
        Assert.Throws<NotSupportedException>(() => ReaderTypeConverter.From("glass door"));
        Assert.Equal((SensorType.PRINTER, SensorType.NOT_SET), (SensorTypeConverter.From("PRINTER"), SensorTypeConverter.From("Printer")));
        Assert.Equal((IdentitySystemType.Virtual, "Logical Access"), (IdentitySystemTypeConverter.From("Virtual Building System"), IdentitySystemTypeConverter.To(IdentitySystemType.LogicalAccess)));
        Assert.Equal((FirmwareStatus.Beta, "O", FirmwareType.CypressApplication, "C"), (Firmware.StatusFromString("B"), Firmware.StatusToString(FirmwareStatus.Old), Firmware.TypeFromString("C"), Firmware.TypeToString(FirmwareType.CypressApplication)));
        // With no middle name, the trailing space after {F} is dropped, giving "Lee, Ann".
        Assert.Equal("Lee, Ann", new FullName { First = "Ann", Last = "Lee" }.ToString("{L}, {F} {M}"));
        var range = new com.cyrodor.Access.Models.Range();
        range.FromJsonValue("10-20");
        // Range is written as "min-max"; an empty Range writes "", and Min 5 alone writes "5-".
        Assert.Equal(("10-20", "", "5-"), (range.ToJsonValue(), new com.cyrodor.Access.Models.Range().ToJsonValue(), new com.cyrodor.Access.Models.Range { Min = 5 }.ToJsonValue()));
        // The flagged characters come back joined by spaces, here the two CJK characters and not
        // é, a or ?, and an empty string when none are flagged.
        Assert.Equal(("中 文", ""), ("é中a文?".ContainsUnicodeCharacter(), "é?".ContainsUnicodeCharacter()));
        // STATUS No_Answer counts as a completed call; ringing does not.
        Assert.True(new RequestCallResult(J("{'SID':'s1','STATUS':'No_Answer','TIME_BLOCK':30}")).IsCompletedCall());
        Assert.False(new RequestCallResult(J("{'STATUS':'ringing'}")).IsCompletedCall());
        var stats = new SabreStats { Connects = 3, Success = 2, FailCause = "timeout" };
        // Percentages are whole numbers: 2 of 3 connects gives 66%, and the 1 failure gives 33%.
        // clearTime also empties FailCause.
        Assert.StartsWith("BLE Stats Connects=3 (0), Success=2 (66%), Fails=1 (33%)", stats.ToString());
        stats.clearTime();
        Assert.Equal("", stats.FailCause);
        var sector = new MifareSector();
        // An out-of-range SECTOR of 300 gives index 0, while the hex VALUE is kept as its bytes.
        sector.Parse(J("{'SECTOR':300,'VALUE':'0102'}"));
        Assert.Equal((0, "0102"), (sector.GetSectorIndex(), Convert.ToHexString(sector.GetSectorData())));
    }

    [Fact]
    public void FiltersAndSessionParameters()
    {
        var setting = new FilterMonitoringSettingInfo();
        // The setting has one entry for every SensorType except ALL_TYPE_READERS.
        Assert.DoesNotContain(SensorType.ALL_TYPE_READERS, setting.SensorTypes.Keys);
        Assert.Equal(Enum.GetValues(typeof(SensorType)).Length - 1, setting.SensorTypes.Count);
        var filter = new FilterInfo { Name = "mine" };
        var id = filter.LocalStoreId();
        // LocalStoreId is assigned, not -1, and CacheId is its decimal text.
        Assert.NotEqual(-1, id);
        Assert.Equal(id.ToString(), filter.CacheId());
        var output = new BLEOutputParams("cmd", true, new ConfigResult { Code = ConfigResultCode.NotSupport, State = ConfigState.ResetStock }, "data", SabreActionCode.SKIP);
        // CanNextStep is false for NotSupport in ResetStock, and SetResult with a default
        // ConfigResult switches it to true.
        Assert.Equal((false, ConfigResultCode.NotSupport, "cmd"), (output.CanNextStep, output.Result, output.Input.EncryptCommand));
        output.SetResult(new ConfigResult());
        Assert.True(output.CanNextStep);
    }

    [Fact]
    public void SensorProfileIsReadWithItsConfigurationAndBuildingSystem()
    {
        var stream = new MemoryStream();
        // The configuration is a protobuf message sent as hex text in CONFIGURATIONS, which the
        // profile decodes back into OneConfigData.
        ProtoBuf.Serializer.Serialize(stream, new Configuration { autoSenseOsdp = true });
        var profile = new SensorProfile(J(@"{'SENSOR_PROFILE_KEY':3,'SENSOR_PROFILE_NAME':'Lobby','SENSOR_TYPE':'DOOR','DEVICE_TYPE':9,
            'CONFIGURATIONS':'" + Convert.ToHexString(stream.ToArray()) + @"','LOCATION_CONFIGURATION':'@12.5,-3.25,0',
            'BUILDING_SYSTEM':{'DOMAIN':'corp.example','BUILDING_SYSTEM_KEY':11,'CARD_SYSTEM_KEY':5,'ALLOW_CUSTOMER_DEVICE_NUMBER_ALLOCATION':'T',
            'SDK_CONFIG':[{'SWDK_NAME':'s','LEASHING_CONFIG':[{'LEASHING_UUID':'u1'}]}]}}"));
        Assert.Equal((3L, "Lobby", SensorType.DOOR, 9), (profile.SensorProfileKey, profile.SensorProfileName, profile.SensorType, profile.HardwareType));
        Assert.True(profile.OneConfigData.autoSenseOsdp);
        // LOCATION_CONFIGURATION "@12.5,-3.25,0" gives latitude 12.5 and longitude -3.25.
        Assert.Equal((12.5, -3.25), (profile.LocationLatitude, profile.LocationLongtitude));
        // 'T' reads as true, and the nested building system and SDK config values are exposed
        // directly on the profile.
        Assert.Equal(("corp.example", 11L, 5L, true), (profile.Domain, profile.BuildingSystemKey, profile.CardSystemKey, profile.AllowCustomerDeviceNumberAllocation));
        Assert.Equal("u1", profile.SDKConfigurations.Single().LeashingConfigs.Single().LeashingUUID);
    }

    [Fact]
    public void NotificationRuleIsEnabledOnlyForThisPhone()
    {
        // The rule is ENABLE only when DEVICES lists this phone's id.
        var phone = BluetoothLeManager.Instance.DeviceId();
        var rule = new NotificationRule();
        rule.Parse(J("{'NOTIFICATION_RULE_KEY':4,'NAME':'Doors','ACTION':'OPEN_DOOR','USER_KEYS':[1,2],'DEVICES':[{'U_D_I_D':'" + phone + "'}],'READERS':[{'SERIAL_NUMBER':'000000A1000000B2'}]}"));
        Assert.Equal((4L, FilterMonitoringInfo.ActionFilter.OPEN_DOOR, NotificationRule.NotificationRuleStatus.ENABLE), (rule.ID, rule.NotificationRuleAction, rule.Status));
        Assert.Equal("000000A1000000B2", rule.Sensors.Single().Serial);
        // UserIds are set before ToPost, which writes them as the USER_KEYS array.
        rule.UserIds = new[] { 1L, 2L };
        var post = rule.ToPost();
        Assert.Equal(("OPEN_DOOR", "ENABLE"), ((string)post["ACTION"], (string)post["STATUS"]));
        Assert.Equal(new[] { 1L, 2L }, post["USER_KEYS"].Select(t => (long)t));
        // Reparsing with only a different device id turns Status to DISABLE.
        rule.Parse(J("{'DEVICES':[{'U_D_I_D':'other'}]}"));
        Assert.Equal(NotificationRule.NotificationRuleStatus.DISABLE, rule.Status);
    }

    [Fact]
    public void OtherServerPayloadsAreRead()
    {
        var firmware = new Firmware();
        // TARGET_S_O_C 'E' maps to BLEApplication and STATUS 'T' to Test; ToPost writes the
        // letters back and the submit time as the same milliseconds.
        firmware.Parse(J("{'FIRMWARE_KEY':7,'NAME':'fw','TARGET_S_O_C':'E','STATUS':'T','SUBMIT_DATETIME':1700000000000,'DOWNLOADS':3}"));
        Assert.Equal((FirmwareType.BLEApplication, FirmwareStatus.Test, 3), (firmware.TargetSOC, firmware.Status, firmware.Download));
        var post = firmware.ToPost();
        Assert.Equal(("E", "T", 1700000000000L), ((string)post["TARGET_S_O_C"], (string)post["STATUS"], (long)post["SUBMIT_DATETIME"]));

        var visual = new VisualTemplate();
        visual.Parse(J("{'VISUAL_TEMPLATE_KEY':6,'NAME':'Blue','IS_DEFAULT':'T'}"));
        // IS_DEFAULT 'T' reads as true.
        Assert.Equal((6L, true), (visual.TemplateId, visual.Default));
        var preview = new VisualTemplatePreview();
        preview.Parse(J("{'DEVICE_CANVAS_KEY':1,'DEVICE_TYPE':'IPAD_WALLET'}"));
        Assert.Equal(VisualTemplatePreview.VisualDeviceType.IPAD_WALLET, preview.DeviceType);
    }
}
