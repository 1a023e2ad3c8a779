/*
 * Computes a radix-2 FFT of real 16-bit samples into reusable output arrays, then turns the bins
 * into magnitudes scaled so the strongest lower-half bin is 1. Static helpers check sizes, reverse
 * bit order and convert between bin indices and frequencies at a given sample rate.
 */
using System;

namespace Evolution.Synthesis
{
    /// <summary>
    /// Summary description for Fourier.
    /// </summary>
	/// 
    public class Fourier
    {
 
        /// <summary>
        /// Output arrays are allocated once and overwritten on every Transform, so callers must
        /// copy anything they keep.
        /// </summary>
        public float[] realOut;
        public float[] imaginaryIn;
        public float[] imaginaryOut;
        public float[] intensities;

        private uint numberOfSamples;
		private uint NumBits;
		private float angle_numerator = (float) 2.0 * (float) Math.PI;
		/// <summary>
		/// Set by GetMaxIntensityIndex; it keeps its earlier value when no bin is above zero.
		/// </summary>
		private int maxIntensityIndex;

        public Fourier(uint sampleSize)
        {
            // Accepts only 2, 4, 8 and higher powers of two, as the bit-reversal and butterfly
            // stages need.
            if (!IsPowerOfTwo(sampleSize))
            {
                throw new InvalidOperationException("Sample size must be a power of two");
            }
            
            numberOfSamples = sampleSize;
            imaginaryIn = new float[(int)sampleSize];
			realOut = new float[(int)sampleSize];
			imaginaryOut = new float[(int)sampleSize];
			intensities = new float[(int)sampleSize];
			NumBits = NumberOfBitsNeeded(sampleSize);

        }

		/// <summary>
		/// Transform writes into these arrays, so it cannot be used after this call.
		/// </summary>
		public void Reclaim()
		{
			realOut=null;
			imaginaryIn=null;
			imaginaryOut=null;
		}

		public float MaxFrequency
		{
			get
			{
				// Assumes 44100 Hz: with 512 samples and peak bin 10, this gives about 861.3 Hz.
				return Index_to_frequency(44100,numberOfSamples,(uint)maxIntensityIndex);
			}
		}

		private float GetMaxIntensityValue()
		{
			return intensities[maxIntensityIndex];
		}

        /// <summary>
        /// Only the lower half is searched, since for real input the upper half holds the same
        /// magnitudes mirrored.
        /// </summary>
        private void GetMaxIntensityIndex()
        {
            float max = 0;
            for (int i = 0; i < numberOfSamples / 2; i++)
            {
                if (intensities[i] > max)
                {
                    max = intensities[i];
                    maxIntensityIndex= i;
                }
            }
        }

		/// <summary>
		/// realIn needs at least numberOfSamples values; the magnitudes are then divided by the
		/// lower-half peak.
		/// </summary>
		public void Transform(ref short[] realIn)
		{
			TransformBidirectional(ref realIn);
			//calculate intensity and find max intensity
			for (int count = 0; count < numberOfSamples; count++)
			{
				intensities[count] = GetFrequencyIntensity(realOut[count], imaginaryOut[count]);
			}

			GetMaxIntensityIndex();
			float maxIntensity = GetMaxIntensityValue();
			//companding algorithm
			for (int count = 0; count < numberOfSamples; count++)
			{
				intensities[count] = intensities[count] / maxIntensity;
			}
		}

