/*
 * Projects a CardFormat onto a SimpleModels.CardFormat through MappingTo with a fixed five-key
 * table. It also tests whether the format's Type matches the embedded-Wiegand type string.
 */
using com.cyrodor.Access.Models;
using System;
using System.Collections.Generic;
using Cyrodor.SafeAccess.CardSimLib.Proto.Wallet;

namespace com.cyrodor.Access.Models.ModelsExtension
{
    //Methods extension for CardFormat Model
    public static class CardFormatExtension
    {
        /// <summary>
        /// Compared case-sensitively against the trimmed Type in SupportEmbeddedWiegand.
        /// </summary>
        private const string EMBEDDED_WIEGAND_TYPE = "NXP DESFire EV1/EV2/EV3";

        private static readonly IDictionary<string, DestinationObjectMapping> mapping = new Dictionary<string, DestinationObjectMapping>
        {
            {"ID",                   new DestinationObjectMapping()},
            {"CardTypeID",           new DestinationObjectMapping()},
            {"CardRange",            new DestinationObjectMapping()},
            {"Facility",             new DestinationObjectMapping()},
            {"Type",                 new DestinationObjectMapping()}
        };

        public static object ToFirmwareModel(this CardFormat cardFormat)
        {
            return cardFormat.MappingTo(typeof(SimpleModels.CardFormat), mapping);
        }

        public static bool SupportEmbeddedWiegand(this CardFormat cardFormat)
        {
            // Calling Equals on the constant means a null Type gives false instead of an
            // exception. Surrounding spaces are ignored but case must match: " NXP DESFire
            // EV1/EV2/EV3 " returns true, "nxp desfire ev1/ev2/ev3" returns false.
            return EMBEDDED_WIEGAND_TYPE.Equals(cardFormat.Type?.Trim());
        }
    }
}
