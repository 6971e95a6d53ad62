/*
 * Parses server JSON into the access models and checks what they derive: expiry and activation
 * rules of a building access, which readers may open a door, card format and system
 * classification, access reports, a certificate's key pair, configuration step results,
 * anti-passback encoding and device records. Parsed<T> fills any Base model from single-quoted
 * JSON through J. Many tests then serialise the model with ToPost and read back keys to check the
 * outgoing form. Expiry times are Unix milliseconds made with Ms relative to now, so the expired
 * and valid cases stay true whenever the tests run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.cyrodor.Access.Models;
using com.cyrodor.Access.Models.ModelsExtension;
using Cyrodor.SafeAccess.CardSimLib.Proto.WalletWiegand;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;
using static Json;

// Credentials and door access (003a J4, J6, J7, J8, J9, J10, J12, J13).
public class AccessTests
{
    /// <summary>
    /// UtcNow values carry a zero offset, so the milliseconds match the UTC instant.
    /// </summary>
    static long Ms(DateTime d) => new DateTimeOffset(d).ToUnixTimeMilliseconds();

    /// <summary>
    /// EXPIRY is spliced in unquoted as a number, auto sets CUSTOM.AUTO_AUTHENTICATE, and two
    /// access rules give the activation method more than one candidate.
    /// </summary>
    static BuildingAccess Access(string expiry, string auto = "T") => Parsed<BuildingAccess>(@"{'BUILDING_ACCESSES':[{'BUILDING_SYSTEM_KEY':'11',
        'BUILDING_ACCESSES':[{'BUILDING_ACCESS_KEY':3,'USER_KEY':42,'CARD_SYSTEM_KEY':5,'CARD_NUMBER':1001,'ACTIVATION_DISTANCE':200,
        'VISIBLE':'T','CARD_INFO':'FF205600A1B2','EXPIRY':" + expiry + @",'CUSTOM':{'AUTO_AUTHENTICATE':'" + auto + @"'},
        'SYNC_ACCESS_RULES':[{'ACCESS_RULE_KEY':9,'ACTIVATION_METHOD':'PASSCODE'},{'ACCESS_RULE_KEY':4,'ACTIVATION_METHOD':'BIOMETRIC'}]}]}]}");

    /// <summary>
    /// Starts from an empty model and fills it by Parse, so any field absent from the JSON keeps
    /// the model's default.
    /// </summary>
    static T Parsed<T>(string json) where T : Base, new()
    {
        var m = new T();
        m.Parse(J(json));
        return m;
    }

    /// <summary>
    /// seen sets ReadNameTime to now, and otherwise to DateTime.MinValue.
    /// </summary>
    static Reader Near(string serial, double metres, int rssi, bool seen) => new Reader { Serial = serial, Distance = metres, RSSI = rssi, ReadNameTime = seen ? DateTime.Now : DateTime.MinValue };

    [Fact]
    public void BuildingAccessDecidesWhetherAndWithWhichReaderToOpen()
    {
        var ba = Access(Ms(DateTime.UtcNow.AddDays(1)).ToString());
        // CardInfo is expected to be "A1B2", the last four characters of the CARD_INFO text.
        Assert.Equal((3L, 11L, 42L, "A1B2"), (ba.ID, ba.BuildingSystemID, ba.UserID, ba.CardInfo));
        Assert.False(ba.IsExpired() || ba.IsNeverExpiry());
        Assert.True(ba.IsInEffective());
        // Of the rules PASSCODE (key 9) and BIOMETRIC (key 4), the method reported is BIOMETRIC.
        Assert.Equal(ActivationMethod.BIOMETRIC, ba.GetActivationMethod());
        Assert.True(ba.CanAccessWithType(OpenDoorType.Auto));
        // A default BuildingAccess allows auto opening; only AUTO_AUTHENTICATE 'F' turns it off,
        // and an EXPIRY of 0 means it never expires.
        Assert.True(new BuildingAccess().CanAccessWithType(OpenDoorType.Auto));
        Assert.True(Access(Ms(DateTime.UtcNow.AddDays(-1)).ToString()).IsExpired());
        Assert.False(Access("0", "F").CanAccessWithType(OpenDoorType.Auto));
        Assert.True(Access("0").IsNeverExpiry());

        // Three readers: 1.5 m with its name unread, and 1.8 m and 3 m with names read. Auto
        // opening counts only the two read ones, manual counts all three, the LED reader is the
        // nearest read one at 1.8 m, and the nearest distance still reports 1.5 m.
        ba.AccessibilityOnlineReaders = new List<Reader> { Near("0000000100000001", 1.5, -60, false), Near("0000000100000002", 1.8, -50, true), Near("0000000100000003", 3, -40, true) };
        // The distance required for auto opening is the parsed ACTIVATION_DISTANCE, 200.
        Assert.Equal(200, ba.ActivationDistanceRequired(ba.AccessibilityOnlineReaders[0], OpenDoorType.Auto));
        Assert.Equal(2, ba.ActivationOnlineReaders(OpenDoorType.Auto).Count);
        Assert.Equal(3, ba.ActivationOnlineReaders(OpenDoorType.Manual).Count);
        Assert.Equal("0000000100000002", ba.ActivationReaderNearestForLED(OpenDoorType.Auto).Serial);
        Assert.Equal(1.5, ba.AccessibilityReaderNearestDistance);

        // ToPost puts USER_KEY at top level and the rest in a one-item BUILDING_ACCESSES array,
        // with EXPIRY as text in yyyy-MM-dd HH:mm:ss rather than the milliseconds it was parsed
        // from.
        var post = ba.ToPost();
        Assert.Equal(42, (long)post["USER_KEY"]);
        var item = post["BUILDING_ACCESSES"][0];
        Assert.Equal((5L, 1001L, "T", 3L), ((long)item["CARD_SYSTEM_KEY"], (long)item["CARD_NUMBER"], (string)item["VISIBLE"], (long)item["BUILDING_ACCESS_KEY"]));
        Assert.Equal("T", (string)item["CUSTOM"]["AUTO_AUTHENTICATE"]);
        Assert.Equal(DateFormatterText(ba.Expiry), (string)item["EXPIRY"]);
    }

    /// <summary>
    /// Invariant culture keeps the expected text the same under any device locale.
    /// </summary>
    static string DateFormatterText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void BuildingAccessTypeAndCardUrlFollowItsCardSystem()
    {
        // Type and credential format follow the card format returned by CardFormatProvider; a Type
        // string that maps to nothing gives CredentialFormat.Unknow.
        var format = new CardFormat { Name = "Farpointe 2", Type = "Farpointe 2", CardType = new CardType() };
        // CardURLDisplay returns the card system's CardURL unchanged.
        var ba = new BuildingAccess { CardSystem = new CardSystem { CardFormatProvider = () => format, CardURL = "https://img.example/c.png" } };
        Assert.Equal(BuildingAccessType.Farpointe, ba.Type);
        Assert.Equal("https://img.example/c.png", ba.CardURLDisplay);
        Assert.Equal(CredentialFormat.Farpointe2, format.ToCredentialCommandFormat());
        Assert.Equal(CredentialFormat.Unknow, new CardFormat { Type = "New Format" }.ToCredentialCommandFormat());
    }

    [Fact]
    public void AccessReportIsReadAndWrittenWithItsNotes()
    {
        // Parsing is lenient: error text with a code in parentheses maps to OpenResult.Timeout, an
        // unknown SENSOR_TYPE gives NOT_SET, an empty coordinate reads as 0, and a note latitude
        // with a leading '@' still parses.
        var r = Parsed<AccessReport>(@"{'ACCESS_REPORT_KEY':1,'ERROR_DETAIL':'Timeout (605)','SENSOR_TYPE':'GARAGE',
            'READER_LOCATION_LATITUDE':'','READER_LOCATION_LONGITUDE':'2.35','STATUS':'F','TIMESTAMP':1700000000000,
            'NOTES':{'ACTION':'open','LOCATION_LATITUDE':'@48.85','RSSI':'-60'}}");
        Assert.Equal(OpenResult.Timeout, r.ErrorDetails);
        Assert.Equal(SensorType.NOT_SET, r.SensorType);
        Assert.Equal((2.35, 0d), (r.ReaderLocationLatitude, r.ReaderLocationLongitude));
        // STATUS 'F' reads as "Failed".
        Assert.Equal(("Failed", 48.85), (r.StatusString, r.Notes.ParsedLocationLatitude));
        // TIMESTAMP milliseconds are shown in UTC as month/day/year with a 24-hour time.
        Assert.Equal("11/14/2023 22:13:20", r.DateTimeInUTC);
        // ToPost writes the error back as its numeric code "605", not the original text.
        Assert.Equal("605", (string)r.ToPost()["ERROR_DETAIL"]);

        // A report built in code posts true as "T", no error as an empty ERROR_DETAIL, and its
        // readers inside NOTES as an array of serial number and name.
        var report = new AccessReport { Status = true, SensorType = SensorType.DOOR, ErrorDetails = OpenResult.None,
            Notes = new AccessReportNotes("Front", "open", "ann", 48.85, 2.35, "stats", new List<Reader> { new Reader { Serial = "0000000100000002", FriendlyName = "Lobby" } }) };
        var post = report.ToPost();
        Assert.Equal(("", "T", "DOOR"), ((string)post["ERROR_DETAIL"], (string)post["STATUS"], (string)post["SENSOR_TYPE"]));
        Assert.Equal(("48.85", "Front"), ((string)post["NOTES"]["LOCATION_LATITUDE"], (string)post["NOTES"]["READER_NAME"]));
        Assert.Equal(("0000000100000002", "Lobby"), ((string)post["NOTES"]["OTHER_SABRE_API"][0]["SERIAL_NUMBER"], (string)post["NOTES"]["OTHER_SABRE_API"][0]["NAME"]));
        // Parsing that post back gives OpenResult.None, so an empty ERROR_DETAIL round-trips as no
        // error.
        Assert.Equal(OpenResult.None, Parsed<AccessReport>(post.ToString()).ErrorDetails);
    }

    [Fact]
    public void CertificateDataGivesItsKeyPair()
    {
        // A 1024-bit RSA key and a self-signed certificate, valid from a day ago to a day ahead,
        // are made in memory, so no fixture files are needed.
        var gen = new RsaKeyPairGenerator();
        gen.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
        var keys = gen.GenerateKeyPair();
        var certGen = new X509V3CertificateGenerator();
        var name = new X509Name("CN=ann");
        certGen.SetSerialNumber(BigInteger.One);
        certGen.SetIssuerDN(name);
        certGen.SetSubjectDN(name);
        certGen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        certGen.SetNotAfter(DateTime.UtcNow.AddDays(1));
        certGen.SetPublicKey(keys.Public);
        var cert = certGen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private));
        // The private key is given as Base64 of its PKCS#8 PrivateKeyInfo and the certificate as
        // Base64 of its DER encoding.
        var data = Parsed<CertificateData>("{'PRIVATE_KEY':'" + Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(keys.Private).GetEncoded())
            + "','CERT':'" + Convert.ToBase64String(cert.GetEncoded()) + "','SUBJECT_NAME':'CN=ann'}");
        var pair = data.GetKeyPair();
        // The pair is checked by the private key's modulus and by certificate equality; a
        // CertificateData with nothing parsed yields null.
        Assert.Equal(((RsaKeyParameters)keys.Private).Modulus, pair.PrivateKey.Modulus);
        Assert.Equal(cert, pair.Certificate);
        Assert.Null(new CertificateData().GetKeyPair());
    }

    [Theory]
    [InlineData("MIFARE Classic 1k", "T", CardBitType.MifareClassic_1k, CardTech.MifareClassic, true)]
    [InlineData("MIFARE Classic 1k", "F", CardBitType.MifareClassic_1k, CardTech.MifareClassic, false)]
    [InlineData("PKI", "T", CardBitType.PKI, CardTech.ISO14443, false)]
    [InlineData("HID Corporate 1000-48", "T", CardBitType.FASC_N, CardTech.MifareClassic, false)]
    public void CardFormatsAndSystemsAreClassified(string type, string uidOnly, CardBitType bits, CardTech tech, bool mifareUidOnly)
    {
        // INFO is itself a JSON string holding the sector list, so its quotes are escaped inside
        // the outer JSON.
        var cs = Parsed<CardSystem>(@"{'CARD_SYSTEM_KEY':5,'BUILDING_SYSTEM_KEY':11,'A_E_S_KEY':'00112233',
            'MIFARE_CUSTOM':{'IS_U_I_D_ONLY':'" + uidOnly + @"','WEIGAND':7,'INFO':'[{\'SECTOR\':1,\'VALUE\':\'0A0B\'}]'}}");
        var format = Parsed<CardFormat>("{'CARD_FORMAT_KEY':2,'NAME':'n','TYPE':'" + type + "'}");
        cs.CardFormatProvider = () => format;
        Assert.Equal((bits, tech), (format.TypeMapped.Type, format.TypeMapped.Tech));
        // IsMifareUidOnly needs the flag 'T' and a Classic card format: the PKI row has 'T' yet
        // gives false.
        Assert.Equal(mifareUidOnly, cs.IsMifareUidOnly());
        Assert.Equal(7, cs.MifareCustom.EmbeddedWiegandFormatKey);
        // Sector VALUE "0A0B" comes back as the bytes 10 and 11.
        Assert.Equal(new byte[] { 10, 11 }, cs.MifareCustom.Sectors.Single().GetSectorData());
        // Only the format whose TYPE begins with "HID" is reported as using Wiegand.
        Assert.Equal(type.StartsWith("HID"), cs.IsFormatUseWiegand(new Reader()));
    }

    [Fact]
    public void CardTypeReadsItsFormatsAndDisplayType()
    {
        // The null entry in CARD_FORMATS is skipped, leaving one format.
        var t = Parsed<CardType>(@"{'CARD_TYPE_KEY':5,'NAME':'Prox','TYPE':'HID Global/Motorola Indala','SUGGESTION_CARD_U_R_L':['u1'],
            'CARD_FORMATS':[{'CARD_FORMAT_KEY':2,'TYPE':'PKI'},null]}");
        Assert.Equal(CardTypes.HID_Global_Motorola_Indala, t.Type);
        Assert.Equal("PKI", t.CardFormats.Single().Type);
        Assert.Equal(new[] { "u1" }, t.SuggestionCards);
        Assert.Equal(CardTypes.Unknown, Parsed<CardType>("{'TYPE':'Other'}").Type);
        Assert.Equal("Prox", (string)t.ToPost()["NAME"]);
    }

    [Theory]
    [InlineData(ConfigResultCode.Success, ConfigState.WriteName, true, true, ErrorCodes.SENSOR_WRITE_ERROR)]
    [InlineData(ConfigResultCode.NotSupport, ConfigState.WriteUUID, true, false, ErrorCodes.SENSOR_NOT_SUPPORT_WRITE_UUID)]
    [InlineData(ConfigResultCode.NotSupport, ConfigState.WriteName, false, true, ErrorCodes.SENSOR_WRITE_ERROR)]
    [InlineData(ConfigResultCode.Timeout, ConfigState.WifiReboot, true, false, ErrorCodes.SENSOR_WRITE_TIMEOUT)]
    [InlineData(ConfigResultCode.Timeout, ConfigState.ResetWifi, false, true, ErrorCodes.SENSOR_WRITE_TIMEOUT)]
    public void ConfigStepResultsAreClassified(ConfigResultCode code, ConfigState state, bool finished, bool next, ErrorCodes error)
    {
        // Success is finished and allows the next step but still maps to SENSOR_WRITE_ERROR.
        // NotSupport is finished only in WriteUUID, where it blocks the next step. Timeout in
        // WifiReboot is finished with no next step, but in ResetWifi it is unfinished and allows
        // one.
        var r = new ConfigResult { Code = code, State = state };
        Assert.Equal((finished, next, error), (r.IsFinishedAndNotRetry(), r.CanNextStep(), r.GetErrorCodes()));
        // BLEOutputParams built from the result takes over its next-step decision.
        Assert.Equal(next, new BLEOutputParams(r).CanNextStep);
    }

    [Fact]
    public void AntiPassbackTimesAreEncodedForTheReader()
    {
        // With the long anti-passback time, the two times are written as two-byte little-endian
        // values: 0x0102 as 2,1 and 0x0304 as 4,3. Set to 60, nothing is written.
        var info = new AntiPassbackInfo { SensorAntiPassbackTime = 0xFF00, TimeMiniSecs = 0x0102, TimeRemainingMiniSecs = 0x0304 };
        Assert.Equal(new byte[] { 2, 1, 4, 3 }, info.BuildInfo());
        info.SensorAntiPassbackTime = 60;
        Assert.Empty(info.BuildInfo());
        // ONE_MINUTES_ANTI_PASS_BACK reads back as 60, while 1.2, which is not a named setting,
        // reads back as USER_MANAGE_ANTI_PASS_BACK.
        var reader = new Reader { AntiPassBack = Reader.ONE_MINUTES_ANTI_PASS_BACK };
        Assert.Equal(60d, reader.AntiPassBack);
        reader.AntiPassBack = 1.2;
        Assert.Equal(Reader.USER_MANAGE_ANTI_PASS_BACK, reader.AntiPassBack);
        Assert.True(OpenResult.CredentialNotEffect.NeedApplyAntiPassback());
        Assert.False(OpenResult.Timeout.NeedApplyAntiPassback());
    }

    [Fact]
    public void DeviceRecordIsCheckedAndTimed()
    {
        // CheckFormat accepts this license UUID and rejects the shorter one set later, and STATUS
        // 'I' means logged in.
        var d = Parsed<DeviceInfo>(@"{'DEVICE_KEY':6,'LICENSE_U_U_I_D':'12345678-ab-cd-ef-123456789012345678','STATUS':'I',
            'LAST_LOGIN_DATETIME':1700000000000,'CORE_DEVICE':{'DEVICE_KEY':2,'APP_PACKAGE_NAME':'com.corp.app','HARDWARE':'Pixel'}}");
        Assert.True(d.CheckFormat());
        Assert.Equal(DeviceStatus.LOGGED_IN, d.GetDeviceStatus());
        Assert.Equal("com.corp.app", d.GetAppPackage().Name);
        // SetTime sets both ServerTime and Now to LastLoginDateTime, after which Uptime is
        // positive.
        d.SetTime();
        Assert.Equal((d.LastLoginDateTime, d.LastLoginDateTime), (d.ServerTime, d.Now));
        Assert.True(d.Uptime > TimeSpan.Zero);
        d.LicenseUUID = "12345678-ab-cd-ef-1234";
        Assert.False(d.CheckFormat());
        Assert.Equal("Pixel", (string)d.ToPost()["CORE_DEVICE"]["HARDWARE"]);
    }

    [Fact]
    public void DeviceModelIsScoredAgainstThisPhone()
    {
        // The model is built from this phone's own values: a full match scores 4, OS and
        // manufacturer alone score 2, and a different OS scores 0. 'android' and 'Android' both
        // match, so the OS check ignores case.
        var phone = com.cyrodor.Access.CoreUtils.DeviceInfo.Instance();
        var m = new DeviceModel(J("{'coefficient1':'0.42','coefficient2':6.9,'os':'android','manufacturer':'" + phone.Manufacturer + "','model':'" + phone.Model + "','version':'" + phone.Version + "','default':true}"));
        // coefficient1 given as a string still parses as a double.
        Assert.Equal((0.42, 6.9, true), (m.Coefficient1, m.Coefficient2, m.Default));
        Assert.Equal(4, m.MatchScore());
        Assert.Equal(2, new DeviceModel(J("{'os':'Android','manufacturer':'" + phone.Manufacturer + "','model':'other','version':'1'}")).MatchScore());
        Assert.Equal(0, new DeviceModel(J("{'os':'ios','manufacturer':'','model':'','version':''}")).MatchScore());
    }
}
