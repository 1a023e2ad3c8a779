namespace Voice_Analysis
{
    /// <summary>
    /// Names of the program's folders, each with the separator that joins it to its parent, as
    /// VAApplication.AudioSampleDirectory appends it.
    /// </summary>
    public static class DirectorySpecifications
    {
        public const string Samples = "\\Samples";
    }
}
