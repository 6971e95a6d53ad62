using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
	/// <summary>
	/// Crash report that keeps its payload as text; the structured form is rebuilt on demand.
	/// </summary>
	public class Crash : BaseIdentity
	{
		public Crash() : base() { }

		/// <summary>
		/// The second argument is stored as UserName, despite its name.
		/// </summary>
		public Crash(long id, string uri, JObject json)
		{
			init(id, uri, json);
		}

		private void init( long id, string userName, JObject json)
		{
			this.ID = id;
			this.UserName = userName;
			// A null json throws here, before JsonText is set.
			this.JsonText = json.ToString();
		}

		private string jsonText;
		public string JsonText
		{
			get
			{
				return this.jsonText;
			}
			set
			{
				this.jsonText = value;
			}
		}

		/// <summary>
		/// A new JObject is parsed from JsonText on every read, so changes to the returned object are
		/// not stored; only JsonText is serialized.
		/// </summary>
		[JsonIgnore]
		public JObject Json
		{
			get
			{
				return JObject.Parse(this.JsonText);
			}
		}

		private string userName;
		public string UserName
		{
			get
			{
				return this.userName;
			}
			set
			{
				this.userName = value;
			}
		}
	}
}
