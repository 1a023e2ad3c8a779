/*
 * Produces numbered segment file names and writes raw audio streams out as WAV files. Every writer
 * treats the incoming stream as interleaved 16-bit stereo PCM at 44,100 Hz and copies it in
 * 1024-byte chunks into a file of that format in a temp folder. Each one then ends the file with
 * silenceLength seconds of zero samples. The writers differ only in the gain each sample gets:
 * none, a fixed scale, or a scale that follows a sine wave, a gentle ocean swell or a breath-like
 * rise and fall. No state is shared between calls, and each call writes its own named file.
 */
using System;
using System.IO;
using NAudio.Wave;

namespace Extensions
{
    internal static class StreamChainExtension
    {
        /// <summary>
        /// The contents of the incoming array are ignored, and the result always holds 18 names
        /// built from the file name without its folder or extension. For example, "C:\in\talk.mp3"
        /// gives "talk-segment-01.wav" through "talk-segment-18.wav".
        /// </summary>
        internal static string[] GetSegmentFilenames(this string[] value, string filename)
        {
            var _filename = Path.GetFileNameWithoutExtension(filename);
            return new string[]
            {
                $"{_filename}-segment-01.wav",
                $"{_filename}-segment-02.wav",
                $"{_filename}-segment-03.wav",
                $"{_filename}-segment-04.wav",
                $"{_filename}-segment-05.wav",
                $"{_filename}-segment-06.wav",
                $"{_filename}-segment-07.wav",
                $"{_filename}-segment-08.wav",
                $"{_filename}-segment-09.wav",
                $"{_filename}-segment-10.wav",
                $"{_filename}-segment-11.wav",
                $"{_filename}-segment-12.wav",
                $"{_filename}-segment-13.wav",
                $"{_filename}-segment-14.wav",
                $"{_filename}-segment-15.wav",
                $"{_filename}-segment-16.wav",
                $"{_filename}-segment-17.wav",
                $"{_filename}-segment-18.wav",
            };
        }
        /// <summary>
        /// Unlike GetSegmentFilenames, the count here comes from the length of the given array,
        /// whose contents are never read. A five-item array yields names 01 to 05, and an empty
        /// array yields an empty result.
        /// </summary>
        internal static string[] GetSegmentFiles(this string[] value, string filename)
        {

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            int count = value.Length;
            string _filename = Path.GetFileNameWithoutExtension(filename);
            string[] segmentFiles = new string[count];

            for (int i = 0; i < count; i++)
            {
                // D2 pads to at least two digits, so index 0 becomes "01" and index 99 becomes
                // "100". The first 18 names match the fixed list above.
                segmentFiles[i] = $"{_filename}-segment-{i + 1:D2}.wav";
            }

            return segmentFiles;
        }
        /// <summary>
        /// Copies the stream unchanged and then pads it with silence. The silence size uses
        /// BlockAlign, which is 4 bytes for 16-bit stereo, so 2 seconds gives 2 × 44100 × 4 =
        /// 352,800 zero bytes.
        /// </summary>
        public static void WriteToWavFile_Legacy(this Stream stream, string filename, int _silenceLength)
        {
            // The file lands in the folder from GetTempFilePath, the same folder GetSegmentsPath
            // joins names to. Segments written here can therefore later be found and combined by
            // name alone.
            string tempFilepath = Path.Combine(StringExtensions.GetTempFilePath(""), filename);

            // The header always states 44.1 kHz, 16-bit stereo whatever the stream holds, so the
            // stream's bytes must already be in that layout to play back correctly.
            WaveFormat waveFormat = new WaveFormat(44100, 16, 2);
            using (WaveFileWriter writer = new WaveFileWriter(tempFilepath, waveFormat))
            {
                byte[] buffer = new byte[1024];
                int bytesRead;
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    writer.Write(buffer, 0, bytesRead);
                }

                byte[] silenceBuffer = new byte[_silenceLength * waveFormat.SampleRate * waveFormat.BlockAlign];
                writer.Write(silenceBuffer, 0, silenceBuffer.Length);
            }
        }

