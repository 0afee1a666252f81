/*
 * Reads a line-oriented photometric file, exposes its header and data sections as properties over
 * fixed line positions, and writes the data back out either as IES LM-63 text or as the edited
 * line list. Loading from a path, a byte array or the FileData setter fills a byte copy and a
 * one-string-per-line array. Every property reads or writes that line array directly, so edits
 * made through setters appear in the next conversion. The data sections shift by six lines per
 * standard-equipment block and then by the C-plane and gamma counts, so those count fields need
 * their final values before the dependent arrays are read or written.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using Structure;
using File = System.IO.File;

namespace PhotometryExport
{
    internal class PhotometricConverter
    {
        public PhotometricConverter()
        {
            FileName = string.Empty;
        }

        public string FileName { get; set; }

        /// <summary>
        /// The setter stores a clone, so later changes to the caller's array do not reach this
        /// object, and then re-splits it into lines. The getter returns the stored array itself,
        /// which each conversion replaces with its own output.
        /// </summary>
        public byte[] FileData
        {
            get
            {
                return _binaryFileData;
            }
            set
            {
                _binaryFileData = (byte[])value.Clone();
                ConvertByte2String();
            }
        }

        /// <summary>
        /// A value of 0, the default, makes ConvertToIES02 derive its intensity multiplier from the
        /// first equipment block's flux. Any other value is used as the multiplier directly.
        /// </summary>
        public double MultiplierFactor { get; set; }

        /// <summary>
        /// The two fields are not kept in sync by LoadFromFile, which fills each separately from
        /// the file. The conversions overwrite the bytes but leave the lines unchanged.
        /// </summary>
        private byte[] _binaryFileData = new byte[0];
        /// <summary>
        /// Because this starts empty, every header property throws IndexOutOfRangeException until a
        /// load has filled it.
        /// </summary>
        private string[] _textFileContent = new string[0];

        // header information

        public String Manufacturer
        {
            get { return _textFileContent[0]; }
            set { _textFileContent[0] = value; }
        }

        public int Type
        {
            // Integer fields go through Convert.ToInt32, so text such as "3.0" or "abc" throws
            // FormatException. The double fields below return 0 instead.
            get { return Convert.ToInt32(_textFileContent[1]); }
            set { _textFileContent[1] = value.ToString(); }
        }

        public int Symmetry
        {
            get { return Convert.ToInt32(_textFileContent[2]); }
            set { _textFileContent[2] = value.ToString(); }
        }

        public int NrCPlanes
        {
            get { return Convert.ToInt32(_textFileContent[3]); }
            set { _textFileContent[3] = value.ToString(); }
        }

        public double DeltaC
        {
            get
            {
                double val;
                // ParseToDouble yields 0 for unparseable text. The setter writes with the current
                // culture, which may produce a decimal comma, but ParseToDouble turns that back
                // into a dot when read.
                ParseToDouble(_textFileContent[4], out val);
                return val;
            }
            set { _textFileContent[4] = value.ToString(); }
        }

        public int NrGAngles
        {
            get { return Convert.ToInt32(_textFileContent[5]); }
            set { _textFileContent[5] = value.ToString(); }
        }

        public double DeltaG
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[6], out val);
                return val;
            }
            set { _textFileContent[6] = value.ToString(); }
        }

        public String MeasureProtocol
        {
            get { return _textFileContent[7]; }
            set { _textFileContent[7] = value; }
        }

        public String LumName
        {
            get { return _textFileContent[8]; }
            set { _textFileContent[8] = value; }
        }

        public String LumNr
        {
            get { return _textFileContent[9]; }
            set { _textFileContent[9] = value; }
        }

        public String DateOperator
        {
            get { return _textFileContent[11]; }
            set { _textFileContent[11] = value; }
        }

        public double Lenght
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[12], out val);
                return val;
            }
            set { _textFileContent[12] = value.ToString(); }
        }

        public double Width
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[13], out val);
                return val;
            }
            set { _textFileContent[13] = value.ToString(); }
        }

        public double Height
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[14], out val);
                return val;
            }
            set { _textFileContent[14] = value.ToString(); }
        }

        public double LumLenght
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[15], out val);
                return val;
            }
            set { _textFileContent[15] = value.ToString(); }
        }

        public double LumWidth
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[16], out val);
                return val;
            }
            set { _textFileContent[16] = value.ToString(); }
        }

        public double LumHeightC0
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[17], out val);
                return val;
            }
            set { _textFileContent[17] = value.ToString(); }
        }

        public double LumHeightC90
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[18], out val);
                return val;
            }
            set { _textFileContent[18] = value.ToString(); }
        }

        public double LumHeightC180
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[19], out val);
                return val;
            }
            set { _textFileContent[19] = value.ToString(); }
        }

        public double LumHeightC270
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[20], out val);
                return val;
            }
            set { _textFileContent[20] = value.ToString(); }
        }

        public double EtaBelow
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[21], out val);
                return val;
            }
            set { _textFileContent[21] = value.ToString(); }
        }

        public double Eta
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[22], out val);
                return val;
            }
            set { _textFileContent[22] = value.ToString(); }
        }

        public double OBFactor
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[23], out val);
                return val;
            }
            set { _textFileContent[23] = value.ToString(); }
        }

        public double MeasureTilt
        {
            get
            {
                double val;
                ParseToDouble(_textFileContent[24], out val);
                return val;
            }
            set { _textFileContent[24] = value.ToString(); }
        }

        public Int64 NrStdEquipments
        {
            get { return Convert.ToInt64(_textFileContent[25]); }
            set { _textFileContent[25] = value.ToString(); }
        }

        public PhotometryStdEquipment[] StdEquipment
        {
            get
            {
                // With no equipment blocks this returns null rather than an empty array, which is
                // why ConvertToIES02 tests for null. Each read builds a fresh array from the
                // lines.
                if (NrStdEquipments == 0)
                    return null;

                var equipment = new PhotometryStdEquipment[NrStdEquipments];
                for (int i = 0; i < NrStdEquipments; i++)
                    equipment[i] = new PhotometryStdEquipment(i, _textFileContent);

                return equipment;
            }
        }

        public double[] Drr
        {
            get
            {
                double buffer;
                var drr = new double[10];
                for (int i = 0; i < 10; i++)
                {
                    if (ParseToDouble(_textFileContent[26 + NrStdEquipments * 6 + i], out buffer))
                        drr[i] = buffer;
                }
                return drr;
            }

            set
            {
                for (int i = 0; i < 10; i++)
                {
                    // The setter expects at least ten values and an existing line array long
                    // enough to index into. It never grows the array.
                    _textFileContent[26 + NrStdEquipments * 6 + i] = value[i].ToString();
                }
            }
        }

        public double[] CPlanes
        {
            get
            {
                double buffer;
                var cPlanes = new double[NrCPlanes];
                for (int i = 0; i < NrCPlanes; i++)
                {
                    if (ParseToDouble(_textFileContent[36 + NrStdEquipments * 6 + i], out buffer))
                        cPlanes[i] = buffer;
                }
                return cPlanes;
            }

            set
            {
                for (int i = 0; i < NrCPlanes; i++)
                {
                    _textFileContent[36 + NrStdEquipments * 6 + i] = value[i].ToString();
                }
            }
        }

        public double[] GAngles
        {
            get
            {
                double buffer;
                var gAngles = new double[NrGAngles];
                for (int i = 0; i < NrGAngles; i++)
                {
                    if (ParseToDouble(_textFileContent[36 + NrCPlanes + NrStdEquipments * 6 + i], out buffer))
                        gAngles[i] = buffer;
                }
                return gAngles;
            }

            set
            {
                for (int i = 0; i < NrGAngles; i++)
                {
                    _textFileContent[36 + NrCPlanes + NrStdEquipments * 6 + i] = value[i].ToString();
                }
            }
        }

        public double[][] IValues
        {
            get
            {
                Int64 lineNumber = 36 + NrCPlanes + NrGAngles + NrStdEquipments * 6;

                var iValues = new double[NumOfChunks][];
                for (int i = 0; i < NumOfChunks; i++)
                {
                    iValues[i] = new double[NrGAngles];

                    //some files without C values
                    if (_textFileContent.Length - 1 == lineNumber)
                        lineNumber = lineNumber - NrGAngles;

                    double buffer;
                    for (int j = 0; j < NrGAngles; j++)
                    {
                        if (ParseToDouble(_textFileContent[lineNumber++], out buffer))
                            iValues[i][j] = buffer;
                    }
                }
                return iValues;
            }

            set
            {
                // Values are written sequentially from the intensity start, whatever the block
                // sizes. The line array must already hold enough lines, since writing past its end
                // throws.
                Int64 lineNumber = 36 + NrCPlanes + NrGAngles + NrStdEquipments * 6;
                for (int i = 0; i < value.Length; i++)
                {
                    for (int j = 0; j < value[i].Length; j++)
                        _textFileContent[lineNumber++] = value[i][j].ToString();
                }
            }
        }

        public int NumOfChunks
        {
            get
            {
                int cStart = 0;
                int cEnd = 0;

                // NumOfChunks is the number of C planes actually stored for the given symmetry.
                // With NrCPlanes = 36: symmetry 0 gives 36, symmetry 1 gives 1, and symmetry 2
                // gives 36/2+1 = 19. Symmetry 3 gives cStart 28 and cEnd 46, so 19. Symmetry 4
                // gives 36/4+1 = 10.
                switch (Symmetry)
                {
                    case 0:
                        cStart = 1;
                        cEnd = NrCPlanes;
                        break;

                    case 1:
                        cStart = 1;
                        cEnd = 1;
                        break;

                    case 2:
                        cStart = 1;
                        cEnd = NrCPlanes / 2 + 1;
                        break;

                    case 3:
                        cStart = (3 * NrCPlanes / 4) + 1;
                        cEnd = cStart + NrCPlanes / 2;
                        break;

                    case 4:
                        cStart = 1;
                        cEnd = (NrCPlanes / 4) + 1;
                        break;
                }

                // An unlisted symmetry leaves both bounds at 0 and yields 1.
                return cEnd - cStart + 1;
            }
        }

        /// <summary>
        /// For any type other than IES or LDT this returns null.
        /// </summary>
        public byte[] ConvertFile(PhotometryType type)
        {
            switch (type)
            {
                case PhotometryType.IES:
                    return ConvertToIES02();
                case PhotometryType.LDT:
                    return ConvertToLDT();
                default:
                    return null;
            }
        }

        public void SaveToFile(PhotometryType type, string fileName)
        {
            Helper.Bytes2File(ConvertFile(type), fileName);
        }

        public void LoadFromFile(string fileName)
        {
            // A null or empty name leaves the object unchanged. It does not throw.
            if (!String.IsNullOrEmpty(fileName))
            {
                FileName = fileName;
                // The file is read twice: once as text re-encoded to ASCII bytes, and once split
                // into lines by File.ReadAllLines.
                _binaryFileData = ReadPhotometryFileAsByteArray(fileName);
                _textFileContent = ReadPhotometryFileAsStringArray(fileName);
            }
        }

        public void LoadByteArray(byte[] fileData)
        {
            FileName = string.Empty;
            // Cloning keeps the caller's array independent of this object. A null argument throws
            // on Clone.
            _binaryFileData = (byte[]) fileData.Clone();
            ConvertByte2String();
        }

        public void LoadByteArray(byte[] fileData, string fileName)
        {
            FileName = fileName;
            _binaryFileData = (byte[])fileData.Clone();
            ConvertByte2String();
        }

        #region util functions

        private static byte[] ReadPhotometryFileAsByteArray(String fileName)
        {
            // The empty check comes before the null check, but both end in an exception.
            // LoadFromFile never reaches either, because it filters such names first.
            if (fileName == String.Empty)
                throw new ArgumentException();
            if (fileName == null)
                throw new ArgumentNullException();
            if (!File.Exists(fileName))
                throw new FileNotFoundException();

            var encoding = new ASCIIEncoding();
            // ASCIIEncoding replaces every non-ASCII character with '?', so accented text is not
            // preserved in the byte copy.
            return encoding.GetBytes(File.ReadAllText(fileName));
        }

        private static string[] ReadPhotometryFileAsStringArray(String fileName)
        {
            if (fileName == "")
                throw new ArgumentException();
            if (fileName == null)
                throw new ArgumentNullException();
            if (!File.Exists(fileName))
                throw new FileNotFoundException();

            return File.ReadAllLines(fileName);
        }

        private void ConvertByte2String()
        {
            var encoding = new ASCIIEncoding();
            // "\r\n" is listed first so a CRLF pair splits as one break rather than leaving a
            // stray '\r' on each line. A trailing newline produces a final empty element.
            _textFileContent = encoding.GetString(_binaryFileData).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        #endregion

        #region convert functions

        /// <summary>
        /// Writes LM-63-1995 text. It reads StdEquipment[0] directly, so it expects at least one
        /// equipment block. It writes all NrCPlanes plane angles from the file.
        /// </summary>
        private byte[] ConvertToIES95()
        {
            var buffer = new StringBuilder();
            var encoding = new ASCIIEncoding();
            int count = 0;

            #region header section

            buffer.AppendLine("IESNA:LM-63-1995");
            buffer.AppendLine("[TEST] " + MeasureProtocol);
            buffer.AppendLine("[TESTLAB] ");
            buffer.AppendLine("[DATE] " + DateOperator);
            buffer.AppendLine("[MANUFAC] " + Manufacturer);
            buffer.AppendLine("[LUMCAT] " + LumNr);
            buffer.AppendLine("[LUMINAIRE] " + LumName);
            buffer.AppendLine("[LAMPCAT] " + LumNr);
            buffer.AppendLine("[LAMP] " + StdEquipment[0].LampType);
            buffer.AppendLine("TILT=NONE");

            buffer.Append(StdEquipment[0].NrLamps + " ");
            // This is lumens per lamp, the total flux divided by the lamp count.
            buffer.Append((StdEquipment[0].TotalFlux/StdEquipment[0].NrLamps) + " ");
            buffer.Append("1.0 ");
            buffer.Append(NrGAngles + " ");
            buffer.Append(NrCPlanes + " ");
            buffer.Append("1 2 ");
            // Dimensions are divided by 1000 to match the units code 2 (meters) written just
            // before.
            buffer.AppendFormat("{0} ", (Width / 1000).ToString("#0.###", CultureInfo.InvariantCulture));
            buffer.AppendFormat("{0} ", (Lenght / 1000).ToString("#0.###", CultureInfo.InvariantCulture));
            buffer.AppendFormat("{0}\r\n", (Height / 1000).ToString("#0.###", CultureInfo.InvariantCulture));
            buffer.Append("1.0 1.0 " + StdEquipment[0].TotalLoad);

            foreach (var value in GAngles)
            {
                double val = value;
                // Angles are written twelve per line. The counter check puts a line break before
                // the 1st, 13th, 25th value, and so on.
                if (count++ % 12 == 0)
                    buffer.Append("\r\n");
                buffer.Append(val.ToString(" #0.###", CultureInfo.InvariantCulture));
            }

            count = 0;
            foreach (double value in CPlanes)
            {
                double val = value;
                if (count++ % 12 == 0)
                    buffer.Append("\r\n");
                buffer.Append(val.ToString(" #0.###", CultureInfo.InvariantCulture));
            }

            buffer.Append("\r\n");

            #endregion

            // Intensities are scaled by the first block's total flux in thousands. For example,
            // 3000 lm gives a factor of 3.
            var totalflux = Convert.ToDouble(StdEquipment[0].TotalFlux) / 1000;
            foreach (var iValue in IValues)
            {
                count = 0;
                foreach (var item in iValue)
                {
                    double val = item;
                    buffer.Append((val * totalflux).ToString(" #0.###", CultureInfo.InvariantCulture));
                    if (((++count) % 8) == 0)
                        buffer.Append("\r\n");
                }
                buffer.Append("\r\n");
            }

            _binaryFileData = encoding.GetBytes(buffer.ToString());
            return _binaryFileData;
        }

        private byte[] ConvertToIES02()
        {
            var buffer = new StringBuilder();
            var encoding = new ASCIIEncoding();
            int count = 0;

            #region header section

            // Writes LM-63-2002 text from the header fields. The first equipment block supplies
            // the lamp keyword, the lamp line and the watts. Each use of StdEquipment re-parses
            // the equipment lines.
            buffer.AppendLine("IESNA:LM-63-2002");
            buffer.AppendFormat("[TEST] {0}\r\n", MeasureProtocol);
            buffer.AppendLine("[TESTLAB]");
            buffer.AppendFormat("[ISSUEDATE] {0}\r\n", DateOperator);
            buffer.AppendFormat("[MANUFAC] {0}\r\n", Manufacturer);
            buffer.AppendFormat("[LUMCAT] {0}\r\n", LumNr);
            buffer.AppendFormat("[LUMINAIRE] {0}\r\n", LumName);
            buffer.AppendFormat("[LAMPCAT] {0}\r\n", LumNr);

            // Without equipment blocks, placeholder values are written so the fixed LM-63 field
            // layout stays intact.
            if (StdEquipment == null)
            {
                buffer.AppendFormat("[LAMP] {0}\r\n", " ");
            }
            else
            {
                buffer.AppendFormat("[LAMP] {0}\r\n", StdEquipment[0].LampType);
            }

            buffer.AppendLine("TILT=NONE");

            if (StdEquipment == null)
            {
                buffer.AppendFormat("{0} ", "0");
                buffer.AppendFormat("{0} ", "0");
            }
            else
            {
                buffer.AppendFormat("{0} ", StdEquipment[0].NrLamps);
                // A lamp count of 0 would divide by zero, so the full flux is written as the
                // per-lamp value.
                if (StdEquipment[0].NrLamps == 0)
                {
                    buffer.AppendFormat("{0} ", (StdEquipment[0].TotalFlux / 1));
                }
                else
                {
                    buffer.AppendFormat("{0} ", (StdEquipment[0].TotalFlux / StdEquipment[0].NrLamps));
                }
            }
            
            // In LM-63 order this is the candela multiplier, the vertical angle count, the
            // horizontal angle count, photometric type 1 (type C) and units type 2 (meters),
            // followed by width, length and height.
            buffer.Append("1.0 ");
            buffer.AppendFormat("{0} ", NrGAngles);
            // NumOfChunks is written here instead of NrCPlanes so the declared horizontal count
            // matches the planes and intensity blocks written below.
            buffer.AppendFormat("{0} ", NumOfChunks);
            buffer.Append("1 2 ");
            buffer.AppendFormat("{0} ", (Width/1000).ToString("#0.###", CultureInfo.InvariantCulture));
            buffer.AppendFormat("{0} ", (Lenght/1000).ToString("#0.###", CultureInfo.InvariantCulture));
            buffer.AppendFormat("{0}\r\n", (Height/1000).ToString("#0.###", CultureInfo.InvariantCulture));

            if (StdEquipment == null)
            {
                // This line holds the ballast factor, a second fixed 1.0, and the input watts,
                // which is 0 when there is no equipment.
                buffer.AppendFormat("1.0 1.0 {0}", "0");
            }
            else
            {
                buffer.AppendFormat("1.0 1.0 {0}", StdEquipment[0].TotalLoad);
            }

            // Vertical angles go twelve per line with one decimal. The preceding header text has
            // no trailing break, so the first value starts a new line.
            foreach (double value in GAngles)
            {
                double val = value;
                if (count++%12 == 0)
                    buffer.Append("\r\n");
                buffer.Append(val.ToString(" 0.0", CultureInfo.InvariantCulture));
            }

            buffer.Append("\r\n");

            #endregion

            #region body section

            double[] cPlanes = new double[NumOfChunks];
            bool cPlaneWritten = false;

            // With symmetry 0 every C-plane angle from the file is written. For symmetries 1 to 4,
            // and any other value, the angles are generated instead, starting at 0.
            switch (Symmetry)
            {
                case 0: //none
                    foreach (double value in CPlanes)
                    {
                        double val = value;
                        if (count++ % 12 == 0)
                            buffer.Append("\r\n");
                        buffer.Append(val.ToString(" 0.0", CultureInfo.InvariantCulture));
                    }
                    cPlaneWritten = true;
                    break;

                case 1: //Vertical axis
                    cPlanes[0] = 0;
                    break;

                case 2:
                    cPlanes[0] = 0;
                    break;

                case 3:
                    cPlanes[0] = 0;
                    break;

                case 4:
                    cPlanes[0] = 0;
                    break;
                default:
                    break;
            }

            if (!cPlaneWritten)
            {
                // Each generated angle adds DeltaC to the previous one. For example, symmetry 4
                // with 36 planes and DeltaC 10 writes the ten angles 0 to 90. Symmetry 1 writes
                // the single angle 0.0.
                for (int i = 1; i < NumOfChunks; i++)
                {
                    cPlanes[i] = cPlanes[i - 1] + DeltaC;
                }

                count = 0;
                foreach (double angle in cPlanes)
                {
                    double val = angle;
                    if (count++ % 12 == 0)
                        buffer.Append("\r\n");
                    buffer.Append(val.ToString(" 0.0", CultureInfo.InvariantCulture));
                }
            }

            buffer.Append("\r\n");

            #endregion

            double totalflux ;
            // The multiplier is chosen in order: an explicit MultiplierFactor, then the first
            // block's flux divided by 1000 (for example, 2500 lm gives 2.5), then 1 when there is
            // no equipment or its flux is zero.
            if (MultiplierFactor == 0)
            {
                if (StdEquipment != null)
                {
                    if (StdEquipment[0].TotalFlux == 0)
                    {
                        totalflux = 1;
                    }
                    else
                    {
                        totalflux = Convert.ToDouble(StdEquipment[0].TotalFlux) / 1000;
                    }
                }
                else
                {
                    totalflux = 1;
                }
            }
            else
            {
                totalflux = MultiplierFactor;
            }

            // Each C-plane block is written eight values per line and then closed with a break.
            // For example, 19 angles give lines of 8, 8 and 3 values. When the count is a multiple
            // of 8, an empty line follows.
            foreach (var iValue in IValues)
            {
                count = 0;
                foreach (var item in iValue)
                {
                    double val = item;
                    buffer.Append((val * totalflux).ToString(" 0.0", CultureInfo.InvariantCulture));
                    if (((++count) % 8) == 0)
                        buffer.Append("\r\n");
                }
                buffer.Append("\r\n");
            }

            // The output also replaces the stored bytes, so FileData returns the IES text after
            // this call.
            return _binaryFileData = encoding.GetBytes(buffer.ToString());
        }

        private byte[] ConvertToLDT()
        {
            StringBuilder buffer = new StringBuilder();
            ASCIIEncoding encoding = new ASCIIEncoding();

            // The current lines are re-joined with Environment.NewLine, so header and array edits
            // made through the setters are carried into the output.
            foreach (string line in _textFileContent)
            {
                buffer.AppendLine(line);
            }

            return _binaryFileData = encoding.GetBytes(buffer.ToString());
        }
        #endregion

        #region Math-Functions

        public static bool ParseToDouble(string text, out double value)
        {
            bool ret = true;

            try
            {
                // Commas are turned into dots before invariant parsing, so "1,5" reads as 1.5.
                // Text such as "1,234.5" becomes "1.234.5" and fails. Null or unparseable text
                // returns false with the value set to 0.
                value = double.Parse((text.Replace(',', '.')), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                value = 0;
                ret = false;
            }
            return ret;
        }

        public static bool ParseToInt64(string text, out Int64 value)
        {
            bool ret = true;

            try
            {
                // The value is cut at the first comma or dot, so "12,7" gives 12 and "-3.9" gives
                // -3. Empty, null or non-numeric text returns false with the value set to 0.
                int separator = text.IndexOfAny(new char[] { ',', '.' });
                value = Int64.Parse(separator < 0 ? text : text.Substring(0, separator), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                value = 0;
                ret = false;
            }
            return ret;
        }
        #endregion
    }
}
