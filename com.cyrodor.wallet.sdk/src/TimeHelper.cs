using System;

/// <summary>Times as a Java app counts them: milliseconds since 1970-01-01 UTC.</summary>
public static class TimeHelper
{
    public static long TimeTicks(DateTime date) => ServerDate.ToMilliseconds(date);
}
