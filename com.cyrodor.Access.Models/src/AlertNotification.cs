/*
 * Carries a single message text, empty by default, and extends the base field map so the MESSAGE
 * key maps to the Message property.
 */
using System;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
	public class AlertNotification : Base
	{
		String mMessage = string.Empty;

	    public String Message  {
			get => mMessage;
			set => mMessage = value;
		}

		public const string MESSAGE_API = "MESSAGE";

		public AlertNotification() : base()
	    {
	    }

	    override protected IDictionary<String, String> fieldMap()
	    {
	        IDictionary<String, String> fieldMap = base.fieldMap();
	        fieldMap[MESSAGE_API] = "Message";
	        return fieldMap;
	    }
	}
}
