using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

/// <summary>
/// Text tests used by Base: empty, numeric, and the "T"/"F" booleans it writes.
/// </summary>
public static class TextTests
{
    public static bool IsEmpty(string s) => string.IsNullOrEmpty(s);

    public static bool IsNumeric(string s) => !string.IsNullOrEmpty(s) && s.All(char.IsDigit);

    public static bool IsTrue(string s) => s != null && (s.Equals("T", StringComparison.OrdinalIgnoreCase) || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1");
}

/// <summary>
/// Server dates: epoch milliseconds, UTC; 0 is the unset DateTime.MinValue.
/// </summary>
public static class ServerDate
{
    public static DateTime FromMilliseconds(long ms) => ms == 0 ? DateTime.MinValue : DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime;

    public static long ToMilliseconds(DateTime d) => new DateTimeOffset(d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : DateTime.SpecifyKind(d, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
}

/// <summary>
/// True for the collection types (lists, arrays) that Base writes only through toJsonArray.
/// </summary>
public static class TypeTests
{
    public static bool IsCollection(TypeInfo t) => t.ImplementedInterfaces.Any(p => p.IsGenericType && p.GetGenericTypeDefinition() == typeof(ICollection<>));
}

public static class InfoLog
{
    public static void Write(string tag, string msg) => com.cyrodor.Access.Logger.Instance.Info(tag, msg);
}

/// <summary>
/// A reader's Wi-Fi firmware; no member of it is read.
/// </summary>
public class WifiFirmware { }
