/*
 * Converts a BuildingAccess model into the wallet protocol Credential message. Numeric fields go
 * through Convert.ToUInt32 and hex-string fields through HexStringToByteArray. A second method
 * reads the lowercased card format type, reached through the access's card system.
 */
using System;
using com.cyrodor.Access.Models;
using Cyrodor.SafeAccess.CardSimLib.Proto.Wallet;

namespace com.cyrodor.Access.Models.ModelsExtension
{
    //Methods extension for BuildingAccess Model 
    public static class BuildingAccessExtension
    {
        public static Cyrodor.SafeAccess.CardSimLib.Proto.Wallet.Credential ToFirmwareModel(this BuildingAccess buildingAccess)
        {
            // A negative ID, ActivationDistance or BuildingSystemID makes Convert.ToUInt32 throw
            // OverflowException, so no Credential is built.
            return new Cyrodor.SafeAccess.CardSimLib.Proto.Wallet.Credential
            {
                Id = Convert.ToUInt32(buildingAccess.ID),
                activationRange = Convert.ToUInt32(buildingAccess.ActivationDistance),
                buildingSystemId = Convert.ToUInt32(buildingAccess.BuildingSystemID),
                cardInfo = buildingAccess.CardInfo.HexStringToByteArray(),
                cardWiegand = buildingAccess.CardWiegand.HexStringToByteArray(),
                isDefault = Convert.ToInt32(buildingAccess.IsDefault)
            };
        }

        public static string GetFormatType(this BuildingAccess ba)
        {
            // ToLower follows the current culture's casing rules. A null CardSystem, CardFormat or
            // Type throws NullReferenceException.
            return ba.CardSystem.CardFormat.Type.ToLower();
        }
    }
}
