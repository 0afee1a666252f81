using System;
using System.Collections.Generic;
using System.Text;


using System.Windows.Forms;


namespace Structure
{
    public enum LicenseFeatures1 : ulong
    {
        Unlimited = 0x01
    }

    public enum LicenseFeatures4 : ulong
    {
        L1 = 0x8000000000000000,
        L2 = 0x4000000000000000,
        L3 = 0x2000000000000000,
        L4 = 0x1000000000000000,
        L5 = 0x0800000000000000,
        L6 = 0x0400000000000000,
        L7 = 0x0200000000000000,
        L8 = 0x0100000000000000,
        L9 = 0x0080000000000000,
        L10 = 0x0040000000000000,
        L11 = 0x0020000000000000,
        L12 = 0x0010000000000000,
        L13 = 0x0008000000000000,
        L14 = 0x0004000000000000,
        L15 = 0x0002000000000000,
        L16 = 0x0001000000000000,
        L17 = 0x0000800000000000,
        L18 = 0x0000400000000000,
        L19 = 0x0000200000000000,
        L20 = 0x0000100000000000,
        L21 = 0x0000080000000000,
        L22 = 0x0000040000000000,
        L23 = 0x0000020000000000,
        L24 = 0x0000010000000000,
        L25 = 0x0000008000000000,
        L26 = 0x0000004000000000,
        L27 = 0x0000002000000000,
        L28 = 0x0000001000000000,
        L29 = 0x0000000800000000,  
        L30 = 0x0000000400000000,
        L31 = 0x0000000200000000,
        L32 = 0x0000000100000000,
        L33 = 0x0000000080000000,
        L34 = 0x0000000040000000,
        L35 = 0x0000000020000000,
        L36 = 0x0000000010000000,
        L37 = 0x0000000008000000,
        L38 = 0x0000000004000000,
        L39 = 0x0000000002000000,
        L40 = 0x0000000001000000,
        L41 = 0x0000000000800000,
        L42 = 0x0000000000400000,
        L43 = 0x0000000000200000,
        L44 = 0x0000000000100000,
        L45 = 0x0000000000080000,
        L46 = 0x0000000000040000,
        L47 = 0x0000000000020000,
        L48 = 0x0000000000010000,
        L49 = 0x0000000000008000,
        L50 = 0x0000000000004000,
        L51 = 0x0000000000002000,
        L52 = 0x0000000000001000,
        L53 = 0x0000000000000800,
        L54 = 0x0000000000000400,
        L55 = 0x0000000000000200,
        L56 = 0x0000000000000100,
        L57 = 0x0000000000000080,
        L58 = 0x0000000000000040,
        L59 = 0x0000000000000020,
        L60 = 0x0000000000000010,
        L61 = 0x0000000000000008,
        L62 = 0x0000000000000004,
        L63 = 0x0000000000000002,
        L64 = 0x0000000000000001,
    }

    public enum LicenseFeatures2 : ulong
    {
        Viewer3D = 0x2,
        ProductionFiles = 0x4,
        CommandLine = 0x8,
        Emailer = 0x10,
        SpectrumImport = 0x20,
        SingleMeasementImport = 0x40,
        ManualMeasurementImport = 0x80,
        AdvancedMeasurementImport = 0x100,
        MultipleMeasurementsImport = 0x200,
        TranslationImport = 0x400,
        TextureImport = 0x800,
        ProductImageImport = 0x1000,
        ObjectExportImport = 0x2000,
        CastdbImport = 0x4000,
    }

    public enum LicenseFeatures3 : ulong
    {
        LDCExportImport = 0x2,
        TestULDGeneration = 0x4,
        M3DExportImport = 0x8,
        SpecialTLC = 0x10,
        DialXCreator = 0x20,
        ProductionDLX = 0x40
    }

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

            return true;
        }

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

        public static List<int> GetLicenseLanguages(string licenseKey)
        {
            List<int> langs = new List<int>();
            for (UInt64 i = 1; i < 0x8000000000000000; i *= 2)
            {
                if (HasLicenseFeature(licenseKey, (LicenseFeatures4)i))
                {
                    langs.Add(Convert.ToInt32(((LicenseFeatures4)i).ToString().TrimStart('L')));
                }
            }
            return langs;
        }
    }

}
