/*
 * Holds the server's answer to an activation check: allowed authentication methods, username,
 * one-time flag, details, PIN, SSO support and SAML identity-provider data. The JObject
 * constructor hands the JSON to Base's Parse, steered by the fieldMap table from server keys to
 * property names. parseList is overridden so that the AUTHENTICATION_METHODS array becomes a list
 * of strings, with other keys falling back to Base.
 */
using com.cyrodor.Access;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
	public class ActivationCheckingResult : Base{
		
				/// <summary>
				/// Public codes for authentication methods; this class itself never reads them.
				/// </summary>
				public const string AUTHENTICATE_CERTIFICATE = "ce";
		public const string AUTHENTICATE_EMAIL = "em";
		public const string AUTHENTICATE_FACEBOOK = "fb";
		public const string AUTHENTICATE_GOOGLE_PLUS = "g+";
		public const string AUTHENTICATE_SAML = "ssosaml";
		public const string AUTHENTICATE_OA = "oa";
		protected const string AUTHENTICATION_METHODS_API = "AUTHENTICATION_METHODS";
		protected const string USERNAME_API = "USERNAME";
		protected const string ACTIVATE_ONE_TIME_API = "ACTIVATE_ONE_TIME";
		protected const string INFO_API = "INFO";
		protected const string P_I_N_API = "P_I_N";
		protected const string IDP_META_API = "IDP_META";
		protected const string SSO_IS_SUPPORT_API = "SSO_IS_SUPPORT";
		private IList<string> authenticationMethods;
		private string username;
		private bool activateOneTime;
		private ActivationCheckingResultDetails info;
		private com.cyrodor.Access.Models.SamlServer samlServer;
		private bool isSupportSSO;
		private string pin;
		public IList<string> AuthenticationMethods{
			get{
				
				
				return authenticationMethods;
			}
			set{
				
				this.authenticationMethods = value;
			}
		}
		
		public string Username{
			get{
				
				
				return username;
			}
			set{
				
				
				username= value;
			}
		}
		
		[JsonBooleanAttribute]
		public bool ActivateOneTime{
			get{
				
				
				return activateOneTime;
			}
			set{
				
				
				this.activateOneTime = value;
			}
		}
		
		public ActivationCheckingResultDetails Info{
			get{
				
				
				return info;
			}
			set{
				
				this.info = value;
			}
		}
		
		public com.cyrodor.Access.Models.SamlServer SamlServer{
			get{
				
				
				return samlServer;
			}
			set{
				
				
				this.samlServer = value;
			}
		}
		
		public bool IsSupportSSO{
			get{
				
				
				return isSupportSSO;
			}
			set{
				
				
				isSupportSSO = value;
			}
		}
		
		public string Pin{
			get{
				
				
				return pin;
			}
			set{
				
				this.pin = value;
			}
		}
		
		public ActivationCheckingResult(): base(){}
		
		/// <summary>
		/// Runs base() first, then fills the properties from json through Parse.
		/// </summary>
		public ActivationCheckingResult(JObject json): base(){ Parse(json); }
		/// <summary>
		/// Maps each server key to the property it fills, and the names differ: IDP_META feeds
		/// SamlServer, P_I_N feeds Pin and SSO_IS_SUPPORT feeds IsSupportSSO. Entries set here
		/// overwrite any same key from base.fieldMap().
		/// </summary>
		protected override IDictionary<string, string> fieldMap()
		{
			IDictionary<string, string> map = base.fieldMap();
			map[AUTHENTICATION_METHODS_API] = "AuthenticationMethods";
			map[USERNAME_API] = "Username";
			map[ACTIVATE_ONE_TIME_API] = "ActivateOneTime";
			map[INFO_API] = "Info";
			map[P_I_N_API] = "Pin";
			map[IDP_META_API] = "SamlServer";
			map[SSO_IS_SUPPORT_API] = "IsSupportSSO";
			return map;
		}
		
		/// <summary>
		/// Handles only AUTHENTICATION_METHODS and passes any other key to base.parseList.
		/// </summary>
		protected override void parseList(string serverKey, JArray array)
		{
			int i = default(int), j = default(int);
			switch(serverKey)
			{
				case AUTHENTICATION_METHODS_API:
					// A null array returns early and leaves AuthenticationMethods as it was.
					if(array == null)
					{
					return;
					}
					
					i = array.Length();
					// A new list replaces any earlier one, so parsing twice never appends to old
					// values. An empty array yields an empty list rather than null.
					AuthenticationMethods = new System.Collections.Generic.List<string>();
					
					for(j = 0; j < i; j++)
					{
						// Each element is stored as its ToString text, so non-string entries such
						// as numbers are kept in text form.
						object str = array[j];
						AuthenticationMethods.Add(str.ToString());
					}
					
					break;
				default:
					base.parseList(serverKey, array);
					break;
			}
		}
	}
}
