/*
 * Command-line entry point that reads positional arguments, builds an AudioMixer and runs
 * GenerateAudioProgram. It returns 0 on success, 1 on too few arguments, and 2 on any exception,
 * whose text goes to standard error.
 */
using System;
using System.Threading.Tasks;

namespace AudioProcessor
{
    class Program
    {
        static async Task<int> Main(string[] args)
        {
            try
            {
                if (args.Length < 5)
                {
                    Console.Error.WriteLine(
                      "Usage:\n  AudioConverter.exe <foreground> <mix> <tone> <target> <filename> <wav|mp3>");
                    return 1;
                }

                string foregroundPath = args[0];
                string mixPath = args[1];
                string targetPath = args[2];
                string filename = args[3];
                // Any value other than mp3, in any letter case, selects WAV; MP3 gives MP3, but
                // wave gives WAV.
                var mode = args[4].Equals("mp3", StringComparison.OrdinalIgnoreCase)
                              ? AudioGenerationMode.MP3
                              : AudioGenerationMode.WAV;

                var mixer = new AudioMixer(foregroundPath);

                await mixer.GenerateAudioProgram(mixPath, filename, targetPath, mode);

                Console.WriteLine("DONE");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return 2;
            }
        }
    }
}
