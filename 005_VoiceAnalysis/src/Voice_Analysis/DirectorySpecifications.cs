namespace Voice_Analysis
{
    /// <summary>
    /// Names of the program's folders.
    /// </summary>
    public static class DirectorySpecifications
    {
        public const string Samples = "Samples";
    }
}
