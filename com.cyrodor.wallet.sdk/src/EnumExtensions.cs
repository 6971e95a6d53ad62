using System.Runtime.CompilerServices;
using com.cyrodor.wallet.sdk;
using com.cyrodor.wallet.sdk.enums;

/// <summary>
/// Each helper returns the enum's underlying integer as decimal text rather than the member name.
/// </summary>
internal static class EnumExtensions
{
	public static string ToCodeString(this SWDKErrorCode errorCode)
	{
		// Casting first keeps the output numeric; enum ToString would give the name.
		int code = (int)errorCode;
		return code.ToString();
	}

	public static string ToCodeString(this AccountStatus status)
	{
		int code = (int)status;
		return code.ToString();
	}

	public static string ToCodeString(this ValidatePasswordStatus status)
	{
		int code = (int)status;
		return code.ToString();
	}
}
