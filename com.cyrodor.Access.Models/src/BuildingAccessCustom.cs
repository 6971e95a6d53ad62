/*
 * Holds a building-access setting in which a server status string decides whether the
 * automatic-authentication status may be changed and what that status is set to.
 */
using Cyteno.Core.iOS;


using Cyteno.Core;
using Cyteno.Core.Android;

using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
	public class BuildingAccessCustom : Base
	{
		public  string ServerStatus {
			get {
				return iServerStatus;
			}
			set {
				iServerStatus = value;
				if(iServerStatus.Equals("U")) {
					EnabledChangeStatus = true;
				} else if(iServerStatus.Length > 0) {
					EnabledChangeStatus = false;
					if(iServerStatus.Equals("T")) {
						AutoStatus = AutoAuthenticateStatus.On;
					} else {
						AutoStatus = AutoAuthenticateStatus.Off;
					}
				}
			}
		}

		protected string AUTO_AUTHENTICATE = "AUTO_AUTHENTICATE";
		string iServerStatus = string.Empty;

		public AutoAuthenticateStatus AutoStatus {
			get; set;
		} = AutoAuthenticateStatus.On;

		public bool EnabledChangeStatus { get; set; } = true;

		protected override IDictionary<string, string> fieldMap ()
		{
			var paramMap = base.fieldMap ();

			// Adds the AUTO_AUTHENTICATE key to the base map, paired with the name of the
			// ServerStatus property.
			paramMap [AUTO_AUTHENTICATE] = "ServerStatus";

			return paramMap;
		}

	}
}
