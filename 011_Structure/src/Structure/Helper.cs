using System;
using Dial.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Structure
{
    /// <summary>
    /// Helper functions of the tool: files and bytes, pictures, serialization and small control jobs.
    /// </summary>
    public static class Helper
    {
        #region Files and bytes

        /// <summary>
        /// Reads the content of a file
        /// </summary>
        public static byte[] File2Bytes(string fileName)
        {
            return System.IO.File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Writes bytes into a file (an existing file is overwritten)
        /// </summary>
        public static void Bytes2File(byte[] content, string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, content);
        }

        /// <summary>
        /// Makes a valid file name of a text: characters a file name cannot hold become '_'
        /// </summary>
        public static string CreateProperFileName(string name)
        {
            char[] chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // the characters Windows does not take in file names, and those of this system
                if ("\\/:*?\"<>|".IndexOf(chars[i]) >= 0 || Array.IndexOf(Path.GetInvalidFileNameChars(), chars[i]) >= 0)
                    chars[i] = '_';
            }
            return new string(chars);
        }

        /// <summary>
        /// Cuts a text to the given maximum length
        /// </summary>
        public static string ShortenString(string text, int maxLength)
        {
            if (text != null && text.Length > maxLength)
                return text.Substring(0, maxLength);
            return text;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serializes an object into a file
        /// </summary>
        public static void Serialize(object content, string fileName)
        {
            FileUtilities.Serialize(content, fileName);
        }

        /// <summary>
        /// Deserializes an object from a file
        /// </summary>
        public static object Deserialize(string fileName)
        {
            return FileUtilities.Deserialize(fileName);
        }

        /// <summary>
        /// Deserializes an object from bytes
        /// </summary>
        public static object Deserialize(byte[] content)
        {
            return DataStreamUtilities.Deserialize(content);
        }

        #endregion

        #region Pictures

        /// <summary>
        /// Makes a picture of the bytes of a picture file
        /// </summary>
        public static Image Bytes2Image(byte[] content)
        {
            // the stream must stay open as long as the image lives
            MemoryStream stream = new MemoryStream(content);
            return Image.FromStream(stream);
        }

        /// <summary>
        /// Makes the light-distribution (LDC) picture of the bytes of a photometry file, drawn by Ralneren
        /// </summary>
        /// <param name="content">The bytes of the photometry file</param>
        /// <param name="width">The width (and height) of the picture</param>
        public static Image GetLdcImage(byte[] content, int width)
        {
            return new Dial.Photometry.Photometry(content).GetPictureAsBitmap(Dial.Ralneren.UnifiedLuminaireData.PictureFormat.Png, width);
        }

        /// <summary>
        /// Shrinks the picture of a file node until it fits the given size: first saved as JPEG with falling
        /// quality down to the minimum quality, then with smaller dimensions. A picture that fits is left as it is.
        /// </summary>
        /// <param name="maxSize">The largest number of bytes the picture may have</param>
        /// <param name="minQuality">The lowest JPEG quality (0..100) the picture may be saved with</param>
        /// <param name="changeExtension">Whether the file name gets the extension .jpg when the picture is saved anew</param>
        /// <param name="file">The file node holding the picture</param>
        public static void ResizeImageToSave(long maxSize, long minQuality, bool changeExtension, File file)
        {
            if (file == null || file.BinaryContent == null || file.BinaryContent.LongLength <= maxSize)
                return;

            ImageCodecInfo jpegCodec = null;
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                if (codec.FormatID == ImageFormat.Jpeg.Guid)
                    jpegCodec = codec;
            }

            byte[] result = null;
            using (Image original = Bytes2Image(file.BinaryContent))
            {
                double scale = 1.0;
                while (result == null || result.LongLength > maxSize)
                {
                    int width = Math.Max(1, (int)(original.Width * scale));
                    int height = Math.Max(1, (int)(original.Height * scale));
                    using (Bitmap bitmap = new Bitmap(original, width, height))
                    {
                        for (long quality = 100; quality >= minQuality; quality -= 10)
                        {
                            result = SaveJpeg(bitmap, jpegCodec, quality);
                            if (result.LongLength <= maxSize)
                                break;
                        }
                    }
                    if (width == 1 && height == 1)
                        break;
                    scale *= 0.8;
                }
            }

            file.BinaryContent = result;
            if (changeExtension)
                file.FileName = Path.ChangeExtension(file.FileName, ".jpg");
        }

        private static byte[] SaveJpeg(Image image, ImageCodecInfo jpegCodec, long quality)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                if (jpegCodec != null)
                {
                    EncoderParameters parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                    image.Save(stream, jpegCodec, parameters);
                }
                else
                {
                    image.Save(stream, ImageFormat.Jpeg);
                }
                return stream.ToArray();
            }
        }

        #endregion

        #region Controls

        /// <summary>
        /// Widens the drop down list of a combo box so that its longest entry can be read
        /// </summary>
        public static void SetDropdownWidth(ComboBox comboBox)
        {
            int width = comboBox.Width;
            using (Graphics graphics = comboBox.CreateGraphics())
            {
                foreach (object item in comboBox.Items)
                {
                    int itemWidth = (int)graphics.MeasureString(comboBox.GetItemText(item), comboBox.Font).Width
                        + SystemInformation.VerticalScrollBarWidth;
                    if (itemWidth > width)
                        width = itemWidth;
                }
            }
            comboBox.DropDownWidth = width;
        }

        /// <summary>
        /// Tells whether text or a file is dragged onto a control
        /// </summary>
        public static DragDropEffects HandleDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text) || e.Data.GetDataPresent(DataFormats.FileDrop))
                return DragDropEffects.Copy;
            return DragDropEffects.None;
        }

        /// <summary>
        /// Gives back the text dropped onto a control: the text itself or the content of a dropped text file
        /// </summary>
        public static object HandleDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
                return (string)e.Data.GetData(DataFormats.Text);
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (fileNames != null && fileNames.Length > 0)
                    return System.IO.File.ReadAllText(fileNames[0]);
            }
            return string.Empty;
        }

        #endregion
    }
}
