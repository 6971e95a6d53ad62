using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// <c>AppEvent</c> class of the <c>com.cyrodor.Access.Models</c> module. This class represents an AppEvent API resource.
    /// </summary>
    public class AppEvent : BaseIdentity
    {
        private const string APP_EVENT_MESSAGE_API = "TYPE_MESSAGE";
        private const string APP_EVENT_MESSAGE_CODE_API = "TYPE_CODE";
        private const string APP_EVENT_TITLE_API = "TITLE_MESSAGE";
        private const string APP_EVENT_TITLE_CODE_API = "TITLE_CODE";
        private const string APP_EVENT_TYPE_API = "TYPE";
        private const string APP_EVENT_DURATION_API = "DURATION_MS";
        private const string APP_EVENT_ACTION_API = "ACTION";
        private const string APP_EVENT_DELAY_ACTION_API = "DELAY_ACTION_MS";
        private const string APP_EVENT_EXCEPTION_API = "EXCEPTION_MESSAGE";
        private const string APP_EVENT_EXCEPTION_CODE_API = "EXCEPTION_CODE";
        private const string APP_EVENT_PROPERTIES_API = "PROPERTIES";

        /// <summary>
        /// App Event Action type
        /// </summary>
        /// <value>The action.</value>
        public AppAction Action { get; set; }
        /// <summary>
        /// App Event action delay in milisecond
        /// </summary>
        /// <value>The action delay.</value>
        public int ActionDelay { get; set; } = -1;
        /// <summary>
        /// App Event view duration in milisecond
        /// </summary>
        /// <value>The duration.</value>
        public int Duration { get; set; } = -1;
        /// <summary>
        /// Exception thrown from server
        /// </summary>
        /// <value>The exception.</value>
        public string Exception { get; set; }
        /// <summary>
        /// Exception code thrown from server
        /// </summary>
        /// <value>The exception code.</value>
        public string ExceptionCode { get; set; }
        /// <summary>
        /// App event message
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
        /// <summary>
        /// Message code of App event message
        /// </summary>
        /// <value>The message code.</value>
        public string MessageCode { get; set; }
        /// <summary>
        /// App event title
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }
        /// <summary>
        /// App event title code
        /// </summary>
        /// <value>The TitleCode.</value>
        public string TitleCode { get; set; }
        /// <summary>
        /// App event type
        /// </summary>
        /// <value>The type.</value>
        public MessageType Type { get; set; }
        /// <summary>
        /// The account identifier.
        /// </summary>
        /// <value>The account identifier.</value>
        public long AccountID { get; set; } = -1;
        /// <summary>
        /// The user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        public long UserID { get; set; } = -1;
        /// <summary>
        /// App Event properties
        /// </summary>
        /// <value>The event properties.</value>
        public AppEventProperties EventProperties { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="AppEvent"/> class.
        /// </summary>
        public AppEvent()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AppEvent"/> class.
        /// </summary>
        /// <param name="json">Json.</param>
        public AppEvent(JObject json) {
            // Parsing runs in the constructor; properties missing from the JSON keep their
            // defaults, for example -1 for Duration, ActionDelay, AccountID and UserID.
            this.Parse (json);
        }

        protected override IDictionary<string, string> fieldMap ()
        {
            // Base mappings are kept and the event-specific keys are added. Assigning by indexer
            // replaces any base entry with the same server key.
            IDictionary<string, string> result = base.fieldMap ();
            result [APP_EVENT_MESSAGE_API] = nameof(Message);
            result [APP_EVENT_MESSAGE_CODE_API] = nameof(MessageCode);
            result [APP_EVENT_TITLE_API] = nameof(Title);
            result [APP_EVENT_TITLE_CODE_API] = nameof(TitleCode);
            result [APP_EVENT_TYPE_API] = nameof(Type);
            result [APP_EVENT_DURATION_API] = nameof(Duration);
            result [APP_EVENT_ACTION_API] = nameof(Action);
            result [APP_EVENT_DELAY_ACTION_API] = nameof(ActionDelay);
            result [APP_EVENT_EXCEPTION_API] = nameof(Exception);
            result [APP_EVENT_EXCEPTION_CODE_API] = nameof(ExceptionCode);
            // PROPERTIES is mapped here so it is recognised as a field, but its value is a nested
            // object built in parseCustom, not copied directly.
            result [APP_EVENT_PROPERTIES_API] = nameof(EventProperties);
            return result;
        }
        protected override bool parseCustom (string serverKey, JObject jObj){
            // Only the PROPERTIES key needs custom handling; every other key goes to the base
            // parser.
            JObject jProperties = null;
            switch (serverKey)
            {
                case APP_EVENT_PROPERTIES_API:
                    jProperties = jObj.GetJSONObject(APP_EVENT_PROPERTIES_API);
                    // A missing or null nested object sets EventProperties to null, so readers
                    // must check it before use.
                    this.EventProperties = jProperties != null
                            ? new AppEventProperties(jProperties)
                            : null;
                    // Returning true stops the base parser from handling PROPERTIES again.
                    return true;
            }
            return base.parseCustom (serverKey, jObj);
        }

        /// <summary>
        /// App events are read-only on the client: building a POST body always throws, so they
        /// cannot be created on the server.
        /// </summary>
        protected override JObject toPost ()
        {
            throw new NotSupportedException ("ExceptionBehavior is a special entity. Don't support ToPost in model.");

        }

        /// <summary>
        /// Building a PUT body always throws as well, so app events cannot be updated on the
        /// server.
        /// </summary>
        protected override JObject toPut ()
        {
            throw new NotSupportedException ("ExceptionBehavior is a special entity. Don't support ToPut in model.");
        }
    }
}
