/*
 * Formats reader coordinates as "@lat,lon,0z" strings, strips known prefixes from reader names,
 * and averages recent beacon and BLE signal strengths over a time window. IsSeen uses AverageRssi
 * with a window ending now.
 */
using System;
using System.Globalization;
using System.Linq;
using com.cyrodor.Access.Models.ModelsExtension;
using Newtonsoft.Json;

namespace com.cyrodor.Access.Models
{
	public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
	{

		public static string buildLocationStr(double latitude, double longitude)
		{
			// Either coordinate being exactly zero collapses to the zero location.
			if (latitude == 0 || longitude == 0)
			{
				return "@0,0,0z";
			}
			// en-US forces '.' decimals whatever the thread culture: 51.5 and -0.12 give
			// "@51.5,-0.12,0z".
			return "@" + latitude.ToString(new CultureInfo("en-US")) + "," + longitude.ToString(new CultureInfo("en-US")) + ",0z";
		}

		public string GetInstalledLocation()
		{
			return buildLocationStr(LocationInstalledLatitude, LocationInstalledLongtitude);
		}

		public string GetLastSeeLocation()
		{
			return buildLocationStr(LastSeeLatitude, LastSeeLongtitude);
		}

		public string GetLocation()
		{
			return buildLocationStr(this.LocationLatitude, this.LocationLongtitude);
		}

		public static string SimplyReaderName(string serial, string name)
		{
			string[] DEFALUT_READER_PREFIX = { "SABRE-", "SLBRE-", "SABRE ", "SLBRE " };
			string returnName = name;
			// Names are left unstripped for the default serial, and at most one prefix is removed.
			if (!string.Equals(serial, DEFAULT_SERIAL) && !string.IsNullOrEmpty(name))
			{
				for (int i = 0; i < DEFALUT_READER_PREFIX.Length; i++)
				{
					var p = DEFALUT_READER_PREFIX[i];
					if (name.StartsWith(p))
					{
						returnName = name.Substring(p.Length);
						break;
					}
				}
			}
			if (string.IsNullOrEmpty(returnName))
			{
				return returnName;
			}
			return returnName.NormalizeReaderName();
		}

		public double AverageRssi(int lastMs, int len)
		{
			// The window runs from lastMs to lastMs-len milliseconds ago: lastMs 5000 and len 2000
			// keep samples 5 to 3 seconds old.
			var range = new
			{
				t1 = DateTime.Now.Subtract(TimeSpan.FromMilliseconds(lastMs)),
				t2 = DateTime.Now.Subtract(TimeSpan.FromMilliseconds(lastMs - len))
			};

			var beaconRssi = RecentBeaconRssi
				.Where(x => x.DateUpdate >= range.t1 && x.DateUpdate <= range.t2)
				.Select(x => x.Rssi);

			var bleRssi = RecentBleRssi
				.Where(x => x.DateUpdate >= range.t1 && x.DateUpdate <= range.t2)
				.Select(x => x.Rssi);
			// -200 marks "no beacon samples"; if there are no BLE samples either, -200 is
			// returned.
			double avgBeacon = -200;
			if (beaconRssi.Any())
			{
				avgBeacon = beaconRssi.Average();
			}
			if (!bleRssi.Any())
			{
				return avgBeacon;
			}
			double avgBle = bleRssi.Average();
			if (avgBeacon == -200)
			{
				return avgBle;
			}
			// Each source counts equally, however many samples it has.
			return (avgBle + avgBeacon) / 2;
		}

		public bool IsSeen(int lastMs)
		{
			double avgRssi = AverageRssi(lastMs, lastMs);
			// A -200 result, meaning no samples, counts as not seen.
			return avgRssi > -120;
		}
	}
}
