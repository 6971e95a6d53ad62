/*
 * Holds a reader's Bluetooth, battery, map-position and hardware data, mostly as plain properties.
 * CardSystemID fills its backing field lazily from the serial on first read. Description and
 * Distance raise property-change notifications on set, and setting Distance also picks an
 * RSSIImage file name by distance band.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
namespace com.cyrodor.Access.Models
{
	public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
	{
		[IgnoreComparisionAttribute]
		public int BatteryLevel { get; set; }
		[IgnoreComparisionAttribute]
		public bool BatteryLevelWarning { get; set; }
		public long BuildingMapID { get; set; }
		public string BLEBootLoaderVersion { get; set; }
		public string BLEMacAddress { get; set; }
		public bool BLESelfEnrollment { get; set; }
		public bool BLEPushToOpen { get; set; }
		public bool UseExternalAntenna { get; set; }
		public bool UseBeaconWakeup { get; set; }

		public byte[] DevConfigurationBytes { get; set; }
		public string BLEVersion { get; set; }
		public int HardwareType { get; set; }
		public uint GlobalTransportKeyEnv { get; set; }

		/// <summary>
		/// Only BuildingMapID goes into JSON; the linked map object is skipped by Newtonsoft.
		/// </summary>
		[JsonIgnore]
		public BuildingMap BuildingMap { get; set; }

		public long CardSystemID {
			get {
				// The ID is derived only when none is stored and the serial exceeds 8 characters,
				// then cached from its first 8 characters. An 8-character serial leaves it 0, and
				// setting 0 re-enables derivation.
				if(iCardSystemID == 0 && !string.IsNullOrEmpty(iSerial) && iSerial.Length > 8)
				{
					iCardSystemID = Util.ToSerial(iSerial.Substring(0, 8));
				}
				return iCardSystemID;
			}
			set {
				iCardSystemID = value;
			}
		}

		[JsonIgnore]
		public IList<long> AccessibleCardSystemIDs { get; set; }

		public long CardSystem2ID { get; set; }
		

		public double CoOrdinateX { get; set; }
		public double CoOrdinateY { get; set; }
		public long CompanyID { get; set; }
		public ReaderCustom Custom { get; set; }

		public string Description {
			get {
				return iDescription;
			}
			set {
				iDescription = value;
				OnPropertyChanged("Description");
			}
		}
		public string DeviceSerialNumber { get; set; }
		public string Domain { get; set; }

		[JsonIgnore]
		public double Distance {
			get {
				return iDistance;
			}
			set {
				iDistance = value;
				try
				{
					// Closer means a higher image number: 1.5 gives RSSI4, 3 gives RSSI3, 5 gives
					// RSSI2, while 6 or more, zero, negatives and Double.MaxValue give RSSI1.
					if(iDistance <= 0)
					{
						RSSIImage = "RSSI1.png";
					}
					else if(iDistance == Double.MaxValue)
					{
						RSSIImage = "RSSI1.png";
					}
					else if(iDistance < 2)
					{
						RSSIImage = "RSSI4.png";
					}
					else if(iDistance < 4)
					{
						RSSIImage = "RSSI3.png";
					}
					else if(iDistance < 6)
					{
						RSSIImage = "RSSI2.png";
					}
					else
					{
						RSSIImage = "RSSI1.png";
					}
				}
				catch(Exception ex)
				{
					Util.Log("LOG", "ex= " + ex.ToString());
				}
				// Runs after the try, so listeners are notified even when the image update threw
				// and was logged.
				OnPropertyChanged("Distance");
			}
		}

		public Version FirmWareVersion { get; set; }
		public string HardwareInfomation { get; set; }

		public string HardWareVersion { get; set; }
    }
}
