/*
 * Fetches the building systems, parses each one into a BuildingSystem and returns Data as an array
 * of Id as a string, Name, Type converted by IdentitySystemTypeConverter, and OrganizationName. An
 * error envelope is returned unchanged.
 */
using System.Linq;
using System.Net.Http;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk.lib.Models;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>The identity systems (building systems) of the signed-in user's organization, from the server.</summary>
    public class IdentitySystemService
    {
        public static IdentitySystemService Instance { get; } = new IdentitySystemService();

        public string GetAll()
        {
            var answer = Server.Send(HttpMethod.Get, "api/building-systems");
            // A system without a Company gives a JSON null OrganizationName instead of failing.
            return answer.Error != null ? answer.toJson() : new DataBody { Data = new JArray(((JArray) answer.Data).Select(Server.Read<BuildingSystem>).Select(system => new JObject {
                ["Id"] = system.ID.ToString(),
                ["Name"] = system.DisplayName,
                ["Type"] = IdentitySystemTypeConverter.To(system.SystemType),
                ["OrganizationName"] = system.Company?.Name,
            })) }.toJson();
        }
    }
}
