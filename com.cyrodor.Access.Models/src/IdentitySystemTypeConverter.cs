/*
 * Converts IdentitySystemType values to their display strings and back, using one fixed table.
 * From looks up by value and To looks up by key. Any input missing from the table throws.
 */
using System.Collections.Generic;
using System.Linq;

namespace com.cyrodor.Access.Models
{
    public static class IdentitySystemTypeConverter
    {
        private static readonly IDictionary<IdentitySystemType, string> TypeMapping = new Dictionary<IdentitySystemType, string>
        {
            { IdentitySystemType.BuildingSystem, "Building System" },
            { IdentitySystemType.LogicalAccess, "Logical Access" },
            { IdentitySystemType.Licensing, "Licensing" },
            { IdentitySystemType.Virtual, "Virtual Building System" },
            { IdentitySystemType.UniversalBuildingSystem, "Universal Building System" },
            { IdentitySystemType.Other, "Other" }
        };

        public static IdentitySystemType From(string value)
        {
            // The match is exact and case-sensitive: "Logical Access" gives LogicalAccess, but
            // "logical access" throws. The table's strings are all different, so the first match
            // is the only one.
            if(TypeMapping.Values.Contains(value))
            {
                return TypeMapping.Where(item => string.Equals(item.Value, value)).FirstOrDefault().Key;
            }
            throw new System.NotSupportedException("Not support method: " + value);
        }

        public static string To(IdentitySystemType value)
        {
            // An enum value that is not in the table throws instead of returning a fallback.
            if (TypeMapping.ContainsKey(value)) return TypeMapping[value];
            throw new System.NotImplementedException("Not implemented for " + value.ToString());
        }
    }
}
