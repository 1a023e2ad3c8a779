namespace Enums
{
    /// <summary>
    /// How the audio program is generated; the WaveformGenerationMode setting holds its value.
    /// </summary>
    public enum WaveformMode
    {
        Normal = 0,
        GoldenSix = 1,
        Legacy = 2
    }
}
