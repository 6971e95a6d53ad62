/*
 * Adds a user key to the identity model, mapping USER_KEY to UserID, which is also returned as the
 * parent ID.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
	public class UserIdentity : BaseIdentity, HasParent {
		public const string USER_KEY_API = "USER_KEY";
		public long UserID { get; set; }
		protected UserIdentity()
		{

		}

		protected override IDictionary<string, string> fieldMap(){
			var fields = base.fieldMap();
			fields[USER_KEY_API] = "UserID";

			return fields;
		}

		public long GetParentID() { return UserID; }
	}
}
