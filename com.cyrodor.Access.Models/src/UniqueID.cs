/*
 * Hashes a string to 32 bits with FNV-1a over its UTF-16 chars; null gives 0.
 */
namespace com.cyrodor.Access.Models
{
	internal sealed class UniqueID
	{
		internal static uint FromString(string str)
		{
			uint hash = 2166136261;
			if (str == null)
				return 0;
			for (int i = 0; i < str.Length; ++i)
				hash = (str[i] ^ hash) * 16777619;
			return hash;
		}
	}
}
