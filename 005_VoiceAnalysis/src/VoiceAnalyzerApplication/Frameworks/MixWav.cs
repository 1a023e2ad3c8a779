/*
 * Mixes one foreground audio file into background segment WAV files in the temp folder, replacing
 * each segment with its mixed version. The foreground is read from a running offset that advances
 * by each segment's length minus five seconds. As a result, consecutive segments take consecutive,
 * overlapping stretches of it. One overload builds eighteen fixed segment names from a base
 * filename, and the other takes names and skips any that are missing.
 */
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using System;
using System.IO;
using Extensions;

namespace VoiceAnalyzerApplication.Frameworks
{
    public class MixWav
    {
        /// <summary>
        /// Running foreground offset for the name-based overload, reset at each call. The array
        /// overload keeps its own local copy instead.
        /// </summary>
        double positionInSeconds;

        public void SegmentsMixForegroundToWav(string filename, string foreground)
        {
            string[] names = GetSegmentFilenames(filename);
            positionInSeconds = 0;

            string tempPath = StringExtensions.GetTempFilePath("");

            // Modify all 18 segments
            for (int k = 0; k < names.Length; k++)
            {
                var name = names[ k];
                var audioPath = Path.Combine(tempPath, name);
                var mixPath = Path.Combine(tempPath, audioPath.ToMixFile());

                // AudioFileReader yields float samples, and the writer takes the background
                // format. The foreground therefore needs the same sample rate and channel count
                // for its samples to line up.
                using (var readerBackground = new AudioFileReader(audioPath))
                using (var readerForeground = new AudioFileReader(foreground))
                {
                    using (WaveFileWriter writer = new WaveFileWriter(mixPath, readerBackground.WaveFormat))
                    {
                        int bufferSize = 8192;

                        float[] backgroundBuffer = new float[bufferSize];
                        float[] foregroundBuffer = new float[bufferSize];

                        // Position is in bytes, so seconds are multiplied by
                        // AverageBytesPerSecond. For example, 10 s of 44100 Hz stereo float at
                        // 352800 bytes/s gives 3528000.
                        readerForeground.Position = (long) (positionInSeconds * readerForeground.WaveFormat.AverageBytesPerSecond);

                        int samplesRead;
                        // bufferSize counts float values across all channels, not frames.
                        while ((samplesRead = readerBackground.Read(backgroundBuffer, 0, bufferSize)) > 0)
                        {
                            int foreSamplesRead = readerForeground.Read(foregroundBuffer, 0, samplesRead);

                            // Samples after the last audible one get no foreground, so the
                            // foreground stops where this buffer's background falls silent. Quiet
                            // gaps earlier in the buffer are still mixed.
                            int lastNonSilenceSampleIndex = DetectNonSilenceLength(backgroundBuffer, samplesRead);

                            // Once the foreground has ended, the background is written alone.
                            for (int i = 0; i < lastNonSilenceSampleIndex && i < foreSamplesRead; i++)
                            {
                                // Adds the foreground at half amplitude; for example, background
                                // 0.6 plus foreground 0.8 gives 1.0.
                                backgroundBuffer[i] += foregroundBuffer[i] / 2.0f;
                            }
                            writer.WriteSamples(backgroundBuffer, 0, samplesRead);
                        }
                        // Two 30 s segments read the foreground from 0 s and 25 s.
                        positionInSeconds += readerBackground.TotalTime.TotalSeconds - 5;
                    }
                }

                // The original is replaced only after all readers and the writer are disposed, so
                // neither file is still held open.
                File.Delete(audioPath);
                File.Move(mixPath, audioPath);
            }
        }

