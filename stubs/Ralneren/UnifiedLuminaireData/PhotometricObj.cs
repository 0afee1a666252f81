// Stand-in for the Ralneren host's COM API (Dial.Ralneren.UnifiedLuminaireData): the photometry of a
// light-emitting object as C planes, gamma angles and intensities, read from and written to EULUMDAT (LDT).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The photometry of a light-emitting object: all C planes (0..360°) with their intensities (cd/klm)
    /// per gamma angle, the light output ratio (EtaA, %) and the downward flux fraction (EtaB, %).
    /// </summary>
    public class PhotometricObj
    {
        #region Fields
        // EULUMDAT line indices (0-based)
        private const int LineSymmetry = 2;
        private const int LineNrCPlanes = 3;
        private const int LineNrGAngles = 5;
        private const int LineDownwardFluxFraction = 21;
        private const int LineLightOutputRatio = 22;
        private const int LineNrLampSets = 25;

        private double[] m_CPlane = new double[0];
        private double[] m_GAngle = new double[0];
        private double[,] m_I2 = new double[0, 0];
        private double m_EtaA;
        private double m_EtaB;

        // The EULUMDAT lines before the C angles, kept as read, and how the file was encoded.
        private string[] m_Header = null;
        private int m_Symmetry;
        private Encoding m_Encoding;
        #endregion

        #region Properties
        public int NrCPlanes
        {
            get { return m_CPlane.Length; }
        }

        public int NrGAngles
        {
            get { return m_GAngle.Length; }
        }

        /// <summary>
        /// The C plane angles (degrees).
        /// </summary>
        public double[] CPlane
        {
            get { return m_CPlane; }
        }

        /// <summary>
        /// The gamma angles (degrees).
        /// </summary>
        public double[] GAngle
        {
            get { return m_GAngle; }
        }

        /// <summary>
        /// The intensities (cd/klm) by [C plane, gamma angle].
        /// </summary>
        public double[,] I2
        {
            get { return m_I2; }
        }

        /// <summary>
        /// Light output ratio of the luminaire (%).
        /// </summary>
        public double EtaA
        {
            get { return m_EtaA; }
            set { m_EtaA = value; }
        }

        /// <summary>
        /// Downward flux fraction (%).
        /// </summary>
        public double EtaB
        {
            get { return m_EtaB; }
            set { m_EtaB = value; }
        }

        /// <summary>
        /// True when the photometry was read from EULUMDAT.
        /// </summary>
        internal bool IsEulumdat
        {
            get { return m_Header != null; }
        }
        #endregion

        #region EULUMDAT
        /// <summary>
        /// Reads EULUMDAT; an empty PhotometricObj when the bytes are no EULUMDAT.
        /// </summary>
        internal static PhotometricObj FromEulumdat(byte[] content)
        {
            PhotometricObj photometry = new PhotometricObj();
            Encoding encoding = Encoding.GetEncoding(28591);
            int start = 0;
            if (content.Length >= 3 && content[0] == 239 && content[1] == 187 && content[2] == 191)
            {
                encoding = new UTF8Encoding(true);
                start = 3;
            }
            string[] lines = encoding.GetString(content, start, content.Length - start).Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');

            try
            {
                int symmetry = int.Parse(lines[LineSymmetry].Trim(), CultureInfo.InvariantCulture);
                int mc = int.Parse(lines[LineNrCPlanes].Trim(), CultureInfo.InvariantCulture);
                int ng = int.Parse(lines[LineNrGAngles].Trim(), CultureInfo.InvariantCulture);
                int lampSets = int.Parse(lines[LineNrLampSets].Trim(), CultureInfo.InvariantCulture);
                if (symmetry < 0 || symmetry > 4 || mc < 1 || ng < 1 || lampSets < 0)
                {
                    return photometry;
                }

                // header, 6 lines per lamp set, 10 direct ratios, then C angles, gamma angles, intensities
                int cStart = LineNrLampSets + 1 + 6 * lampSets + 10;
                int gStart = cStart + mc;
                int iStart = gStart + ng;

                double[] cPlane = new double[mc];
                double[] gAngle = new double[ng];
                double[,] i2 = new double[mc, ng];
                for (int c = 0; c < mc; c++)
                {
                    cPlane[c] = ParseNumber(lines[cStart + c]);
                }
                for (int g = 0; g < ng; g++)
                {
                    gAngle[g] = ParseNumber(lines[gStart + g]);
                }
                for (int c = 0; c < mc; c++)
                {
                    int row = StoredRow(symmetry, mc, c);
                    for (int g = 0; g < ng; g++)
                    {
                        i2[c, g] = ParseNumber(lines[iStart + row * ng + g]);
                    }
                }
                photometry.m_EtaB = ParseNumber(lines[LineDownwardFluxFraction]);
                photometry.m_EtaA = ParseNumber(lines[LineLightOutputRatio]);
                photometry.m_CPlane = cPlane;
                photometry.m_GAngle = gAngle;
                photometry.m_I2 = i2;
                photometry.m_Symmetry = symmetry;
                photometry.m_Encoding = encoding;
                photometry.m_Header = new string[cStart];
                Array.Copy(lines, photometry.m_Header, cStart);
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is OverflowException)
            {
                // no EULUMDAT
            }
            return photometry;
        }

        /// <summary>
        /// Writes the photometry as EULUMDAT: the header as read with EtaA/EtaB, the angles and the intensities
        /// of the planes the symmetry keeps.
        /// </summary>
        internal byte[] ToEulumdat()
        {
            List<string> lines = new List<string>(m_Header);
            lines[LineDownwardFluxFraction] = FormatNumber(m_EtaB);
            lines[LineLightOutputRatio] = FormatNumber(m_EtaA);
            foreach (double c in m_CPlane)
            {
                lines.Add(FormatNumber(c));
            }
            foreach (double g in m_GAngle)
            {
                lines.Add(FormatNumber(g));
            }
            int mc = m_CPlane.Length;
            for (int row = 0; row < StoredPlanes(m_Symmetry, mc); row++)
            {
                int c = FullPlane(m_Symmetry, mc, row);
                for (int g = 0; g < m_GAngle.Length; g++)
                {
                    lines.Add(FormatNumber(m_I2[c, g]));
                }
            }

            StringBuilder text = new StringBuilder();
            foreach (string line in lines)
            {
                text.Append(line).Append("\r\n");
            }
            byte[] preamble = m_Encoding.GetPreamble();
            byte[] body = m_Encoding.GetBytes(text.ToString());
            byte[] result = new byte[preamble.Length + body.Length];
            preamble.CopyTo(result, 0);
            body.CopyTo(result, preamble.Length);
            return result;
        }

        /// <summary>
        /// Number of C planes whose intensities EULUMDAT stores for a symmetry (0 none, 1 about the vertical axis,
        /// 2 about the C0-C180 plane, 3 about the C90-C270 plane, 4 about both planes).
        /// </summary>
        private static int StoredPlanes(int symmetry, int mc)
        {
            switch (symmetry)
            {
                case 1:
                    return 1;
                case 2:
                case 3:
                    return mc / 2 + 1;
                case 4:
                    return mc / 4 + 1;
                default:
                    return mc;
            }
        }

        /// <summary>
        /// The stored intensity row that holds C plane c (index into all Mc planes).
        /// </summary>
        private static int StoredRow(int symmetry, int mc, int c)
        {
            switch (symmetry)
            {
                case 1:
                    return 0;
                case 2:
                    return c <= mc / 2 ? c : mc - c;
                case 3:
                    // stored from C270 over C0 to C90; C mirrors to 180° - C
                    if (c > mc / 4 && c < 3 * mc / 4)
                    {
                        c = (mc / 2 - c + mc) % mc;
                    }
                    return (c - 3 * mc / 4 + mc) % mc;
                case 4:
                    c = c <= mc / 2 ? c : mc - c;
                    return c <= mc / 4 ? c : mc / 2 - c;
                default:
                    return c;
            }
        }

        /// <summary>
        /// The C plane (index into all Mc planes) of a stored intensity row.
        /// </summary>
        private static int FullPlane(int symmetry, int mc, int row)
        {
            switch (symmetry)
            {
                case 1:
                    return 0;
                case 3:
                    return (3 * mc / 4 + row) % mc;
                default:
                    return row;
            }
        }

        private static double ParseNumber(string text)
        {
            return double.Parse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static string FormatNumber(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
