using System;
using System.IO;

namespace Voice_Analysis
{
    /// <summary>
    /// The program's folders under the user's profile. Setting a context makes its folder the
    /// current one, so files named without a folder are read and written there.
    /// </summary>
    public static class FileContext
    {
        public enum DirectoryContext
        {
            Mask,
            Mp3,
            Sample,
            Audio,
            Imprint
        }

        public static string GetDirectoryPath(DirectoryContext context)
        {
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Voice Analysis");
            switch (context)
            {
                case DirectoryContext.Mask: return Path.Combine(root, "Mixes");
                case DirectoryContext.Mp3: return Path.Combine(root, "Mp3 Files");
                case DirectoryContext.Sample: return Path.Combine(root, DirectorySpecifications.Samples.TrimStart('\\'));
                case DirectoryContext.Audio: return Path.Combine(root, "Audio Programs");
                default: return Path.Combine(root, "Imprinting Programs");
            }
        }

        public static void SetContext(DirectoryContext context)
        {
            EnsureDirectories();
            Directory.SetCurrentDirectory(GetDirectoryPath(context));
        }

        public static void EnsureDirectories()
        {
            foreach (DirectoryContext context in Enum.GetValues(typeof(DirectoryContext)))
                Directory.CreateDirectory(GetDirectoryPath(context));
        }
    }
}
