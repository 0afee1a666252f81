/*
 * Checks license keys of the form licensee-f1-f2-f3-f4-signature, where f1 to f4 are hexadecimal
 * feature bit sets and the signature is hex-encoded bytes. IsValidLicense splits the key, rebuilds
 * a canonical string from the licensee and the four feature numbers, hashes it with SHA-1 and
 * checks an RSA PKCS#1 signature against a public key read from the resources. GetLicensee and
 * HasLicenseFeature repeat that full check before they return anything. GetLicenseLanguages calls
 * HasLicenseFeature once for each bit of the fourth field. Malformed keys give false or "INVALID"
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;


using System.Windows.Forms;


namespace Structure
{

    /// <summary>
    /// Stateless helpers. Every query re-parses and re-verifies the key it is given, so nothing is
    /// cached between calls.
    /// </summary>
    public static class ToolLicense
    {
        public static bool IsValidLicense(string licenseKey)
        {
            string key = licenseKey;
            int d1, d2, d3, d4, d5, s;
            string licensee, features1, features2, features3, features4, signature;
            UInt64 iFeatures1, iFeatures2, iFeatures3, iFeatures4;

            try
            {
                // The key needs at least five dashes. If one is missing, IndexOf returns -1 and a
                // later Substring gets a negative length and throws, which the catch turns into
                // false. A null key also ends in that catch.
                d1 = key.IndexOf('-', 0);
                d2 = key.IndexOf('-', d1 + 1);
                d3 = key.IndexOf('-', d2 + 1);
                d4 = key.IndexOf('-', d3 + 1);
                d5 = key.IndexOf('-', d4 + 1);
                s = key.Length;

                // The licensee is everything before the first dash, so it can never contain a dash
                // itself.
                licensee = key.Substring(0, d1);
                features1 = key.Substring(d1 + 1, d2 - d1 - 1);
                features2 = key.Substring(d2 + 1, d3 - d2 - 1);
                features3 = key.Substring(d3 + 1, d4 - d3 - 1);
                features4 = key.Substring(d4 + 1, d5 - d4 - 1);
                signature = key.Substring(d5 + 1, s - d5 - 1);

                // Each field is read as base 16 into a UInt64. A field that is empty, holds
                // non-hex characters or is longer than 16 hex digits throws and fails validation.
                iFeatures1 = Convert.ToUInt64(features1, 16);
                iFeatures2 = Convert.ToUInt64(features2, 16);
                iFeatures3 = Convert.ToUInt64(features3, 16);
                iFeatures4 = Convert.ToUInt64(features4, 16);
            }
            catch
            {
                return false;
            }

            System.Security.Cryptography.SHA1 sha;
            sha = new System.Security.Cryptography.SHA1Managed();

            // The hashed text is rebuilt from the parsed numbers as uppercase hex without leading
            // zeros, encoded as UTF-16. For example, the fields "00ff" and "FF" both become "FF",
            // so they verify the same way.
            byte[] hash = sha.ComputeHash(Encoding.Unicode.GetBytes(licensee + iFeatures1.ToString("X") + iFeatures2.ToString("X") + iFeatures3.ToString("X") + iFeatures4.ToString("X")));

            // The key blob is deserialized from an embedded resource and imported into the RSA
            // provider. Neither step is inside a try, so a failure here propagates to the caller.
            byte[] pub = (byte[])Helper.Deserialize(Resource1.PublicKey);
            System.Security.Cryptography.RSACryptoServiceProvider rsaKey = new System.Security.Cryptography.RSACryptoServiceProvider();
            rsaKey.ImportCspBlob(pub);

            System.Security.Cryptography.RSAPKCS1SignatureDeformatter f = new System.Security.Cryptography.RSAPKCS1SignatureDeformatter(rsaKey);
            f.SetHashAlgorithm("SHA1");

            // Hex pairs are written from index 0. Bytes beyond the parsed signature stay zero. An
            // odd-length signature makes Substring throw, as does one longer than 1024 hex
            // characters, and both return false.
            byte[] signatureBytes = new byte[512];
            try
            {
                // Create a byte array out of signature
                for (int i = 0; i < signature.Length; i += 2)
                {
                    string curString = signature.Substring(i, 2);
                    int index = ((int)i / 2);
                    signatureBytes[index] = Convert.ToByte(curString, 16);
                }
            }
            catch
            {
                return false;
            }

            // Verify that the signature is correct
            if (!f.VerifySignature(hash, signatureBytes))
            {
                // The signature must match the SHA-1 hash computed above. Any change to the
                // licensee or to a feature value makes this fail.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gives the text before the first dash, but only when the whole key verifies. A key
        /// without a dash or with a bad signature gives "INVALID".
        /// </summary>
        public static string GetLicensee(string licenseKey)
        {
            string key = licenseKey;
            string licensee;
            try
            {
                int d1 = key.IndexOf('-', 0);
                licensee = key.Substring(0, d1);
            }
            catch
            {
                return "INVALID";
            }
            if (IsValidLicense(licenseKey))
            {
                return licensee;
            }
            else
            {
                return "INVALID";
            }
        }

        public static string GetLicenseeDisplayName(string licenseKey)
        {
            throw new Exception("Not implemented");
        }

        /// <summary>
        /// Verifies the key exactly as IsValidLicense does, then tests the requested flag value
        /// against the feature field that matches its enum type (LicenseFeatures1 to 4).
        /// </summary>
        public static bool HasLicenseFeature(string licenseKey, object feature)
        {
            string key = licenseKey;
            int d1, d2, d3, d4, d5, s;
            string licensee, features1, features2, features3, features4, signature;
            UInt64 iFeatures1, iFeatures2, iFeatures3, iFeatures4;

            try
            {
                d1 = key.IndexOf('-', 0);
                d2 = key.IndexOf('-', d1 + 1);
                d3 = key.IndexOf('-', d2 + 1);
                d4 = key.IndexOf('-', d3 + 1);
                d5 = key.IndexOf('-', d4 + 1);
                s = key.Length;

                licensee = key.Substring(0, d1);
                features1 = key.Substring(d1 + 1, d2 - d1 - 1);
                features2 = key.Substring(d2 + 1, d3 - d2 - 1);
                features3 = key.Substring(d3 + 1, d4 - d3 - 1);
                features4 = key.Substring(d4 + 1, d5 - d4 - 1);
                signature = key.Substring(d5 + 1, s - d5 - 1);

                iFeatures1 = Convert.ToUInt64(features1, 16);
                iFeatures2 = Convert.ToUInt64(features2, 16);
                iFeatures3 = Convert.ToUInt64(features3, 16);
                iFeatures4 = Convert.ToUInt64(features4, 16);
            }
            catch
            {
                return false;
            }

            System.Security.Cryptography.SHA1 sha;
            sha = new System.Security.Cryptography.SHA1Managed();

            byte[] hash = sha.ComputeHash(Encoding.Unicode.GetBytes(licensee + iFeatures1.ToString("X") + iFeatures2.ToString("X") + iFeatures3.ToString("X") + iFeatures4.ToString("X")));
            
            byte[] pub = (byte[])Helper.Deserialize(Resource1.PublicKey);
            System.Security.Cryptography.RSACryptoServiceProvider rsaKey = new System.Security.Cryptography.RSACryptoServiceProvider();
            rsaKey.ImportCspBlob(pub);

            System.Security.Cryptography.RSAPKCS1SignatureDeformatter f = new System.Security.Cryptography.RSAPKCS1SignatureDeformatter(rsaKey);
            f.SetHashAlgorithm("SHA1");

            byte[] signatureBytes = new byte[512];
            try
            {
                // Create a byte array out of signature
                for (int i = 0; i < signature.Length; i += 2)
                {
                    string curString = signature.Substring(i, 2);
                    int index = ((int)i / 2);
                    signatureBytes[index] = Convert.ToByte(curString, 16);
                }
            }
            catch
            {
                return false;
            }

            // Verify that the signature is correct
            if (!f.VerifySignature(hash, signatureBytes))
            {
                return false;
            }



            // Each branch needs every bit of the requested value to be set in its field. For
            // example, a flag value of 0x6 against a field of 0xE gives 0x6 & 0xE = 0x6, so the
            // result is true. A value of zero always passes, and an argument of any other type
            // falls through to false.
            if (feature is LicenseFeatures1)
            {
                LicenseFeatures1 f1 = (LicenseFeatures1)feature;
                if ((f1 & (LicenseFeatures1)iFeatures1) == f1)
                {
                    return true;
                }
            }

            if (feature is LicenseFeatures2)
            {
                LicenseFeatures2 f2 = (LicenseFeatures2)feature;
                if ((f2 & (LicenseFeatures2)iFeatures2) == f2)
                {
                    return true;
                }
            }

            if (feature is LicenseFeatures3)
            {
                LicenseFeatures3 f3 = (LicenseFeatures3)feature;
                if ((f3 & (LicenseFeatures3)iFeatures3) == f3)
                {
                    return true;
                }
            }

            if (feature is LicenseFeatures4)
            {
                LicenseFeatures4 f4 = (LicenseFeatures4)feature;
                if ((f4 & (LicenseFeatures4)iFeatures4) == f4)
                {
                    return true;
                }
            }

            // Seems that the key does not give us the feature we want, let's live with this
            return false;
        }

        /// <summary>
        /// Each call to HasLicenseFeature inside the loop repeats the full parse and signature
        /// check, so one call here verifies the key up to 63 times.
        /// </summary>
        public static List<int> GetLicenseLanguages(string licenseKey)
        {
            List<int> langs = new List<int>();
            // Starts at 1 and doubles while below 2^63, so it tests bits 0 through 62 one at a
            // time.
            for (UInt64 i = 1; i < 0x8000000000000000; i *= 2)
            {
                if (HasLicenseFeature(licenseKey, (LicenseFeatures4)i))
                {
                    // The enum member name for the set bit has leading 'L' characters removed and
                    // must then parse as an integer. Otherwise Convert.ToInt32 throws out of this
                    // method.
                    langs.Add(Convert.ToInt32(((LicenseFeatures4)i).ToString().TrimStart('L')));
                }
            }
            return langs;
        }
    }

}
