/*
 * Holds a photometric file as an array of text lines and exposes its fields through properties
 * that read and write fixed positions in that array. It can write the data back out either as the
 * same lines or as IES LM-63 text. Data enters through LoadFromFile, LoadByteArray or the FileData
 * setter, and each of these leaves m_FileContent holding one string per line. Every property
 * parses its line on each access and nothing is cached, so positions after the header move with
 * NrStdEquipments, NrCPlanes and NrGAngles as they currently read. ConvertFile picks a writer, and
 * each writer stores its output in m_FileData as well as returning it.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Windows.Forms;

namespace NewDatabaseSupport
{
    class PhotometricConverter
    {
        #region public getter / setter

        /// <summary>
        /// Set by the load methods: the one-argument LoadByteArray clears it to an empty string,
        /// and LoadFromFile leaves it unchanged when given a null or empty name.
        /// </summary>
        public string FileName 
        { 
            get 
            {
                return m_FileName; 
            }
            set
            {
                m_FileName = value;
            }
        }

        public byte[] FileData
        { 
            get
            {
                // Returns the array held in the field itself, which after ConvertFile or
                // SaveToFile holds the last converted output rather than the loaded bytes.
                return m_FileData;
            }
            set
            {
                // The incoming array is cloned so later changes by the caller do not reach the
                // stored bytes; a null value throws here before any field is changed.
                m_FileData = (byte[])value.Clone();
                // Re-splitting right after the copy keeps m_FileContent in step with the bytes, so
                // every property reads the new data.
                ConvertByte2String();
            }
        }

        #region Header-Data

        public string Manufacturer 
        { 
            get
            {
                // Header fields are addressed by line position, from index 0 here up to index 24
                // for MeasureTilt.
                return m_FileContent[0];
            }
            set 
            {
                m_FileContent[0] = value;
            }
        }

        public int Type
        {
            get
            {
                // Convert.ToInt32 parses with the current culture and throws on an empty line or
                // on text that is not a whole number, such as "1.0".
                return Convert.ToInt32(m_FileContent[1]);
            }
            set 
            {
                // Setters only replace the text of an existing line; they never add lines, so the
                // content must already reach this index.
                m_FileContent[1] = value.ToString();
            }
        }

        /// <summary>
        /// The value read here decides numOfChunks and which C-plane list ConvertToIES02 writes.
        /// </summary>
        public int Symmetrie
        {
            get
            {
                return Convert.ToInt32(m_FileContent[2]);
            }
            set
            {
                m_FileContent[2] = value.ToString();
            }
        }

        /// <summary>
        /// Changing this count moves the start of GAngles and IValues, since both offsets add
        /// NrCPlanes; no lines are inserted or removed to match.
        /// </summary>
        public int NrCPlanes
        {
            get 
            {
                return Convert.ToInt32(m_FileContent[3]); 
            }
            set
            {
                m_FileContent[3] = value.ToString();
            }
        }

        public double DeltaC
        {
            get
            {
                // A comma is turned into a point before parsing with the invariant culture, so
                // both "7,5" and "7.5" give 7.5; other text throws FormatException.
                return double.Parse(m_FileContent[4].Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            set
            {
                // double.ToString uses the current culture and may write a comma; the getter's
                // comma replacement reads it back correctly.
                m_FileContent[4] = value.ToString();
            }
        }

        /// <summary>
        /// Sets how many values each IValues chunk holds and, like NrCPlanes, shifts where IValues
        /// starts.
        /// </summary>
        public int NrGAngles
        {
            get 
            {
                return Convert.ToInt32(m_FileContent[5]);
            }
            set
            {
                m_FileContent[5] = value.ToString();
            }
        }

        public double DeltaG
        {
            get
            {
                return double.Parse(m_FileContent[6].Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            set
            {
                m_FileContent[6] = value.ToString();
            }
        }

        public string MeasureProtocol 
        { 
            get 
            {
                return m_FileContent[7]; 
            }
            set
            {
                m_FileContent[7] = value;
            }
        }

        public string LumName 
        { 
            get 
            {
                return m_FileContent[8]; 
            }
            set 
            {
                m_FileContent[8] = value;
            }
        }

        public string LumNr 
        { 
            get 
            {
                return m_FileContent[9]; 
            }
            set
            {
                m_FileContent[9] = value;
            }
        }

        public string DateOperator
        {
            get
            {
                // Index 10 is skipped; no property in this class reads or writes it.
                return m_FileContent[11];
            }
            set 
            {
                m_FileContent[11] = value;
            }
        }

        public double Lenght
        {
            get
            {
                return double.Parse(m_FileContent[12].Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            set 
            {
                m_FileContent[12] = value.ToString();
            }
        }

        public double Width
        {
            get
            {
                return double.Parse(m_FileContent[13].Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            set 
            {
                m_FileContent[13] = value.ToString();
            }
        }

        public double Height
        {
            get
            {
                return double.Parse(m_FileContent[14].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set
            {
                m_FileContent[14] = value.ToString();
            }
        }

        public double LumLenght
        {
            get
            {
                return double.Parse(m_FileContent[15].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set
            {
                m_FileContent[15] = value.ToString();
            }
        }

        public double LumWidth
        {
            get
            {
                return double.Parse(m_FileContent[16].Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            set 
            {
                m_FileContent[16] = value.ToString();
            }
        }

        public double LumHeightC0
        {
            get
            {
                return double.Parse(m_FileContent[17].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set 
            {
                m_FileContent[17] = value.ToString();
            }
        }

        public double LumHeightC90
        {
            get
            {
                return double.Parse(m_FileContent[18].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set 
            {
                m_FileContent[18] = value.ToString();
            }
        }

        public double LumHeightC180
        {
            get
            {
                return double.Parse(m_FileContent[19].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set 
            {
                m_FileContent[19] = value.ToString();
            }
        }

        public double LumHeightC270
        {
            get
            {
                return double.Parse(m_FileContent[20].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set 
            {
                m_FileContent[20] = value.ToString();
            }
        }

        public double EtaBelow
        {
            get
            {
                return double.Parse(m_FileContent[21].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set 
            {
                m_FileContent[21] = value.ToString();
            }
        }

        public double Eta
        {
            get
            {
                return double.Parse(m_FileContent[22].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set
            {
                m_FileContent[22] = value.ToString();
            }
        }

        public double OBFactor
        {
            get
            {
                return double.Parse(m_FileContent[23].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set
            {
                m_FileContent[23] = value.ToString();
            }
        }

        public double MeasureTilt
        {
            get
            {
                return double.Parse(m_FileContent[24].Replace(',', '.'), CultureInfo.InvariantCulture); 
            }
            set 
            {
                m_FileContent[24] = value.ToString();
            }
        }
        #endregion
        #region Equipment Data

        public long NrStdEquipments
        {
            get
            {
                // Each equipment block takes six lines starting at index 26, so this count shifts
                // every later section by six lines per block; empty or non-integer text throws.
                return Convert.ToInt64(m_FileContent[25]); 
            }
            set
            {
                m_FileContent[25] = value.ToString();
            }
        }

        public PhotometryStdEquipment[] StdEquipment
        {
            get
            {
                // if NrStdEquipments == 0 RETURN NULL POINTER 
                if (NrStdEquipments == 0)
                    return null;
                // A new array is built on every read; each entry keeps a reference to the current
                // m_FileContent array, so it sees later setter writes but not a later load, which
                // replaces that array.
                PhotometryStdEquipment[] equipment = new PhotometryStdEquipment[ NrStdEquipments ];
                for (int i = 0; i < NrStdEquipments; i++)
                {
                    equipment[i] = new PhotometryStdEquipment(i, m_FileContent);
                }
                return equipment;
            }
        }
        #endregion
        #region Light Data

        public double[] Drr 
        {
            get
            {
                double[] drr_values = new double[10];
                for (int i = 0; i < 10; i++)
                {
                    drr_values[i] = double.Parse(m_FileContent[26 + NrStdEquipments * 6 + i].Replace(',', '.'), CultureInfo.InvariantCulture);
                }
                return drr_values;
            }
            set
            {
                // Reads value[0] to value[9] and throws if the array is shorter; the line count
                // never changes.
                for (int i = 0; i < 10; i++)
                {
                    m_FileContent[26 + NrStdEquipments * 6 + i] = value[i].ToString();
                }
            }
        }

        public double[] CPlanes 
        {
            get
            {
                // Starts right after the ten Drr lines, at index 42 with one equipment block. The
                // count comes from NrCPlanes, not from the symmetry, so every listed plane is
                // returned.
                double[] cplanes = new double[NrCPlanes];
                for (int i = 0; i < NrCPlanes; i++)
                {
                    cplanes[i] = double.Parse(m_FileContent[36 + NrStdEquipments * 6 +  i].Replace(',', '.'), CultureInfo.InvariantCulture);
                }
                return cplanes;
            }
            set
            {
                for (int i = 0; i < NrCPlanes; i++)
                {
                    m_FileContent[36 + NrStdEquipments * 6 + i] = value[i].ToString();
                }
            }
        }

        public double[] GAngles
        {
            get
            {
                double[] gangles = new double[NrGAngles];
                for (int i = 0; i < NrGAngles; i++)
                {
                    // Follows the C-plane list: with one equipment block and 24 planes, the first
                    // G angle is at 42 + 24 = 66.
                    gangles[i] = double.Parse(m_FileContent[36 + NrCPlanes + NrStdEquipments * 6 + i].Replace(',', '.'), CultureInfo.InvariantCulture);
                }
                return gangles;
            }
            set
            {
                for (int i = 0; i < NrGAngles; i++)
                {
                    m_FileContent[36 + NrCPlanes + NrStdEquipments * 6 + i] = value[i].ToString();
                }
            }
        }      

        public double[][] IValues
        {
             get
            {
                // init array
                double[][] intensities = new double[numOfChunks][];

                // index im content
                long index = 36 + NrCPlanes + NrGAngles + NrStdEquipments * 6;

                for (int i = 0; i < numOfChunks; i++)
                {
                    // now safely save only number of required/available GAngles per chunk
                    intensities[i] = new double[NrGAngles];

                    // in case of symmetry 1 due to wrong storage of data dublicate data
                    if (m_FileContent.Length - 1 == index)
                    {
                        index = index - NrGAngles;
                    }

                    for (int j = 0; j < NrGAngles; j++)
                    {
                        // A missing line throws IndexOutOfRangeException and an empty one
                        // FormatException.
                        intensities[i][j] = double.Parse(m_FileContent[index++].Replace(',','.'), CultureInfo.InvariantCulture);
                    }

                }

                return intensities;
            }
            set
            {
                // Writes from the same start position as the getter but without the step-back
                // check, so value needs numOfChunks rows of at least NrGAngles values each.
                long index = 36 + NrCPlanes + NrGAngles + NrStdEquipments * 6;
                for (int i = 0; i < numOfChunks; i++)
                {
                    for (int j = 0; j < NrGAngles; j++)
                    {
                        m_FileContent[index++] = value[i][j].ToString();
                    }
                }
            }
        }
        #endregion
        #region Other Data

        public int numOfChunks
        {
            get
            {
                // Counts the C-planes that have stored intensities as end - start + 1 over the
                // plane range kept for each symmetry. With NrCPlanes = 24: case 0 gives 24, case 2
                // gives 1..13 = 13, case 3 gives 19..31 = 13, case 4 gives 1..7 = 7, and case 1
                // gives 1.
                int start = 0;
                int end = 0;

                // Integer division truncates, so 10 planes under case 4 give 10 / 4 + 1 = 3; any
                // symmetry not listed leaves start and end at 0 and also yields 1.
                switch (Symmetrie)
                {
                    case 0:
                        start = 1;
                        end = NrCPlanes;
                        break;
                    case 1:
                        start = 1;
                        end = 1;
                        break;
                    case 2:
                        start = 1;
                        end = NrCPlanes / 2 + 1;
                        break;
                    case 3:
                        start = 3 * NrCPlanes / 4 + 1;
                        end = start + NrCPlanes / 2;
                        break;
                    case 4:
                        start = 1;
                        end = NrCPlanes / 4 + 1;
                        break;
                }

                return end - start + 1;
            }
        }
        #endregion
        #endregion Public getter/setter

        #region Convert Photometries

        /// <summary>
        /// Converts the photometric values into a given format
        /// </summary>
        /// <param name="type">Target Photometritype</param>
        /// <returns>byte array of photometricData in given format</returns>
        public byte[] ConvertFile(PhotometricType type)
        {
            // IES output always goes through ConvertToIES02, and a type other than IES or LDT
            // returns null without touching m_FileData.
            switch (type)
            {
                case PhotometricType.IES:
                    return ConvertToIES02();
                case PhotometricType.LDT:
                    return ConvertToLDT();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts the Photometric file into given format and saves file
        /// </summary>
        /// <param name="type">target file type</param>
        /// <param name="fileName">filename of file</param>
        public void SaveToFile(PhotometricType type, string fileName)
        {
            // The conversion runs first, so m_FileData is replaced with the output before the
            // bytes are passed to Structure.Helper.Bytes2File.
            Structure.Helper.Bytes2File(ConvertFile(type), fileName);
        }
        #endregion Convert Methods

        #region Load Methods
        /// <summary>
        /// Loads a photometric file from harddisk
        /// </summary>
        /// <param name="fileName">file name and directory from harddisk</param>
        public void LoadFromFile(string fileName)
        {
            // A null or empty name leaves all state unchanged instead of throwing.
            if (!string.IsNullOrEmpty(fileName))
            {
                m_FileName = fileName;
                // The file is read twice, once as text re-encoded to ASCII bytes and once as
                // lines. File.ReadAllLines returns no empty element for a final line break, unlike
                // the split in ConvertByte2String, so the two load paths can give arrays of
                // different length for the same file.
                m_FileData = ReadPhotometryFileAsByteArray(fileName);
                m_FileContent = ReadPhotometryFileAsStringArray(fileName);
            }
        }

        /// <summary>
        /// Loads a photometric file from a given byte array
        /// </summary>
        /// <param name="fileData">file data as byte array</param>
        public void LoadByteArray(byte[] fileData)
        {
            
            // Clears the name so FileName does not keep the path of an earlier file.
            m_FileName = string.Empty;
            m_FileData = (byte[])fileData.Clone();
            ConvertByte2String();
        }

         /// <summary>
        /// Loads a photometric file from a given byte array
        /// </summary>
        /// <param name="fileData">file data as byte array</param>
        public void LoadByteArray(byte[] fileData, string fileName)
        {
            
            // Same as the one-argument overload, but keeps the given name.
            m_FileName = fileName;
            m_FileData = (byte[])fileData.Clone();
            ConvertByte2String();
        }

        #region Read file

        /// <summary>
        /// Returns photometric file as byte array
        /// </summary>
        /// <param name="fileName">filename with path information to store at harddrive</param>
        private static byte[] ReadPhotometryFileAsByteArray(string fileName)
        {
            // Empty is tested before null; a null name fails the first comparison and reaches the
            // ArgumentNullException check.
            if (fileName == String.Empty)
                throw new ArgumentException();
            if (fileName == null)
                throw new ArgumentNullException();
            if (!File.Exists(fileName))
                throw new FileNotFoundException();

            ASCIIEncoding Encoding = new ASCIIEncoding();
            // ASCIIEncoding writes "?" for every character above 127, so accented header text is
            // not kept.
            return Encoding.GetBytes(File.ReadAllText(fileName));
        }

        /// <summary>
        /// Returns photometric file as array of lines.
        /// </summary>
        /// <param name="fileName">filename with path information to store at harddrive</param>
        private static string[] ReadPhotometryFileAsStringArray(string fileName)
        {
            if (fileName == "")
                throw new ArgumentException();
            if (fileName == null)
                throw new ArgumentNullException();
            if (!File.Exists(fileName))
                throw new FileNotFoundException();

            // Each line becomes one element with its line ending removed, which is the indexing
            // every property relies on.
            return File.ReadAllLines(fileName);
        }
        #endregion read file

        /// <summary>
        /// Convert byte array to array of strings and save them
        /// </summary>
        void ConvertByte2String()
        {
            ASCIIEncoding encoder = new ASCIIEncoding();
            // Splitting on both CRLF and LF accepts either line ending. StringSplitOptions.None
            // keeps empty lines, so blank fields hold their positions and later indices stay
            // aligned, and a trailing line break yields one extra empty element, which the IValues
            // getter tests for.
            m_FileContent = encoder.GetString(m_FileData).Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
        }
        #endregion Load Methods

        #region convert LDT into specific file format methods

        #region ies95
        /// <summary>
        /// not supported anymore because of bugs
        /// (i let this code to demonstrate changes to the IESNA2002 prototype to support futher tilt angle data)
        /// </summary>
        byte[] ConvertToIES95()
        {
            // Builds the same layout as ConvertToIES02 but with the 1995 header, every C-plane
            // regardless of symmetry and NrCPlanes as the plane count, reading StdEquipment[0] for
            // lamp data.
            StringBuilder intensities = new StringBuilder();
            ASCIIEncoding encoding = new ASCIIEncoding();
            int count = 0;

            intensities.AppendLine("IESNA:LM-63-1995");
            intensities.AppendLine("[TEST] " + MeasureProtocol);
            intensities.AppendLine("[TESTLAB] ");
            intensities.AppendLine("[DATE] " + DateOperator);
            intensities.AppendLine("[MANUFAC] " + Manufacturer);
            intensities.AppendLine("[LUMCAT] " + LumNr);
            intensities.AppendLine("[LUMINAIRE] " + LumName);
            intensities.AppendLine("[LAMPCAT] " + LumNr);
            intensities.AppendLine("[LAMP] " + StdEquipment[0].LampType);
            intensities.AppendLine("TILT=NONE");
            intensities.Append(StdEquipment[0].NrLamps + " ");
            // TotalFlux is a long and NrLamps an int, so this is integer division: 2500 over 2
            // lamps gives 1250, and 2501 also gives 1250.
            intensities.Append((StdEquipment[0].TotalFlux / StdEquipment[0].NrLamps) + " ");
            intensities.Append("1.0 ");
            intensities.Append(NrGAngles + " ");
            intensities.Append(NrCPlanes + " ");
            intensities.Append("1 2 ");
            intensities.AppendFormat("{0} ", ((double)(Width / 1000)).ToString("#0.###", CultureInfo.InvariantCulture));    // width, divide by 1000 to convert milimeter in meter
            intensities.AppendFormat("{0} ", ((double)(Lenght / 1000)).ToString("#0.###", CultureInfo.InvariantCulture));   // lenght, divide by 1000 to convert milimeter in meter
            intensities.AppendFormat("{0}\r\n", ((double)(Height / 1000)).ToString("#0.###", CultureInfo.InvariantCulture)); // height, divide by 1000 to convert milimeter in meter
            intensities.Append("1.0 1.0 " + StdEquipment[0].TotalLoad);

            foreach (double gAngle in GAngles)
            {
                // count++ % 12 puts a line break before the 1st, 13th, 25th value and so on,
                // giving at most 12 values per line.
                if (count++ % 12 == 0)
                    intensities.Append("\r\n");
                intensities.Append(gAngle.ToString(" #0.###", CultureInfo.InvariantCulture));
            }
            count = 0;
            foreach (double cPlane in CPlanes)
            {
                if (count++ % 12 == 0)
                    intensities.Append("\r\n");
                intensities.Append(cPlane.ToString(" #0.###", CultureInfo.InvariantCulture));
            }

            intensities.Append("\r\n");

            // Scales every stored intensity by TotalFlux / 1000; a flux of 2500 turns a stored 120
            // into 300.
            double maxValue = Convert.ToDouble(StdEquipment[0].TotalFlux) / 1000;

            foreach (double[] gAngle in IValues)
            {
                count = 0;
                foreach (double gAngleValue in gAngle)
                {
                    double gAngleCalcValue = gAngleValue;
                    intensities.Append((gAngleCalcValue * maxValue).ToString(" #0.###", CultureInfo.InvariantCulture));
                    // A break follows every 8th value of a chunk, and each chunk ends with its own
                    // break.
                    if (++count % 8 == 0) intensities.Append("\r\n");
                }
                intensities.Append("\r\n");
            }
            // The output replaces m_FileData, so FileData returns IES text afterwards while
            // m_FileContent still holds the loaded lines.
            return m_FileData = encoding.GetBytes(intensities.ToString());
        }
        #endregion ies95

        #region ies02
        byte[] ConvertToIES02()
        {
            StringBuilder intensities = new StringBuilder();
            ASCIIEncoding encoding = new ASCIIEncoding();
            int count = 0;

            intensities.AppendLine("IESNA:LM-63-2002");
            intensities.AppendFormat("[TEST] {0}\r\n", MeasureProtocol);
            intensities.AppendLine("[TESTLAB]");
            intensities.AppendFormat("[ISSUEDATE] {0}\r\n", DateOperator);
            intensities.AppendFormat("[MANUFAC] {0}\r\n", Manufacturer);
            intensities.AppendFormat("[LUMCAT] {0}\r\n", LumNr);
            intensities.AppendFormat("[LUMINAIRE] {0}\r\n", LumName);
            intensities.AppendFormat("[LAMPCAT] {0}\r\n", LumNr);
            // Without equipment blocks the lamp fields are written as a blank or as zeros instead
            // of reading StdEquipment[0].
            if (StdEquipment == null)
                intensities.AppendFormat("[LAMP] {0}\r\n", " ");
            else
                intensities.AppendFormat("[LAMP] {0}\r\n", StdEquipment[0].LampType);
            intensities.AppendLine("TILT=NONE");
            if (StdEquipment == null)
            {
                intensities.AppendFormat("{0} ", "0");
                intensities.AppendFormat("{0} ", "0");
            }
                
            else
            { 
                intensities.AppendFormat("{0} ", StdEquipment[0].NrLamps);
                // A lamp count of 0 divides by 1 so the full flux is written; otherwise the flux
                // is divided by the count with truncation, e.g. 3001 over 2 gives 1500.
                if (StdEquipment[0].NrLamps == 0)
                {
                    intensities.AppendFormat("{0} ", (StdEquipment[0].TotalFlux / 1));
                }

                else
                {
                    intensities.AppendFormat("{0} ", (StdEquipment[0].TotalFlux / StdEquipment[0].NrLamps));
                }
            }
            intensities.Append("1.0 ");
            intensities.AppendFormat("{0} ", NrGAngles);
            // The plane count is numOfChunks, not NrCPlanes, so it matches the number of C-planes
            // listed below and of intensity rows IValues returns.
            intensities.AppendFormat("{0} ", this.numOfChunks);
            intensities.Append("1 2 ");
            // The "#0.###" format keeps at most three decimals, so 1234 becomes "1.234" and 600
            // becomes "0.6".
            intensities.AppendFormat("{0} ", ((double)(Width / 1000)).ToString("#0.###", CultureInfo.InvariantCulture));    // width, divide by 1000 to convert milimeter in meter
            intensities.AppendFormat("{0} ", ((double)(Lenght / 1000)).ToString("#0.###", CultureInfo.InvariantCulture));   // lenght, divide by 1000 to convert milimeter in meter
            intensities.AppendFormat("{0}\r\n", ((double)(Height / 1000)).ToString("#0.###", CultureInfo.InvariantCulture)); // height, divide by 1000 to convert milimeter in meter
            if (StdEquipment == null)
                intensities.AppendFormat("1.0 1.0 {0}", "0");
            else
                intensities.AppendFormat("1.0 1.0 {0}", StdEquipment[0].TotalLoad);

            foreach (double gAngle in GAngles)
            {
                if (count++ % 12 == 0)
                    intensities.Append("\r\n");
                // The " 0.0" format writes a leading space and one decimal, so 90 becomes " 90.0".
                intensities.Append(gAngle.ToString(" 0.0", CultureInfo.InvariantCulture));
            }

            intensities.Append("\r\n");

            // calculate right count of C-Planes, depends on LUM-Symmetrie
            double[] cPlanesArray = new double[this.numOfChunks];

            bool isCPlanesSaved = false;

            // Symmetry 0 writes the C-plane list from the file; 1 to 4 fix the first plane at 0
            // and leave the rest to the loop below; any other value writes a single 0 from the
            // zero-filled array, since numOfChunks is then 1.
            switch (Symmetrie)
            {
                case 0:
                    foreach (double cPlane in CPlanes)
                    {
                        if (count++ % 12 == 0)
                            intensities.Append("\r\n");
                        intensities.Append(cPlane.ToString(" 0.0", CultureInfo.InvariantCulture));
                    }
                    isCPlanesSaved = true;
                    break;
                case 1:
                    cPlanesArray[0] = 0;
                    break;
                case 2:
                    cPlanesArray[0] = 0;
                    break;
                case 3:
                    cPlanesArray[0] = 0;
                    break;
                case 4:
                    cPlanesArray[0] = 0;
                    break;
            }

            if (!isCPlanesSaved)
            {
                // Planes are generated from DeltaC instead of read: 7 chunks with DeltaC 15 give
                // 0, 15, 30, 45, 60, 75, 90.
                for (int i = 1; i < numOfChunks; i++)
                {
                    cPlanesArray[i] = cPlanesArray[i - 1] + this.DeltaC;
                }

                count = 0;
                foreach (double cPlane in cPlanesArray)
                {
                    if (count++ % 12 == 0)
                        intensities.Append("\r\n");
                    intensities.Append(cPlane.ToString(" 0.0", CultureInfo.InvariantCulture));
                }
            }
            intensities.Append("\r\n");

            double maxValue;

            // A nonzero multiplierFactor is used as the scale directly; otherwise TotalFlux / 1000
            // is used, with 1 when there is no equipment block or the flux reads as 0. Example: a
            // flux of 1500 gives 1.5, so a stored 200 is written as " 300.0".
            if (multiplierFactor == 0)
            {
                if (StdEquipment != null)
                {
                    if (StdEquipment[0].TotalFlux == 0)
                        maxValue = 1;
                    else
                        maxValue = Convert.ToDouble(StdEquipment[0].TotalFlux) / 1000;
                }
                else
                    maxValue = 1;
            }
            else
                maxValue = multiplierFactor;

            // One row per chunk from IValues, each holding the NrGAngles values of one C-plane.
            foreach (double[] gAngle in IValues)
            {
                count = 0;
                foreach (double gAngleValue in gAngle)
                {
                    double gAngleCalcValue = gAngleValue;

                    intensities.Append((gAngleCalcValue * maxValue).ToString(" 0.0", CultureInfo.InvariantCulture));
                    if (++count % 8 == 0) intensities.Append("\r\n");
                }
                intensities.Append("\r\n");
            }

            // As in the other writers, the result also replaces m_FileData.
            return m_FileData = encoding.GetBytes(intensities.ToString());
        }
        #endregion ies02

        #region LDT
        /// <summary>
        /// Returns the intensities as ldt format.
        /// </summary>
        /// <returns>byte array representing the intensities</returns>
        byte[] ConvertToLDT()
        {
            StringBuilder intensities = new StringBuilder();
            ASCIIEncoding encoding = new ASCIIEncoding();

            // Rejoins the current lines, so values changed through the setters appear in the
            // output; AppendLine ends each line with Environment.NewLine whatever the file used.
            foreach (string line in m_FileContent)
                intensities.AppendLine(line);

            return m_FileData = encoding.GetBytes(intensities.ToString());
        }
        #endregion ldt

        #endregion convert methods

        #region public/internal attributes
        string m_FileName = String.Empty;

        private byte[] m_FileData = new byte[0];

        /// <summary>
        /// Starts empty, so reading any content property before a load throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string[] m_FileContent = new string[0];

        /// <summary>
        /// 0 means the IES scale is derived from TotalFlux; any other value is used as the scale as
        /// it is.
        /// </summary>
        public double multiplierFactor = 0;
        
        public int fileCount = 0;
        #endregion internal attributes

        #region Subclasses

        /// <summary>
        /// Read-only view of one equipment block: six consecutive lines starting at 26 + 6 * index
        /// in the line array it was given.
        /// </summary>
        public class PhotometryStdEquipment
        {
            readonly string[] m_FileData;
            readonly long m_Index;

            public PhotometryStdEquipment(long index, string[] fileData)
            {
                m_Index = index;
                // Keeps the caller's array reference, not a copy, so each property reads whatever
                // that array holds when it is called.
                m_FileData = fileData;
            }

            public PhotometryStdEquipment()
            {

            }

            public int NrLamps
            {
                get
                {
                    return Convert.ToInt32(m_FileData[m_Index * 6 + 26]); 
                }
            }

            public string LampType
            {
                get 
                {
                    return m_FileData[m_Index * 6 + 27]; 
                }
            }

            public long TotalFlux
            {
                get 
                {
                    long totalFlux = 0;

                    // ParseToInt64 keeps the integer part before the first "," or ".", so "1250,5"
                    // gives 1250, and leaves 0 when the text cannot be parsed.
                    ParseToInt64(m_FileData[m_Index * 6 + 28], out totalFlux);
                    
                    return Convert.ToInt64(totalFlux); 
                }
            }

            public string LampColor
            {
                get
                {
                    return m_FileData[m_Index * 6 + 29]; 
                }
            }

            public string ColorIndex
            {
                get
                {
                    return m_FileData[m_Index * 6 + 30]; 
                }
            }

            public double TotalLoad
            {
                get 
                {
                    // Unlike TotalFlux, this throws on text that does not parse.
                    return double.Parse(m_FileData[m_Index * 6 + 31].Replace(',', '.'), CultureInfo.InvariantCulture); 
                }
            }
        }
        #endregion subclasses

        #region private helpers
        /// <summary>
        /// Uses the same comma handling as the property getters, but any parse failure is caught
        /// and reported through the return value, with value set to 0.
        /// </summary>
        private static bool ParseToDouble(string text, out double value)
        {
            bool result = true;

            try
            {
                value = double.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                value = 0d;
                result = false;
            }

            return result;
        }

        private static bool ParseToInt64(string text, out long value)
        {
            bool result = true;

            try
            {
                // Only the part before the first comma or point is parsed, truncating rather than
                // rounding: "99.9" gives 99 and "-5.7" gives -5. Empty text, null text and values
                // beyond the long range all land in the catch.
                value = long.Parse(text.Split(new char[] { ',', '.' })[0], CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                value = 0;
                result = false;
            }

            return result;
        }
        #endregion private helpers
    }
}
