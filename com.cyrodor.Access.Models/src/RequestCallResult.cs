/*
 * Models a call request's result as a time block, an identifier and a status, read from JSON
 * through the inherited Parse with the extra keys from fieldMap. The entity can only be read,
 * since building a POST or PUT body throws. IsCompletedCall turns the status into a yes/no check
 * against five recognised values.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
  public class RequestCallResult : BaseIdentity
  {
    #region Constants

    const string TIME_BLOCK_API = "TIME_BLOCK";
    const string SID_API = "SID";
    const string STATUS_API = "STATUS";

    #endregion

    #region Properties

    long _timeBlock;

    public long timeBlock
    {
      get { return _timeBlock; }
      set { _timeBlock = value; }
    }

    string _sid;

    public string sid
    {
      get { return _sid; }
      set { _sid = value; }
    }

    string _status;

    public string status
    {
      get { return _status; }
      set { _status = value; }
    }

    #endregion

    #region Constructors

    public RequestCallResult()
    {

    }

    public RequestCallResult(JObject json)
    {
      Parse(json);
    }
    #endregion

    #region Overrides

    /// <summary>
    /// FieldMap.
    /// </summary>
    /// <returns>{KeyMapFile, objectPropertyName}</returns>
    protected override IDictionary<string, string> fieldMap()
    {
      // Starts from the base map so inherited keys stay in place; each added entry pairs a JSON
      // key with the property name it fills, and an existing key is overwritten.
      var map = base.fieldMap();

      map[TIME_BLOCK_API] = "timeBlock";
      map[SID_API] = "sid";
      map[STATUS_API] = "status";

      return map;
    }

    protected override JObject toPost()
    {
      // Throwing here stops the model from being sent as a create body, and toPut below does the
      // same for updates.
      throw new System.NotSupportedException("RequestCallResult is a special entity. Don't support ToPost in model.");
    }

    protected override JObject toPut()
    {
      throw new System.NotSupportedException("RequestCallResult is a special entity. Don't support ToPut in model.");
    }
    #endregion

    /// <summary>
    /// Checks the status value is in the follow values: 
    /// 
    /// * completed
    /// * declined_answer
    /// * no_answer
    /// * busy
    /// * failed
    /// 
    /// If it passes any other status values, the function just return false.
    /// </summary>
    public bool IsCompletedCall()
    {
      if (string.IsNullOrWhiteSpace(status))
        return false;

      // Lowercasing makes the check case-insensitive, so "BUSY" or "No_Answer" return true, while
      // other text such as "ringing" returns false; null, empty or whitespace-only status has
      // already returned false above.
      var value = this.status.ToLower();

      return value.Equals("completed") || value.Equals("declined_answer")
                        || value.Equals("no_answer") || value.Equals("busy")
                        || value.Equals("failed");
    }
  }
}
