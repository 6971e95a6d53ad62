/*
 * Projects a BuildingSystem onto a SimpleModels.BuildingSystem object through the MappingTo
 * helper, limited to the keys in a static mapping table.
 */
using System.Collections.Generic;
using com.cyrodor.Access.Models;
using Cyrodor.SafeAccess.CardSimLib.Proto.Wallet;

namespace com.cyrodor.Access.Models.ModelsExtension
{
    //Methods extension for BuildingSystem Model
    public static class BuildingSystemExtension
    {
        /// <summary>
        /// The keys list the four properties passed to MappingTo, each paired with a default
        /// DestinationObjectMapping. One static instance serves every call.
        /// </summary>
        private static IDictionary<string, DestinationObjectMapping> mapping = new Dictionary<string, DestinationObjectMapping>
        {
            {"ID",               new DestinationObjectMapping()},
            {"CompanyID",        new DestinationObjectMapping()},
            {"ActivationDistance",new DestinationObjectMapping()},
            {"RelayLockTrigger", new DestinationObjectMapping()}
        };

        public static object ToFirmwareModel(this BuildingSystem buildingSystem)
        {
            // The result is typed as object, so callers must cast it to reach its members.
            return buildingSystem.MappingTo(typeof(SimpleModels.BuildingSystem), mapping);
        }
    }
}
