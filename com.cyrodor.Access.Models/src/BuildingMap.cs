/*
 * Describes a building map entry, pairs its API field keys with its property names, and formats
 * coordinates into a location string.
 */
using Cyteno.Core.iOS;


using Cyteno.Core;
using Cyteno.Core.Android;
using System.Collections.Generic;
using System.Globalization;

namespace com.cyrodor.Access.Models
{
	public class BuildingMap: CompanyIdentity
	{
		public string DisplayName
		{
			get;
			set;
		}

		public string Level
		{
			get;
			set;
		}

		public string Location
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public bool Status
		{
			get;
			set;
		}

		public string URL
		{
			get;
			set;
		}

		/// <summary>
		/// These are the key names used in the field map below.
		/// </summary>
		public const string BUILDING_MAP_KEY_API = "BUILDING_MAP_KEY";
		public const string DISPLAY_NAME_API = "DISPLAY_NAME";
		public const string LEVEL_API = "LEVEL";
		public const string LOCATION_API = "LOCATION";
		public const string NAME_API = "NAME";
		public const string RADIUS_API = "RADIUS";
		public const string STATUS_API = "STATUS";
		public const string U_R_L_API = "U_R_L";

		protected override IDictionary<string, string> fieldMap()
		{
			var paramMap = base.fieldMap();
			// The building map key is paired with "ID", a property not declared in this class.
			paramMap [BUILDING_MAP_KEY_API] = "ID";
			paramMap [NAME_API] = "Name";
			paramMap [U_R_L_API] = "URL";
			paramMap [LOCATION_API] = "Location";
			paramMap [LEVEL_API] = "Level";
			paramMap [DISPLAY_NAME_API] = "DisplayName";
			paramMap [STATUS_API] = "Status";

			return paramMap;
		}

		public static string ToFullLocation(double latitude, double longitude)
		{
			// Invariant culture keeps the decimal separator a dot on any device locale, so commas
			// only separate the values; for example, 51.5 and -0.12 give "@51.5,-0.12,0z".
			return "@" + latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture) + ",0z";
		}
	}
}
