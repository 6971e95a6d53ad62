/*
 * An exception type with no members of its own, recognised only by its type.
 */
using Newtonsoft.Json;

namespace com.cyrodor.Access.Models
{
	public class DeviceTimeMismatchException : System.Exception
	{
	}
}
