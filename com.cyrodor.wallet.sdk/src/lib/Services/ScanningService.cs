using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk.enums;
using com.cyrodor.wallet.sdk.lib.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SWDK.Shared.Device;
using Xamarin.Forms;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// Scanning for the door readers of the user's building systems: the beacon service (CacheFacade) ranges
    /// the readers' beacons (the leashing UUID of the SDK's configuration), a reader is the one whose serial
    /// gives the beacon's major and minor, and each of the user's credentials is in the authentication zone of
    /// a reader of its card system within its activation distance, else in the device zone of one in range.
    /// Only the ranging of the readers' region changes the readers in range; an app's own regions leave them.
    /// A door opens when the reader that the credential is sent to accepts it; each attempt is reported.
    /// </summary>
    public class ScanningService
    {
        const string TAG = nameof(ScanningService);

        readonly object gate = new object();
        readonly Dictionary<long, CredentialProximity> zones = new Dictionary<long, CredentialProximity>();
        List<Reader> readers = new List<Reader>();
        List<Reader> online = new List<Reader>();
        string uuid;
        IItem region;
        bool watching;
        bool leashing;

        /// <summary>The region whose ranging this thread is raising: the beacon service raises its SizeChanged just before the changed list.</summary>
        [ThreadStatic]
        static IItem rangedRegion;

        public static ScanningService Instance { get; } = new ScanningService();

        ScanningService()
        {
            CacheFacade.AddChangedHandler(Ranged);
        }

        /// <summary>Told each change of a credential's proximity (JSON of CredentialRangingEvent) while watching.</summary>
        internal Action<string> RangingChanged { get; set; }

        /// <summary>Told the credential's id of each door opened.</summary>
        internal Action<string> Opened { get; set; }

        /// <summary>Told the credential's id of each door opened by itself.</summary>
        internal Action<string> LeashingOpened { get; set; }

        static IBLEService Ble => DependencyService.Get<IBLEService>();

        /// <summary>Whether the readers' beacons are being ranged.</summary>
        public bool GetCurrentStatus() => CacheFacade.HasChanges();

        /// <summary>Turned on, ranges the beacons of the signed-in user's readers, as the server gives them now.</summary>
        public string EnableScanning(bool isTurnOn)
        {
            if (isTurnOn) {
                if (CredentialService.ActiveUser() == null)
                    return Server.Fail(SWDKErrorCode.Unauthorized, "No user is signed in.").toJson();
                var configuration = Server.Send(HttpMethod.Get, "api/configuration");
                var found = configuration.Error == null ? Server.Send(HttpMethod.Get, "api/readers") : configuration;
                if (found.Error != null)
                    return found.toJson();
                lock (gate) {
                    uuid = new SDKConfig((JObject) configuration.Data).LeashingConfigs[0].LeashingUUID;
                    readers = ((JArray) found.Data).Select(Server.Read<Reader>).ToList();
                }
                var page = CacheFacade.FindPage(Guid.Parse(uuid), "readers");
                lock (gate)
                    region = page;
                CacheFacade.RemoveConnectivityChanged(RegionRanged);
                CacheFacade.AddConnectivityChanged(RegionRanged);
                CacheFacade.SavePage(page);
                CacheFacade.Purge();
            }
            CacheFacade.Activate(isTurnOn);
            if (!isTurnOn)
                InRange(new List<Measurement>());
            return new DataBody { Data = GetCurrentStatus() }.toJson();
        }

        /// <summary>Sends the credential to the nearest reader in range that serves its card system.</summary>
        public string AuthenticateManual(long credentialId)
        {
            var user = CredentialService.ActiveUser();
            if (user == null)
                return Server.Fail(SWDKErrorCode.Unauthorized, "No user is signed in.").toJson();
            var access = Credentials(user).FirstOrDefault(a => a.ID == credentialId);
            if (access == null)
                return Server.Fail(SWDKErrorCode.InvalidParameter, "The user has no such credential.").toJson();
            return Open(user, access, OpenDoorType.Manual);
        }

        internal bool Watch(bool on) => Switch(ref watching, on);

        /// <summary>While on, a credential that opens by itself opens the door of the reader whose authentication zone it enters.</summary>
        internal bool Leash(bool on) => Switch(ref leashing, on);

        bool Switch(ref bool flag, bool on)
        {
            lock (gate) {
                bool changed = flag != on;
                flag = on;
                return changed;
            }
        }

        /// <summary>The user's credentials, each with the readers in range that serve its card system.</summary>
        List<BuildingAccess> Credentials(User user)
        {
            var accesses = CredentialService.Instance.Kept(user) ?? new List<BuildingAccess>();
            lock (gate)
                foreach (var access in accesses)
                    access.AccessibilityOnlineReaders = online.Where(r => r.CardSystemID == access.CardSystemID || r.CardSystem2ID == access.CardSystemID).ToList();
            return accesses;
        }

        static void RegionRanged(object sender, ItemsChangedArgs ranging) => rangedRegion = ranging.Owner;

        /// <summary>A ranging of the beacon service; only one of the readers' region counts.</summary>
        void Ranged(IList<Measurement> beacons)
        {
            lock (gate)
                if (rangedRegion != region)
                    return;
            InRange(beacons);
        }

        /// <summary>The readers in range, and the proximities that changed.</summary>
        void InRange(IList<Measurement> beacons)
        {
            lock (gate) {
                if (uuid == null)
                    return;
                online = new List<Reader>();
                foreach (var beacon in beacons.Where(b => string.Equals(b.Label, uuid, StringComparison.OrdinalIgnoreCase)))
                    foreach (var reader in readers.Where(r => r.CardSystemIdFromSerial == beacon.Index && r.ReaderIdFromSerial == beacon.Size)) {
                        reader.Distance = beacon.Amount;
                        online.Add(reader);
                    }
            }
            var user = CredentialService.ActiveUser();
            var changes = new List<CredentialRangingEvent>();
            var opening = new List<BuildingAccess>();
            foreach (var access in Credentials(user)) {
                var zone = access.ActivationOnlineReaders(OpenDoorType.Auto)?.Count > 0 ? CredentialProximity.AuthenticationZone
                    : access.AccessibilityOnlineReaders.Count > 0 ? CredentialProximity.DeviceZone : CredentialProximity.Unknown;
                lock (gate) {
                    if (zone == (zones.TryGetValue(access.ID, out var was) ? was : CredentialProximity.Unknown))
                        continue;
                    zones[access.ID] = zone;
                    if (watching)
                        changes.Add(new CredentialRangingEvent { CredentialId = access.ID.ToString(), CredentialProximity = zone });
                    if (leashing && zone == CredentialProximity.AuthenticationZone && access.CanAccessWithType(OpenDoorType.Auto))
                        opening.Add(access);
                }
            }
            changes.ForEach(change => RangingChanged?.Invoke(JsonConvert.SerializeObject(change)));
            opening.ForEach(access => Open(user, access, OpenDoorType.Auto));
        }

        string Open(User user, BuildingAccess access, OpenDoorType type)
        {
            var reader = access.ActivationOnlineReaders(type)?.OrderBy(r => r.Distance).FirstOrDefault();
            string answer = null;
            var result = access.IsExpired() ? OpenResult.BAExpiry : !access.IsInEffective() ? OpenResult.CredentialNotEffect
                : !Ble.IsEnabled ? OpenResult.NeedBluetooth : reader == null ? OpenResult.NoSensorFound : Send(reader, access, out answer);
            if (reader != null)
                Report(new AccessReport {
                    UserID = user.ID, BuildingAccessID = access.ID, ReaderID = reader.ID, ReaderName = reader.Name, SerialNumber = reader.Serial,
                    Status = result == OpenResult.Success, ErrorDetails = result, Request = type.ToString(), Response = answer,
                    Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                });
            if (result == OpenResult.Success) {
                Opened?.Invoke(access.ID.ToString());
                if (type == OpenDoorType.Auto)
                    LeashingOpened?.Invoke(access.ID.ToString());
            }
            return new DataBody {
                Data = new OpenDoorResult(result, reader?.Name),
                Error = result == OpenResult.Success ? null : Server.Fail(SWDKErrorCode.DoorNotOpened, result.ToString()).Error,
            }.toJson();
        }

        /// <summary>The credential over BLE to the reader's address, and the reader's answer: its door-open result.</summary>
        static OpenResult Send(Reader reader, BuildingAccess access, out string answer)
        {
            var credential = new JObject { [BuildingAccess.CARD_SYSTEM_KEY_API] = access.CardSystemID, [BuildingAccess.CARD_NUMBER_API] = access.CardNumber };
            var result = Ble.Send(reader.BLEMacAddress, Encoding.UTF8.GetBytes(credential.ToString(Formatting.None)), ConfigurationService.Instance.BleConnectionTimeout(), out var bytes);
            answer = bytes == null ? null : Encoding.UTF8.GetString(bytes);
            if (result != OpenResult.Success)
                return result;
            var response = new ReaderCommandResponse(JObject.Parse(answer));
            return response.ResultCode == ConfigResultCode.Success ? (OpenResult) int.Parse(response.DataEncrypted) : OpenResult.Read;
        }

        static void Report(AccessReport report)
        {
            var sent = Server.Send(HttpMethod.Post, "api/access-reports", report.ToPost());
            if (sent.Error != null) {
                Cyteno.Core.Logger.Error(TAG, $"Access report not sent: {sent.toJson()}");
                return;
            }
            var kept = Server.Read<AccessReport>((JToken) sent.Data);
            Cyteno.Core.Logger.Info(TAG, $"Access report {kept.ID}: {kept.ErrorDetails} at {kept.ReaderName}");
        }
    }
}
