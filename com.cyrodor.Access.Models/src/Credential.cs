/*
 * Abstract credential: subclasses supply the API user name and password through two protected
 * hooks. This class holds the ID and tokens, compares credentials and copies the ID.
 */
using System;

using Newtonsoft.Json;

namespace com.cyrodor.Access.Models
{
	public abstract class Credential : Base
	{
		private long id;
		public long ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public bool IsValid
		{
			get
			{
				return this.ID > 0;
			}
		}

		private string token;
		[Obsolete]
		public string Token
		{
			get
			{
				return this.token;
			}
			set
			{
				this.token = value;
			}
		}

		private string accountToken;
		public string AccountToken
		{
			get
			{
				return this.accountToken;
			}
			set
			{
				this.accountToken = value;
			}
		}

		[JsonIgnore]
		public string ApiUserName
		{
			get
			{
				return getApiUserName();
			}
		}

		[JsonIgnore]
		public string ApiPassword
		{
			get
			{
				return getApiPassword();
			}
		}

		/// <summary>
		/// Throws unless overridden, so ApiUserName, ApiPassword and SameAs fail on a subclass
		/// without these overrides.
		/// </summary>
		protected virtual string getApiUserName()
		{
			throw new NotImplementedException();
		}

		protected virtual string getApiPassword()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// A matching non-empty ApiUserName decides first; otherwise only a positive matching ID
		/// counts, so two credentials with empty names and ID 0 give false.
		/// </summary>
		public bool SameAs(Credential target)
		{
			if (!String.IsNullOrEmpty(this.ApiUserName) && String.Equals(target.ApiUserName, this.ApiUserName))
			{
				return true;
			}
			if (this.ID <= 0)
			{
				return false;
			}
			return target.ID == this.ID;
		}

		public void CopyFrom(Credential target)
		{
			this.doCopyFrom(target);
		}

		/// <summary>
		/// A source ID of 0 or below is ignored, leaving this ID unchanged.
		/// </summary>
		protected virtual void doCopyFrom(Credential source)
		{
			if (source != null && source.ID > 0)
			{
				this.ID = source.ID;
			}
		}
	}
}
