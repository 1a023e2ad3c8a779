/*
 * Loads the sliding-window spectra through the base class and exposes that same list as results,
 * so MergeSet changes buffers too.
 */
using System.Collections;
using System.IO;

namespace Evolution.Synthesis
{
    public class AnalysisTimeSet:AnalysisSet
    {
        public ArrayList results;
        public AnalysisTimeSet(int bufferSize,int bufferStep, System.IO.Stream source):base(bufferSize,bufferStep,source)
        {
            LoadData();
            results=this.buffers;
        }

		/// <summary>
		/// Halves the frame count until it is at most mergedCount, averages each of that many
		/// leading frames with its right neighbour in place, then trims the list. For 10 frames and
		/// mergedCount 4, setCount goes 10, 5, 2, frame 0 becomes the mean of frames 0 and 1, and
		/// indices 9 to 5 are removed, leaving 5 frames.
		/// </summary>
		public void MergeSet(int mergedCount)
		{
			int setCount=results.Count;
			int left=0;
			int right=1;
			while(setCount>mergedCount)
			{
				setCount=setCount/2;
			}

			float[] leftBuffer,rightBuffer;
			for (int index=setCount-1;index>0;index--)
			{
				for (int i=0;i<size/2;i++)
				{
					leftBuffer=(float[])results[left];
					rightBuffer=(float[])results[right];
					leftBuffer[i]=(leftBuffer[i]+rightBuffer[i])/2;
				}
				left++;
				right++;
			}

			for (int i=results.Count-1;i>mergedCount;i--)
			{
				results.RemoveAt(i);
			}
		}
    }
}
