using System;
using System.Threading;
using NAudio.Wave;
using Voice_Analysis.SamplingEvents;
using Enums;

namespace Voice_Analysis
{
    /// <summary>
    /// Records a fixed-length clip into VAApplication.CurrentSample, plays it back, and reports
    /// progress through the callback.
    /// </summary>
    public class Sampler
    {
        private WaveInEvent waveIn;
        private WaveOutEvent waveOut; // for playback
        private SampleProgressEventArgs progress;
        private SamplerMode currentMode;
        private Timer timer;
        private Timer progressUpdateTimer;
        private DateTime recordingStartTime;
        private int bytesToTake;
        private int bytesTaken;
        private int seconds;

        public delegate void SampleEventDelegate(Sampler sender, SampleProgressEventArgs e);
        SampleEventDelegate feedback;

        public Sampler(int secondsToRecord, SampleEventDelegate callback)
        {
            seconds = secondsToRecord;
            feedback = callback;
            // A due time and period of -1 keep both timers idle until Change is called.
            timer = new Timer(StopRecording, null, -1, -1);  // Timer that ends the recording
            progressUpdateTimer = new Timer(UpdateProgress, null, -1, -1);  // Timer for process progress
        }

        public void Start()
        {
            currentMode = SamplerMode.Recording;
            // Set seconds based on CaptureType
            if (HelperClass.CaptureType == "Affirmation")
            {
                // These override the constructor's value. Any other CaptureType keeps
                // secondsToRecord.
                seconds = 20;  // Record 20 seconds for Affirmation
            }
            else if (HelperClass.CaptureType == "Vowel")
            {
                seconds = 10;  // Record 10 seconds for Vowels
            }
            // Re-initialize waveIn and any related objects at the start of each recording session
            waveIn?.Dispose();  // Dispose of any existing instance
            // The previous sample is released before it is replaced, so re-recording discards the
            // last take.
            VAApplication.CurrentSample?.Dispose();
            VAApplication.CurrentSample = new Evolution.IO.NonClosableMemoryStream();

            // Reinitialize waveIn to ensure fresh recording
            waveIn = new WaveInEvent
            {
                WaveFormat = new WaveFormat(44100, 16, 2) // Sample rate, bit depth, channels
            };

            waveIn.DataAvailable += WaveIn_DataAvailable;
            // BlockAlign is 4 for 16-bit stereo, so 20 s gives 44100 * 4 * 20 = 3,528,000 bytes.
            bytesToTake = waveIn.WaveFormat.SampleRate * waveIn.WaveFormat.BlockAlign * seconds;
            bytesTaken = 0;

            progress = new SampleProgressEventArgs(0, bytesToTake, SampleStatus.InProgress, "Starting");
            progress.CurrentMode = currentMode;
            feedback?.Invoke(this, progress);

            waveIn.StartRecording();
            // A period of -1 makes this fire only once.
            timer.Change(TimeSpan.FromSeconds(seconds), TimeSpan.FromMilliseconds(-1)); // Fire once after the recording duration

            recordingStartTime = DateTime.Now;

            // Start the timer that tracks process progress, firing every 25ms
            progressUpdateTimer.Change(0, 25);
        }

        public void Stop()
        {
            // Stop can be called before Start or PlaySample. Without this, the next line would
            // throw on a null progress.
            if (progress == null)
            {
                progress = new SampleProgressEventArgs(0, 100, SampleStatus.InProgress, "Starting");
            }
            progress.CurrentMode = currentMode;
            timer.Change(-1, -1);
            progressUpdateTimer.Change(-1, -1);  // Stop the process progress updates
            if (currentMode == SamplerMode.Recording)
            {
                waveIn?.StopRecording();
            }
            else if (currentMode == SamplerMode.Playing && waveOut != null)
            {
                // The stop ends the playback without a Completed report after the cancel.
                waveOut.PlaybackStopped -= WaveOut_PlaybackStopped;
                waveOut.Stop();
            }
            // Cancellation is reported with Error status, so the receiver cannot tell it apart
            // from a failure by status alone.
            progress.Status = SampleStatus.Error;
            progress.StatusString = "Canceled by user"; 
            feedback?.Invoke(this, progress);
            // After a cancel, the mode always returns to Recording.
            currentMode = SamplerMode.Recording;
        }

