/*
 * Builds the wallet protocol CardSystem message from a CardSystem model, converting both IDs to
 * unsigned 32-bit values and the hex AES key string to bytes.
 */
using System;
using com.cyrodor.Access.Models;
using Cyrodor.SafeAccess.CardSimLib.Proto.Wallet;

namespace com.cyrodor.Access.Models.ModelsExtension
{
    //Methods extension for CardSystem Model
    public static class CardSystemExtension
    {
        public static Cyrodor.SafeAccess.CardSimLib.Proto.Wallet.CardSystem ToFirmwareModel(this CardSystem cardSystem)
        {
            // A negative ID or BuildingSystemID makes Convert.ToUInt32 throw OverflowException
            // before the message is returned.
            return new Cyrodor.SafeAccess.CardSimLib.Proto.Wallet.CardSystem
            {
                Id = Convert.ToUInt32(cardSystem.ID),
                buildingSystemId = Convert.ToUInt32(cardSystem.BuildingSystemID),
                masterKey = cardSystem.AesKey.HexStringToByteArray()
            };
        }
    }
}
