/*
 * Device record built on BaseIdentity, holding the token, name, hardware, operating system, app
 * version, status and package name as strings. fieldMap pairs each API key constant with one of
 * these properties. The pairs are plain strings that the compiler does not check, so renaming a
 * property means updating its entry in fieldMap as well.
 */
using System;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
	public class CoreDevice : BaseIdentity
	{
		public const string TOKEN_API = "TOKEN";
		public const string NAME_API = "NAME";
        public const string HARDWARE_API = "HARDWARE";
		public const string OPERATING_SYSTEM_API = "OPERATING_SYSTEM";
		public const string APP_VERSION_API = "APP_VERSION";
        public const string DEVICE_KEY_API = "DEVICE_KEY";
        public const string STATUS_API = "STATUS";
        public const string APP_PACKAGE_NAME_API = "APP_PACKAGE_NAME";

        public CoreDevice() : base() { }

		/// <summary>
		/// Status and AppPackageName are not set here and stay null; the token defaults to an empty
		/// string rather than null.
		/// </summary>
		public CoreDevice(long id, string name, string hardware, string operatingSystem, string appVersion, string token = "")
		{
			this.ID = id;
			this.Name = name;
            this.Hardware = hardware;
            this.OperatingSystem = operatingSystem;
			this.AppVersion = appVersion;
			this.Token = token;
		}

		private string token;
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

		private string name;
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

        private string hardware;
        public string Hardware
        {
            get
            {
                return this.hardware;
            }
            set
            {
                this.hardware = value;
            }
        }

        private string operatingSystem;
        public string OperatingSystem
        {
            get
            {
                return this.operatingSystem;
            }
            set
            {
                this.operatingSystem = value;
            }
        }

        private string appVersion;
        public string AppVersion
		{
			get
			{
				return this.appVersion;
			}
			set
			{
				this.appVersion = value;
			}
		}

        private string status;
        public string Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }

        private string appPackageName;
        public string AppPackageName
        {
            get
            {
                return this.appPackageName;
            }
            set
            {
                this.appPackageName = value;
            }
        }

        /// <summary>
        /// Each entry maps an API key to a property name; assigning through the indexer replaces
        /// any entry that the base map already holds under the same key.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
		{
			var map = base.fieldMap();
			// DEVICE_KEY points at the inherited ID property rather than at a property declared in
			// this class.
			map[DEVICE_KEY_API] = "ID";
            map[TOKEN_API] = "Token";
            map[NAME_API] = "Name";
            map[HARDWARE_API] = "Hardware";
            map[OPERATING_SYSTEM_API] = "OperatingSystem";
            map[APP_VERSION_API] = "AppVersion";
            map[STATUS_API] = "Status";
            map[APP_PACKAGE_NAME_API] = "AppPackageName";
            return map;
		}
	}
}
