using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// <c>AppEventProperties</c> class of the <c>com.cyrodor.Access.Models</c> module. This class represents an AppEvent properties API resource.
    /// </summary>
    public class AppEventProperties : BaseIdentity
    {
        /// <summary>
        /// Server key for the JSON array of message format parameters; it is read by parseCustom
        /// rather than by the generic field map.
        /// </summary>
        private const string APP_EVENT_MESSAGE_FORMAT_PARAMS_API = "MESSAGE_FORMAT_PARAMS";
        private const string APP_EVENT_MAXIMUM_PERSONAL_SSID_INSTANCE_API = "MAXIMUM_PERSONAL_SSID_INSTANCE";

        /// <summary>
        /// Message format parameters
        /// </summary>
        /// <value>The message format parameters.</value>
        public IList<string> MessageFormatParams { get; set; }
        /// <summary>
        /// Maximum personal SSID instance of a key
        /// </summary>
        /// <value>The maximum personal SSID instance.</value>
        public int MaximumPersonalSSIDInstance { get; set; } = -1;
        /// <summary>
        /// Initializes a new instance of the <see cref="AppEventProperties"/> class.
        /// </summary>
        public AppEventProperties()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AppEventProperties"/> class.
        /// </summary>
        /// <param name="json">Json.</param>
        public AppEventProperties(JObject json) {
            // Parsing runs in the constructor, so the instance is fully populated from the JSON
            // before the caller gets it.
            this.Parse (json);
        }

        protected override IDictionary<string, string> fieldMap ()
        {
            IDictionary<string, string> result = base.fieldMap ();
            // The base map is extended, not replaced, so server keys mapped in BaseIdentity still
            // resolve.
            result [APP_EVENT_MESSAGE_FORMAT_PARAMS_API] = nameof(MessageFormatParams);
            result [APP_EVENT_MAXIMUM_PERSONAL_SSID_INSTANCE_API] = nameof(MaximumPersonalSSIDInstance);
            return result;
        }

        protected override bool parseCustom (string serverKey, JObject jObj)
        {
            if (APP_EVENT_MESSAGE_FORMAT_PARAMS_API.Equals(serverKey))
            {
                // A fresh list is created on each parse, so values from an earlier parse never
                // carry over. An empty array leaves an empty list, not null.
                this.MessageFormatParams = new List<string>();
                JArray aMessageFormatParams = jObj.GetJSONArray(serverKey);
                int length = 0;
                while (length < aMessageFormatParams.Count())
                {
                    // Each element is read by index and stored as a string, keeping the server's
                    // order.
                    this.MessageFormatParams.Add(aMessageFormatParams.GetString(length).ToString());
                    length++;
                }
                // Returning true marks the key as handled so the base parser does not also process
                // it.
                return true;
            }
            else
            {
                // Any other key falls through to the base parser.
                return base.parseCustom(serverKey, jObj);
            }

        }
    }
}
