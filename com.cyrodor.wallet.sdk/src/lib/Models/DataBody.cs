using Newtonsoft.Json;

namespace com.cyrodor.wallet.sdk.lib.Models
{
    /// <summary>
    /// The envelope of every answer, the server's and the SDK's: {"Data": ..., "Error": ...}.
    /// </summary>
    public class DataBody
    {
        public object Data { get; set; }

        public object Error { get; set; }

        public string toJson() => JsonConvert.SerializeObject(this);
    }
}
