/*
 * Translates an OpenResult into its numeric error code and its message key by a linear search of
 * one static list of triples. Both public methods scan the same list in order and use the first
 * entry whose OpenResult matches. If an OpenResult were listed twice, only its earlier entry would
 * count. An OpenResult with no entry gets String.Empty from the text lookup and -1 from the code
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.cyrodor.Access.Models.ModelsExtension {
    public static class OpenResultExtension {

        /// <summary>
        /// Each entry pairs an OpenResult with an ErrorCodes value and a message key. StartUpdate,
        /// StopUpdate, Passcode and LicenseAgreement carry an empty key, so their text looks the
        /// same as that of an unlisted result, though their codes still differ from -1. Adding a
        /// new OpenResult means adding a row here, or both lookups fall back to their defaults.
        /// </summary>
        private static readonly IList<TempOpenResultMapping> maps = new List<TempOpenResultMapping>
        {
            new TempOpenResultMapping(OpenResult.Success, ErrorCodes.BLE_SUCCESS , "BLE_ERROR_SUCCESS"),
            new TempOpenResultMapping(OpenResult.Ignore, ErrorCodes.BLE_IGNORE , "BLE_ERROR_IGNORE"),
            new TempOpenResultMapping(OpenResult.Busy, ErrorCodes.BLE_BUSY , "BLE_ERROR_BUSY"),
            new TempOpenResultMapping(OpenResult.License, ErrorCodes.BLE_LICENSE , "BLE_ERROR_LICENSE"),
            new TempOpenResultMapping(OpenResult.BAExpiry, ErrorCodes.BLE_BAEXPIRY , "BLE_ERROR_BA_EXPIRY"),
            new TempOpenResultMapping(OpenResult.Connect, ErrorCodes.BLE_CONNECT , "BLE_ERROR_CONNECT"),
            new TempOpenResultMapping(OpenResult.ConnectTimeout, ErrorCodes.BLE_CONNECTTIMEOUT , "BLE_ERROR_CONNECT_TIMEOUT"),
            new TempOpenResultMapping(OpenResult.ConnectService, ErrorCodes.BLE_CONNECTSERVICE , "BLE_ERROR_CONNECT_SERVICE"),
            new TempOpenResultMapping(OpenResult.ConnectServiceTimeOut, ErrorCodes.BLE_CONNECTSERVICETIMEOUT , "BLE_ERROR_CONNECT_SERVICE_TIMEOUT"),
            new TempOpenResultMapping(OpenResult.ConnectCharacteristic, ErrorCodes.BLE_CONNECTCHARACTERISTIC , "BLE_ERROR_CONNECT_CHARACTERISTICS"),
            new TempOpenResultMapping(OpenResult.ConnectCharacteristicTimeOut, ErrorCodes.BLE_CONNECTCHARACTERISTICTIMEOUT , "BLE_ERROR_CONNECT_CHARACTERISTICS_TIMEOUT"),
            new TempOpenResultMapping(OpenResult.Read, ErrorCodes.BLE_READ , "BLE_ERROR_READ"),
            new TempOpenResultMapping(OpenResult.ReadTimeOut, ErrorCodes.BLE_READTIMEOUT , "BLE_ERROR_READ_TIMEOUT"),
            new TempOpenResultMapping(OpenResult.Write, ErrorCodes.BLE_WRITE , "BLE_ERROR_WRITE"),
            new TempOpenResultMapping(OpenResult.WriteTimeout, ErrorCodes.BLE_WRITETIMEOUT , "BLE_ERROR_WRITE_TIMEOUT"),
            new TempOpenResultMapping(OpenResult.Disconnect, ErrorCodes.BLE_DISCONNECT , "BLE_ERROR_DISCONNECT"),
            new TempOpenResultMapping(OpenResult.Geofencing, ErrorCodes.ACCESS_RULES_GEOFENCING , "ERROR_ACCESS_RULES_GEOFENCING"),
            new TempOpenResultMapping(OpenResult.GeofencingLocation, ErrorCodes.ACCESS_RULES_GEOFENCING_LOCATION , "ERROR_ACCESS_RULES_GEOFENCING_LOCATION"),
            new TempOpenResultMapping(OpenResult.GeofencingLocationFake, ErrorCodes.ACCESS_RULES_GEOFENCING_LOCATION_FAKE , "ERROR_ACCESS_RULES_GEOFENCING_LOCATION_FAKE"),
            new TempOpenResultMapping(OpenResult.Fail, ErrorCodes.BLE_FAIL , "BLE_ERROR_FAIL"),
            new TempOpenResultMapping(OpenResult.StartUpdate, ErrorCodes.BLE_START_UPDATE , ""),
            new TempOpenResultMapping(OpenResult.StopUpdate, ErrorCodes.BLE_STOP_UPDATE , ""),
            new TempOpenResultMapping(OpenResult.Passcode, ErrorCodes.PASSCODE , ""),
            new TempOpenResultMapping(OpenResult.LicenseAgreement, ErrorCodes.LICENSE_ACCEPT_REQUIRE , ""),
            new TempOpenResultMapping(OpenResult.Timeout, ErrorCodes.BLE_TIMEOUT , "BLE_ERROR_TIMEOUT"),
            new TempOpenResultMapping(OpenResult.WrongKey, ErrorCodes.BLE_WRONG_KEY , "BLE_ERROR_WRONG_KEY"),
            new TempOpenResultMapping(OpenResult.InvalidData, ErrorCodes.BLE_INVALID_DATA , "CREDENTIAL_DATA_INVALID"),
            new TempOpenResultMapping(OpenResult.InvalidCredential, ErrorCodes.BLE_INVALID_CREDENTIAL , "CREDENTIAL_INVALID"),
            new TempOpenResultMapping(OpenResult.Bio, ErrorCodes.ACCESS_RULES_BIO , "BUILDING_ACCESS_BIO_AUTHENTICATION_FAILED"),
        };

        /// <summary>
        /// Scans maps in order and returns the ExceptionMessage of the first match. For example,
        /// OpenResult.Busy gives "BLE_ERROR_BUSY", OpenResult.InvalidData gives
        /// "CREDENTIAL_DATA_INVALID", and a value with no entry gives String.Empty.
        /// </summary>
        public static string GetBleErrorText (this OpenResult result) {
            var errorMapping = maps.Where(m => m.OpenResult == result).FirstOrDefault();
            return errorMapping == null ? String.Empty : errorMapping.ExceptionMessage;
        }

        /// <summary>
        /// Uses the same lookup as GetBleErrorText but casts the matched ErrorCodes to int. For
        /// example, OpenResult.Timeout yields (int)ErrorCodes.BLE_TIMEOUT, and an OpenResult absent
        /// from maps yields -1.
        /// </summary>
        public static int GetBleErrorCode (this OpenResult result) {
            var errorMapping = maps.Where(m => m.OpenResult == result).FirstOrDefault();
            return errorMapping == null ? -1 : (int) errorMapping.ExceptionCode;
        }

        /// <summary>
        /// A read-only row of the lookup table. Its setters are private and only the constructor
        /// assigns them, so rows never change after the static list is built.
        /// </summary>
        private class TempOpenResultMapping {
            public OpenResult OpenResult { get; private set; }
            public ErrorCodes ExceptionCode { get; private set; }
            public string ExceptionMessage { get; private set; }

            public TempOpenResultMapping (OpenResult openResult, ErrorCodes exceptionCode, string exceptionMessage) {
                OpenResult = openResult;
                ExceptionCode = exceptionCode;
                ExceptionMessage = exceptionMessage;
            }
        }
    }
}
