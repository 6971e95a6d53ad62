/*
 * Converts a CardType into the firmware-side SimpleModels.CardType by handing MappingTo a fixed
 * table of the properties to carry over.
 */
using com.cyrodor.Access.Models.SimpleModels;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models.ModelsExtension {
    public static class CardTypeExtension {

        /// <summary>
        /// Keys are the property names ID and Name, each paired with a default
        /// DestinationObjectMapping; this one static table is shared by every call.
        /// </summary>
        private static IDictionary<string, DestinationObjectMapping> cardTypeObjectMapping = new Dictionary<string, DestinationObjectMapping> {
            { nameof(SimpleModels.CardType.ID), new DestinationObjectMapping()},
            { nameof(SimpleModels.CardType.Name), new DestinationObjectMapping()},
        };

        public static object ToFirmwareModel (this CardType cardType) {
            return cardType.MappingTo(typeof(SimpleModels.CardType), cardTypeObjectMapping);
        }
    }
}
