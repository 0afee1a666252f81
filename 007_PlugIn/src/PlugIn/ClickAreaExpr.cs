using System.Drawing;

namespace PlugInUtilities
{
    public class ClickAreaExpr
    {
        public ClickAreaExpr()
        {
        }

        public string Language { get;set; }

        public string Control { get; set; }

        public string URL { get; set; }

        /// <summary>
        /// Gets the Location property 
        /// </summary>
        public Point Location
        {
            get { return new Point(PosX, PosY); }
            set
            {
                PosX = value.X;
                PosY = value.Y;
            }
        }

        /// <summary>
        /// Gets and sets the X value in the Location property. 
        /// </summary>
        public int PosX { get; set; }

        /// <summary>
        /// Gets and sets the Y value in the Location property. 
        /// </summary>
        public int PosY { get; set; }

        /// <summary>
        /// Gets the Size property 
        /// </summary>
        public Size Size
        {
            get { return new Size(SizeX, SizeY); }
            set
            {
                SizeX = value.Width;
                SizeY = value.Height;
            }
        }

        /// <summary>
        /// Gets and sets the X value in the Size property. 
        /// </summary>
        public int SizeX { get; set; }

        /// <summary>
        /// Gets and sets the Y value in the Size property. 
        /// </summary>
        public int SizeY { get; set; }

    }
}
