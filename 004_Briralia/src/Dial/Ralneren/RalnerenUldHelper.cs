using System;
using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace Dial.Ralneren
{
	public static class RalnerenUldHelper
	{
		// Image OLE converter
		private class ImageOLEConverter : System.Windows.Forms.AxHost
		{
			public static readonly ImageOLEConverter Instance = new ImageOLEConverter();

			private ImageOLEConverter() : base("00000000-0000-0000-0000-000000000000")
			{
			}

			public Image GetPictureFromIPicture(IPicture picture)
			{
				return  AxHost.GetPictureFromIPicture(picture);
			}
		}

		/// <summary>
		/// Get .NET Image representation from IPicture.
		/// </summary>
		/// <param name="picture">The IPicture picture.</param>
		/// <returns>The .NET Image representation of the specified IPicture.</returns>
		public static Image GetPictureFromIPicture(IPicture picture)
		{
			return ImageOLEConverter.Instance.GetPictureFromIPicture(picture);
		}

		#region Creating, converting colours and time-stamps

		/// <summary>
		/// Create time-stamp.
		/// </summary>
		/// <param name="dateTime">Custom date-time.</param>
		/// <returns>Time-stamp of the specified parameter.</returns>
		private static int CreateTimeStamp (DateTime dateTime)
		{
			return (int) ( dateTime.Day % 10 + dateTime.Day / 10 * 16 +
				dateTime.Month % 10 * Math.Pow(16, 2) + dateTime.Month / 10 * Math.Pow(16, 3) +
				dateTime.Year % 10 * Math.Pow(16, 4) + dateTime.Year % 100 / 10 * Math.Pow(16, 5) +
				dateTime.Year % 1000 / 100 * Math.Pow(16, 6) + dateTime.Year / 1000 * Math.Pow(16, 7) );
		}

		/// <summary>
		/// Get time-stamp.
		/// </summary>
		/// <returns>Time-stamp of the computer.</returns>
		public static int GetTimeStamp ()
		{
			return CreateTimeStamp(DateTime.Now);
		}

		/// <summary>
		/// Get time-stamp.
		/// </summary>
		/// <param name="dateTime">Special time.</param>
		/// <returns>Time-stamp of the parameter.</returns>
		public static int GetTimeStamp (DateTime dateTime)
		{
			return CreateTimeStamp(dateTime.Date);
		}

		/// <summary>
		/// Create OLE colour.
		/// </summary>
		/// <param name="red">Red component (0..255).</param>
		/// <param name="green">Green component (0..255).</param>
		/// <param name="blue">Blue component (0..255).</param>
		/// <returns>OLE colour of the parameters.</returns>
		public static int GetOleColour(byte red, byte green, byte blue)
		{
			return Convert.ToInt32(String.Format("{0:x2}", blue) + String.Format("{0:x2}", green) + String.Format("{0:x2}", red),16);
		}

		/// <summary>
		/// Get RGB colour.
		/// </summary>
		/// <param name="oleColour">OLE colour (0..16777215).</param>
		/// <returns>RGB Colour (array.Count=3) of the OLE colour.</returns>
		public static byte[] GetRgbColour(int oleColour)
		{
			Color rgbColor = ColorTranslator.FromOle(oleColour);
			byte[] source = { rgbColor.R, rgbColor.G, rgbColor.B } ;
			return source;
		}
		#endregion
	}
}
