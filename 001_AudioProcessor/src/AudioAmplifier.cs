/*
 * Raises an audio file's level by a decibel gain in two reads: one finds the largest absolute
 * sample, the next writes every sample scaled, with the gain lowered if it would clip.
 */
using NAudio.Dsp;
using NAudio.Wave;
using System;

namespace AudioProcessor
{
    internal class AudioAmplifier
    {
        public void AmplifyWav(string inputPath, string outputPath, double desiredDbGain)
        {

            // Decibels to amplitude ratio: +6 dB gives 10^(6/20) ≈ 1.995.
            double linearGainFactor = Math.Pow(10, desiredDbGain / 20.0);
            float peak = 0f;

            using (var reader = new AudioFileReader(inputPath))
            {
                float[] buffer = new float[reader.WaveFormat.SampleRate];
                int read;
                while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < read; i++)
                    {
                        float sample = Math.Abs(buffer[i]);
                        if (sample > peak) peak = sample;
                    }
                }

                // Caps the gain so the peak lands at full scale: peak 0.8 at factor 2.0 gives 1.6,
                // so the factor becomes 1.25. Silence has peak 0 and skips this.
                if (peak * linearGainFactor > 1.0)
                {
                    linearGainFactor = 1.0f / peak;
                    Console.WriteLine($"Warning: Desired gain caused clipping. Applying max possible gain: {20 * Math.Log10(linearGainFactor):F2} dB");
                }

                // Rewinds for the second pass; otherwise nothing would be written.
                reader.Position = 0;

                using (var writer = new WaveFileWriter(outputPath, reader.WaveFormat))
                {
                    while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        for (int i = 0; i < read; i++)
                            buffer[i] *= (float)linearGainFactor;

                        writer.WriteSamples(buffer, 0, read);
                    }
                }
            }

            Console.WriteLine($"Successfully amplified '{inputPath}' to '{outputPath}' with gain factor {linearGainFactor:F4}.");
        }

    }
}
