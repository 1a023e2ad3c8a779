/*
 * Produces interleaved stereo PCM on demand. Each Read computes the next samples from two
 * FrequencyGenerator instances, scales them by the fade envelope and writes four bytes per sample
 * into the caller's buffer. currentSample and samplesRendered advance together and hold the stream
 * position. Seek and Reset move them back, and Reset also resets both generators. Once
 * samplesRendered reaches SamplesToRender, Read returns 0.
 */
using Evolution.IO;
using Evolution.Synthesis;
using NAudio.Wave;
using System;
using System.IO;
using static Evolution.Synthesis.FrequencyGenerator;

namespace VoiceAnalyzerApplication.Frameworks
{
    /// <summary>
    /// Renders a 16-bit stereo stream of two generated tones, one per channel,
    /// with a cubic fade-in at the start and a cubic fade-out at the end.
    /// </summary>
    public class FrequencyAudioStream : Stream
    {
        private readonly FrequencyGenerator leftChannelGenerator;
        private readonly FrequencyGenerator rightChannelGenerator;

        /// <summary>
        /// Index of the next stereo sample, passed to both generators.
        /// </summary>
        private double currentSample;
        private double samplesRendered;
        private double sampleCount;
        private double samplesToRender;

        private readonly int _fadeInSamples;
        private readonly int _fadeOutSamples;
        private readonly int _sampleRate;

        public double CurrentSample { get => currentSample; set => currentSample = value; }

        public double SampleCount { get => sampleCount; set => sampleCount = value; }

        public double SamplesToRender { get => samplesToRender; set => samplesToRender = value; }

        public double SamplesRendered
        {
            get { return samplesRendered; }
            set
            {
                samplesRendered = value;
            }
        }

        /// <summary>
        /// Four bytes per stereo sample, two per channel, so 44100 samples give 176400 bytes.
        /// </summary>
        public override long Length => (long)SamplesToRender * 4;

        public override bool CanRead => true;

        public override bool CanSeek => true;

        public override bool CanWrite => false;

        /// <summary>
        /// Setting Position goes through Seek, which turns the byte offset into a sample index.
        /// </summary>
        public override long Position
        {
            get => 0;
            set => Seek(value, SeekOrigin.Begin);
        }

        /// <summary>
        /// Rewinds both counters and both generators so that a replay starts from the first sample.
        /// </summary>
        public void Reset()
        {
            currentSample = 0;
            samplesRendered = 0;
            leftChannelGenerator.Reset();
            rightChannelGenerator.Reset();
        }

        /// <summary>
        /// Copies the length, waveforms and frequencies only. The fade lengths and sample rate
        /// revert to the constructor defaults, and the copy starts at sample 0.
        /// </summary>
        public FrequencyAudioStream Clone()
        {
            return new FrequencyAudioStream(
                samplesToRender,
                leftChannelGenerator.CurrentWaveform,
                leftChannelGenerator.Frequency,
                rightChannelGenerator.CurrentWaveform,
                rightChannelGenerator.Frequency
                );
        }

        /// <summary>
        /// length counts stereo samples, not seconds. Fades are whole seconds converted to samples,
        /// so the defaults at 44100 Hz give 88200 fade-in samples and 132300 fade-out samples.
        /// </summary>
        public FrequencyAudioStream(
            double length,
            Waveform leftWave, double leftFreq,
            Waveform rightWave, double rightFreq,
            int fadeInSeconds = 2, int fadeOutSeconds = 3, int sampleRate = 44100)
        {
            this.SamplesToRender = length;
            leftChannelGenerator = new FrequencyGenerator(leftWave, leftFreq);
            rightChannelGenerator = new FrequencyGenerator(rightWave, rightFreq);

            _sampleRate = sampleRate;
            _fadeInSamples = fadeInSeconds * _sampleRate;
            _fadeOutSamples = fadeOutSeconds * _sampleRate;
        }

