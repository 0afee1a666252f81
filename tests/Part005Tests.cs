/*
 * Checks the cryptography helpers by round trips and by fixed expected values. It covers AES with
 * and without a password, SHA-256 and MD5 hashes and HMACs of byte arrays, strings and a file, and
 * Base64 encoding of text. Each test stands alone, and only the file test touches the disk,
 * through a temporary file it deletes at its end.
 */
using System.IO;
using Dial.Exceptions;
using Dial.Security.Cryptography;
using Xunit;

namespace Tests
{
    public class Part005Tests
    {
        [Fact]
        public void AesRoundTripsWithTheKeyAndRefusesAnother()
        {
            // Only inequality and the round trip are checked, never a fixed cipher text, so the
            // test does not depend on the exact bytes Encrypt produces.
            string cipher = AES.Encrypt("Catalogue password", "secret");
            Assert.NotEqual("Catalogue password", cipher);
            Assert.Equal("Catalogue password", AES.Decrypt(cipher, "secret"));
            Assert.Throws<InvalidPasswordException>(() => AES.Decrypt(cipher, "wrong"));

            // The one-argument overloads are used as a pair, and the test expects them to round
            // trip without the caller giving a password.
            Assert.Equal("plain", AES.Decrypt(AES.Encrypt("plain")));
        }

        [Fact]
        public void HashesAndHmacsMatchKnownValues()
        {
            // SHA-256 and MD5 of "abc" (the text is hashed as UTF-16, so hash the bytes here)
            byte[] abc = System.Text.Encoding.ASCII.GetBytes("abc");
            // The expected hashes are upper-case hex pairs joined by hyphens, the same form
            // BitConverter.ToString gives; the HMAC check below strips the hyphens before
            // comparing.
            Assert.Equal("BA-78-16-BF-8F-01-CF-EA-41-41-40-DE-5D-AE-22-23-B0-03-61-A3-96-17-7A-9C-B4-10-FF-61-F2-00-15-AD", SHA256Hash.ComputeHash(abc));
            Assert.Equal("90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D-28-E1-7F-72", MD5Hash.ComputeHash(abc));
            // RFC 4231 test case 2
            Assert.Equal("5BDCC146BF60754E6A042426089575C75A003F089D2739839DEC58B964EC3843",
                SHA256Hash.ComputeHMAC(System.Text.Encoding.ASCII.GetBytes("what do ya want for nothing?"),
                    System.Text.Encoding.ASCII.GetBytes("Jefe")).Replace("-", ""));

            // Lowering one of two equal hashes makes them differ only in letter case, so Compare
            // must ignore case when its third argument is true and respect it when false.
            Assert.True(SHA256Hash.Compare(SHA256Hash.ComputeHash("x"), SHA256Hash.ComputeHash("x").ToLower(), true));
            Assert.False(SHA256Hash.Compare(SHA256Hash.ComputeHash("x"), SHA256Hash.ComputeHash("x").ToLower(), false));
            // Only inequality is asserted: a different key must change the HMAC of the same data.
            Assert.NotEqual(MD5Hash.ComputeHMAC("data", "key1"), MD5Hash.ComputeHMAC("data", "key2"));
        }

        [Fact]
        public void FileHashIsTheHashOfTheFileContent()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, System.Text.Encoding.ASCII.GetBytes("abc"));
            // The file's hash must equal the MD5 expected above for the same three raw bytes.
            Assert.Equal("90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D-28-E1-7F-72", MD5Hash.ComputeFileHash(file));
            File.Delete(file);
        }

        [Fact]
        public void Base64RoundTrips()
        {
            // The text holds a non-ASCII letter, so the round trip also checks that encoding and
            // decoding use the same character encoding.
            Assert.Equal("Leuchte ä", Base64.DecodeFromString(Base64.EncodeToString("Leuchte ä")));
            Assert.Equal("Leuchte ä", Base64.DecodeFromByteArray(Base64.EncodeToByteArray("Leuchte ä")));
        }
    }
}
