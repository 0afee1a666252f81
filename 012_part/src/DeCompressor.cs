/*
 * Writes ZIP archives from byte arrays or files on disk, and reads them back into byte arrays or
 * into a target directory, using SharpZipLib streams. Each public method opens a single static
 * output or input stream, writes or reads entries through the private helpers, then closes that
 * stream in the same call. Open calls first close any stream left in the field, so all callers
 * share one output stream and one input stream. CompressionLevel is read only when an output
 * stream is opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace ZipDeCompressor
{
    public static partial class DeCompressor
    {
        /// <summary>
        /// Block length in bytes for streamed copying: a 2500-byte file is read as 1024, 1024 and
        /// 452 bytes, then a read of 0 ends the loop.
        /// </summary>
        private const Int32 _blockSize = 1024;

        /// <summary>
        /// Applied through SetLevel only when OpenOutStream runs, so a change affects the next
        /// archive, not one being written.
        /// </summary>
        public static Int32 CompressionLevel
        {
            get { return _compressionLevel; }
            set { _compressionLevel = value; }
        }

        // 압축처리 (바이트 배열 입력)
        public static Boolean CompressToFile(String targetFileName, Byte[] bytes)
        {
            // The only entry is named "File1", so the original file name is not kept in the
            // archive.
            Boolean result = false;
            if (OpenOutStream(targetFileName))
            {
                if (WriteEntry(bytes, "File1"))
                    result = true;
                CloseOutStream();
            }
            return result;
        }

        // 압축처리 (단일 파일 입력) - 한번에 읽어 주었음...
        public static Boolean CompressToFile(String targetFileName, String sourceFileName)
        {
            Boolean result = false;
            if (OpenOutStream(targetFileName))
            {
                // Any exception, such as a missing source file, is swallowed and gives false, but
                // the target file has already been created and is still finished and closed.
                try
                {
                    Byte[] bytes = File.ReadAllBytes(sourceFileName);
                    WriteEntry(bytes, Path.GetFileName(sourceFileName));
                    result = true;
                }
                catch { }
                finally
                {
                    CloseOutStream();
                }
            }
            return result;
        }

        // 압축처리 (바이트 집합 입력)
        public static Boolean CompressToFile(String targetFileName, List<Byte[]> bytesList)
        {
            Boolean result = false;
            if (OpenOutStream(targetFileName))
            {
                // Entries are named File0, File1 and so on by position. The count reaches the list
                // length only if every WriteEntry succeeded, so an empty list still returns true
                // and leaves an archive with no entries.
                Int32 count = 0;
                foreach (Byte[] bytes in bytesList)
                {
                    if (!WriteEntry(bytes, String.Format("File{0}", count)))
                        break;
                    else
                        count++;
                }
                if (count == bytesList.Count)
                    result = true;
                CloseOutStream();
            }
            return result;
        }

        // 압축처리 (다중파일 입력)
        public static Boolean CompressToFile(String targetFileName, List<String> listFileNames)
        {
            Boolean result = false;
            if (OpenOutStream(targetFileName))
            {
                // A failure while reading any source file stops the loop, and entries written
                // before it stay in the closed archive. Entries are named by file name only, so
                // two sources with the same name in different folders give duplicate entry names.
                try
                {
                    foreach (String fileName in listFileNames)
                    {
                        Byte[] bytes = File.ReadAllBytes(fileName);
                        WriteEntry(bytes, Path.GetFileName(fileName));
                    }
                    result = true;
                }
                catch { }
                finally
                {
                    CloseOutStream();
                }
            }
            return result;
        }

        // 압축 해제처리 bytes 목록 출력
        public static Boolean DecompressToBytesList(String sourceFileName, out List<Byte[]> listBytes)
        {
            Boolean result = false;
            listBytes = new List<byte[]>();
            if (OpenInStream(sourceFileName))
            {
                // With no catch block, a read error propagates to the caller after the finally
                // block closes the stream. Entries that ReadEntry rejects, such as empty ones, are
                // left out, so list positions need not match entry positions.
                try
                {
                    ZipEntry ze;
                    while ((ze = _zipInStream.GetNextEntry()) != null)
                    {
                        Byte[] bytes;
                        if (ReadEntry(ze, out bytes))
                        {
                            listBytes.Add(bytes);
                        }
                    }
                    result = true;
                }
                finally
                {
                    CloseInStream();
                }
            }
            return result;
        }

        // 압축 해제처리 특정 디렉토리에 저장
        public static Boolean DecompressToDirectory(String sourceFileName,
                                                    String targetDirectory,
                                                    out List<String> listFileNames)
        {
            Boolean result = false;
            listFileNames = new List<string>();
            if (OpenInStream(sourceFileName))
            {
                try
                {
                    // Creating the directory inside the try means a failure here also returns
                    // false through the catch.
                    Directory.CreateDirectory(targetDirectory);
                    ZipEntry ze;
                    while ((ze = _zipInStream.GetNextEntry()) != null)
                    {
                        Byte[] bytes;
                        if (ReadEntry(ze, out bytes))
                        {
                            String fileName = Path.Combine(targetDirectory, ze.Name);
                            // Entries whose names resolve outside the target, such as "../x.txt",
                            // are skipped without an error.
                            if (!IsInsideDirectory(targetDirectory, fileName))
                                continue;
                            // Entry names can contain subfolders, so the parent folder of each
                            // file is created before writing.
                            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                            File.WriteAllBytes(fileName, bytes);
                            listFileNames.Add(fileName);
                        }
                    }
                    result = true;
                }
                catch
                {
                    // Files written before the failure remain on disk and stay listed in
                    // listFileNames.
                    result = false;
                }
                finally
                {
                    CloseInStream();
                }
            }
            return result;
        }

        #region ▲ 내부처리용 메서드(Method)

        private static Boolean OpenOutStream(String targetFileName)
        {
            return OpenOutStream(targetFileName, String.Empty);
        }
        /// <summary>
        /// Both paths are made absolute before comparing. The trailing separator keeps
        /// "C:\work\outside\a" from matching a base of "C:\work\out". The comparison ignores case.
        /// </summary>
        private static Boolean IsInsideDirectory(String baseDirectory, String path)
        {
            String basePath = Path.GetFullPath(baseDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            String fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        private static Boolean OpenOutStream(String targetFileName, String comment)
        {
            try
            {
                CloseOutStream();
                // File.Create overwrites an existing target file.
                _zipOutStream = new ZipOutputStream(File.Create(targetFileName)); // Open은 Read&Write
                _zipOutStream.SetLevel(CompressionLevel);
                _zipOutStream.SetComment(comment);
                return _zipOutStream.CanWrite;
            }
            catch
            {
                return false;
            }
        }
        private static void CloseOutStream()
        {
            if (_zipOutStream != null)
            {
                // Finish writes the archive's central directory, and Close then closes the
                // underlying file.
                if (!_zipOutStream.IsFinished)
                    _zipOutStream.Finish();
                _zipOutStream.Close();
            }
        }

        /// <summary>
        /// The whole array goes into one entry. The entry is left open and is closed by the next
        /// PutNextEntry or by Finish.
        /// </summary>
        private static Boolean WriteEntry(Byte[] bytes, String name)
        {
            Boolean result = false;
            if ((_zipOutStream != null) && (_zipOutStream.CanWrite))
            {
                ZipEntry zipEntry = new ZipEntry(name);
                _zipOutStream.PutNextEntry(zipEntry);
                _zipOutStream.Write(bytes, 0, bytes.Length);
                result = true;
            }
            return result;
        }
        private static Boolean WriteEntryBlockwise(String fileName)
        {
            Boolean result = false;
            if ((_zipOutStream != null) && (_zipOutStream.CanWrite))
            {
                try
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        // Size is set from the file length before PutNextEntry, so the entry
                        // header already carries the size.
                        ZipEntry zipEntry = new ZipEntry(Path.GetFileName(fileName)) { Size = fs.Length };
                        _zipOutStream.PutNextEntry(zipEntry);
                        Byte[] bytes = new byte[_blockSize];
                        Int32 sizeRead;
                        while ((sizeRead = fs.Read(bytes, 0, bytes.Length)) > 0)
                        {
                            _zipOutStream.Write(bytes, 0, sizeRead);
                        }
                    }
                    result = true;
                }
                catch { }
            }
            return result;
        }

        private static Boolean OpenInStream(String sourceFileName)
        {
            try
            {
                CloseInStream();
                // Closing any earlier input stream first means only one archive is read at a time.
                _zipInStream = new ZipInputStream(File.OpenRead(sourceFileName));
                return _zipInStream.CanRead;
            }
            catch
            {
                return false;
            }
        }
        private static void CloseInStream()
        {
            if (_zipInStream != null)
                _zipInStream.Close();
        }
        /// <summary>
        /// The stream is positioned at the entry that GetNextEntry returned, so the entry argument
        /// is only checked for null. Read returns 0 at the end of that entry's data.
        /// </summary>
        private static Boolean ReadEntry(ZipEntry entry, out Byte[] bytes)
        {
            Boolean result = false;
            bytes = null;
            if ((_zipInStream != null) && (_zipInStream.CanRead)
                && (_zipInStream.CanDecompressEntry) && (entry != null))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // Data is copied in chunks of 1048576 bytes (1 MiB) into a growing memory
                    // stream, so the whole entry is held in memory.
                    Byte[] buff = new Byte[1048576];
                    Int32 size;
                    while ((size = _zipInStream.Read(buff, 0, buff.Length)) > 0)
                    {
                        ms.Write(buff, 0, size);
                    }
                    bytes = ms.ToArray();
                    ms.Close();
                }
                // An entry with no data, such as an empty file or a folder entry, gives false even
                // though it was read, and callers skip it.
                result = (bytes.Length > 0);
            }
            return result;
        }
        #endregion
    }


    #region ▲ @Member Variables

    public static partial class DeCompressor
    {
        /// <summary>
        /// Shared by every method in the class: one output and one input archive can be open at a
        /// time.
        /// </summary>
        private static ZipOutputStream _zipOutStream = null;
        private static ZipInputStream _zipInStream = null;

        /// <summary>
        /// Default compression level passed to SetLevel when no other value has been assigned.
        /// </summary>
        private static Int32 _compressionLevel = 6;
    }

    #endregion
}
