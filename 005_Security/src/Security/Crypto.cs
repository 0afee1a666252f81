/*
 * Wraps .NET cryptography types in static helpers that turn strings or byte arrays into SHA-256
 * and MD5 digests and keyed HMACs, hash a file's contents with MD5, and encrypt or decrypt strings
 * with AES in CBC mode. Every string input is converted to UTF-16 little-endian bytes before it is
 * hashed, keyed or encrypted. Each hex-string method only formats, with BitConverter, the bytes
 * returned by a matching Array method. The byte-array Compare overloads format both sides that way
 * and then compare the text. AES output is Base64 text, and each Decrypt overload inverts only the
 * Encrypt overload that derives its key from the same string.
 */
namespace Dial.Security.Cryptography
{
    using System;
    using System.Text;
    using System.Security.Cryptography;
    using System.IO;
    using Dial.Exceptions;

    /// <summary>
    /// Stateless SHA-256 helpers; every call creates its own algorithm object, so no state is
    /// shared between calls.
    /// </summary>
    public static class SHA256Hash
    {
        /// <summary>
        /// Returns true only when the two strings are equal, optionally ignoring letter case.
        /// </summary>
        public static bool Compare(string hashValue1, string hashValue2, bool ignoreCase)
        {
            bool ret = false;

            // ToLower is called on both values here, so a null argument throws
            // NullReferenceException on this branch.
            if (ignoreCase)
            {
                if (hashValue1.ToLower() == hashValue2.ToLower())
                {
                    ret = true;
                }
            }
            else
            {
                // String == compares ordinally and accepts null, so two nulls compare equal and
                // null against text compares unequal.
                if (hashValue1 == hashValue2)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Compares digests by their hex text, so arrays with the same bytes in the same order
        /// match and two empty arrays match.
        /// </summary>
        public static bool Compare(byte[] hashValue1, byte[] hashValue2, bool ignoreCase)
        {
            string stringHashValue1, stringHashValue2;
            bool ret;

            // BitConverter writes uppercase hex pairs joined by hyphens, so {0x0A, 0xFF} becomes
            // "0A-FF"; both sides are formatted the same way, so ignoreCase does not change the
            // result here.
            stringHashValue1 = BitConverter.ToString(hashValue1);
            stringHashValue2 = BitConverter.ToString(hashValue2);
            ret = Compare(stringHashValue1, stringHashValue2, ignoreCase);

            return ret;
        }

        /// <summary>
        /// The Hash property holds the digest of the preceding ComputeHash call, which is always 32
        /// bytes for SHA-256.
        /// </summary>
        public static byte[] ComputeHashArray(byte[] input)
        {
            SHA256Managed sha = new SHA256Managed();
            sha.ComputeHash(input);
            return sha.Hash;
        }

        /// <summary>
        /// A 32-byte digest formats as 95 characters: 64 hex digits plus 31 hyphens.
        /// </summary>
        public static string ComputeHash(byte[] input)
        {
            return BitConverter.ToString(ComputeHashArray(input));
        }

        public static byte[] ComputeHashArray(string input)
        {
            // UTF-16 gives two bytes per character here, so "A" becomes 0x41 0x00, and the digest
            // differs from a hash of the same text's UTF-8 bytes.
            byte[] inputBuffer = UnicodeEncoding.Unicode.GetBytes(input);
            SHA256Managed sha = new SHA256Managed();
            sha.ComputeHash(inputBuffer);
            byte[] hash = sha.Hash;
            return hash;
        }

        public static string ComputeHash(string input)
        {
            byte[] inputBuffer;
            inputBuffer = UnicodeEncoding.Unicode.GetBytes(input);

            // Produces the same bytes as ComputeHashArray(string), because both encode the text
            // the same way before hashing.
            return BitConverter.ToString(ComputeHashArray(inputBuffer));
        }

        /// <summary>
        /// HMAC-SHA256 of input under key; the 32-byte result depends on both arguments.
        /// </summary>
        public static byte[] ComputeHMACArray(byte[] input, byte[] key)
        {
            HMACSHA256 hmac = new HMACSHA256(key);
            hmac.ComputeHash(input);
            return hmac.Hash;
        }

        public static string ComputeHMAC(byte[] input, byte[] key)
        {
            return BitConverter.ToString(ComputeHMACArray(input, key));
        }

        /// <summary>
        /// Both the message and the key are encoded as UTF-16, so a caller using the byte-array
        /// overload must encode the same way to get a matching HMAC.
        /// </summary>
        public static byte[] ComputeHMACArray(string input, string key)
        {
            byte[] inputBuffer = UnicodeEncoding.Unicode.GetBytes(input);
            byte[] keyBuffer = UnicodeEncoding.Unicode.GetBytes(key);

            HMACSHA256 hmac = new HMACSHA256(keyBuffer);
            hmac.ComputeHash(inputBuffer);
            return hmac.Hash;
        }

        public static string ComputeHMAC(string input, string key)
        {
            return BitConverter.ToString(ComputeHMACArray(input, key));
        }
    }

    /// <summary>
    /// Holds only static members like SHA256Hash; its MD5 digests are 16 bytes.
    /// </summary>
    public class MD5Hash
    {
        /// <summary>
        /// Same equality rules as SHA256Hash.Compare, including the NullReferenceException on the
        /// ignoreCase path.
        /// </summary>
        public static bool Compare(string hashValue1, string hashValue2, bool ignoreCase)
        {
            bool ret = false;

            if (ignoreCase)
            {
                if (hashValue1.ToLower() == hashValue2.ToLower())
                {
                    ret = true;
                }
            }
            else
            {
                if (hashValue1 == hashValue2)
                {
                    ret = true;
                }
            }

            return ret;
        }

        public static bool Compare(byte[] hashValue1, byte[] hashValue2, bool ignoreCase)
        {
            string stringHashValue1, stringHashValue2;
            bool ret;

            // Hex formatting as in SHA256Hash.Compare, for example "0A-FF", so case never differs
            // between the two sides.
            stringHashValue1 = BitConverter.ToString(hashValue1);
            stringHashValue2 = BitConverter.ToString(hashValue2);
            ret = Compare(stringHashValue1, stringHashValue2, ignoreCase);

            return ret;
        }

        /// <summary>
        /// new UnicodeEncoding() defaults to little-endian, so these bytes match
        /// UnicodeEncoding.Unicode and the other string overloads.
        /// </summary>
        public static byte[] ComputeHashArray(string stringToHash)
        {
            MD5 md5Hash = new MD5CryptoServiceProvider();
            UnicodeEncoding encoder = new UnicodeEncoding();
            byte[] hash = md5Hash.ComputeHash(encoder.GetBytes(stringToHash));
            return hash;
        }

        public static string ComputeHash(string stringToHash)
        {
            return BitConverter.ToString(ComputeHashArray(stringToHash));
        }

        /// <summary>
        /// Hashes the raw bytes as given, with no encoding step.
        /// </summary>
        public static byte[] ComputeHashArray(byte[] bufferToHash)
        {
            MD5 md5Hash = new MD5CryptoServiceProvider();
            byte[] hash = md5Hash.ComputeHash(bufferToHash);
            return hash;
        }

        /// <summary>
        /// A 16-byte MD5 digest formats as 47 characters: 32 hex digits plus 15 hyphens.
        /// </summary>
        public static string ComputeHash(byte[] bufferToHash)
        {
            return BitConverter.ToString(ComputeHashArray(bufferToHash));
        }

        /// <summary>
        /// HMAC-MD5 of input under key; the result is 16 bytes.
        /// </summary>
        public static byte[] ComputeHMACArray(byte[] input, byte[] key)
        {
            HMACMD5 hmac = new HMACMD5(key);
            hmac.ComputeHash(input);
            return hmac.Hash;
        }

        public static string ComputeHMAC(byte[] input, byte[] key)
        {
            return BitConverter.ToString(ComputeHMACArray(input, key));
        }

        /// <summary>
        /// Encodes message and key as UTF-16, as the SHA-256 string HMAC overload does.
        /// </summary>
        public static byte[] ComputeHMACArray(string input, string key)
        {
            byte[] inputBuffer = UnicodeEncoding.Unicode.GetBytes(input);
            byte[] keyBuffer = UnicodeEncoding.Unicode.GetBytes(key);

            HMACMD5 hmac = new HMACMD5(keyBuffer);
            hmac.ComputeHash(inputBuffer);
            return hmac.Hash;
        }

        public static string ComputeHMAC(string input, string key)
        {
            return BitConverter.ToString(ComputeHMACArray(input, key));
        }

        /// <summary>
        /// FileMode.Open requires the file to exist, and FileShare.Read lets other readers open it
        /// while this stream is open.
        /// </summary>
        public static byte[] ComputeFileHashArray(string fileName)
        {
            byte[] hash;

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                MD5 md5Hash = new MD5CryptoServiceProvider();
                // ComputeHash reads the stream to its end, so large files are hashed without
                // loading them whole into memory.
                hash = md5Hash.ComputeHash(fs);
                fs.Close();
            }

            return hash;
        }

        public static string ComputeFileHash(string fileName)
        {
            byte[] m5d = ComputeFileHashArray(fileName);
            string md5String = BitConverter.ToString(m5d);
            return md5String;
        }
    }

