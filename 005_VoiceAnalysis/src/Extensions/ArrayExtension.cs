/*
 * Turns segment file names into full temp-folder paths, joins those WAV segments in order into one
 * output file, and deletes the segment files afterwards. A typical pass feeds names such as those
 * from GetSegmentFiles into GetSegmentsPath, hands the resulting paths to CombineWavFiles, then
 * passes the same paths to CleanupSegmentFiles. The first segment fixes the output format, and
 * every later segment must match it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave;

namespace Extensions
{
    static class ArrayExtension
    {
        internal static IEnumerable<string> GetSegmentsPath(this string[] array)
        {
            var segmentPaths = new List<string>();
            foreach (var item in array)
            {
                // Each name is joined under the folder that GetTempFilePath returns for an empty
                // argument, so "a-segment-01.wav" becomes that folder plus the name. The list
                // keeps the input order, which is the order the segments are later joined in.
                segmentPaths.Add(Path.Combine(StringExtensions.GetTempFilePath(""), item));
            }
            return segmentPaths;
        }
        public static void CombineWavFiles(this IEnumerable<string> segmentPaths, string toTempFilepath)
        {
            try
            {
                WaveFormat waveFormat;
                // Only the first segment's header is read here, to learn the format the writer
                // needs before any data is copied. An empty sequence makes First throw, which ends
                // in the catch below.
                using (var reader = new WaveFileReader(segmentPaths.First()))
                {
                    waveFormat = reader.WaveFormat;
                }

                using (var writer = new WaveFileWriter(toTempFilepath, waveFormat))
                {
                    foreach (var path in segmentPaths)
                    {
                        using (var reader = new WaveFileReader(path))
                        {
                            // WaveFormat equality compares sample rate, channel count and bit
                            // depth among other fields. A mono or 22 kHz segment therefore stops
                            // the whole join rather than being copied in as mismatched data.
                            if (!reader.WaveFormat.Equals(waveFormat))
                            {
                                throw new InvalidOperationException("All input files must have the same WaveFormat");
                            }

                            byte[] buffer = new byte[1024];
                            int bytesRead;
                            while ((bytesRead = reader.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                writer.Write(buffer, 0, bytesRead);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // No part-written file is left, so the converter that reads it reports the
                // failure instead of saving a truncated program.
                File.Delete(toTempFilepath);
            }
        }
        public static void CleanupSegmentFiles(this IEnumerable<string> segmentFiles)
        {
            foreach (var file in segmentFiles)
            {
                // Missing files are skipped. Only an IOException is caught, and it just logs a
                // console message, so one locked file does not stop the rest from being deleted.
                if (File.Exists(file))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (IOException ioEx)
                    {
                        Console.WriteLine($"Error deleting file {file}: {ioEx.Message}");
                    }
                }
            }
        }
    }
}
