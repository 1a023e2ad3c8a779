/*
 * Turns a mix file into a finished MP3 or WAV whose Title tag is set. GenerateAudioProgram always
 * encodes to MP3 first. For WAV it then decodes that MP3 into the target and deletes the
 * intermediate. The mix input file is deleted last, after the output exists.
 */
using NAudio.Lame;
using NAudio.Wave;
using System;
using System.IO;
using System.Threading.Tasks;
using TagLib;

namespace AudioProcessor
{
    public sealed class AudioMixer
    {
        private readonly string _foreground;

        public AudioMixer(string foreground)
        {
            _foreground = foreground;
        }

        /// <summary>
        /// Encode the mix file and save it as .mp3 / .wav
        /// with the title tag stamped.
        /// </summary>
        public async Task GenerateAudioProgram(
            string mixOrTempFilePath,
            string filename,
            string targetFilePath,
            AudioGenerationMode mode = AudioGenerationMode.WAV)
        {
            string? mp3FilePath = null;

            if (mode == AudioGenerationMode.MP3)
            {
                await GenerateMp3(targetFilePath, mixOrTempFilePath);
            }
            else // WAV output
            {
                // first create temp mp3
                mp3FilePath = Path.ChangeExtension(targetFilePath, ".mp3");
                // The intermediate MP3 sits beside the target with the same base name, so out.wav
                // gives out.mp3.
                await GenerateMp3(mp3FilePath, mixOrTempFilePath);
                await GenerateWav(mp3FilePath, targetFilePath);
            }

            if (mp3FilePath != null && System.IO.File.Exists(mp3FilePath))
            {
                if (mode == AudioGenerationMode.WAV)
                    System.IO.File.Delete(mp3FilePath);
            }

            // Removes the mix input in both modes, and only after every output is written, because
            // an exception above skips this line.
            System.IO.File.Delete(mixOrTempFilePath);
        }

        private async Task GenerateMp3(string mp3FilePath, string mixOrTempFilePath)
        {
            // Encode the WAV mix‑file (32f PCM) to an MP3
            await Task.Run(() =>
            {
                using var rdr = new AudioFileReader(mixOrTempFilePath); // accepts .wav too
                // Encodes at 128 kbps in the reader's format, which AudioFileReader delivers as
                // 32-bit float samples.
                using var w = new LameMP3FileWriter(mp3FilePath, rdr.WaveFormat, 128);
                rdr.CopyTo(w);
                w.Flush();
            });

            // stamp the tag
            SetTitle(mp3FilePath, "Calm Wave Studio");
        }

        private async Task GenerateWav(string mp3FilePath, string wavFilePath)
        {
            using (var reader = new Mp3FileReader(mp3FilePath))
            {
                // Decodes the MP3 to PCM, so the WAV carries the quality of the 128 kbps encode.
                WaveFileWriter.CreateWaveFile(wavFilePath, reader);
            }
            SetTitle(wavFilePath, "Calm Wave Studio");
            // The work above runs synchronously; this only satisfies the async signature.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Writes the given text into the Title tag.
        /// </summary>
        private static void SetTitle(string filePath, string title)
        {
            // TagLib picks the tag format from the file type, and Save writes the change back into
            // the file.
            using var file = TagLib.File.Create(filePath);
            file.Tag.Title = title;
            file.Save();
        }
    }
}