        /// <summary>
        /// Works like the plain copy but multiplies every sample by scale first. A scale of 1
        /// leaves the audio unchanged, and 0 writes silence for the whole length.
        /// </summary>
        public static void WriteToWavFile(this Stream stream, string filename, int silenceLength, float scale = 1.0f)
        {

            // Check if scale is within the valid range
            if (scale < 0.0f || scale > 1.0f)
            {
                throw new ArgumentOutOfRangeException(nameof(scale), "Scale must be between 0 and 1.");
            }
            string tempFilepath = Path.Combine(StringExtensions.GetTempFilePath(""), filename);

            WaveFormat waveFormat = new WaveFormat(44100, 16, 2);
            // Disposing the writer completes the WAV header sizes, which is why the trailing
            // silence is written inside this block.
            using (WaveFileWriter writer = new WaveFileWriter(tempFilepath, waveFormat))
            {
                byte[] buffer = new byte[1024];
                int bytesRead;
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Scale each sample by the scale factor
                    for (int i = 0; i < bytesRead; i += 2)
                    {
                        // Each pair of bytes is read as one signed 16-bit sample in the machine's
                        // byte order, scaled and cast back. The cast truncates toward zero, so
                        // 1001 × 0.5 = 500.5 becomes 500 and −1001 × 0.5 becomes −500. With scale
                        // at most 1, the product always fits in a short.
                        byte[] sampleBytes = BitConverter.GetBytes((short)(BitConverter.ToInt16(buffer, i) * scale));
                        buffer[i] = sampleBytes[0];
                        buffer[i + 1] = sampleBytes[1];
                    }

                    // Only the first bytesRead bytes are written, so leftover bytes from an
                    // earlier, fuller read never reach the file.
                    writer.Write(buffer, 0, bytesRead);
                }

                // Channels × 2 bytes per sample gives the same 4 bytes per frame that BlockAlign
                // gives in the legacy method, so one second of silence is 176,400 bytes.
                byte[] silenceBuffer = new byte[silenceLength * waveFormat.SampleRate * waveFormat.Channels * 2]; // Ensure correct stereo size
                writer.Write(silenceBuffer, 0, silenceBuffer.Length);
            }
        }

        /// <summary>
        /// Varies the gain with a sine of waveFrequency cycles per second, so loudness moves from
        /// silence up to scale and back again. At 2 Hz, for example, a full swell repeats every
        /// half second.
        /// </summary>
        public static void WriteToWavFileWithWaveEffect(this Stream stream, string filename, int silenceLength, float scale, float waveFrequency)
        {
            // Check if scale is within the valid range
            if (scale < 0.0f || scale > 1.0f)
            {
                throw new ArgumentOutOfRangeException(nameof(scale), "Scale must be between 0 and 1.");
            }
            if (waveFrequency <= 0.0f)
            {
                throw new ArgumentOutOfRangeException(nameof(waveFrequency), "Wave frequency must be greater than 0.");
            }
            // Unlike the two methods above, the path is built directly under
            // LocalApplicationData\Temp instead of coming from GetTempFilePath.
            string tempFilepath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp"), filename);

            WaveFormat waveFormat = new WaveFormat(44100, 16, 2);
            using (WaveFileWriter writer = new WaveFileWriter(tempFilepath, waveFormat))
            {
                byte[] buffer = new byte[1024];
                int bytesRead;
                int sampleRate = waveFormat.SampleRate;
                // position counts elapsed seconds of audio and carries over between chunks, so the
                // wave stays continuous from one 1024-byte read to the next.
                double position = 0.0;

                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Scale each sample by the scale factor modulated by the wave pattern
                    for (int i = 0; i < bytesRead; i += 2)
                    {
                        short originalSample = BitConverter.ToInt16(buffer, i);
                        // 0.5 × (1 + sin) maps the sine's range of −1 to 1 onto 0 to 1. At 2 Hz
                        // and position 0.125 s the sine is 1, giving full scale; at 0.375 s it is
                        // −1, giving silence.
                        float waveModulation = (float)(0.5 * (1 + Math.Sin(2 * Math.PI * waveFrequency * position)));
                        float adjustedScale = scale * waveModulation;
                        byte[] modulatedSampleBytes = BitConverter.GetBytes((short)(originalSample * adjustedScale));
                        buffer[i] = modulatedSampleBytes[0];
                        buffer[i + 1] = modulatedSampleBytes[1];

                        // The position moves on once per stereo frame, after the right sample.
                        if (i % 4 == 2)
                            position += 1.0 / sampleRate;
                    }

                    writer.Write(buffer, 0, bytesRead);
                }

                // The silence is appended after the modulation loop, so it is never scaled, which
                // makes no difference since it is all zeros.
                byte[] silenceBuffer = new byte[silenceLength * waveFormat.SampleRate * waveFormat.Channels * 2];
                writer.Write(silenceBuffer, 0, silenceBuffer.Length);
            }
        }


        /// <summary>
        /// Works like the sine wave effect, but the gain never falls below 60 percent of scale. The
        /// speed is also given as the length of one swell in seconds rather than as a frequency.
        /// </summary>
        public static void WriteToWavFileWithOceanWaveEffect(this Stream stream, string filename, int silenceLength, float scale, float cycleDuration)
        {
            // Check if scale is within the valid range
            if (scale < 0.0f || scale > 1.0f)
            {
                throw new ArgumentOutOfRangeException(nameof(scale), "Scale must be between 0 and 1.");
            }
            else if (cycleDuration <= 0.0f)
            {
                throw new ArgumentOutOfRangeException(nameof(cycleDuration), "Cycle duration must be positive.");
            }

            string tempFilepath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp"), filename);

            WaveFormat waveFormat = new WaveFormat(44100, 16, 2);
            using (WaveFileWriter writer = new WaveFileWriter(tempFilepath, waveFormat))
            {
                byte[] buffer = new byte[1024];
                int sampleRate = waveFormat.SampleRate;
                double position = 0.0;
                float minScale = 0.6f; // Define minimum volume level during wave effect
                float maxScale = 1.0f; // Define maximum volume level

                // Calculate a more appropriate wave frequency based on the cycle duration for ocean-like waves
                double waveFrequency = 1.0 / cycleDuration;

                int bytesRead;
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < bytesRead; i += 2)
                    {
                        short originalSample = BitConverter.ToInt16(buffer, i);

                        // Adjust the sine function to calculate the modulation directly
                        float waveModulation = (float)((Math.Sin(2 * Math.PI * waveFrequency * position) + 1) / 2);

                        // Modified scale calculation introducing an ocean wave-like swell
                        float adjustedScale = scale * (minScale + waveModulation * (maxScale - minScale));

                        // With scale 0.8, the gain moves between 0.8 × 0.6 = 0.48 and 0.8 × 1.0 =
                        // 0.8. For a cycleDuration of 4 the frequency is 0.25 Hz, so a sample at
                        // position 1 s sits at the peak (modulation 1) and gets 0.8.
                        byte[] modulatedSampleBytes = BitConverter.GetBytes((short)(originalSample * adjustedScale));
                        buffer[i] = modulatedSampleBytes[0];
                        buffer[i + 1] = modulatedSampleBytes[1];

                        // Once per stereo frame, so both channels get the same modulation.
                        if (i % 4 == 2)
                            position += 1.0 / sampleRate;
                    }

                    writer.Write(buffer, 0, bytesRead);
                }

                // Correct silence buffer size based on stereo audio
                byte[] silenceBuffer = new byte[silenceLength * waveFormat.SampleRate * waveFormat.Channels * 2];
                writer.Write(silenceBuffer, 0, silenceBuffer.Length);
            }
        }

        /// <summary>
        /// Shapes the gain into repeating breaths of breathDuration seconds. It rises from zero to
        /// scale over the first inhaleRatio share of each breath, then falls back to zero over the
        /// rest.
        /// </summary>
        public static void WriteToWavFileWithBreathEffect(this Stream stream, string filename, int silenceLength, float scale, float breathDuration, float inhaleRatio = 0.5f)
        {
            if (scale < 0.0f || scale > 1.0f)
            {
                throw new ArgumentOutOfRangeException(nameof(scale), "Scale must be between 0 and 1.");
            }
            else if (breathDuration <= 0.0f)
            {
                throw new ArgumentOutOfRangeException(nameof(breathDuration), "Breath duration must be positive.");
            }
            else if (inhaleRatio <= 0.0f || inhaleRatio > 1.0f)
            {
                throw new ArgumentOutOfRangeException(nameof(inhaleRatio), "Inhale ratio must be between 0 and 1.");
            }

            string tempFilepath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp"), filename);
            WaveFormat waveFormat = new WaveFormat(44100, 16, 2);

            using (WaveFileWriter writer = new WaveFileWriter(tempFilepath, waveFormat))
            {
                byte[] buffer = new byte[1024];
                int sampleRate = waveFormat.SampleRate;
                double position = 0.0;
                // With breathDuration 4 and inhaleRatio 0.5, both phases last 2 seconds. With
                // inhaleRatio 1 the exhale length is zero, but position modulo breathDuration
                // always stays below breathDuration, so every sample takes the inhale branch and
                // nothing is divided by that zero.
                float inhaleDuration = breathDuration * inhaleRatio;
                float exhaleDuration = breathDuration * (1 - inhaleRatio);
                int bytesRead;

                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < bytesRead; i += 2)
                    {
                        short originalSample = BitConverter.ToInt16(buffer, i);
                        // The modulo restarts the curve every breath, so at position 9 s with a 4
                        // s breath the curve sits 1 s into the third breath.
                        double relativePosition = position % breathDuration; // Normalize position within duration

                        float multiplier;
                        if (relativePosition <= inhaleDuration)
                        {
                            // Inhale: volume rises from silence to full along a quarter sine
                            multiplier = (float)Math.Sin((relativePosition / inhaleDuration) * (Math.PI / 2));
                        }
                        else
                        {
                            // Exhale: volume falls from full back to silence along a quarter cosine
                            multiplier = (float)Math.Cos(((relativePosition - inhaleDuration) / exhaleDuration) * (Math.PI / 2));
                        }

                        // For 4 s breaths split evenly, a sample 1 s in gets sin(π/4) ≈ 0.707 of
                        // scale, and one 3 s in gets cos(π/4) ≈ 0.707 as well. At exactly 2 s the
                        // gain peaks at the full scale.
                        byte[] modulatedSampleBytes = BitConverter.GetBytes((short)(originalSample * scale * multiplier));
                        buffer[i] = modulatedSampleBytes[0];
                        buffer[i + 1] = modulatedSampleBytes[1];

                        // Once per stereo frame, so both channels get the same modulation.
                        if (i % 4 == 2)
                            position += 1.0 / sampleRate;
                    }

                    writer.Write(buffer, 0, bytesRead);
                }

                // Ensure correct silence buffer length for accurate playback ending
                byte[] silenceBuffer = new byte[silenceLength * waveFormat.SampleRate * waveFormat.Channels * 2];
                writer.Write(silenceBuffer, 0, silenceBuffer.Length);
            }
        }
    }
}
