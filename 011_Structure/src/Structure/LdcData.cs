/*
 * Holds a fixed set of LDC values: case and LEO sizes, shape and distribution type ids, heights in
 * the C0, C90, C180 and C270 planes, lamp count and name, total load, an image and an error flag.
 */
using System;
using System.Drawing;

namespace Structure
{
    /// <summary>
    /// class for holding data from the LDC file
    /// </summary>
    public class LdcData
    {
        // parameter list for easy construction
        public LdcData(double caseSizeX, double caseSizeY, double caseSizeZ, double leoSizeX, double leoSizeY, double leoSizeZ,
            int shape2DId, double c0Height, double c90Height, double c180Height, double c270Height, int nrLamps,
            double totalLoad, Boolean hasError, Image image, int lumDistTypeId, string lampName)
        {
            // Parameter order differs from property order; lumDistTypeId comes after image, so
            // positional calls must follow the parameter list. The image reference is stored as
            // passed.
            this.CaseSizeX = caseSizeX;
            this.CaseSizeY = caseSizeY;
            this.CaseSizeZ = caseSizeZ;
            this.LeoSizeX = leoSizeX;
            this.LeoSizeY = leoSizeY;
            this.LeoSizeZ = leoSizeZ;
            this.Shape2DId = shape2DId;
            this.LumDistTypeId = lumDistTypeId;
            this.C0Height = c0Height;
            this.C90Height = c90Height;
            this.C180Height = c180Height;
            this.C270Height = c270Height;
            this.LampName = lampName;
            this.NrLamps = nrLamps;
            this.TotalLoad = totalLoad;
            this.Image = image;
            this.HasError = hasError;
        }

        /// <summary>
        /// All setters are private and only the constructor assigns them, so values do not change
        /// after construction.
        /// </summary>
        public int LumDistTypeId { get; private set;}
        public Boolean HasError { get; private set; }
        public double CaseSizeX { get; private set; }
        public double CaseSizeY { get; private set; }
        public double CaseSizeZ { get; private set; }
        public double LeoSizeX { get; private set; }
        public double LeoSizeY { get; private set; }
        public double LeoSizeZ { get; private set; }
        public int Shape2DId { get; private set; }
        public double C0Height { get; private set; }
        public double C90Height { get; private set; }
        public double C180Height { get; private set; }
        public double C270Height { get; private set; }
        public int NrLamps { get; private set; }
        public double TotalLoad { get; private set; }
        public Image Image { get; private set; }
        public String LampName { get; private set; }


    }
}
