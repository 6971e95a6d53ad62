/*
 * Wraps a byte array as a Java secret key, so raw bytes can be passed to Java key APIs. Both
 * Algorithm and Format report "RAW".
 */
using System;
using Java.Security;
using Javax.Crypto;

namespace Cyteno.Core.Android.Services
{
    public class OwnerSecretKey : Java.Lang.Object, ISecretKey
    {
        private byte[] _data;

        public string Algorithm
        {
            get
            {
                return "RAW";
            }
        }

        public string Format
        {
            get
            {
                return "RAW";
            }
        }

        public OwnerSecretKey(byte[] data)
        {
            _data = data;
        }
        /// <summary>
        /// Returns the constructor's array itself, so changes are shared both ways.
        /// </summary>
        public byte[] GetEncoded()
        {
            return _data;
        }
    }
}
