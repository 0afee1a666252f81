// Stand-in for the Ralneren host's COM API (Dial.Ralneren.UnifiedLuminaireData): a light-emitting object reads
// EULUMDAT (LDT) photometry into its PhotometricObj and writes it back; other formats are kept as bytes.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A light-emitting object with its photometry.
    /// </summary>
    public interface ILightEmittingObj7
    {
        /// <summary>
        /// The photometry as planes, angles and intensities (empty when the photometry is no EULUMDAT).
        /// </summary>
        PhotometricObj PhotometricObj { get; }

        /// <summary>
        /// Loads a photometry file.
        /// </summary>
        void LoadFile(string fileName);

        /// <summary>
        /// Loads a photometry file's bytes (a byte[]).
        /// </summary>
        void LoadFromSafearray(ref object data);

        /// <summary>
        /// The photometry as a file's bytes (a byte[]): EULUMDAT built from the PhotometricObj,
        /// or the bytes as loaded when they are no EULUMDAT.
        /// </summary>
        /// <param name="format">The file format asked for; the stand-in writes EULUMDAT only.</param>
        object SaveAsSafearray(int format);

        /// <summary>
        /// The light-distribution (LVK) picture as a picture file's bytes (a byte[]).
        /// </summary>
        /// <param name="pictureFormat">The picture's format.</param>
        /// <param name="pictureSize">The picture's width and height in pixels.</param>
        object GetLVKPictureAsSafearray(PictureFormat pictureFormat, int pictureSize);
    }

    /// <summary>
    /// The light-emitting object as the interop library names it.
    /// </summary>
    [ComImport, Guid("6C1B2D40-8E0F-4F57-9A3E-1D0C7A52B103"), CoClass(typeof(LightEmittingObjClass))]
    public interface LightEmittingObj : ILightEmittingObj7
    {
    }

    /// <summary>
    /// The light-emitting object.
    /// </summary>
    public class LightEmittingObjClass : LightEmittingObj
    {
        #region Fields
        private PhotometricObj m_PhotometricObj = new PhotometricObj();
        private byte[] m_Content = null;
        #endregion

        #region ILightEmittingObj7
        public PhotometricObj PhotometricObj
        {
            get { return m_PhotometricObj; }
        }

        public void LoadFile(string fileName)
        {
            Load(File.ReadAllBytes(fileName));
        }

        public void LoadFromSafearray(ref object data)
        {
            Load((byte[])data);
        }

        public object SaveAsSafearray(int format)
        {
            if (m_PhotometricObj.IsEulumdat)
            {
                return m_PhotometricObj.ToEulumdat();
            }
            return m_Content == null ? new byte[0] : (byte[])m_Content.Clone();
        }

        public object GetLVKPictureAsSafearray(PictureFormat pictureFormat, int pictureSize)
        {
            if (m_Content == null)
            {
                throw new InvalidOperationException("No photometry loaded.");
            }

            // The stand-in draws no light distribution: a blank picture of the asked size and format.
            using (Bitmap picture = new Bitmap(pictureSize, pictureSize))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(picture))
                {
                    graphics.Clear(Color.White);
                }
                picture.Save(stream, GetImageFormat(pictureFormat));
                return stream.ToArray();
            }
        }
        #endregion

        #region Helpers
        private void Load(byte[] content)
        {
            m_Content = (byte[])content.Clone();
            m_PhotometricObj = PhotometricObj.FromEulumdat(m_Content);
        }

        private static ImageFormat GetImageFormat(PictureFormat pictureFormat)
        {
            switch (pictureFormat)
            {
                case PictureFormat.Jpeg:
                    return ImageFormat.Jpeg;
                case PictureFormat.Png:
                    return ImageFormat.Png;
                case PictureFormat.Gif:
                    return ImageFormat.Gif;
                default:
                    return ImageFormat.Bmp;
            }
        }
        #endregion
    }
}
