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
		/// Kept out of serialization and comparison, so two readers that differ only in this flag
		/// still compare as equal.
		/// </summary>
		[JsonIgnoreAttribute]
		[IgnoreComparisionAttribute]
		public bool IsReset
		{
			get
			{
				return aar;
			}
			set
			{
				aar = value;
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
				// An empty or null serial resets both derived ids to -1 instead of leaving stale
				// values from a previous serial.
				if (!StringUtils.IsEmpty(iSerial))
				{
					// The site id comes from the parsed beacon major and the reader id from the
					// beacon minor; both are refreshed on every assignment so they always match
					// the current serial.
					SerialParser serialParser = new SerialParser(iSerial);
					iCardSystemIdFromSerial = Utility.TryParseInt(serialParser.BeaconMajor);
					iReaderIdFromSerial = Utility.TryParseInt(serialParser.BeaconMinor);
				}
				else
				{
					iCardSystemIdFromSerial = -1;
					iReaderIdFromSerial = -1;
				}
				// Raised after the derived ids are updated, so views that re-read them see values
				// consistent with the new serial.
				OnPropertyChanged("Serial");
			}
		}

		public string PowerSource
		{
			get
			{
				return aas;
			}
			set
			{
				aas = value;
			}
		}

		public string RequestAccessDomain
		{
			get
			{
				return aax;
			}
			set
			{
				aax = value;
			}
		}

		public string RFIDVersion
		{
			get
			{
				return aay;
			}
			set
			{
				aay = value;
			}
		}

		public string SABRID
		{
			get
			{
				return aaz;
			}
			set
			{
				aaz = value;
			}
		}

		public long PrimaryContactID
		{
			get
			{
				return aat;
			}
			set
			{
				aat = value;
			}
		}

		public long SecondaryContactID
		{
			get
			{
				return aba;
			}
			set
			{
				aba = value;
			}
		}

		public bool AllowSelfUpdate
		{
			get
			{
				return abd;
			}
			set
			{
				abd = value;
			}
		}

		public DateTime ReadNameTime
		{
			get
			{
				return aau;
			}
			set
			{
				aau = value;
			}
		}

		public string SecondChipBootLoaderVersion
		{
			get
			{
				return abb;
			}
			set
			{
				abb = value;
			}
		}

		public string SecondChipVersion
		{
			get
			{
				return abc;
			}
			set
			{
				abc = value;
			}
		}

		[JsonIgnoreAttribute]
		public List<RssiInfo> RecentBleRssi
		{
			get
			{
				return aaw;
			}
			set
			{
				aaw = value;
			}
		}

		[JsonIgnoreAttribute]
		public List<RssiInfo> RecentBeaconRssi
		{
			get
			{
				return aav;
			}
			set
			{
				aav = value;
			}
		}

		[JsonIgnoreAttribute]
		public bool EnableWifiConfig
		{
			get
			{
				return abe;
			}
			set
			{
				abe = value;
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
				// Only the network name notifies views; the other Wi-Fi settings change without
				// raising PropertyChanged.
				iWifiName = value;
				OnPropertyChanged("WifiName");
			}
		}

		[JsonIgnoreAttribute]
		public string WifiPassword
		{
			get
			{
				return abf;
			}
			set
			{
				abf = value;
			}
		}

		[JsonIgnoreAttribute]
		public bool ConfigWifiPassword
		{
			get
			{
				return abg;
			}
			set
			{
				abg = value;
			}
		}

		[JsonIgnoreAttribute]
		public byte[] WifiRootCert
		{
			get
			{
				return abh;
			}
			set
			{
				abh = value;
			}
		}

		[JsonIgnoreAttribute]
		public Pkcs12Store WifiClientP12
		{
			get
			{
				return abi;
			}
			set
			{
				abi = value;
			}
		}

		[JsonIgnoreAttribute]
		public string WifiClientP12Password
		{
			get
			{
				return abj;
			}
			set
			{
				abj = value;
			}
		}

		[JsonIgnoreAttribute]
		public string WifiClientP12Alias
		{
			get
			{
				return abk;
			}
			set
			{
				abk = value;
			}
		}

		[JsonIgnoreAttribute]
		public int WifiType
		{
			get
			{
				return abl;
			}
			set
			{
				abl = value;
			}
		}

		[JsonIgnoreAttribute]
		public IList<WifiSSID> WifiSSIDs
		{
			get
			{
				return abm;
			}
			set
			{
				abm = value;
			}
		}

		[JsonIgnoreAttribute]
		public long WifiProfileID
		{
			get
			{
				return abn;
			}
			set
			{
				abn = value;
			}
		}

		public bool UseWifiExternalAntenna
		{
			get
			{
				return abo;
			}
			set
			{
				abo = value;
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
				// Notifies only on an actual change, so repeated identical updates do not redraw
				// bound views.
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
				// With no transmit power reported, the text falls back to a fixed -68 rather than
				// showing the sentinel value.
				if (TxPower != TX_POWER_NO_VALUE)
				{
					return TxPower.ToString();
				}

				return (-68).ToString();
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
				// Values outside ModuleOutput are dropped silently and the previous setting is
				// kept, so the field only ever holds a defined member.
				if (Enum.IsDefined(typeof(ModuleOutput), value))
				{
					iHidRModuleOutput = value;
				}
			}
		}

	}

}
