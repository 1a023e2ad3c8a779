namespace Voice_Analysis
{
    /// <summary>
    /// State shared by the menus and the audio code.
    /// </summary>
    public static class HelperClass
    {
        /// <summary>
        /// "Vowel" or "Affirmation": the kind of sample being taken or opened; a sample that
        /// says neither is the sampler's default 10 s vowel.
        /// </summary>
        public static string CaptureType { get; set; } = "Vowel";

        public static bool IsImprint { get; set; }

        public static bool IsMP3 { get; set; }

        public static bool IsRepeating { get; set; }
    }
}
