using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dial.IO
{
    /// <summary>
    /// Helper methods for files: version strings and serialized objects.
    /// </summary>
    public static class FileUtilities
    {
        /// <summary>
        /// Splits a version string such as "3.2.1.0" into its numbers.
        /// </summary>
        public static int[] VersionToInts(string version)
        {
            string[] parts = version.Split('.');
            int[] numbers = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                numbers[i] = int.Parse(parts[i].Trim());
            }
            return numbers;
        }

        /// <summary>
        /// Writes a serializable object to a file.
        /// </summary>
        public static void Serialize(object value, string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, value);
            }
        }

        /// <summary>
        /// Reads an object from a file written by <see cref="Serialize"/>.
        /// </summary>
        public static object Deserialize(string fileName)
        {
            return DataStreamUtilities.Deserialize(System.IO.File.ReadAllBytes(fileName));
        }
    }

    /// <summary>
    /// Helper methods for data streams.
    /// </summary>
    public static class DataStreamUtilities
    {
        /// <summary>
        /// Reads an object from the bytes of a serialized object.
        /// </summary>
        public static object Deserialize(byte[] content)
        {
            using (MemoryStream stream = new MemoryStream(content))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
