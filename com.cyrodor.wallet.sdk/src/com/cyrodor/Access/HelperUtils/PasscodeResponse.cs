/*
 * Declares three enums for passcode prompt outcomes, the kind of passcode check, and a string case
 * choice.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace com.cyrodor.Access.HelperUtils
{
    public enum PasscodeResponse
    {
        /// <summary>
        /// Explicit numbers keep each outcome's integer value fixed even if the members are
        /// reordered.
        /// </summary>
        None = 0,
        NoPasscode = 1,
        Cancelled = 2,
        CancelledByTimeout = 3,
        Success = 4,
        BioNotSupport = 5,
        NeedRegisterShowPasscode = 6
    }

    public enum PasscodeType
    {
        None,
        Passcode,
        PasscodeOrTouch
    }

    public enum StringConverterToCase
    {
        Default,
        Upper,
        Lower,
        UpperFirst
    }
}
