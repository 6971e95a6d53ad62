/*
 * Adds two checks on card systems: one tests for a Mifare format limited to the card UID, the
 * other tests whether a listed format goes through Wiegand on a given reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.cyrodor.Access.Models.ModelsExtension;

namespace com.cyrodor.Access.Models
{
    public static class CardSystemExtensions
    {
        /// <summary>
        /// Matched by exact, case-sensitive equality against the card format's Type string.
        /// </summary>
        private static readonly IList<string> CardFormatUseWeigand = new List<string>
        {
            "HID Corporate 1000-48",
            "Indala 26-bit compatible",
            "XceedID 40-bit RS2",
            "AMAG 37-bit S10401 With Facility",
            "HID U-1000"
        };

        public static bool IsMifareUidOnly(this CardSystem cardSystem)
        {
            // A missing MifareCustom counts as not UID-only, so the result is false whatever the
            // format type.
            bool isUidOnly = cardSystem.MifareCustom?.IsUidOnly ?? false;
            return (CardSystemFormat.TypeMifareWiegand == cardSystem.CardFormat.TypeMapped.Type
                   || CardSystemFormat.TypeMifareStandard == cardSystem.CardFormat.TypeMapped.Type
                   || CardSystemFormat.TypeMifareCustom == cardSystem.CardFormat.TypeMapped.Type
                   || CardSystemFormat.TypeMifareUid == cardSystem.CardFormat.TypeMapped.Type)
                   && isUidOnly;
        }
        /// <summary>
        /// For a listed format, a decal reader or a USB keyboard reader gives false; unlisted
        /// formats always give false.
        /// </summary>
        public static bool IsFormatUseWiegand(this CardSystem cardSystem, Reader reader)
        {
            if (CardFormatUseWeigand.Contains(cardSystem.CardFormat.Type)
                && !reader.IsDecal())
            {
                return !reader.IsUsbKeyboard();
            }
            return false;
        }
    }
}