        /// <summary>
        /// Names are resolved against the temp folder. A missing file is skipped and does not
        /// advance the foreground offset.
        /// </summary>
        public void SegmentsMixForegroundToWav(string[] segmentFiles, string foreground)
        {
            double positionInSeconds = 0;

            // Modify the files passed in
            foreach (var file in segmentFiles)
            {
                string tempPath = StringExtensions.GetTempFilePath("");
                var audioPath = Path.Combine(tempPath, file);

                if (File.Exists(audioPath))
                {
                    var mixPath = Path.Combine(tempPath, file.ToMixFile());

                    using (var readerBackground = new AudioFileReader(audioPath))
                    using (var readerForeground = new AudioFileReader(foreground))
                    {
                        using (WaveFileWriter writer = new WaveFileWriter(mixPath, readerBackground.WaveFormat))
                        {
                            int bufferSize = 8192;

                            float[] backgroundBuffer = new float[bufferSize];
                            float[] foregroundBuffer = new float[bufferSize];

                            readerForeground.Position = (long)(positionInSeconds * readerForeground.WaveFormat.AverageBytesPerSecond);

                            int samplesRead;
                            while ((samplesRead = readerBackground.Read(backgroundBuffer, 0, bufferSize)) > 0)
                            {
                                int foreSamplesRead = readerForeground.Read(foregroundBuffer, 0, samplesRead);

                                int lastNonSilenceSampleIndex = DetectNonSilenceLength(backgroundBuffer, samplesRead);

                                for (int i = 0; (i < lastNonSilenceSampleIndex && i < foreSamplesRead); i++)
                                {
                                    // * 0.5f is the same half gain as / 2.0f in the other
                                    // overload.
                                    backgroundBuffer[i] += foregroundBuffer[i] * 0.5f;
                                }

                                writer.WriteSamples(backgroundBuffer, 0, samplesRead);
                            }
                            positionInSeconds += readerBackground.TotalTime.TotalSeconds - 5;
                        }
                    }

                    File.Delete(audioPath);
                    File.Move(mixPath, audioPath);
                }
            }
        }

        /// <summary>
        /// Scans backwards for the last sample louder than 0.001 and returns its index plus one,
        /// which makes the result a length. For example, [0.5, 0.0005, 0] gives 1, and a quiet
        /// buffer gives 0, which turns mixing off for that buffer.
        /// </summary>
        private int DetectNonSilenceLength(float[] samples, int readCount)
        {
            float silenceThreshold = 0.001f; // Define silence threshold
            for (int i = readCount - 1; i >= 0; i--)
            {
                if (Math.Abs(samples[i]) > silenceThreshold)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Drops the directory and extension, then appends -segment-01.wav through -segment-18.wav.
        /// For example, C:\x\take.wav gives take-segment-01.wav, which the callers look up in the
        /// temp folder.
        /// </summary>
        private string[] GetSegmentFilenames(string filename)
        {
            var filepath      = Path.GetFileNameWithoutExtension(filename);

            var s1Filename  = filepath + "-segment-01.wav";
            var s2Filename = filepath + "-segment-02.wav";
            var s3Filename = filepath + "-segment-03.wav";
            var s4Filename = filepath + "-segment-04.wav";
            var s5Filename = filepath + "-segment-05.wav";
            var s6Filename = filepath + "-segment-06.wav";
            var s7Filename = filepath + "-segment-07.wav";
            var s8Filename = filepath + "-segment-08.wav";
            var s9Filename = filepath + "-segment-09.wav";
            var s10Filename = filepath + "-segment-10.wav";
            var s11Filename = filepath + "-segment-11.wav";
            var s12Filename = filepath + "-segment-12.wav";
            var s13Filename = filepath + "-segment-13.wav";
            var s14Filename = filepath + "-segment-14.wav";
            var s15Filename = filepath + "-segment-15.wav";
            var s16Filename = filepath + "-segment-16.wav";
            var s17Filename = filepath + "-segment-17.wav";
            var s18Filename = filepath + "-segment-18.wav";

            string[] names = new[] { 
                    s1Filename, s2Filename, s3Filename, s4Filename,
                    s5Filename, s6Filename, s7Filename, s8Filename, 
                    s9Filename, s10Filename, s11Filename, s12Filename,
                    s13Filename, s14Filename, s15Filename, s16Filename, 
                    s17Filename, s18Filename };

            return names;
        }
    }
}
