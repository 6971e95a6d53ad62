/*
 * Represents a firmware record that is exchanged as JSON with a server and builds on UserIdentity.
 * fieldMap pairs each server key with a property name. parseCustom and toJsonCustom intercept the
 * two keys whose values are enums and convert between short letter codes and FirmwareStatus or
 * FirmwareType. The remaining properties are plain string, int or DateTime holders with no
 * validation.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using com.cyteno.CardSimLib.CoreUtils;

namespace com.cyrodor.Access.Models {
	public class Firmware : UserIdentity {

		/// <summary>
		/// These are the server-side JSON key names, and each one appears in fieldMap.
		/// TARGET_S_O_C_API and STATUS_API are also switched on in the custom parse and serialize
		/// overrides.
		/// </summary>
		public const string APPROVED_KEY_API		= "APPROVED_KEY";
		public const string A_E_S_KEY_API			= "A_E_S_KEY";
		public const string B_L_O_B_API				= "B_L_O_B";
		public const string DESCRIPTION_API			= "DESCRIPTION";
		public const string DOWNLOADS_API			= "DOWNLOADS";
		public const string FIRMWARE_KEY_API		= "FIRMWARE_KEY";
		public const string FIRMWARE_S_O_C_API		= "FIRMWARE_S_O_C";
		public const string HARDWARE_VERSIONS_API	= "HARDWARE_VERSIONS";
		public const string NAME_API				= "NAME";
		public const string STATUS_API				= "STATUS";
		public const string SUBMIT_DATETIME_API		= "SUBMIT_DATETIME";
		public const string TARGET_S_O_C_API		= "TARGET_S_O_C";
		public const string U_R_L_API				= "U_R_L";
		public const string VERSION_NUMBER_API		= "VERSION_NUMBER";
		public const string ALLOW_DELIVERY_VIA_WIFI_API		= "ALLOW_DELIVERY_VIA_WIFI";

		private string aesKey;
		private string blob;
		private string description;
		private int download;
		private string firmwareSOC;
		private string hardwareVersion;
		private string name;
		private FirmwareStatus status;
		private DateTime submitDatetime;
		private FirmwareType targetSOC;
		private string url;
		private string versionNumber;
		/// <summary>
		/// This is typed as string rather than bool, and nothing in this class interprets its
		/// value.
		/// </summary>
		private string allowDeliveryViaWifi;

		public string AESKey {
			get {
				return this.aesKey;
			}
			set {
				this.aesKey = value;
			}
		}
		public string Blob {
			get {
				return this.blob;
			}
			set {
				this.blob = value;
			}
		}
		public string Description {
			get {
				return this.description;
			}
			set {
				this.description = value;
			}
		}
		public int Download {
			get {
				return this.download;
			}
			set {
				this.download = value;
			}
		}
		public string FirmwareSOC {
			get {
				return this.firmwareSOC;
			}
			set {
				this.firmwareSOC = value;
			}
		}
		public string HardwareVersion {
			get {
				return this.hardwareVersion;
			}
			set {
				this.hardwareVersion = value;
			}
		}
		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}
		public FirmwareStatus Status {
			get {
				return this.status;
			}
			set {
				this.status = value;
			}
		}
		public DateTime SubmitDatetime {
			get {
				return this.submitDatetime;
			}
			set {
				this.submitDatetime = value;
			}
		}
		public FirmwareType TargetSOC {
			get {
				return this.targetSOC;
			}
			set {
				this.targetSOC = value;
			}
		}
		public string URL {
			get {
				return this.url;
			}
			set {
				this.url = value;
			}
		}
		public string VersionNumber {
			get {
				return this.versionNumber;
			}
			set {
				this.versionNumber = value;
			}
		}
		public string AllowDeliveryViaWifi {
			get {
				return this.allowDeliveryViaWifi;
			}
			set {
				this.allowDeliveryViaWifi = value;
			}
		}

		/// <summary>
		/// Starts from the base map and adds entries to it. Assigning through the indexer replaces
		/// any base entry with the same key instead of throwing, as Add would. Property names are
		/// given as strings, so renaming a property means updating the matching string here.
		/// </summary>
		protected override IDictionary<string, string> fieldMap() {
			IDictionary<string, string> d = base.fieldMap();
			// The firmware and approved keys map to ID and UserID, which are names not declared in
			// this class.
			d [Firmware.FIRMWARE_KEY_API] = "ID";
			d [Firmware.APPROVED_KEY_API] = "UserID";
			d [Firmware.NAME_API] = "Name";
			d [Firmware.DESCRIPTION_API] = "Description";
			d [Firmware.VERSION_NUMBER_API] = "VersionNumber";
			d [Firmware.U_R_L_API] = "URL";
			d [Firmware.TARGET_S_O_C_API] = "TargetSOC";
			d [Firmware.FIRMWARE_S_O_C_API] = "FirmwareSOC";
			d [Firmware.HARDWARE_VERSIONS_API] = "HardwareVersion";
			d [Firmware.A_E_S_KEY_API] = "AESKey";
			d [Firmware.B_L_O_B_API] = "Blob";
			d [Firmware.STATUS_API] = "Status";
			d [Firmware.SUBMIT_DATETIME_API] = "SubmitDatetime";
			d [Firmware.DOWNLOADS_API] = "Download";
			d [Firmware.ALLOW_DELIVERY_VIA_WIFI_API] = "AllowDeliveryViaWifi";
			return d;
		}
			

		/// <summary>
		/// Returns true when the key is handled here, and any other key falls through to the base
		/// implementation. Both cases read the raw string from jObj and convert it, so an unknown
		/// code becomes None rather than failing.
		/// </summary>
		protected override bool parseCustom(string serverKey, JObject jObj) {
			switch (serverKey) {
			case Firmware.TARGET_S_O_C_API:
				this.TargetSOC = Firmware.TypeFromString (jObj.getString (Firmware.TARGET_S_O_C_API));
				return true;
			case Firmware.STATUS_API:
				this.Status = Firmware.StatusFromString (jObj.getString (Firmware.STATUS_API));
				return true;
			}
			return base.parseCustom (serverKey, jObj);
		}


		/// <summary>
		/// Matching is exact and case-sensitive, so a null, lowercase or unrecognized value such as
		/// "r" returns FirmwareStatus.None.
		/// </summary>
		public static FirmwareStatus StatusFromString (string value) {
			switch (value) {
			case "R":
				return FirmwareStatus.Release;
			case "O":
				return FirmwareStatus.Old;
			case "T":
				return FirmwareStatus.Test;
			case "B":
				return FirmwareStatus.Beta;
			}
			return FirmwareStatus.None;
		}


		/// <summary>
		/// This is the inverse of StatusFromString. None and any other value yield an empty string,
		/// which StatusFromString maps back to None.
		/// </summary>
		public static string StatusToString(FirmwareStatus value) {
			switch (value) {
			case FirmwareStatus.Release:
				return "R";
			case FirmwareStatus.Old:
				return "O";
			case FirmwareStatus.Test:
				return "T";
			case FirmwareStatus.Beta:
				return "B";
			}
			return string.Empty;
		}


		/// <summary>
		/// Mirrors parseCustom on output: the two enum-valued keys are written as their letter
		/// codes, and every other key is left to the base.
		/// </summary>
		protected override bool toJsonCustom(string key, JObject jObj) {
			switch (key) {
			case Firmware.TARGET_S_O_C_API:
				jObj.put(Firmware.TARGET_S_O_C_API, Firmware.TypeToString(this.TargetSOC));
				return true;
			case Firmware.STATUS_API:
				jObj.put(Firmware.STATUS_API, Firmware.StatusToString(this.Status));
				return true;
			}
			return base.toJsonCustom (key, jObj);
		}


		/// <summary>
		/// "SA" and "S" are separate codes. Because the switch compares whole strings, "SA" maps to
		/// SOCApplication and not to STMApplication.
		/// </summary>
		public static FirmwareType TypeFromString (string value) {
			switch (value) {
			case "C":
				return FirmwareType.CypressApplication;
			case "E":
				return FirmwareType.BLEApplication;
			case "SA":
				return FirmwareType.SOCApplication;
			case "S":
				return FirmwareType.STMApplication;
			case "A":
				return FirmwareType.Application;
			}
			return FirmwareType.None;
		}

		/// <summary>
		/// CypressApplication breaks out of the switch to the final return of "C", while None and
		/// any unlisted value hit default and return an empty string. So "C" survives a round trip
		/// through TypeFromString and back, but an unknown code such as "X" becomes None and then
		/// "".
		/// </summary>
		public static string TypeToString(FirmwareType value) {
			switch (value) {
			case FirmwareType.CypressApplication:
				break;
			case FirmwareType.STMApplication:
				return "S";
			case FirmwareType.SOCApplication:
				return "SA";
			case FirmwareType.Application:
				return "A";
			case FirmwareType.BLEApplication:
				return "E";
			default:
				return string.Empty;
			}
			return "C";
		}
	}
}
