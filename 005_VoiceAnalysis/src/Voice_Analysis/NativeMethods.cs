/*
 * Imports winmm's waveOutSetVolume so managed code can set a wave output device's volume.
 */
using System;
using System.Runtime.InteropServices;

namespace Voice_Analysis
{
    internal static class NativeMethods
    {
        [DllImport("winmm.dll", EntryPoint = "waveOutSetVolume")]
        public static extern int WaveOutSetVolume(IntPtr hwo, uint dwVolume);
    }
}
