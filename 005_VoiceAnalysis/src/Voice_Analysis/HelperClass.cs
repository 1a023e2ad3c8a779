namespace Voice_Analysis
{
    /// <summary>
    /// State shared by the menus and the audio code.
    /// </summary>
    public static class HelperClass
    {
        /// <summary>
        /// "Vowel" or "Affirmation": the kind of sample being taken or opened.
        /// </summary>
        public static string CaptureType { get; set; }

        public static bool IsImprint { get; set; }

        public static bool IsMP3 { get; set; }

        public static bool IsRepeating { get; set; }
    }
}
