/*
 * Small helpers: copying an array into a list, a null-or-empty string test, and lower-case hex
 * encoding of bytes.
 */
using System.Collections.Generic;

namespace Cyteno.Core.Utils
{
    public static class Values
    {
        /// <summary>
        /// Returns a new List, so later changes to the list leave the array as it was.
        /// </summary>
        public static IList<T> AsList<T>(T[] items) => new List<T>(items);

        public static bool IsEmpty(string value) => string.IsNullOrEmpty(value);
    }
}

namespace Cyteno.Common.Extensions
{
    /// <summary>
    /// Example: the bytes 0x0A and 0xFF give "0aff".
    /// </summary>
    public static class ByteArrayExtensions
    {
        /// <summary>Lower-case hex, two digits a byte.</summary>
        public static string ToHexString(this byte[] bytes) => System.Convert.ToHexString(bytes).ToLowerInvariant();
    }
}
