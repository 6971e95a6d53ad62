/*
 * Covers conventions the models share when reading and writing server JSON. Enums are read and
 * written by name, and booleans are accepted in several forms but always written as 'T' or 'F'.
 * Dates are epoch milliseconds and are omitted when unset, and numbers arrive and leave as text. A
 * bad value fails the entire parse with an exception that names the offending key.
 */
using System;
using com.cyrodor.Access.Models;
using Xunit;
using static Json;

public class RuleTests
{
    [Fact]
    public void EnumsAreReadAndWrittenByName()
    {
        var rule = new AccessRule();
        rule.Parse(J("{'ACTIVATION_METHOD':'PASSCODE_OR_BIOMETRIC'}"));
        Assert.Equal(ActivationMethod.PASSCODE_OR_BIOMETRIC, rule.ActivationMethod);
        Assert.Equal("PASSCODE_OR_BIOMETRIC", (string)rule.ToPost()["ACTIVATION_METHOD"]);
    }

    [Theory]
    [InlineData("'T'", true)]
    [InlineData("'F'", false)]
    [InlineData("true", true)]
    [InlineData("'true'", true)]
    public void BooleansAreReadFromTFTextOrJsonAndWrittenAsTF(string value, bool expected)
    {
        // A JSON true, the text 'true' and 'T' all read as true, yet ToPost always writes the
        // single letter.
        var settings = new DeviceSettings(J("{'OPEN_AUTO':" + value + "}"));
        Assert.Equal(expected, settings.OpenAuto);
        Assert.Equal(expected ? "T" : "F", (string)settings.ToPost()["OPEN_AUTO"]);
    }

    [Fact]
    public void DatesAreEpochMillisecondsAndUnsetDatesAreLeftOut()
    {
        var agreement = new LicenseAgreement();
        agreement.Parse(J("{'TIMESTAMP':1700000000000}"));
        // The epoch milliseconds are read as a UTC DateTime and written back as the same number.
        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), agreement.Timestamp);
        Assert.Equal(1700000000000L, (long)agreement.ToPost()["TIMESTAMP"]);
        Assert.False(new LicenseAgreement().ToPost().ContainsKey("TIMESTAMP"));
        var settings = new DeviceSettings(J("{'REOPEN_DOOR':'1.5','LOG_LEVEL':'7'}"));
        // Numeric settings arrive as strings and are parsed, and REOPEN_DOOR is written back as
        // the string '1.5'.
        Assert.Equal((1.5, 7), (settings.ReopenDoor, settings.LogLevel));
        Assert.Equal("1.5", (string)settings.ToPost()["REOPEN_DOOR"]);
    }

    [Theory]
    [InlineData("{'LOG_LEVEL':'seven'}", "LOG_LEVEL")]
    [InlineData("{'RELAY_LOCK_TRIGGER':'Relay_9s'}", "RELAY_LOCK_TRIGGER")]
    public void ABadValueFailsTheWholeParseNamingItsKey(string json, string key)
    {
        Base model = key == "RELAY_LOCK_TRIGGER" ? new BuildingSystem() : new DeviceSettings();
        // Assert.Throws matches the exact type, so the parse must throw a plain Exception and not
        // a subtype.
        var e = Assert.Throws<Exception>(() => model.Parse(J(json)));
        Assert.StartsWith("cannot parse server key: " + key + " => exception is: ", e.Message);
    }
}
