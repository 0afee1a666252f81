/*
 * Writes a small EULUMDAT text to a temporary file and loads it as Photometry. It checks that the
 * rendered picture has the asked size and that a size of 0 is refused with ArgumentException. An
 * empty Photometry must give an empty byte array, and constructing one from a deleted path must
 * throw FileNotFoundException.
 */
using System;
using System.Drawing;
using System.IO;
using Dial.Ralneren.UnifiedLuminaireData;
using Xunit;

namespace Tests
{
    public class Part006Tests
    {
        // EULUMDAT of a rotationally symmetric luminaire: one C plane, gamma 0/90/180
        private const string Ldt =
            "Test\r\n1\r\n1\r\n1\r\n0\r\n3\r\n90\r\nR1\r\nDownlight\r\nDL-1\r\ndl.ldt\r\n\r\n" +
            "200\r\n200\r\n90\r\n180\r\n0\r\n0\r\n0\r\n0\r\n0\r\n100\r\n80\r\n1\r\n0\r\n" +
            "1\r\n1\r\nLED\r\n1000\r\n3000\r\n80\r\n10\r\n" +
            "0.5\r\n0.6\r\n0.7\r\n0.8\r\n0.9\r\n0.9\r\n1\r\n1\r\n1\r\n1\r\n" +
            "0\r\n0\r\n90\r\n180\r\n300\r\n120\r\n0\r\n";

        [Fact]
        public void PictureHasTheAskedSize()
        {
            string file = Path.Combine(Path.GetTempPath(), "Part006Tests.ldt");
            File.WriteAllText(file, Ldt);
            try
            {
                Dial.Photometry.Photometry photometry = new Dial.Photometry.Photometry(file);
                using (Bitmap picture = photometry.GetPictureAsBitmap(PictureFormat.Png, 150))
                {
                    Assert.Equal(new Size(150, 150), picture.Size);
                }
                Assert.Throws<ArgumentException>(() => photometry.GetPictureAsByteArray(PictureFormat.Png, 0));
            }
            finally
            {
                File.Delete(file);
            }

            // nothing loaded: no picture
            Assert.Empty(new Dial.Photometry.Photometry().GetPictureAsByteArray(PictureFormat.Bmp, 100));
            // The finally block above has already deleted the file, so the constructor is expected
            // to fail on the missing path.
            Assert.Throws<FileNotFoundException>(() => new Dial.Photometry.Photometry(file));
        }
    }
}
