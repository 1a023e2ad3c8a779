/*
 * Static helpers over sample and spectrum arrays: mixing and peak-picking of 16-bit samples, a
 * silence check, and a routine that sums neighbouring bins and rescales a spectrum to a maximum of
 * 1.
 */
using System;

namespace Evolution.Synthesis
{
    /// <summary>
    /// Summary description for ArrayOps.
    /// </summary>
    public class ArrayOps
    {
        public ArrayOps()
        {
        }
        /// <summary>
        /// operandLevel is the percentage taken from operandA, the rest coming from operandB; at
        /// 75, samples 1000 and 2000 mix to 1250. The output length follows operandA.
        /// </summary>
        public static byte[] AddByteArrays(byte[] operandA, byte[] operandB, float operandLevel)
        {
            short[] operandAA = Conversion.ToShortArray(operandA);
            short[] operandBA = Conversion.ToShortArray(operandB);
            short[] result = new short[operandAA.Length];
            float scaleA = operandLevel / 100;
            float scaleB = (100 - operandLevel) / 100;

            for (int index = 0; index < operandAA.Length; index++)
            {
                result[index] = (short)((operandAA[index] * scaleA) + (operandBA[index] * scaleB));
            }

            return Conversion.FromShortArray(result);
        }

		/// <summary>
		/// Output length follows operandA, so operandB must be at least as long.
		/// </summary>
		public static short[] MaxValues(short[] operandA,short[] operandB)
		{
			short[] result=new short[operandA.Length];
			for (int i=0;i<operandA.Length;i++)
			{
				result[i]=Math.Max(operandA[i],operandB[i]);
			}

			return result;
		}

		/// <summary>
		/// Bin 0 is preset in the ignore list by the zero-filled result, so it is only returned
		/// when nothing else is positive.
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
		/// Unlike the AnalysisSet version, this searches the whole array rather than its lower
		/// half.
		/// </summary>
		public static int GetTop(ref float[] operand,int[] ignore)
		{
			float maxVal=0;
			int maxIndex=0;
			for (int i=0;i<operand.Length;i++)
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

		/// <summary>
		/// Only positive samples count, so an array of zeros and negatives reports as empty.
		/// </summary>
		public static bool IsEmptyShort(ref short[] data)
		{
			for (int i=0;i<data.Length;i++)
			{
				if (data[i]>0)
					return false;
			}

			return true;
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

        /// <summary>
        /// Repeats one summing pass once for each halving needed to bring the length down to
        /// lastIndex, then scales the first lastIndex entries so their largest is 1. Length 512 and
        /// lastIndex 100 halve through 256, 128 and 64, giving three passes.
        /// </summary>
        public static void CompandFloatArray(ref float[] array,int lastIndex)
        {
            int setLength = array.Length;
            int mergeCount = 0;
            while (setLength > lastIndex)
            {
                setLength /= 2;
                mergeCount++;
            }

			for (int j = 0; j < mergeCount; j++)
			{
				// Ascending order means each entry adds its right neighbour's value from before
				// the pass: [1, 2, 3] becomes [3, 5, 3].
				for (int i = 1; i < array.Length; i++)
				{
					array[i - 1] = array[i - 1] + array[i];
				}
			}

			float maxValue = 0;
            for (int i = 0; i < lastIndex; i++)
            {
                maxValue = Math.Max(array[i], maxValue);
            }

            for (int i = 0; i < lastIndex; i++)
            {
                array[i] /= maxValue;
            }

        }
    }
}
