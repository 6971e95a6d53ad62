/*
 * Holds one device-specific preview image of a visual template, filled from server JSON through
 * BaseIdentity. fieldMap maps the canvas key, orientation and image data straight to properties.
 * DEVICE_TYPE is marked custom, and parseCustom converts its string into the VisualDeviceType
 * enum.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using com.cyrodor.Access.CoreUtils;
using Newtonsoft.Json;
using System.Collections;

namespace com.cyrodor.Access.Models
{
    public class VisualTemplatePreview : BaseIdentity
    {
        #region Constants

        
        private const string DEVICE_CANVAS_KEY = "DEVICE_CANVAS_KEY";
        private const string DEVICE_CANVAS_ORIENTATION = "DEVICE_CANVAS_ORIENTATION";
        private const string DEVICE_TYPE = "DEVICE_TYPE";
        private const string DEVICE_CANVAS_IMAGE_AS_BYTE = "DEVICE_CANVAS_IMAGE_AS_BYTE";
        #endregion

        #region Enums
        /// <summary>
        /// parseCustom matches server strings to these member names, so renaming a member changes
        /// which strings parse. Values follow declaration order from 0, e.g. IPAD_WALLET is 2.
        /// </summary>
        public enum VisualDeviceType : int
        {
            CYRODOR_PHONE_WALLET,
            IPHONE_WALLET,
            IPAD_WALLET,
            APPLE_WALLET,
            APPLE_WATCH_WALLET,
            PHONE_WALLET,
            TABLET_WALLET
        }

        #endregion
        #region data members


        private long _canvasId;
        /// <summary>
        /// Backed by _canvasId and filled from DEVICE_CANVAS_KEY.
        /// </summary>
        public long Id { get { return _canvasId; } set { _canvasId = value; } }

        private string _orientation;
        public string Orientation { get { return _orientation; } set { _orientation = value; } }

        private VisualDeviceType _deviceType;
        public VisualDeviceType DeviceType { get { return _deviceType; } set { _deviceType = value; } }

        /// <summary>
        /// Not listed in fieldMap and not set by parseCustom.
        /// </summary>
        private string _deviceTypeName;
        public string DeviceTypeName
        {
            get { return _deviceTypeName; }
            set { _deviceTypeName = value; }
        }

        private string _canvas;
        /// <summary>
        /// Receives the DEVICE_CANVAS_IMAGE_AS_BYTE value, kept as a string.
        /// </summary>
        public string Data
        {
            get { return _canvas; }
            set { _canvas = value; }
        }

        #endregion
        #region func members

        override protected IDictionary<string, string> fieldMap()
        {

            var fieldMap = base.fieldMap();

            fieldMap[DEVICE_CANVAS_KEY] = "Id";
            fieldMap[DEVICE_CANVAS_ORIENTATION] = "Orientation";
            fieldMap[DEVICE_CANVAS_IMAGE_AS_BYTE] = "Data";
            fieldMap[DEVICE_TYPE] = CUSTOM_FIELD_API;
            return fieldMap;
        }

        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            switch (serverKey)
            {
                case DEVICE_TYPE:
                    // Enum.Parse here is case-sensitive and throws ArgumentException for a
                    // non-member name: "IPHONE_WALLET" gives 1 but "iphone_wallet" fails. A
                    // missing key passes null and throws ArgumentNullException. A numeric string
                    // such as "2" also parses, to IPAD_WALLET.
                    DeviceType = (VisualDeviceType)Enum.Parse(typeof(VisualDeviceType), (string)jObj.GetValue(DEVICE_TYPE));
                    // Returning true here skips base.parseCustom for this key.
                    return true;
            }
            return base.parseCustom(serverKey, jObj);
        }
        #endregion
    }
}
