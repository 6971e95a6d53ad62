/*
 * SDK configuration model holding a name and a list of leashing entries. The JSON constructor
 * hands the object to the base Parse, and the parseList override turns the LEASHING_CONFIG array
 * into LeashingConfig objects; both write payload builders throw.
 */
using System.Collections.Generic;
using com.cyrodor.Access.Core;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models {
	public class SDKConfig : BaseIdentity {
		private const string LEASHING_CONFIG_API = "LEASHING_CONFIG";

		private IList<LeashingConfig> leashingConfigs;

		public IList<LeashingConfig> LeashingConfigs {
			get {
				return leashingConfigs;
			}
			set {
				leashingConfigs = value;
			}
		}

		/// <summary>
		/// The server key differs from the property name, so fieldMap links SWDK_NAME to Name.
		/// </summary>
		private const string NAME_API = "SWDK_NAME";

		private string name;

		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		public SDKConfig () {
		}

		public SDKConfig (JObject json) {
			Parse(json);
		}

		protected override IDictionary<string, string> fieldMap () {
			IDictionary<string, string> map = base.fieldMap();
			map[LEASHING_CONFIG_API] = "LeashingConfigs";
			map[NAME_API] = "Name";
			return map;
		}

		/// <summary>
		/// Base handling runs first. Then, for this exact, case-sensitive key only, LeashingConfigs
		/// is replaced by a new list, so arrays under other keys leave it untouched.
		/// </summary>
		protected override void parseList (string serverKey, JArray array) {
			base.parseList(serverKey, array);
			if (string.Equals(serverKey, LEASHING_CONFIG_API)) {
				LeashingConfigs = genericParse<LeashingConfig>(array);
			}
		}

		protected override JObject toPost () {
			throw new System.NotSupportedException("SDKConfig is a special entity. Don't support ToPost in model.");
		}

		protected override JObject toPut () {
			throw new System.NotSupportedException("SDKConfig is a special entity. Don't support ToPut in model.");
		}
	}
}
