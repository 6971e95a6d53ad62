/*
 * Holds a captcha received as JSON. It carries the image and the audio clip as Base64 strings,
 * along with the code text and a numeric key. The JSON constructor hands the object to Parse, and
 * fieldMap ties each server key to one of the properties declared here. Creating or updating a
 * captcha through the model's post and put bodies is refused by throwing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Cyteno.JsonApi.Core;
using com.cyrodor.Access.Sdk;

namespace com.cyrodor.Access.Models
{
        public class Captcha : BaseIdentity
        {
                private const string CAPTCHA_API = "CAPTCHA";
                private const string CODE_API = "captChaCode";
                private const string KEY_API = "CAPTCHA_KEY";
                private const string VOICE_API = "CAPTCHA_AUDIO";

                private string captchaBase64;
                private string captchaCode;
                private long captchaKey;
                private string captchaVoice;

                public string base64Image
                {
                        get { return captchaBase64; }
                        set { captchaBase64 = value; }
                }

                public string code
                {
                        get { return captchaCode; }
                        set { captchaCode = value; }
                }

                public long key
                {
                        get { return captchaKey; }
                        set { captchaKey = value; }
                }

                public string base64Voice
                {
                        get { return captchaVoice; }
                        set { captchaVoice = value; }
                }

                public Captcha()
                {
                }

                /// <summary>
                /// Passes the whole JObject to Parse, so which properties get filled depends on the
                /// key-to-property entries that fieldMap supplies.
                /// </summary>
                public Captcha(JObject json) : base()
                {
                        Parse(json);
                }

                /// <summary>
                /// Starts from the base class's map and adds the four captcha keys, each pointing
                /// at a property declared above; for example CAPTCHA_KEY goes to the long property
                /// key and CAPTCHA_AUDIO to base64Voice.
                /// </summary>
                protected override    IDictionary<string,    string> fieldMap()
                {
                        var map = base.fieldMap();
                        map [CAPTCHA_API] = "base64Image";
                        map [CODE_API] = "code";
                        map [KEY_API] = "key";
                        map [VOICE_API] = "base64Voice";
                        return map;
                }

                /// <summary>
                /// Both body builders throw NotSupportedException, so any caller that tries to
                /// build a create or update body from a Captcha fails at run time rather than
                /// sending one.
                /// </summary>
                protected override JObject toPost()
                {
                        throw new NotSupportedException("Captcha is a special entity. Don't support ToPost in model.");
                }

                protected override JObject toPut()
                {
                        throw new NotSupportedException("Captcha is a special entity. Don't support ToPut in model.");
                }
        }
}
