/*
 * Extends Base with a free-text Info value and registers it in the inherited field map under the
 * INFO key.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
	public class ContactOther : Base
	{
		public const string INFO_API = "INFO";

		private string info;
		public string Info
		{
			get
			{
				return this.info;
			}
			set
			{
				this.info = value;
			}
		}

		protected override IDictionary<string,string> fieldMap()
		{
			var map = base.fieldMap();
			map[INFO_API] = "Info";
			return map;
		}
	}
}