        public virtual int Read(byte[] buffer, int count)
        {
            return Read(buffer, 0, count);
        }

        /// <summary>
        /// count / 4 is integer division, so a count of 4098 renders 1024 samples and returns 4096,
        /// leaving the last two bytes untouched.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // The read that reaches the end renders only the samples that are left.
            double floatCount = Math.Min(count / 4, this.SamplesToRender - samplesRendered);

            double fadeIn = _fadeInSamples;
            double fadeOut = _fadeOutSamples;

            // Fading starts this many samples before the end; for 441000 samples with the default
            // fade-out, it starts at 308700.
            double fadeOutStart = this.SamplesToRender - fadeOut;

            // Wraps the caller's buffer and starts writing at offset. Its final Position, minus
            // offset, gives the number of bytes returned.
            NonClosableMemoryStream stream = new NonClosableMemoryStream(buffer);
            stream.Position = offset;

            for (double n = currentSample; n < currentSample + floatCount; n++)
            {
                double loudness = 1.0;
                // The cubic curve rises slowly: a quarter of the way into the fade-in, loudness is
                // 0.25³ ≈ 0.016. In a stream too short for both fades, the fade-out check runs
                // second and overrides the fade-in value.
                if (n < fadeIn)
                {
                    double k = n / fadeIn;
                    loudness = k * k * k;
                }
                if (n >= fadeOutStart)
                {
                    // Halfway through the fade-out, k is 0.5 and loudness is 0.125. At the last
                    // sample, k is 1/fadeOut.
                    double k = (this.SamplesToRender - n) / fadeOut;
                    loudness = k * k * k;
                }

                // Generator output is scaled to the 16-bit range, and Clamp keeps anything beyond
                // it at the limit instead of letting the cast wrap.
                double leftResult  = leftChannelGenerator.GetValue( n) * short.MaxValue * loudness;
                double rightResult = rightChannelGenerator.GetValue(n) * short.MaxValue * loudness;

                // Left then right, two bytes each, in the order Conversion.ToBytes returns them.
                // This layout is what the factor of four in Length and Seek assumes.
                stream.WriteByte(Conversion.ToBytes((short)Clamp(leftResult,  short.MinValue, short.MaxValue))[0]);
                stream.WriteByte(Conversion.ToBytes((short)Clamp(leftResult,  short.MinValue, short.MaxValue))[1]);
                stream.WriteByte(Conversion.ToBytes((short)Clamp(rightResult, short.MinValue, short.MaxValue))[0]);
                stream.WriteByte(Conversion.ToBytes((short)Clamp(rightResult, short.MinValue, short.MaxValue))[1]);
            }

            currentSample += floatCount;
            samplesRendered += floatCount;

            // Returning 0 when no samples remain signals end of stream to the reader.
            if (floatCount <= 0)
            {
                return 0;
            }
            // Bytes written in this call, four per rendered sample.
            return (int)stream.Position - offset;
        }

        private static double Clamp(double value, double min, double max)
        {
            return (value < min) ? min : (value > max) ? max : value;
        }

        public override void Flush()
        {
            throw new InvalidOperationException("This class can only read files.  Use the WaveStreamWriter class to write files.");
        }

        public override void SetLength(long length)
        {
            throw new InvalidOperationException("This class can only read files.  Use the WaveStreamWriter class to write files.");
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new InvalidOperationException("This class can only read files.  Use the WaveStreamWriter class to write wave files.");
        }

        /// <summary>
        /// Integer division drops a partial sample, so position 10 maps to sample 2 while the
        /// return value is still 10. Both counters move together, so the remaining length shrinks
        /// by the same amount.
        /// </summary>
        public override long Seek(long position, SeekOrigin origin)
        {
            // Only a seek from the start is kept: four bytes make one stereo sample.
            if (origin != SeekOrigin.Begin)
                throw new NotSupportedException("This stream seeks from its start only.");
            currentSample = samplesRendered = position / 4;
            return position;
        }
    }
}
