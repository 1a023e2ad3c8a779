using System;

namespace Models
{
    /// <summary>
    /// A saved audio or imprinting program, as FileTracker lists it.
    /// </summary>
    public class TrackedFile
    {
        public string CaptureType { get; set; }
        public string AudioType { get; set; }
        public string ProgramType { get; set; }
        public DateTime SavedAt { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
