/*
 * Holds MQTT connection settings (host, port, server path, SSL flag and enable flag) and can be
 * filled from a JSON object through the base class's Parse. fieldMap adds five key-to-property
 * pairs on top of the base map.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class MqttConfiguration : Base
    {
        private const string HOST = "HOST";
        private const string PORT = "PORT";
        private const string SERVER_PATH = "SERVER_PATH";
        private const string SSL_ENABLE = "SSL_ENABLE";

        private const string ENABLE = "MQTT_ENABLE";

        private string hostAddr;
        private int hostPort;
        private string serverAssignedClientPath;
        private bool can_use_ssl;
        /// <summary>
        /// Starts false and stays so unless something sets it.
        /// </summary>
        private bool isEnable = false;

        public string host { get => hostAddr; set => hostAddr = value; }

        public int port { get => hostPort; set => hostPort = value; }

        public string serverPath { get => serverAssignedClientPath; set => serverAssignedClientPath = value; }

        public bool sslRequired { get => can_use_ssl; set => can_use_ssl = value; }

        public bool enable { get => isEnable; set => isEnable = value; }


        public MqttConfiguration()
        { }

        public MqttConfiguration( JObject json)
        {
            Parse(json);
        }

        /// <summary>
        /// Keys are the uppercase constants and values come from nameof, so renaming a property
        /// keeps its entry in step, while changing a constant's text changes which JSON key is
        /// mapped.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> map = base.fieldMap();
            map[HOST] = nameof(host);
            map[PORT] = nameof(port);
            map[SERVER_PATH] = nameof(serverPath);
            map[SSL_ENABLE] = nameof(sslRequired);
            map[ENABLE] = nameof(enable);

            return map;
        }
    }
}
