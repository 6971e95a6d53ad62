/*
 * Plain holder of self-enrollment data: a flag, a card system both as an object and as an id, a
 * company id, a key string and a contact user. It has no parsing or validation.
 */
namespace com.cyrodor.Access.Models {
	public class SelfEnrollmentContext {
		private bool selfEnrollable;

		public bool SelfEnrollable {
			get {
				return selfEnrollable;
			}
			set {
				selfEnrollable = value;
			}
		}

		/// <summary>
		/// Nothing keeps this object and CardSystemId in step; each one is set on its own.
		/// </summary>
		private CardSystem cardSystem;

		public CardSystem CardSystem {
			get {
				return cardSystem;
			}
			set {
				cardSystem = value;
			}
		}

		private long cardSystemId;

		public long CardSystemId {
			get {
				return cardSystemId;
			}
			set {
				cardSystemId = value;
			}
		}

		private long companyId;

		public long CompanyId {
			get {
				return companyId;
			}
			set {
				companyId = value;
			}
		}

		private string aesKey;

		public string AesKey {
			get {
				return aesKey;
			}
			set {
				aesKey = value;
			}
		}

		private string contactUser;

		public string ContactUser {
			get {
				return contactUser;
			}
			set {
				contactUser = value;
			}
		}
	}
}
