namespace Voice_Analysis
{
    public static class StringFormats
    {
        /// <summary>
        /// {0} the file name, {1} its playing time.
        /// </summary>
        public const string MaskItemFormatValid = "{0} ({1})";

        /// <summary>
        /// {0} the file name.
        /// </summary>
        public const string MaskItemFormatInvalid = "{0} (not a valid MP3 file)";
    }
}