    /// <summary>
    /// Encrypts and decrypts UTF-16 text with AES-CBC, using a SHA-256 digest of a password string
    /// as the 32-byte key and the fixed IV below.
    /// </summary>
    public static class AES
    {
        /// <summary>
        /// Sixteen bytes, the AES block size; Encrypt and Decrypt must use the same IV for
        /// ciphertext to round-trip.
        /// </summary>
        static byte[] IV = new byte[] { 23, 162, 67, 186, 111, 206, 38, 59, 146, 118, 72, 25, 157, 250, 108, 2 };
        /// <summary>
        /// Password used by the single-argument Encrypt and Decrypt overloads.
        /// </summary>
        static string defaultKey = "DEFAULT_KEY_PLACEHOLDER";

        /// <summary>
        /// Inside AES this method's name hides the SHA256Hash class, so calls here resolve to it;
        /// it returns the same 32 bytes as SHA256Hash.ComputeHashArray(byte[]).
        /// </summary>
        static byte[] SHA256Hash(byte[] input)
        {
            SHA256Managed sha = new SHA256Managed();
            sha.ComputeHash(input);
            return sha.Hash;
        }

        public static string Encrypt(string plainText)
        {
            UnicodeEncoding encoder = new UnicodeEncoding();

            //Create an instance of the AES service provider
            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            // The key passed to CreateEncryptor is a 32-byte SHA-256 digest, which matches this
            // 256-bit size.
            aes.KeySize = 256;

            //create an in-memory stream to hold the encrypted results.
            MemoryStream memoryStream = new MemoryStream();

            //Create a hash from the password and use it as the key 
            byte[] keyBuffer = UnicodeEncoding.Unicode.GetBytes(defaultKey); 
            keyBuffer = SHA256Hash(keyBuffer); //for this to work psw must be 32 bytes long. Otherwise you have to hash the psw

            //create a CryptoStream (a super-stream that performs encryption)
            CryptoStream cryptStream = new CryptoStream(memoryStream,
                aes.CreateEncryptor(keyBuffer, IV),
                CryptoStreamMode.Write);

            // With the default PKCS7 padding, "abc" gives 6 bytes and one 16-byte block, while 8
            // characters give exactly 16 bytes and so a second, full padding block.
            byte[] plainTextBuffer = encoder.GetBytes(plainText);
            cryptStream.Write(plainTextBuffer, 0, plainTextBuffer.Length);
            // Writes the padded final block; reading the memory stream before this would leave the
            // last block out.
            cryptStream.FlushFinalBlock();

            //extract the encrypted results from the memory stream
            byte[] cipherTextBuffer = new byte[memoryStream.Length];
            cipherTextBuffer = memoryStream.ToArray();

            cryptStream.Close();

            // A 16-byte ciphertext becomes 24 Base64 characters and a 32-byte one becomes 44.
            return Convert.ToBase64String(cipherTextBuffer);
        }

