/*
 * Slides a window over a stream of little-endian 16-bit samples, runs an FFT on each window and
 * keeps a copy of every normalized intensity spectrum in buffers. Subclasses call LoadData from
 * their constructors and then fold buffers into result or regroup them. The static helpers pick
 * the strongest bins from a spectrum.
 */
using System;
using System.Collections;
using System.IO;

namespace Evolution.Synthesis
{
    public class AnalysisSet
    {
        /// <summary>
        /// Carries a completion percentage and a cancel flag for the Progress event.
        /// </summary>
        public class AnalysisSetProgressEventArgs:EventArgs
        {
            float percent;
            public float Percent
            {
                get
                {
                    return percent;
                }
                set
                {
                    percent=value;
                }
            }
            private bool cancel;

            public bool Cancel
            {
                get
                {
                    return cancel;
                }
                set
                {
                    cancel = value;
                }
            }
            public AnalysisSetProgressEventArgs()
            {

            }
        }

		public event EventHandler Progress;

		protected int size;
		protected Stream dataSource;
		public ArrayList buffers;
        public float[] result;
		protected Evolution.Synthesis.Fourier fft;
        private int stepSize;

		/// <summary>
		/// bufferSize is in bytes, so each window holds bufferSize/2 samples and that count must be
		/// a power of two or the Fourier constructor throws. With bufferSize 1024 and bufferStep
		/// 256, stepSize is 768, and each window starts 256 bytes after the previous one.
		/// </summary>
		public AnalysisSet(int bufferSize, int bufferStep, System.IO.Stream source)
		{
			size=bufferSize;
			dataSource=source;
			fft=new Evolution.Synthesis.Fourier((uint)size/2);
			buffers=new ArrayList();
            stepSize = bufferSize - bufferStep;
            result = new float[bufferSize / 2];
		}

		/// <summary>
		/// Only full windows are transformed: a short read ends the loop and drops the trailing
		/// partial window.
		/// </summary>
		protected void LoadData()
		{
			int bytesRead=0;
			if (dataSource.CanSeek)
			{
				dataSource.Seek(0,System.IO.SeekOrigin.Begin);
			}
			byte[] data=new byte[size];
			bytesRead=dataSource.Read(data,0,size);
			short[] temp=new short[size/2];
			int count=0;
			while (bytesRead==size)
			{
				// Moves back stepSize after a full read, so the stream advances by bufferStep and
				// consecutive windows overlap.
				dataSource.Seek(-stepSize,System.IO.SeekOrigin.Current);
				temp=Conversion.ToShortArray(data);
				// Windows with no positive sample are skipped, so buffers can hold fewer frames
				// than windows read.
				if (!ArrayOps.IsEmptyShort(ref temp))
				{
					fft.Transform(ref temp);
					float[] tempBuffer=new float[fft.intensities.Length];
					// The Fourier object reuses its intensities array on every Transform, so each
					// frame needs its own copy.
					Array.Copy(fft.intensities,tempBuffer,tempBuffer.Length);
					buffers.Add(tempBuffer);
				}
				



				bytesRead=dataSource.Read(data,0,size);
			}
		}

		/// <summary>
		/// The result array starts filled with zeros, so bin 0 counts as already picked and is
		/// never chosen while a positive bin remains.
		/// </summary>
		public static int[] GetTopN(ref float[] operand,int top)
		{
			int[] result=new int[top];
			for (int i=0;i<top;i++)
			{
				result[i]=GetTop(ref operand,result);
			}

			return result;
		}

		/// <summary>
		/// Scans only the lower half of operand, and returns 0 when no remaining bin is above zero.
		/// </summary>
		public static int GetTop(ref float[] operand,int[] ignore)
		{
			float maxVal=0;
			int maxIndex=0;
			for (int i=0;i<operand.Length/2;i++)
			{
				if (!(Contains(ignore,i)))
				{
					if (operand[i]>maxVal)
					{
						maxVal=operand[i];
						maxIndex=i;
					}
				}
			}

			return maxIndex;

		}

		public static bool Contains(int[] operandA, int operandB)
		{
			foreach (int i in operandA)
			{
				if (i==operandB)
					return true;
			}

			return false;
		}
    }
}
