/*
 * Builds a reader command response from a JSON object by extending Base's server-key-to-property
 * map and its custom parse hook. The overrides add three server keys and the property names they
 * fill. parseCustom derives ResultCode from the presence of encrypted data and converts the action
 * code text to an enum, then defers to the base hook. The JObject constructor presets ResultCode
 * before parsing, so a payload without DATA_ENC leaves it at Success.
 */
using com.cyrodor.Access.CoreUtils;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using static com.cyrodor.Access.Models.Base;

namespace com.cyrodor.Access.Models
{
    public class ReaderCommandResponse : Base
    {
        // serverkey -> appKey
        protected string DATA_ENC_API = "DATA_ENC";
        protected string ACTION_CODE_API = "ACTION_CODE";
        protected string CONFIG_PROCESS_UUID_API = "CONFIG_PROCESS_UUID";

        private string dataEncrypted;
        private ConfigResultCode resultCode;
        private SabreActionCode actionCode;
        private string configProcessId;

        public string DataEncrypted { get { return this.dataEncrypted; } set { this.dataEncrypted = value; } }
        public ConfigResultCode ResultCode { get { return this.resultCode; } set { this.resultCode = value; } }
        public SabreActionCode ActionCode { get { return this.actionCode; } set { this.actionCode = value; } }
        public string ConfigProcessUuid { get { return this.configProcessId; } set { this.configProcessId = value; } }

        public ReaderCommandResponse()
        {

        }

        /// <summary>
        /// ResultCode starts as Success; Parse then sets it from DATA_ENC when that key is present.
        /// </summary>
        public ReaderCommandResponse(JObject json)
        {

            this.ResultCode = ConfigResultCode.Success;
            this.Parse(json);
        }

        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> fMap = base.fieldMap();
            // Map values must match the property names declared above; keep them in step when
            // renaming.
            fMap[this.DATA_ENC_API] = "DataEncrypted";
            fMap[this.ACTION_CODE_API] = "ActionCode";
            fMap[this.CONFIG_PROCESS_UUID_API] = "ConfigProcessUuid";
            return fMap;
        }

        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            if (serverKey == this.DATA_ENC_API)
            {
                // A null or empty DATA_ENC string gives BlueDidNotRespond; any other value gives
                // Success.
                this.ResultCode = string.IsNullOrEmpty(jObj.OptString(this.DATA_ENC_API)) ? ConfigResultCode.BlueDidNotRespond : ConfigResultCode.Success;
            }
            if (serverKey == this.ACTION_CODE_API)
            {
                // Enum.Parse accepts a SabreActionCode member name or a numeric string and throws
                // on null, empty or unmatched text, so a malformed ACTION_CODE aborts parsing.
                this.ActionCode = (SabreActionCode)Enum.Parse(typeof(SabreActionCode), jObj.OptString(serverKey));
            }
            // Both branches still fall through to the base hook, whose return value is what the
            // caller receives.
            return base.parseCustom(serverKey, jObj);
        }
    }
}