        /// <summary>
        /// Same steps as Encrypt(string), with the caller's password in place of the default.
        /// </summary>
        public static string Encrypt(string plainText, string key)
        {
            UnicodeEncoding encoder = new UnicodeEncoding();

            //Create an instance of the AES service provider
            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            aes.KeySize = 256;

            //create an in-memory stream to hold the encrypted results.
            MemoryStream memoryStream = new MemoryStream();

            //Create a hash from the password and use it as the key 
            byte[] keyBuffer = UnicodeEncoding.Unicode.GetBytes(key);
            keyBuffer = SHA256Hash(keyBuffer); //for this to work psw must be 32 bytes long. Otherwise you have to hash the psw

            //create a CryptoStream (a super-stream that performs encryption)
            CryptoStream cryptStream = new CryptoStream(memoryStream,
                aes.CreateEncryptor(keyBuffer, IV),
                CryptoStreamMode.Write);

            byte[] plainTextBuffer = encoder.GetBytes(plainText);
            cryptStream.Write(plainTextBuffer, 0, plainTextBuffer.Length);
            cryptStream.FlushFinalBlock();

            //extract the encrypted results from the memory stream
            byte[] cipherTextBuffer = new byte[memoryStream.Length];
            cipherTextBuffer = memoryStream.ToArray();

            cryptStream.Close();

            return Convert.ToBase64String(cipherTextBuffer);
        }

