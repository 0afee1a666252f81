/*
 * Each property reads and parses one entry of an equipment block from a shared string array on
 * every access. Blocks are six entries long and begin at entry 26, so index 1 covers entries 32 to
 * 37.
 */
using System;

namespace PhotometryExport
{
    public class PhotometryStdEquipment
    {
        private readonly string[] _fileData;
        private readonly long _index;

        public PhotometryStdEquipment(long index, string[] fileData)
        {
            _index = index;
            _fileData = fileData;
        }

        /// <summary>
        /// Leaves the array null, so the properties need an instance built with the other
        /// constructor.
        /// </summary>
        public PhotometryStdEquipment()
        {
        }

        public int NrLamps
        {
            get
            {
                // Convert.ToInt32 throws if the entry is not a whole number.
                return Convert.ToInt32(_fileData[(_index * 6) + 26]);
            }
        }

        public string LampType
        {
            get
            {
                return _fileData[(_index * 6) + 27];
            }
        }

        public long TotalFlux
        {
            get
            {
                long result;
                PhotometricConverter.ParseToInt64(_fileData[(_index * 6) + 28], out result);
                return result;
            }
        }

        public string LampColor
        {
            get
            {
                return _fileData[(_index * 6) + 29];
            }
        }

        public string ColorIndex
        {
            get
            {
                return _fileData[(_index * 6) + 30];
            }
        }

        public double TotalLoad
        {
            get
            {
                // Commas become dots before invariant parsing, so "12,5" and "12.5" both give
                // 12.5.
                return Convert.ToDouble(_fileData[(_index * 6) + 31].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
