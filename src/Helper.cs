/*
 * JSON and hashing utilities. DeserializeJson picks a deserializer per target type. Types marked
 * with DataContractAttribute go through DataContractJsonSerializer, and all others go through one
 * shared JavaScriptSerializer that maps JSON keys onto public members by name. GetMD5HexString
 * turns a string into its lowercase hex MD5 digest.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;

namespace Brivavan
{
    internal static class Helper
    {
        /// <summary>
        /// Created on first access with an unsynchronized null check, then reused by every later
        /// call.
        /// </summary>
        private static JavaScriptSerializer _jsonParser;
        private static JavaScriptSerializer JsonParser
        {
            get
            {
                if (_jsonParser == null)
                {
                    _jsonParser = new JavaScriptSerializer();
                }

                return _jsonParser;
            }
        }

        public static T DeserializeJson<T>(string json)
        {
            Type t = typeof(T);
            T result = default(T);

            try
            {
                // Checks the attribute on the type itself; AccessTokenResponse and
                // TranscoderResponse carry none, so they take the JavaScriptSerializer path.
                if (Attribute.IsDefined(t, typeof(System.Runtime.Serialization.DataContractAttribute)))
                {
                    result = DeserializeJsonDataContract<T>(json);
                }
                else
                {
                    result = DeserializeJsonJSSerializer<T>(json);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        public static T DeserializeJsonDataContract<T>(string json)
        {
            // Null input returns default(T), which is null for classes, instead of throwing.
            if (json == null)
            {
                return default(T);
            }
            else
            {
                var dcs = new DataContractJsonSerializer(typeof(T));

                // The text is encoded as UTF-16 bytes, and DataContractJsonSerializer detects that
                // encoding from the stream.
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(json)))
                {
                    return (T)dcs.ReadObject(stream);
                }
            }
        }

        public static T DeserializeJsonJSSerializer<T>(string json)
        {
            return JsonParser.Deserialize<T>(json);
        }

        public static string GetMD5HexString(string input)
        {
            byte[] hash;

            using (MD5 md5Hash = MD5.Create())
            {
                hash = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            }

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < hash.Length; i++)
            {
                // The x2 format gives two lowercase hex digits per byte, so the 16-byte digest
                // becomes 32 characters; e.g. byte 10 becomes "0a".
                sBuilder.Append(hash[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }
}