        /// <summary>
        /// Inverts Encrypt(string); text encrypted with a caller-supplied key needs Decrypt(string,
        /// string).
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            //Create an instance of the AES service provider
            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            aes.KeySize = 256;

            //Convert the cipher-text string to a byte-array
            byte[] cipherTextBuffer = Convert.FromBase64String(cipherText);

            //Create a stream for reading the original bytes
            MemoryStream memoryStream = new MemoryStream(cipherTextBuffer);

            //Create key as a hash of the password
            byte[] keyBuffer = UnicodeEncoding.Unicode.GetBytes(defaultKey);
            keyBuffer = SHA256Hash(keyBuffer);

            CryptoStream cryptStream = new CryptoStream(memoryStream,
                aes.CreateDecryptor(keyBuffer, IV),
                CryptoStreamMode.Read);

            // PKCS7 only adds bytes, so a buffer as long as the ciphertext can hold the decrypted
            // plaintext.
            byte[] plainTextBuffer = new byte[cipherTextBuffer.Length];
            int bytesRead = 0;
            // Any exception from reading or closing the crypto stream, such as a padding error, is
            // rethrown as InvalidPasswordException.
            try
            {
                bytesRead = cryptStream.Read(plainTextBuffer, 0, plainTextBuffer.Length);
                cryptStream.Close();
            }
            catch
            {
                throw new InvalidPasswordException("Wrong Password");
            }
            finally
            {
                // Runs on both success and failure, closing the memory stream.
                memoryStream.Close();
            }

            // Decodes only the bytesRead bytes, so the unused tail of the buffer does not reach
            // the returned string.
            return UnicodeEncoding.Unicode.GetString(plainTextBuffer, 0, bytesRead);
        }

        /// <summary>
        /// Inverts Encrypt(string, string) when given the same key string.
        /// </summary>
        public static string Decrypt(string cipherText, string key)
        {
            //Create an instance of the AES service provider
            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            aes.KeySize = 256;

            //Convert the cipher-text string to a byte-array
            byte[] cipherTextBuffer = Convert.FromBase64String(cipherText);

            //Create a stream for reading the original bytes
            MemoryStream memoryStream = new MemoryStream(cipherTextBuffer);

            //Create key as a hash of the password
            byte[] keyBuffer = UnicodeEncoding.Unicode.GetBytes(key);
            // The key must be derived exactly as in Encrypt: UTF-16 bytes of the key string, then
            // SHA-256.
            keyBuffer = SHA256Hash(keyBuffer);

            CryptoStream cryptStream = new CryptoStream(memoryStream,
                aes.CreateDecryptor(keyBuffer, IV),
                CryptoStreamMode.Read);

            byte[] plainTextBuffer = new byte[cipherTextBuffer.Length];
            int bytesRead = 0;
            try
            {
                bytesRead = cryptStream.Read(plainTextBuffer, 0, plainTextBuffer.Length);
                cryptStream.Close();
            }
            catch
            {
                throw new InvalidPasswordException("Wrong Password");
            }
            finally
            {
                memoryStream.Close();
            }

            return UnicodeEncoding.Unicode.GetString(plainTextBuffer, 0, bytesRead);
        }
    }
}
