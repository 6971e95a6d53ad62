/*
 * Holds the outcome of one access attempt as plain settable properties: status, request text,
 * action, key type, request type, transaction id and open result. There is no logic or validation
 * between them.
 */
namespace com.cyrodor.Access.Models
{
	public class AccessReportInfo
	{
		bool mStatus;

		public bool Status
		{
			get => mStatus;
			set => mStatus = value;
		}

		string mOpenDoorRequest;

		public string OpenDoorRequest
		{
			get => mOpenDoorRequest;
			set => mOpenDoorRequest = value;
		}

		string mAction = string.Empty;

		public string Action
		{
			get => mAction;
			set => mAction = value;
		}

		byte mKeyType;

		public byte KeyType
		{
			get => mKeyType;
			set => mKeyType = value;
		}

		string mRequestType = string.Empty;

		public string RequestType
		{
			get => mRequestType;
			set => mRequestType = value;
		}


		/// <summary>
		/// Starts at -1 and neither constructor sets it, so it stays -1 until assigned directly.
		/// </summary>
		long mTransactionId = -1;
		public long TransactionId {
			get => mTransactionId;
			set => mTransactionId = value;
		}

		OpenResult mOpenResult;

		public OpenResult OpenResult
		{
			get => mOpenResult;
			set => mOpenResult = value;
		}

		public AccessReportInfo()
		{ }

		/// <summary>
		/// Leaves TransactionId at -1. Omitted optional arguments give key type 0, an empty request
		/// type and OpenResult.Success.
		/// </summary>
		public AccessReportInfo(bool status, string openDoorRequest, string action, byte keyType = 0, string requestType = "", OpenResult openResult = OpenResult.Success)
		{
			Status = status;
			OpenDoorRequest = openDoorRequest;
			Action = action;
			KeyType = keyType;
			RequestType = requestType;
			OpenResult = openResult;
		}
	}
}
