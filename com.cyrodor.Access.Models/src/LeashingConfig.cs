/*
 * Model for a leashing entry with two identifiers. The JSON constructor fills it through the base
 * Parse call, and both write payload builders throw, so it can be read but not sent back.
 */
using System;
using System.Collections.Generic;
using com.cyrodor.Access.Core;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models {
	public class LeashingConfig : BaseIdentity {
		private const string LEASHING_UUID_API = "LEASHING_UUID";

		private string leashingUUID;

		public string LeashingUUID {
			get {
				return leashingUUID;
			}
			set {
				leashingUUID = value;
			}
		}

		private const string BACKGROUND_UUID_API = "BACKGROUND_UUID";

		private string backgroundUUID;

		public string BackgroundUUID {
			get {
				return backgroundUUID;
			}
			set {
				backgroundUUID = value;
			}
		}

		public LeashingConfig () {
		}

		public LeashingConfig (JObject json) {
			Parse(json);
		}

		/// <summary>
		/// Keeps the base entries and adds two: the server keys LEASHING_UUID and BACKGROUND_UUID
		/// point at the LeashingUUID and BackgroundUUID property names.
		/// </summary>
		protected override IDictionary<string, string> fieldMap () {
			IDictionary<string, string> map = base.fieldMap();
			map[LEASHING_UUID_API] = "LeashingUUID";
			map[BACKGROUND_UUID_API] = "BackgroundUUID";
			return map;
		}

		protected override JObject toPost () {
			throw new NotSupportedException("LeashingConfig is a special entity. Don't support ToPost in model.");
		}

		protected override JObject toPut () {
			throw new NotSupportedException("LeashingConfig is a special entity. Don't support ToPut in model.");
		}
	}
}
