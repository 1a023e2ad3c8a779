/*
 * Selects the output format AudioMixer.GenerateAudioProgram produces: WAV or MP3.
 */
namespace AudioProcessor
{
    public enum AudioGenerationMode
    {
        WAV = 0,
        MP3 = 1
    }
}