        public void PlaySample()
        {
            if (VAApplication.CurrentSample == null)
            {
                return;  // No recording to play
            }

            currentMode = SamplerMode.Playing;
            progress = new SampleProgressEventArgs(0, 100, SampleStatus.InProgress, "Starting Playback");
            progress.CurrentMode = currentMode;

            if (HelperClass.CaptureType == "Affirmation")
            {
                seconds = 20;  // 20 seconds for Affirmation
            }
            else if (HelperClass.CaptureType == "Vowel")
            {
                seconds = 10;  // 10 seconds for Vowels
            }
            // Reset the playback stream position to the start
            VAApplication.CurrentSample.Position = 0;

            // Create new WaveOutEvent instance for playback
            waveOut?.Dispose(); // Dispose previous playback stream if any
            waveOut = new WaveOutEvent();

            // Initialize playback stream using the recorded sample
            WaveFormat waveFormat = new WaveFormat(44100, 16, 2);  // Sample rate, bit depth, channels
            // The format must match the one used in Start. Otherwise the raw bytes are read at the
            // wrong rate or channel count.
            RawSourceWaveStream playbackStream = new RawSourceWaveStream(VAApplication.CurrentSample, waveFormat);
            waveOut.Init(playbackStream);

            // Start the timer that tracks process progress
            recordingStartTime = DateTime.Now;
            progressUpdateTimer.Change(0, 25);  // Update progress every 25ms

            // Subscribe to playback stopped event
            waveOut.PlaybackStopped -= WaveOut_PlaybackStopped;
            waveOut.PlaybackStopped += WaveOut_PlaybackStopped;

            // Start playback
            waveOut.Play();
        }

        private void WaveOut_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            progressUpdateTimer.Change(-1, -1); 
            progress.CurrentMode = currentMode;
            progress.Status = SampleStatus.Completed;
            progress.StatusString = "Playback Completed";
            feedback?.Invoke(this, progress);
        }

        private void WaveIn_DataAvailable(object sender, WaveInEventArgs e)
        {
            bytesTaken += e.BytesRecorded;
            VAApplication.CurrentSample.Write(e.Buffer, 0, e.BytesRecorded);
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the callback is invoked off the UI thread.
        /// </summary>
        private void StopRecording(object state)
        {
            progress.CurrentMode = currentMode;
            waveIn?.StopRecording();
            progressUpdateTimer.Change(-1, -1);  // Stop the process progress updates
            progress.Status = SampleStatus.Completed;
            progress.StatusString = "Completed";  // Update the status message directly in FormSample
            feedback?.Invoke(this, progress);
        }

        /// <summary>
        /// Runs on a thread-pool thread every 25 ms. The callback must marshal to the UI thread
        /// itself.
        /// </summary>
        private void UpdateProgress(object state)
        {
            progress.CurrentMode = currentMode;
            if (feedback != null)
            {
                double elapsed = (DateTime.Now - recordingStartTime).TotalSeconds;
                double totalDuration = seconds;
                // Progress comes from the wall clock, not from bytes received. For example, 5 s
                // into a 20 s recording gives 25. The value can pass 100 before the timer stops,
                // and the int cast truncates it.
                double percentage = (elapsed / totalDuration) * 100;

                // Check if we've completed the process and stop the timer
                if (percentage >= 100)
                {
                    progressUpdateTimer.Change(-1, -1);  // Stop the process progress updates
                    progress.Status = SampleStatus.Completed;  // Mark process as complete
                    progress.StatusString = "Completed";  // Update the status message directly in FormSample
                }
                else
                {
                    progress.Status = SampleStatus.InProgress;  // Track progress
                }
                progress.Percentage = (int)percentage;  // Assign the process percentage

                feedback.Invoke(this, progress);  // Pass the process progress back to FormSample
            }
        }
    }
}
