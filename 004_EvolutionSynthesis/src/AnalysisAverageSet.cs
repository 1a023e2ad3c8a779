/*
 * Reads a stream of 16-bit samples into overlapping spectrum frames through the base class,
 * averages the frames bin by bin into result, and reports the strongest bins as frequencies at
 * 44100 Hz.
 */
using System;
using System.IO;

namespace Evolution.Synthesis
{
    public class AnalysisAverageSet:AnalysisSet
    {
        public AnalysisAverageSet(int bufferSize,int bufferStep, System.IO.Stream source):base(bufferSize,bufferStep,source)
        {
            LoadData();
			short setLength=(short)(this.buffers.Count);

			for (int i=0;i<size/2;i++)
			{
				foreach (float[] f in buffers)
				{
					// Dividing each frame before adding yields the mean; three frames of 0.3, 0.6
					// and 0.9 give 0.6.
					result[i]+=f[i]/setLength;
				}
			}
        }
		public float[] GetTopN(int top)
		{
			int[] indexes= AnalysisSet.GetTopN(ref result,top);
			float[] frequencies=new float[top];
			for (int i=0;i<top;i++)
			{
				frequencies[i]=Fourier.Index_to_frequency(44100,result.Length,indexes[i]);
			}

			return frequencies;
		}
    }
}
