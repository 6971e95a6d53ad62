/*
 * Fetches the card systems, parses each one into a CardSystem and returns Data as an array of Id,
 * Name and IdentitySystemId, with both ids turned into strings. An error envelope is returned
 * unchanged.
 */
using System.Linq;
using System.Net.Http;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk.lib.Models;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>The credential systems (card systems) of the signed-in user's organization, from the server.</summary>
    public class CredentialSystemService
    {
        public static CredentialSystemService Instance { get; } = new CredentialSystemService();

        public string GetAll()
        {
            var answer = Server.Send(HttpMethod.Get, "api/card-systems");
            // The systems keep the order in which the server lists them.
            return answer.Error != null ? answer.toJson() : new DataBody { Data = new JArray(((JArray) answer.Data).Select(Server.Read<CardSystem>).Select(system => new JObject {
                ["Id"] = system.ID.ToString(),
                ["Name"] = system.DisplayName,
                ["IdentitySystemId"] = system.BuildingSystemID.ToString(),
            })) }.toJson();
        }
    }
}
