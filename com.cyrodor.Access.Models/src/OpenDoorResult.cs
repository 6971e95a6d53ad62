/*
 * Holds the outcome of an open request: an OpenResult, a reader name, a credential activation date
 * and a BLE identifier, each a read-write property over a private field.
 */
namespace com.cyrodor.Access.Models
{
    public class OpenDoorResult
    {
        /// <summary>
        /// Result starts as Ignore and BleGuid as empty; the constructor overwrites Result, while
        /// activateDate stays null until set.
        /// </summary>
        private OpenResult result = OpenResult.Ignore;
        private string readerName;
        private string activateDate;
        private string bleGuid = string.Empty;
        public OpenResult Result { get { return this.result; } set { this.result = value; } }
        public string ReaderName { get { return this.readerName; } set { this.readerName = value; } }
        public string CredentialActivateDate { get { return this.activateDate; } set { this.activateDate = value; } }
        public string BleGuid { get { return this.bleGuid; } set { this.bleGuid = value; } }

        public OpenDoorResult(OpenResult result, string name)
        {
            this.Result = result;
            this.ReaderName = name;
        }
    }
}
