/*
 * Models an account's company ID, name and gender for the server, on top of Base. fieldMap ties
 * server keys to properties, and serialization follows Base except for the company key.
 */
using com.cyrodor.Access;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
	public class AccountDetail : Base
	{
		protected const string COMPANY_KEY_API = "COMPANY_KEY";
		protected const string NAME_API = "NAME";
		
		protected const string GENDER_API = "GENDER";
		
		private long companyId;
		private FullName fullName;
		private Gender gender;
		public long CompanyID
		{
			get
			{
				
				
				return companyId;
			}
			set
			{
				
				
				this.companyId = value;
			}
		}
		
		public FullName FullName
		{
			get
			{
				
				
				return fullName;
			}
			set
			{
				
				
				this.fullName = value;
			}
		}
		
		public Gender Gender
		{
			get
			{
				
				
				return gender;
			}
			set
			{
				
				
				this.gender = value;
			}
		}
		protected override IDictionary<string, string> fieldMap()
		{
			IDictionary<string, string> map = base.fieldMap();
			map[COMPANY_KEY_API] = "CompanyID";
			map[NAME_API] = "FullName";
			map[GENDER_API] = "Gender";
			return map;
		}
		
		/// <summary>
		/// For COMPANY_KEY with a CompanyID of zero or less, returns true without writing anything
		/// to jObj. Every other key, and any positive ID, goes to the base implementation.
		/// </summary>
		protected override bool toJsonCustom(string key, JObject jObj)
		{
			if(string.Equals(key, COMPANY_KEY_API))
			{
				if(CompanyID < 1)
				{
					return true;
				}
				
			}
			
			return base.toJsonCustom(key, jObj);
		}
	}
}
