/*
 * Reads two settings, server and beaconUuid, out of JavaScript source text. The constructor parses
 * the content with Jint's parser and keeps its token list. Each value is found by its key's token:
 * the token two places later is taken, with double quotes removed. A key that is absent yields an
 * empty string.
 */
using Jint.Parser;
using System.Collections.Generic;
using System.Linq;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// PortalSettings
    /// </summary>
    public class PortalSettings
    {
        private const string SERVER_ELEMENT = "server";
        private const string BEACON_UUID = "beaconUuid";

        /// <summary>
        /// Server
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// BeaconUUID
        /// </summary>
        public string BeaconUUID { get; set; }

        /// <summary>
        /// PortalSettings
        /// </summary>
        /// <param name="content">content</param>
        public PortalSettings(string content)
        {
            var parser = new JavaScriptParser();
            // Tokens = true makes the parser keep the token list that the lookups below search.
            var program = parser.Parse(content, new ParserOptions { Tokens = true });
            var tokens = program.Tokens;
            Server = getElementValue(tokens, SERVER_ELEMENT);
            BeaconUUID = getElementValue(tokens, BEACON_UUID);
        }
        /// <summary>
        /// Leaves Server and BeaconUUID null, unlike the parsing constructor, which sets them to an
        /// empty string when a key is missing.
        /// </summary>
        public PortalSettings()
        { }

        private string getElementValue(IList<Token> tokens, string element)
        {
            var token = tokens.FirstOrDefault(t => string.Equals(t.Value.ToString(), element));
            if (token != null) {
                // Skips the key and the token after it; for server: "abc" the tokens are server,
                // colon and "abc", so "abc" is read.
                var index = tokens.IndexOf(token) + 2;
                return tokens.ElementAt(index).Value.ToString().Replace("\"", "");
            }       
            return string.Empty;
        }
    }
}
