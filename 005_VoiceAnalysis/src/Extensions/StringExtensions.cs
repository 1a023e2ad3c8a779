using System;
using System.IO;

namespace Extensions
{
    /// <summary>
    /// Names of the program's temporary files.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The path of a file in the program's temporary folder, which is created when missing.
        /// </summary>
        public static string GetTempFilePath(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Voice Analysis");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        public static string GetDateTimeString(DateTime value)
        {
            return value.ToString("yyyyMMdd_HHmmss");
        }

        /// <summary>
        /// The same path with the extension of a combined program, .tmp.
        /// </summary>
        public static string ToTemporaryFile(this string fileName)
        {
            return Path.ChangeExtension(fileName, ".tmp");
        }

        /// <summary>
        /// The same path with the extension of a program mixed with its foreground, .mix.
        /// </summary>
        public static string ToMixFile(this string fileName)
        {
            return Path.ChangeExtension(fileName, ".mix");
        }

        public static string ToTemporaryFilename(this string fileName)
        {
            return Path.GetFileName(fileName.ToTemporaryFile());
        }

        public static string ToMixFilename(this string fileName)
        {
            return Path.GetFileName(fileName.ToMixFile());
        }
    }
}
