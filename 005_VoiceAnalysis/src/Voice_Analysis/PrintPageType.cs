namespace Voice_Analysis
{
    /// <summary>
    /// The pages of the printed results, in the order they are printed.
    /// </summary>
    public enum PrintPageType
    {
        Title,
        Details,
        Sonogram,
        Linogram,
        Elements
    }
}
