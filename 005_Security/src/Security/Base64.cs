/*
 * Converts text to and from Base64 after first turning it into UTF-16 little-endian bytes. The
 * byte-array pair also stores the Base64 text itself as UTF-16 bytes, so output from one pair must
 * be decoded by the same pair.
 */
namespace Dial.Security.Cryptography
{
    using System;
    using System.Text;

    public class Base64
    {
        public static string EncodeToString(string stringToEncrypt)
        {
            UnicodeEncoding encoder = new UnicodeEncoding();
            return Convert.ToBase64String(encoder.GetBytes(stringToEncrypt));
        }

        /// <summary>
        /// Example: "A" gives bytes 41 00, then Base64 "QQA=", then eight bytes, two for each
        /// Base64 character.
        /// </summary>
        public static byte[] EncodeToByteArray(string stringToEncrypt)
        {
            UnicodeEncoding encoder = new UnicodeEncoding();
            string encrypted = Convert.ToBase64String(encoder.GetBytes(stringToEncrypt));
            return encoder.GetBytes(encrypted);
        }

        public static string DecodeFromString(string stringToDecrypt)
        {
            UnicodeEncoding encoder = new UnicodeEncoding();
            return encoder.GetString(Convert.FromBase64String(stringToDecrypt));
        }

        public static string DecodeFromByteArray(byte[] byteArrayToDecrypt)
        {
            UnicodeEncoding encoder = new UnicodeEncoding();
            string decrypted = encoder.GetString(byteArrayToDecrypt);
            return encoder.GetString(Convert.FromBase64String(decrypted));
        }
    }
}
