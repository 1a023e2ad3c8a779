/*
 * Event data for sampling progress: samples taken against samples to take, with a status value and
 * its text.
 */
using System;

namespace Voice_Analysis.SamplingEvents
{
    public class SampleProgressEventArgs : EventArgs
    {
        public int SamplesTaken;
        public int SamplesToTake;
        public SampleStatus Status;
        public string StatusString;
        public int Percentage;
        public Enums.SamplerMode CurrentMode;

        /// <summary>
        /// Leaves Percentage and CurrentMode at their defaults, zero and the enum's zero value.
        /// </summary>
        public SampleProgressEventArgs(int samplesTaken, int samplesToTake, SampleStatus status, string statusString)
        {
            SamplesTaken = samplesTaken;
            SamplesToTake = samplesToTake;
            Status = status;
            StatusString = statusString;
        }
    }
}
