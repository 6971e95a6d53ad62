/*
 * Holds a reader's serial-derived IDs, contact IDs, firmware versions, Wi-Fi provisioning settings
 * and signal values as part of the Reader class. Setting Serial also recomputes the card-system
 * and reader IDs from the serial's beacon major and minor fields. Most Wi-Fi and RSSI members
 * carry JsonIgnore, so JSON output leaves them out. Only the Serial, WifiName, RSSI and RSSIImage
 * setters raise property-change notifications; the other setters just store their value.
 */
using Newtonsoft.Json;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using System;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
    {
		/// <summary>
		/// IsReset is left out of JSON and raises no change notification when set.
		/// </summary>
		[JsonIgnoreAttribute]
		[IgnoreComparisionAttribute]
		public bool IsReset
		{
			get
			{
				return iIsReset;
			}
			set
			{
				iIsReset = value;
			}
		}

		public string Serial
		{
			get
			{
				return iSerial;
			}
			set
			{
				this.iSerial = value;
				// A non-empty serial is parsed, and Utility.TryParseInt turns its beacon major and
				// minor fields into the card-system and reader IDs, so those IDs follow the
				// serial.
				if (!StringUtils.IsEmpty(iSerial))
				{
					SerialParser serialParser = new SerialParser(iSerial);
					iCardSystemIdFromSerial = Utility.TryParseInt(serialParser.BeaconMajor);
					iReaderIdFromSerial = Utility.TryParseInt(serialParser.BeaconMinor);
				}
				else
				{
					// -1 in both derived IDs marks that no serial is set and clears IDs left over
					// from an earlier serial.
					iCardSystemIdFromSerial = -1;
					iReaderIdFromSerial = -1;
				}
				// The notification fires after both derived IDs are updated, so listeners reading
				// them see values that match the new serial.
				OnPropertyChanged("Serial");
			}
		}

		public string PowerSource
		{
			get
			{
				return iPowerSource;
			}
			set
			{
				iPowerSource = value;
			}
		}

		public string RequestAccessDomain
		{
			get
			{
				return iRequestAccessDomain;
			}
			set
			{
				iRequestAccessDomain = value;
			}
		}

		public string RFIDVersion
		{
			get
			{
				return iRFIDVersion;
			}
			set
			{
				iRFIDVersion = value;
			}
		}

		public string SABRID
		{
			get
			{
				return iSABRID;
			}
			set
			{
				iSABRID = value;
			}
		}

		public long PrimaryContactID
		{
			get
			{
				return iPrimaryContactID;
			}
			set
			{
				iPrimaryContactID = value;
			}
		}

		public long SecondaryContactID
		{
			get
			{
				return iSecondaryContactID;
			}
			set
			{
				iSecondaryContactID = value;
			}
		}

		public bool AllowSelfUpdate
		{
			get
			{
				return iAllowSelfUpdate;
			}
			set
			{
				iAllowSelfUpdate = value;
			}
		}

		public DateTime ReadNameTime
		{
			get
			{
				return iReadNameTime;
			}
			set
			{
				iReadNameTime = value;
			}
		}

		public string SecondChipBootLoaderVersion
		{
			get
			{
				return iSecondChipBootLoaderVersion;
			}
			set
			{
				iSecondChipBootLoaderVersion = value;
			}
		}

		public string SecondChipVersion
		{
			get
			{
				return iSecondChipVersion;
			}
			set
			{
				iSecondChipVersion = value;
			}
		}

		/// <summary>
		/// Recent RSSI samples stay out of JSON; the setter stores the list reference it is given
		/// rather than a copy.
		/// </summary>
		[JsonIgnoreAttribute]
		public List<RssiInfo> RecentBleRssi
		{
			get
			{
				return iRecentBleRssi;
			}
			set
			{
				iRecentBleRssi = value;
			}
		}

		[JsonIgnoreAttribute]
		public List<RssiInfo> RecentBeaconRssi
		{
			get
			{
				return iRecentBeaconRssi;
			}
			set
			{
				iRecentBeaconRssi = value;
			}
		}

		[JsonIgnoreAttribute]
		public bool EnableWifiConfig
		{
			get
			{
				return iEnableWifiConfig;
			}
			set
			{
				iEnableWifiConfig = value;
			}
		}

		[JsonIgnoreAttribute]
		public string WifiName
		{
			get
			{
				return iWifiName;
			}
			set
			{
				iWifiName = value;
				OnPropertyChanged("WifiName");
			}
		}

		/// <summary>
		/// The Wi-Fi password is left out of JSON like the other Wi-Fi settings, and setting it
		/// raises no notification.
		/// </summary>
		[JsonIgnoreAttribute]
		public string WifiPassword
		{
			get
			{
				return iWifiPassword;
			}
			set
			{
				iWifiPassword = value;
			}
		}

		[JsonIgnoreAttribute]
		public bool ConfigWifiPassword
		{
			get
			{
				return iConfigWifiPassword;
			}
			set
			{
				iConfigWifiPassword = value;
			}
		}

		[JsonIgnoreAttribute]
		public byte[] WifiRootCert
		{
			get
			{
				return iWifiRootCert;
			}
			set
			{
				iWifiRootCert = value;
			}
		}

		/// <summary>
		/// The client certificate is held as a BouncyCastle Pkcs12Store; the two properties after
		/// it keep the password and alias used with it.
		/// </summary>
		[JsonIgnoreAttribute]
		public Pkcs12Store WifiClientP12
		{
			get
			{
				return iWifiClientP12;
			}
			set
			{
				iWifiClientP12 = value;
			}
		}

		[JsonIgnoreAttribute]
		public string WifiClientP12Password
		{
			get
			{
				return iWifiClientP12Password;
			}
			set
			{
				iWifiClientP12Password = value;
			}
		}

		[JsonIgnoreAttribute]
		public string WifiClientP12Alias
		{
			get
			{
				return iWifiClientP12Alias;
			}
			set
			{
				iWifiClientP12Alias = value;
			}
		}

		[JsonIgnoreAttribute]
		public int WifiType
		{
			get
			{
				return iWifiType;
			}
			set
			{
				iWifiType = value;
			}
		}

		[JsonIgnoreAttribute]
		public IList<WifiSSID> WifiSSIDs
		{
			get
			{
				return iWifiSSIDs;
			}
			set
			{
				iWifiSSIDs = value;
			}
		}

		[JsonIgnoreAttribute]
		public long WifiProfileID
		{
			get
			{
				return iWifiProfileID;
			}
			set
			{
				iWifiProfileID = value;
			}
		}

		/// <summary>
		/// UseWifiExternalAntenna carries no JsonIgnore attribute, unlike the Wi-Fi members before
		/// it.
		/// </summary>
		public bool UseWifiExternalAntenna
		{
			get
			{
				return iUseWifiExternalAntenna;
			}
			set
			{
				iUseWifiExternalAntenna = value;
			}
		}

		[JsonIgnoreAttribute]
		public string RSSIImage
		{
			get
			{
				return iRSSIImage;
			}
			private set
            {
				// Only this class can set the image, and it raises a notification only when the
				// new value differs from the stored one.
				if (!iRSSIImage.Equals(value))
				{
					iRSSIImage = value;
					OnPropertyChanged("RSSIImage");
				}
			}
		}

		[JsonIgnoreAttribute]
		public string RSSIText
		{
			get
			{
				// The text comes from TxPower, not RSSI; when TxPower equals the TX_POWER_NO_VALUE
				// marker, STICKER.DEFAULT_TXPOWER is shown instead.
				if (TxPower != TX_POWER_NO_VALUE)
				{
					return TxPower.ToString();
				}

				return STICKER.DEFAULT_TXPOWER.ToString();
			}
		}

		public int RSSI
		{
			get
			{
				return iRSSI;
			}
			set
			{
				iRSSI = value;
				OnPropertyChanged("RSSI");
			}
		}

		public int HidRModuleOutput
		{
			get
			{
				return iHidRModuleOutput;
			}

			set
			{
				// A value with no ModuleOutput member is ignored, and the property keeps its
				// previous value.
				if (Enum.IsDefined(typeof(ModuleOutput), value))
				{
					iHidRModuleOutput = value;
				}
			}
		}

	}

}
