/*
 * Fills result with the largest normalized intensity any frame reached in each bin, then reports
 * the strongest bins as frequencies at 44100 Hz.
 */
using System.IO;

namespace Evolution.Synthesis
{
    public class AnalysisMaxSet:AnalysisSet
    {
        public AnalysisMaxSet(int bufferSize,int bufferStep, System.IO.Stream source):base(bufferSize,bufferStep,source)
        {
            LoadData();

			for (int i=0;i<size/2;i++)
			{
				foreach (float[] f in buffers)
				{
					// result starts at zero, so a bin that no frame raises stays zero.
					if (result[i]<f[i])
						result[i]=f[i];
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
