using System;
using com.cyrodor.Access.Models;
using Xunit;
using static Json;

public class RuleTests
{
    [Theory]
    [InlineData("'5'", Level._5, "5")]
    [InlineData("'High'", Level.High, "High")]
    public void EnumNamesWithALeadingDigitTakeAnUnderscore(string value, Level expected, string written)
    {
        var p = new Probe();
        p.Parse(J("{'LEVEL':" + value + "}"));
        Assert.Equal(expected, p.Level);
        Assert.Equal(written, (string)p.ToPost()["LEVEL"]);
    }

    [Theory]
    [InlineData("'T'", true)]
    [InlineData("'F'", false)]
    [InlineData("true", true)]
    [InlineData("'true'", true)]
    [InlineData("false", false)]
    public void BooleansAreReadFromTFTextOrJsonAndWrittenAsTF(string value, bool expected)
    {
        var p = new Probe();
        p.Parse(J("{'ON':" + value + "}"));
        Assert.Equal(expected, p.On);
        Assert.Equal(expected ? "T" : "F", (string)p.ToPost()["ON"]);
    }

    [Fact]
    public void DatesAreEpochMillisecondsAndUnsetDatesAreLeftOut()
    {
        var p = new Probe();
        p.Parse(J("{'WHEN':1700000000000,'RATE':'1.5','COUNT':'7'}"));
        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), p.When);
        Assert.Equal(1.5, p.Rate);
        Assert.Equal(7, p.Count);
        var post = p.ToPost();
        Assert.Equal(1700000000000L, (long)post["WHEN"]);
        Assert.Equal("1.5", (string)post["RATE"]);
        Assert.False(new Probe().ToPost().ContainsKey("WHEN"));
    }

    [Theory]
    [InlineData("{'LEVEL':'Low'}", "LEVEL")]
    [InlineData("{'COUNT':'seven'}", "COUNT")]
    [InlineData("{'RELAY_LOCK_TRIGGER':'Relay_9s'}", "RELAY_LOCK_TRIGGER")]
    public void ABadValueFailsTheWholeParseNamingItsKey(string json, string key)
    {
        Base model = key == "RELAY_LOCK_TRIGGER" ? new BuildingSystem() : new Probe();
        var e = Assert.Throws<Exception>(() => model.Parse(J(json)));
        Assert.StartsWith("cannot parse server key: " + key + " => exception is: ", e.Message);
    }
}
