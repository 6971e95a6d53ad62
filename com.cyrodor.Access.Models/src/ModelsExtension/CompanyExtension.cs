/*
 * Converts a Company into SimpleModels.Company through MappingTo, passing a fixed table of the
 * property names to carry over.
 */
using com.cyrodor.Access.Models.SimpleModels;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models.ModelsExtension {
    public static class CompanyExtension {

        /// <summary>
        /// Keys are the strings ID and Name, taken through nameof, each paired with a default
        /// DestinationObjectMapping and shared by every call.
        /// </summary>
        private static IDictionary<string, DestinationObjectMapping> companyObjectMapping = new Dictionary<string, DestinationObjectMapping> {
            { nameof(SimpleModels.CardType.ID), new DestinationObjectMapping()},
            { nameof(SimpleModels.CardType.Name), new DestinationObjectMapping()},
        };

        public static object ToFirmwareModel (this Company company) {
            return company.MappingTo(typeof(SimpleModels.Company), companyObjectMapping);
        }
    }
}
