/*
 * Username-and-password credential. Both values are kept out of Json.NET output and feed
 * Credential's ApiUserName and ApiPassword through the two overrides. Copying takes the base ID,
 * and both values as well when the source is a BasicCredential.
 */
using System;

using Newtonsoft.Json;

namespace com.cyrodor.Access.Models
{
	public class BasicCredential : Credential
	{
		public BasicCredential() : base() { }

		public BasicCredential(string username, string password)
		{
			// Only the username is required: a null or empty one throws, while any password, null
			// included, is kept.
			if (String.IsNullOrEmpty(username))
			{ throw new ArgumentNullException("username"); }
			this.UserName = username;
			this.Password = password;
		}

		private string userName;
		[JsonIgnore]
		public string UserName
		{
			get
			{
				return this.userName;
			}
			set
			{
				this.userName = value;
			}
		}

		private string password;
		[JsonIgnore]
		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
			}

		}

		protected override string getApiUserName()
		{
			return this.UserName;
		}

		protected override string getApiPassword()
		{
			return this.Password;
		}

		protected override void doCopyFrom(Credential source)
		{
			base.doCopyFrom(source);
			var basic = source as BasicCredential;
			if (basic != null)
			{
				this.UserName = basic.UserName;
				this.Password = basic.Password;
			}
		}
	}
}
