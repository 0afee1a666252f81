/*
 * Round-trip tests for DeCompressor, each using a fresh temporary folder from NewFolder. Byte
 * arrays and files are zipped and read back. An archive built directly with SharpZipLib's
 * ZipOutputStream checks where entries are extracted, and missing inputs must return false rather
 * than throw.
 */
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ZipDeCompressor;
using Xunit;

namespace Tests
{
    public class Part012Tests
    {
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void BytesAreZippedAndUnzippedBack()
        {
            string zip = Path.Combine(NewFolder(), "bytes.zip");
            List<byte[]> input = new List<byte[]> { new byte[] { 1, 2, 3 }, new byte[] { 4, 5 } };
            // The byte arrays come back in the same order and content.
            Assert.True(DeCompressor.CompressToFile(zip, input));

            List<byte[]> output;
            Assert.True(DeCompressor.DecompressToBytesList(zip, out output));
            Assert.Equal(input, output);
        }

        [Fact]
        public void FilesAreZippedAndUnzippedIntoAFolder()
        {
            string folder = NewFolder();
            string a = Path.Combine(folder, "a.ldt");
            string b = Path.Combine(folder, "b.txt");
            File.WriteAllText(a, "LDT");
            File.WriteAllText(b, "text");
            string zip = Path.Combine(folder, "files.zip");
            Assert.True(DeCompressor.CompressToFile(zip, new List<string> { a, b }));

            List<string> files;
            string target = Path.Combine(folder, "out");
            Assert.True(DeCompressor.DecompressToDirectory(zip, target, out files));
            // The out list gives full target paths in archive order.
            Assert.Equal(new[] { Path.Combine(target, "a.ldt"), Path.Combine(target, "b.txt") }, files);
            Assert.Equal("text", File.ReadAllText(Path.Combine(target, "b.txt")));
        }

        [Fact]
        public void EntriesInSubfoldersStayInsideTheTarget()
        {
            string folder = NewFolder();
            string zip = Path.Combine(folder, "tree.zip");
            // The archive is built directly so it can hold an entry whose name steps above the
            // target folder.
            using (ZipOutputStream stream = new ZipOutputStream(File.Create(zip)))
            {
                foreach (string name in new[] { "sub/inner.txt", "../outside.txt" })
                {
                    stream.PutNextEntry(new ZipEntry(name));
                    stream.Write(new byte[] { 65 }, 0, 1);
                }
            }

            List<string> files;
            string target = Path.Combine(folder, "out");
            Assert.True(DeCompressor.DecompressToDirectory(zip, target, out files));
            // Only the subfolder entry is extracted and listed; the "../" entry is left out, yet
            // the call still returns true.
            Assert.Equal(new[] { Path.Combine(target, "sub", "inner.txt") }, files);
            // Nothing was written beside the target, in the folder one level up.
            Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));
        }

        [Fact]
        public void MissingArchiveIsRefused()
        {
            List<byte[]> output;
            Assert.False(DeCompressor.DecompressToBytesList(Path.Combine(NewFolder(), "none.zip"), out output));
            // Compressing a file path that does not exist returns false.
            Assert.False(DeCompressor.CompressToFile(Path.Combine(NewFolder(), "x.zip"), Path.Combine(NewFolder(), "missing.txt")));
        }
    }
}
