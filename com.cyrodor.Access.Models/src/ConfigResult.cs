/*
 * Classifies the outcome of one sensor configuration step, a result code paired with the state it
 * was reached in. It decides whether the flow is finished, whether it may go on, and which error
 * code to report. Three readonly lookup tables drive these decisions: codes that end the flow,
 * states where NotSupport is terminal, and a general code-to-error map. IsFinishedAndNotRetry,
 * CanNextStep and GetErrorCodes read only Code and State, so callers set both first. The errorCode
 * and MessageCode properties only hold values; none of these methods read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.cyrodor.Access.Models
{
    public class ConfigResult
    {
        /// <summary>
        /// Codes that end the flow whatever the state; Success is among them, so a successful
        /// result both counts as finished and passes CanNextStep.
        /// </summary>
        private readonly IList<ConfigResultCode> FINISHED_CODES = new List<ConfigResultCode>()
        {
            ConfigResultCode.Success,
            ConfigResultCode.DataInvalid,
            ConfigResultCode.WrongDataLength,
            ConfigResultCode.ServerNotSupport,
            ConfigResultCode.WrongKeyError,
            ConfigResultCode.ErrorFromServer,
            ConfigResultCode.Cancel,
        };

        /// <summary>
        /// States in which a NotSupport code is terminal; the same key set blocks CanNextStep's
        /// NotSupport branch, and the values give GetErrorCodes its result for that case.
        /// </summary>
        private readonly IDictionary<ConfigState, ErrorCodes> NOT_SUPPORT_NOT_RETRY_STATES
            = new Dictionary<ConfigState, ErrorCodes>
            {
                {ConfigState.WifiReboot, ErrorCodes.SENSOR_REBOOT_WIFI_ERROR},
                {ConfigState.ResetStock, ErrorCodes.SENSOR_WRITE_RESET_ERROR},
                {ConfigState.WriteUUID, ErrorCodes.SENSOR_NOT_SUPPORT_WRITE_UUID}
            };

        /// <summary>
        /// Used by GetErrorCodes for every code except NotSupport; codes with no entry, such as
        /// Success, Cancel or FallbackToNormal, fall back to SENSOR_WRITE_ERROR.
        /// </summary>
        private readonly IDictionary<ConfigResultCode, ErrorCodes> ERROR_CODE_MAPPING
            = new Dictionary<ConfigResultCode, ErrorCodes>
            {
                {ConfigResultCode.Error, ErrorCodes.SENSOR_WRITE_ERROR},
                {ConfigResultCode.InternetLost, ErrorCodes.ERROR_INTERNET_CONNECTION_LOST},
                {ConfigResultCode.SavingError, ErrorCodes.SENSOR_MAP_SAVE_ERROR},
                {
                    ConfigResultCode.SavingCompanyPendingError,
                    ErrorCodes.CANNOT_CREATE_SENSOR_PENDING_COMPANY
                },
                {ConfigResultCode.ServerNotSupport, ErrorCodes.API_SERVER_NOT_SUPPORT},
                {ConfigResultCode.DataInvalid, ErrorCodes.SENSOR_WRITE_DATA_INVALID},
                {ConfigResultCode.ResetError, ErrorCodes.SENSOR_WRITE_RESET_ERROR},
                {ConfigResultCode.SetDataFail, ErrorCodes.SENSOR_WRITE_SET_DATA_FAIL},
                {ConfigResultCode.Timeout, ErrorCodes.SENSOR_WRITE_TIMEOUT},
                {ConfigResultCode.WrongDataLength, ErrorCodes.SENSOR_WRITE_WRONG_DATA_LENGTH},
                {
                    ConfigResultCode.NotSupportGlobalKey,
                    ErrorCodes.SENSOR_GLOBAL_TRANSPORT_KEY_NOT_SUPPORT
                },
                {ConfigResultCode.WrongKeyError, ErrorCodes.SENSOR_WRONG_KEY_ERROR},
                {ConfigResultCode.ErrorFromServer, ErrorCodes.CONFIG_ERROR_FROM_SERVER},
                {ConfigResultCode.BuildDataFailed, ErrorCodes.SENSOR_BUILD_DATA_FAILED},
                {ConfigResultCode.ReadInforFailed, ErrorCodes.READ_SENSOR_INFO_ERROR},
            };

        /// <summary>
        /// GetErrorCodes computes its own value and never reads or writes this field.
        /// </summary>
        private ErrorCodes errorCodeValue = ErrorCodes.SENSOR_WRITE_ERROR;
        private ConfigResultCode code;
        private ConfigState state;
        private string messageCode;

        public ConfigResultCode Code
        {
            get { return code; }
            set { code = value; }
        }

        public ConfigState State
        {
            get { return state; }
            set { state = value; }
        }

        public ErrorCodes errorCode
        {
            get { return errorCodeValue; }
            set { errorCodeValue = value; }
        }

        public string MessageCode
        {
            get { return messageCode; }
            set { messageCode = value; }
        }

        private bool isRebootWifiFail()
        {
            // Any non-Success code in the WifiReboot state counts, not only NotSupport, so a
            // Timeout during WifiReboot also ends the flow.
            return State == ConfigState.WifiReboot && Code != ConfigResultCode.Success;
        }

        public bool IsNotSupportResetStock()
        {
            return Code == ConfigResultCode.NotSupport && State == ConfigState.ResetStock;
        }

        public bool IsFinishedAndNotRetry()
        {
            // && binds tighter than ||, so the second clause means NotSupport in a mapped state:
            // NotSupport with WriteUUID returns true, while NotSupport in an unmapped state
            // returns false.
            return FINISHED_CODES.Contains(Code) ||
                   Code == ConfigResultCode.NotSupport && NOT_SUPPORT_NOT_RETRY_STATES.Keys.Contains(State) ||
                   this.isRebootWifiFail() ||
                   Code == ConfigResultCode.FallbackToNormal;
        }

        public bool CanNextStep()
        {
            // ResetWifi and ResetWifiReboot pass regardless of code, so Error with ResetWifi still
            // returns true; NotSupport passes only in states outside NOT_SUPPORT_NOT_RETRY_STATES,
            // the complement of its clause in IsFinishedAndNotRetry.
            return Code == ConfigResultCode.Success ||
                   (State == ConfigState.ResetWifi || State == ConfigState.ResetWifiReboot) ||
                   (Code == ConfigResultCode.NotSupport &&
                    !NOT_SUPPORT_NOT_RETRY_STATES.Keys.Contains(State));
        }

        public ErrorCodes GetErrorCodes()
        {
            ErrorCodes errorCode = ErrorCodes.SENSOR_WRITE_ERROR;
            switch (Code)
            {
                // NotSupport in an unmapped state skips ERROR_CODE_MAPPING and keeps the
                // SENSOR_WRITE_ERROR default.
                case ConfigResultCode.NotSupport:
                    if (NOT_SUPPORT_NOT_RETRY_STATES.Keys.Contains(State))
                    {
                        errorCode = (NOT_SUPPORT_NOT_RETRY_STATES[State]);
                    }
                    break;

                default:
                    if (ERROR_CODE_MAPPING.Keys.Contains(Code))
                    {
                        errorCode = ERROR_CODE_MAPPING[Code];
                    }
                    break;
            }

            return errorCode;
        }
    }
}
