/*
 * Extension methods turn three SDK enums into the decimal text of their integer values instead of
 * their member names.
 */
using System.Runtime.CompilerServices;
using com.cyrodor.wallet.sdk;
using com.cyrodor.wallet.sdk.enums;

internal static class EnumExtensions
{
	public static string ToCodeString(this SWDKErrorCode errorCode)
	{
		// The cast skips the enum's name, so a member valued 5 yields "5".
		return ((int)errorCode).ToString();
	}

	public static string ToCodeString(this AccountStatus status)
	{
		return ((int)status).ToString();
	}

	public static string ToCodeString(this ValidatePasswordStatus status)
	{
		return ((int)status).ToString();
	}
}
