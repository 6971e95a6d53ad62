/*
 * Serializes only the Account and CompanyID properties declared on User, while properties of every
 * other type are always serialized, including ones the default resolver would have ignored.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace com.cyrodor.Access.Models
{
    public class ShouldSerializeContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            // Other types reach the else branch, which clears any JsonIgnore-based exclusion.
            if (property.DeclaringType == typeof(User) && property.PropertyName != "Account" && property.PropertyName != "CompanyID")
                property.Ignored = true;
            else property.Ignored = false;
            return property;
        }
    }
}
