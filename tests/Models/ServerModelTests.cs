/*
 * Checks that server JSON for users, accounts, credentials, companies, building systems and pushed
 * events is read into models and written back as request bodies, including which keys the bodies
 * leave out. Most tests parse a model, assert on typed properties, call ToPost and inspect the
 * resulting JObject. The user test also parses its own post body again to show that the roles
 * survive a round trip. One test switches CurrentCulture and restores it in finally, because the
 * setting belongs to the running thread and would otherwise affect later tests on that thread.
 */
using System;
using System.Linq;
using com.cyrodor.Access.Models;
using com.cyrodor.Access.Models.ModelsExtension;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using static Json;

// Reading server answers into models and writing request bodies back (003a J1, J2, J3, J5, J14,
// J15; 003b jobs 1, 2, 11, 12, 13, 19).
public class ServerModelTests
{
    /// <summary>
    /// This JSON is shared by two tests, so the equality checks start from identical parses.
    /// USER_KEY and LOGIN_KEY are strings while COMPANY_KEY is a number, and both forms must parse.
    /// </summary>
    const string UserJson = @"{'USER_KEY':'42','USERNAME':'ann@corp.example','EMAIL':'ann@corp.example',
        'NAME':{'FIRST_NAME':'Ann','LAST_NAME':'Lee'},'PHONE':'555','PHONE_SMS':'T','COMPANY_KEY':7,
        'ROLES':{'Installer':true,'People Management':true,'Admin':false},
        'ADMIN_ROLES':{'ST-Admin':true},'TAGS':['a','b'],'LOGIN_KEY':'9',
        'BUILDING_ACCESSES':[{'BUILDING_ACCESS_KEY':3,'CARD_NUMBER':'1001'}],
        'CARD_TYPES':[{'CARD_TYPE_KEY':5,'NAME':'Prox','TYPE':'HID Global Prox'}],
        'HASH_TAGS':[{'TAG_KEY':1,'TAG_NAME':'vip'}]}";

    [Fact]
    public void UserIsReadAndWrittenBack()
    {
        var u = new User();
        u.Parse(J(UserJson));
        Assert.Equal(42, u.ID);
        Assert.Equal("Ann Lee", u.FullName.ToString());
        Assert.True(u.PhoneSMS);
        // Roles flagged true become flags and false ones are dropped. General is present in the
        // result even though the JSON never names it.
        Assert.Equal(UserRole.Installer | UserRole.People_Management | UserRole.General, u.Role);
        Assert.True(u.HasCyrodorAdminRoles);
        Assert.Equal(new[] { "a", "b" }, u.Tags);
        Assert.Equal(9, u.LoginKey);
        Assert.Equal(1001, u.BuildingAccesses.Single().CardNumber);
        // The card type text maps to an enum member whose name has underscores where the text has
        // spaces.
        Assert.Equal(CardTypes.HID_Global_Prox, u.CardTypes.Single().Type);
        Assert.Equal("vip", u.HashTags.Single().Name);

        var post = u.ToPost();
        Assert.Equal("ann@corp.example", (string)post["USERNAME"]);
        Assert.Equal("Lee", (string)post["NAME"]["LAST_NAME"]);
        Assert.Equal("T", (string)post["PHONE_SMS"]);
        // Roles are written under their spaced names, only for flags that are set, in the order
        // General, Installer, People Management. Admin is not written at all, not even as false.
        Assert.Equal(new[] { "General", "Installer", "People Management" }, ((JObject)post["ROLES"]).Properties().Select(p => p.Name));
        Assert.Equal(new[] { "a", "b" }, post["TAGS"].Select(t => (string)t));
        Assert.Equal("vip", (string)post["HASH_TAGS"][0]["TAG_NAME"]);
        // Building accesses and admin roles are read but left out of the post body.
        Assert.False(post.ContainsKey("BUILDING_ACCESSES") || post.ContainsKey("ADMIN_ROLES"));

        var again = new User();
        again.Parse(post);
        Assert.Equal(u.Role, again.Role);
        // ToRoleString omits General and uses enum names, so People_Management keeps its
        // underscore.
        Assert.Equal("Installer, People_Management", again.ToRoleString());
        // An explicit null for ADMIN_ROLES clears the flag that the earlier parse set.
        u.Parse(J("{'ADMIN_ROLES':null}"));
        Assert.False(u.HasCyrodorAdminRoles);
    }

    [Fact]
    public void ModelsCompareHashCloneAndMap()
    {
        User a = new User(), b = new User();
        a.Parse(J(UserJson));
        b.Parse(J(UserJson));
        Assert.True(a.Equals(b));
        Assert.Equal(a.GetHashCode(), b.GetHashCode());
        b.Tags = new[] { "b", "a" };
        // The hash ignores tag order, so tags in the order b, a hash the same as a, b. Adding a
        // third tag breaks equality in both directions.
        Assert.Equal(a.GetHashCode(), b.GetHashCode());
        b.Tags = new[] { "a", "b", "c" };
        Assert.False(a.Equals(b) || b.Equals(a));
        b.Phone = "556";
        Assert.False(a.Equals(b));

        // Base.Clone gives a User that is equal to the source, including the nested name.
        var clone = Base.Clone(a);
        Assert.Equal("Ann", clone.FullName.First);
        Assert.True(a.Equals(clone));

        var type = new CardType { ID = 5, Name = "Prox" };
        var simple = Assert.IsType<com.cyrodor.Access.Models.SimpleModels.CardType>(type.ToFirmwareModel());
        Assert.Equal((5L, "Prox"), (simple.ID, simple.Name));
    }

    [Fact]
    public void AccountTakesTheLoginKeyIntoItsCredentialAndWritesNoBody()
    {
        var account = new Account { Credential = new BasicCredential("ann", "pw") };
        // The login type follows the credential class: Basic here, and OAuth for an
        // OAuthCredential below.
        Assert.Equal(LoginType.Basic, account.LoginType);
        account.Parse(J("{'ACCOUNT_KEY':4,'USERNAME':'ann','LOGIN_KEY':77,'REGISTRATION_KEY':'12'}"));
        Assert.Equal(4, account.ID);
        // LOGIN_KEY goes into the credential's ID, not into the account.
        Assert.Equal(77, account.Credential.ID);
        // REGISTRATION_KEY '12' comes back negated, as -12.
        Assert.Equal(-12, account.GetRegistrationID());
        Assert.Throws<NotSupportedException>(() => account.ToPost());
        Assert.Equal("ann", new Account(J("{'USERNAME':'ann'}")).UserName);
    }

    [Fact]
    public void CredentialsGiveApiNamesAndCopy()
    {
        var g = new GoogleCredential("ann@g.example", "at", "idt", "rt", 60, "sig");
        // API user names carry a provider suffix after the name, ':g+:' or ':oa:'. The password is
        // the id token for the first and the access token for OAuth, while an OTP credential
        // passes phone and code through unchanged.
        Assert.Equal(("ann@g.example:g+:", "idt"), (g.ApiUserName, g.ApiPassword));
        var oa = new OAuthCredential("ann", "tok");
        Assert.Equal(("ann:oa:", "tok"), (oa.ApiUserName, oa.ApiPassword));
        var otp = new OTPCredential("+100", "123456");
        Assert.Equal(("+100", "123456"), (otp.ApiUserName, otp.ApiPassword));
        Assert.False(otp.SupportPasswordChanging());
        Assert.True(new BasicCredential("ann", "pw").SupportPasswordChanging());

        var copy = new OAuthCredential(null, null);
        // CopyFrom takes the ID and the name from the source. SameAs then holds against a
        // credential without that ID, so it does not compare IDs.
        copy.CopyFrom(new OAuthCredential("ann", "tok") { ID = 8 });
        Assert.Equal((8L, "ann:oa:"), (copy.ID, copy.ApiUserName));
        Assert.True(copy.SameAs(oa));
        Assert.Equal(LoginType.OAuth, new Account { Credential = copy }.LoginType);
        // Copying over an existing credential replaces its name and its id token.
        g.CopyFrom(new GoogleCredential("bo@g.example", "at2", "idt2", "rt2", 60, "sig"));
        Assert.Equal(("bo@g.example:g+:", "idt2"), (g.ApiUserName, g.ApiPassword));
    }

    [Fact]
    public void SignInMethodsForAUserNameAreRead()
    {
        var r = new ActivationCheckingResult(J(@"{'USERNAME':'ann','AUTHENTICATION_METHODS':['em','ssosaml'],
            'ACTIVATE_ONE_TIME':true,'SSO_IS_SUPPORT':'T','P_I_N':'1234',
            'INFO':{'EMAIL':'ann@corp.example','PHONE_SMS':'T','COUNTRY_KEY':3,'NAME':{'FIRST_NAME':'Ann'}}}"));
        Assert.Equal(new[] { "em", "ssosaml" }, r.AuthenticationMethods);
        Assert.True(r.ActivateOneTime && r.IsSupportSSO);
        Assert.True(r.Info.PhoneSms);
        Assert.Equal(3, r.Info.CountryID);
        var post = r.ToPost();
        // ACTIVATE_ONE_TIME stays a JSON boolean in the post, while the nested PHONE_SMS is read
        // from 'T' and written back as 'T'.
        Assert.True((bool)post["ACTIVATE_ONE_TIME"]);
        Assert.Equal("T", (string)post["INFO"]["PHONE_SMS"]);
    }

    [Fact]
    public void CompanyRulesAreReadAndWritten()
    {
        var c = new Company();
        c.Parse(J(@"{'COMPANY_KEY':7,'NAME':'Cyrodor Universal Identity','USER_ROLES':{'Admin':true,'Developer':true},
            'ALLOW_AUTHENTICATE':'em,saml','CARD_RANGE':'100-200','APPROVED_DOMAINS':'a.example,b.example',
            'USER_STATUS':'PENDING_ACCEPTANCE','UNIVERSAL_IDENTITY':'HIDE','USER_DEVICE_STATUS':{'MAX_NUMBER':3},
            'BUILDING_SYSTEMS':[{'BUILDING_SYSTEM_KEY':11,'SDK_CONFIG':[{'SWDK_NAME':'s'}]}]}"));
        Assert.Equal(UserRole.Admin | UserRole.Developer, c.UserRoles);
        // ALLOW_AUTHENTICATE is a comma list: 'em' enables basic sign-in and 'saml' enables
        // SAML/OAuth2. Google sign-in stays off because it is not listed.
        Assert.True(c.BasicAuthAllowed && c.SamlOAuth2Allowed && !c.GoogleOAuth2Allowed);
        // CARD_RANGE '100-200' splits at the hyphen into min 100 and max 200, and the post writes
        // back the same text.
        Assert.Equal((100L, 200L), (c.CardRange.Min.Value, c.CardRange.Max.Value));
        Assert.Equal(new[] { "a.example", "b.example" }, c.ApprovedDomains);
        Assert.Equal(AcceptanceStatus.PENDING_ACCEPTANCE, c.UserAcceptanceStatus);
        Assert.Equal(UniversalIdentity.HIDE, c.OrgUniversalIdentity);
        Assert.True(c.IsUniversalOrg);
        Assert.Equal(11, c.BuildingSystems.Single().ID);

        var post = c.ToPost();
        Assert.Equal("em,saml", (string)post["ALLOW_AUTHENTICATE"]);
        Assert.Equal("100-200", (string)post["CARD_RANGE"]);
        Assert.Equal("PENDING_ACCEPTANCE", (string)post["USER_STATUS"]);
        // MAX_NUMBER is read as the number 3 but written back as the string '3'.
        Assert.Equal("3", (string)post["USER_DEVICE_STATUS"]["MAX_NUMBER"]);
        Assert.False(post.ContainsKey("BUILDING_SYSTEMS"));
    }

    [Fact]
    public void ContactAndMapTextAndBuildingSystemLeashing()
    {
        var contact = new Contact();
        contact.Parse(J("{'PHONE':'555','EMAIL':'a@b.example','LANGUAGES':'en'}"));
        // getDescription joins phone and email with a newline and leaves languages out.
        Assert.Equal("555\na@b.example", contact.getDescription());
        Assert.Equal("@48.5,2.25,0z", BuildingMap.ToFullLocation(48.5, 2.25));
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // German culture uses a comma as the decimal separator, so these asserts show that
        // location and coordinate text are formatted independently of the culture.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Assert.Equal("@48.5,2.25,0z", BuildingMap.ToFullLocation(48.5, 2.25));
            Assert.Equal("1.5;2.5", (string)new Reader { CoOrdinateX = 1.5, CoOrdinateY = 2.5 }.ToPost()["CO_ORDINATE"]);
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

        var bs = new BuildingSystem();
        // Before any parse the leashing list is null, not empty.
        Assert.Null(bs.GetAllLeashingConfigs());
        bs.Parse(J(@"{'BUILDING_SYSTEM_KEY':11,'RELAY_LOCK_TRIGGER':'Relay_3s','TYPE':'Building System','HAS_VISUAL_TEMPLATE':true,
            'SDK_CONFIG':[{'LEASHING_CONFIG':[{'LEASHING_UUID':'u1'}]},{'LEASHING_CONFIG':[{'LEASHING_UUID':'u2'}]}]}"));
        Assert.Equal(RelayLockType.Relay_3s, bs.RelayLockTrigger);
        Assert.True(bs.HasVisualTemplate);
        // Leashing configs from every SDK_CONFIG entry are gathered into one list, so one from
        // each of two entries gives 2.
        Assert.Equal(2, bs.GetAllLeashingConfigs().Count);
        Assert.Equal(RelayLockType.Relay_3s, ((com.cyrodor.Access.Models.SimpleModels.BuildingSystem)bs.ToFirmwareModel()).RelayLockTrigger);
    }

    [Fact]
    public void ServerPushedPayloadsAreRead()
    {
        var ev = new AppEvent(J("{'TYPE':'WARNING','ACTION':'LOGOUT_USER','DURATION_MS':3000,'PROPERTIES':{'MESSAGE_FORMAT_PARAMS':['x','y'],'MAXIMUM_PERSONAL_SSID_INSTANCE':2}}"));
        Assert.Equal((MessageType.WARNING, AppAction.LOGOUT_USER, 3000), (ev.Type, ev.Action, ev.Duration));
        Assert.Equal(new[] { "x", "y" }, ev.EventProperties.MessageFormatParams);
        // Pushed events are only read, and ToPut throws.
        Assert.Throws<NotSupportedException>(() => ev.ToPut());

        var cartons = new CartonInformations(J("{'COUNT':2,'DATA':[{'CARTON_NUMBER':11,'TRACKING_NUMBER':'T1'},{'CARTON_NUMBER':12}]}"));
        Assert.Equal(2, cartons.Count);
        Assert.Equal("T1", cartons.Cartons[0].TrackingNumber);

        var third = new ThirdPartyData();
        third.FromJsonObject(J("{'PackageName':'Newtonsoft.Json','PackageLicense':'MIT'}"));
        // FromJsonObject reads Pascal-cased keys, and the missing PackageVersion comes back as an
        // empty string, not null.
        Assert.Equal(("Newtonsoft.Json", "MIT", ""), (third.PackageName, third.PackageLicense, third.PackageVersion));
    }

    [Fact]
    public void CrashKeepsItsJsonAsText()
    {
        var kept = Base.Clone(new Crash(5, "ann", J("{'ERROR':'boom','LINE':12}")));
        // After cloning, the crash payload still yields LINE as the number 12.
        Assert.Equal(12, (int)kept.Json["LINE"]);
    }

    /// <summary>
    /// SSO_IS_SUPPORT may be 'T', 'F' or a JSON boolean. With support on, OAUTH_PROVIDER selects
    /// Google or generic and its absence means SAML, while 'F' gives NONE whatever else is present.
    /// The bypass comes from SAML_BY_PASS_ACTIVATE_ACCOUNT.
    /// </summary>
    [Theory]
    [InlineData("{'SSO_IS_SUPPORT':'T'}", SsoProvider.SAML, false)]
    [InlineData("{'SSO_IS_SUPPORT':true,'OAUTH_PROVIDER':'Google','SAML_BY_PASS_ACTIVATE_ACCOUNT':'T'}", SsoProvider.GOOGLE, true)]
    [InlineData("{'SSO_IS_SUPPORT':'T','OAUTH_PROVIDER':'generic_oauth'}", SsoProvider.GENERIC, false)]
    [InlineData("{'SSO_IS_SUPPORT':'F','IDP_DISPLAY_NAME':'Corp'}", SsoProvider.NONE, false)]
    public void SsoProviderIsDetected(string json, SsoProvider provider, bool byPass)
    {
        var sso = new SsoServerInfo();
        sso.Parse(J(json));
        Assert.Equal((provider, byPass), (sso.SupportProvider, sso.IsByPassActive));
        Assert.Equal(provider != SsoProvider.NONE, sso.IsSupportSso());
        var saml = new SamlServer();
        saml.Parse(J(json));
        // SamlServer parses the same JSON and flags generic OAuth only for the 'generic_oauth'
        // provider.
        Assert.Equal(provider == SsoProvider.GENERIC, saml.IsSupportGenericOauth);
    }

    [Fact]
    public void UserRoleHelpers()
    {
        var u = new User { Role = UserRole.Admin | UserRole.Developer, Email = "dev@cyrodor.example", CompanyID = -2 };
        // ToRoleString lists Developer before Admin here.
        Assert.Equal("Developer, Admin", u.ToRoleString());
        Assert.True(u.IsDeveloper());
        // The developer role and the email are not enough for this admin check; it turns true only
        // once the admin-roles flag is set.
        Assert.False(u.IsCyrodorAdminInSystemOrg());
        u.HasCyrodorAdminRoles = true;
        Assert.True(u.IsCyrodorAdminInSystemOrg());
        Assert.DoesNotContain(UserRole.SubAdmin, User.GetPopulateRoles());
        // Serializing through ShouldSerializeContractResolver keeps CompanyID -2 but drops Email,
        // so the resolver decides for each property whether it reaches the JSON.
        var trimmed = JObject.Parse(JsonConvert.SerializeObject(u, new JsonSerializerSettings { ContractResolver = new ShouldSerializeContractResolver() }));
        Assert.Equal(-2, (long)trimmed["CompanyID"]);
        Assert.False(trimmed.ContainsKey("Email"));
    }
}
