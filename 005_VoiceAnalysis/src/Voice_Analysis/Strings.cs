/*
 * Fixed user-facing texts for messages, progress reports and labels, kept as constants so every
 * caller shows the same wording.
 */
namespace Voice_Analysis
{
    /// <summary>
    /// Messages and labels shown by the program.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Being const, each text is copied into the calling code when it is compiled, so a changed
        /// wording reaches another assembly only after that assembly is rebuilt.
        /// </summary>
        public const string AddBlocksProgress = "Adding audio blocks to the disc.";
        public const string AnalysisComplete = "The analysis is complete.";
        public const string AttemptCancel = "Cancelling, please wait.";
        public const string BadMask = "The selected audio mix has files that cannot be found.";
        public const string BurningProgress = "Burning the disc.";
        public const string CancelAnalysis = "The analysis was cancelled.";
        public const string ClosingProgress = "Closing the disc.";
        public const string CompleteProgress = "The disc is complete.";
        public const string ContinueSample = "Continue";
        /// <summary>
        /// The value is the text for the state with no mix selected.
        /// </summary>
        public const string CurrentMaskCaption = "No mix selected";
        public const string EmptyMask = "The selected mix has no MP3 files.";
        public const string InBurnMode = "A disc is being burned. Please wait until it is finished.";
        public const string IntentMessage = "Recording. Please speak now.";
        public const string NoAnalysis = "Please analyse a sample first.";
        /// <summary>
        /// NoAnalysis, NoAnalysisBurn and NoAnalysisSave share their opening words and differ only
        /// in the action they name.
        /// </summary>
        public const string NoAnalysisBurn = "Please analyse a sample before burning a program.";
        public const string NoAnalysisSave = "Please analyse a sample before saving a program.";
        public const string NoSample = "Please record or open a sample first.";
        public const string NoSampleSave = "There is no sample to save.";
        public const string OpenSampleComplete = "The sample is open.";
        public const string PreparingProgress = "Preparing the burn.";
        public const string PreviousSampleUnsaved = "The current sample has not been saved.";
        public const string SampleComplete = "The sample is complete.";
        /// <summary>
        /// Holds only the unit word, with no number and no leading space.
        /// </summary>
        public const string SampleLengthUnit = "seconds";
        public const string SaveAudioComplete = "The audio program is saved.";
        public const string SaveImprintComplete = "The imprinting program is saved.";
        public const string SaveSample = "Save Sample";
        public const string SaveSampleComplete = "The sample is saved.";
        public const string ToolChange = "The toolbar layout is reset; it takes effect on the next start.";
    }
}
