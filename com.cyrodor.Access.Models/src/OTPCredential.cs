/*
 * Phone-number-and-one-time-code credential. Both values are kept out of Json.NET output and serve
 * as ApiUserName and ApiPassword. They are copied only from another OTPCredential.
 */
using System;

using Newtonsoft.Json;

namespace com.cyrodor.Access.Models
{
	public class OTPCredential : Credential
	{
		public OTPCredential() : base() { }

		public OTPCredential(string phoneNumber, string otp)
		{
			// A missing phone number throws; a null or empty code is accepted.
			if (String.IsNullOrEmpty(phoneNumber))
			{
				throw new ArgumentNullException("phoneNumber");
			}
			this.PhoneNumber = phoneNumber;
			this.OTP = otp;
		}

		private string phoneNumber;
		[JsonIgnore]
		public string PhoneNumber
		{
			get
			{
				return this.phoneNumber;
			}
			set
			{
				this.phoneNumber = value;
			}
		}

		private string otp;
		[JsonIgnore]
		public string OTP
		{
			get
			{
				return this.otp;
			}
			set
			{
				this.otp = value;
			}
		}

		protected override string getApiUserName()
		{
			return this.PhoneNumber;
		}

		protected override string getApiPassword()
		{
			return this.OTP;
		}

		protected override void doCopyFrom(Credential source)
		{
			base.doCopyFrom(source);

			// For any other credential type only the ID from the base copy applies, and the phone
			// number and code stay unchanged.
			var otp = source as OTPCredential;
			if (otp != null)
			{
				this.PhoneNumber = otp.PhoneNumber;
				this.OTP = otp.OTP;
			}
		}
	}
}
