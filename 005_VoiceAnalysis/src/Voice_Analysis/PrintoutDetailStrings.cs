/*
 * Public constants only, with no logic; NoClient is the one text that is not a caption ending in a
 * colon.
 */
namespace Voice_Analysis
{
    /// <summary>
    /// Captions of the details on the printed results.
    /// </summary>
    public static class PrintoutDetailStrings
    {
        /// <summary>
        /// As const values these are compiled into every caller, so a change reaches other
        /// assemblies only after they are rebuilt.
        /// </summary>
        public const string DateCaption = "Date:";
        public const string NameCaption = "Name:";
        public const string NoClient = "No client details";
        public const string AddressCaption = "Address:";
        public const string PhoneCaption = "Telephone:";
        public const string CellPhoneCaption = "Cell phone:";
        public const string SampleLengthCaption = "Sample length:";
        public const string SampleSizeCaption = "Sample size:";
        public const string ResolutionCaption = "Resolution:";
        public const string DominantNoteCaption = "Dominant note:";
        public const string DominantOctaveCaption = "Dominant octave:";
        public const string MinorNoteCaption = "Minor note:";
        public const string MinorOctaveCaption = "Minor octave:";
    }
}