		/// <summary>
		/// Reorders the input by reversed bit index, then runs log2(N) butterfly stages, each
		/// combining pairs width apart into spans of powerTwo.
		/// </summary>
		void TransformBidirectional(ref short[] realIn)
		{
			//clear the output buffer
			Array.Clear(this.imaginaryOut, 0, this.imaginaryOut.Length);

			//swap elements using reversed bits ordering
			for (uint k = 0; k < numberOfSamples; k++)
			{
				// With 8 samples and 3 bits, element 1 (001) lands at 4 (100).
				uint index = ReverseBits(k, NumBits);
				realOut[index] = realIn[k];
			}

			uint width = 1;
			for (uint powerTwo = 2; powerTwo <= numberOfSamples; powerTwo <<= 1)
			{
				float angle = angle_numerator / powerTwo;
				// Seeds a Chebyshev recurrence with the sine and cosine of -angle and -2*angle, so
				// the first butterfly gets sin(0)=0 and cos(0)=1 and each later step advances by
				// one angle without another trig call.
				float imaginaryTwiddle = (float) Math.Sin( -2 * angle);
				float twiddle = (float) Math.Sin(-angle);

				float imaginaryRowMultiplier = (float) Math.Cos( -2 * angle);
				float rowMultiplier = (float) Math.Cos(-angle);
				float twoxTwiddle = 2 * rowMultiplier;
				//i is the decimation index
				for (uint i = 0; i < numberOfSamples; i += powerTwo)
				{
					//three element array based recurrence relation
					float[] imaginaryRowValue = {0, rowMultiplier, imaginaryRowMultiplier};
					float[] realRowValue = {0, twiddle, imaginaryTwiddle};
					//j is the butterfly index
					uint j = i;
					for (uint k = 0; k < width; ++j, ++k)
					{
						//calculate the recurrence for the rows
						realRowValue[0] = twoxTwiddle * realRowValue[1] - realRowValue[2];
						realRowValue[2] = realRowValue[1];
						realRowValue[1] = realRowValue[0];
						imaginaryRowValue[0] = twoxTwiddle * imaginaryRowValue[1] - imaginaryRowValue[2];
						imaginaryRowValue[2] = imaginaryRowValue[1];
						imaginaryRowValue[1] = imaginaryRowValue[0];

						// The butterfly partner sits width places after j, in the second half of
						// the current span.
						uint wrappingOffset = j + width;

						//real and imaginary parts are computed separately
						float realComponent = imaginaryRowValue[0] * realOut[wrappingOffset] - 
							realRowValue[0] * imaginaryOut[wrappingOffset];
						float imaginaryComponent = imaginaryRowValue[0] * imaginaryOut[wrappingOffset] + 
							realRowValue[0] * realOut[wrappingOffset];

						realOut[wrappingOffset] = realOut[j] - realComponent;
						imaginaryOut[wrappingOffset] = imaginaryOut[j] - imaginaryComponent;
						realOut[j] = realOut[j] + realComponent;
						imaginaryOut[j] = imaginaryOut[j] + imaginaryComponent;
					}
				}
				width = powerTwo;
			}
		}

		//*************HELPER FUNCTIONS **************
		public static bool IsPowerOfTwo(uint checkedInteger)
		{
			if (checkedInteger < 2)
				return false;

			if ((checkedInteger & (checkedInteger - 1)) != 0)
				return false;

			return true;
		}

		/// <summary>
		/// Returns the position of the lowest set bit, which equals log2 for a power of two: 512
		/// gives 9.
		/// </summary>
		public static uint NumberOfBitsNeeded(uint sampleSize)
		{
			int value = 0;
			while (true)
			{
				if ((sampleSize & (1 << value))>0)
				{
					return (uint)value;
				}
				value++;

			}
		}

		public static uint ReverseBits(uint p_nIndex, uint p_nBits)
		{
			uint a, nRev;

			a = nRev = 0;
			for (a = 0; a < p_nBits; a++)
			{
				// Shifts the low bit of the index into the result, so bits leave in reverse order.
				nRev = (nRev << 1) | (p_nIndex & 1);
				p_nIndex >>= 1;
			}
			return nRev;
		}

		/// <summary>
		/// Indices above half the size fold back as negative frequencies of the same magnitude:
		/// with size 512 at 44100 Hz, index 500 gives about 1033.6 Hz; indices at or beyond the
		/// size give 0.
		/// </summary>
		public static float Index_to_frequency(uint sampleRate, uint sampleSize, uint index)
		{
			if (index >= sampleSize)
			{
				return 0.0f;
			}

			if (index <= (sampleSize/2))
			{
				return ((float)index / (float)sampleSize) * (float) sampleRate;
			}
			else
			{
				return ((float)(sampleSize - index) / (float)sampleSize) * (float)sampleRate;
			}
		}

		/// <summary>
		/// Integer form of the conversion above with the same folding.
		/// </summary>
		public static float Index_to_frequency(int sampleRate, int sampleSize, int index)
		{
			if (index >= sampleSize)
			{
				return 0.0f;
			}

			if (index <= (sampleSize/2))
			{
				return ((float)index / (float)sampleSize) * (float) sampleRate;
			}
			else
			{
				return ((float)(sampleSize - index) / (float)sampleSize) * (float)sampleRate;
			}
		}

		/// <summary>
		/// Rounds to the nearest bin: 440 Hz with 512 samples at 44100 Hz is 5.11 bin widths,
		/// giving 5.
		/// </summary>
		public static uint Frequency_to_index(uint sampleRate, uint sampleSize, float frequency)
		{
			return (uint)Math.Round(frequency /((float)sampleRate / (float)sampleSize),0);
		}
		
		public static float GetFrequencyIntensity(float re, float im)
		{
			return (float)Math.Sqrt((re*re) + (im*im));
		}
    }
}
