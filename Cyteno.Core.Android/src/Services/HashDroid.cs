/*
 * Hashes a non-empty string's UTF-8 bytes with SHA-512 and returns the hash as a hex string.
 */
using System;
using Cyteno.Core.Shared.Services;
using Cyteno.Common.Extensions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Android.Security.Keystore;

namespace Cyteno.Core.Android.Services
{
    public class HashDroid : HashBase
    {
        protected override string doSHA512(string input)
        {
            // Empty strings are rejected along with null.
            if (string.IsNullOrEmpty(input))
            {
                throw new ArgumentNullException("input");
            }
            return new SHA512Managed().ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)).ToHexString();
        }
    }
    
}
