/*
 * Holds a named pitch with its frequency, octave, bin index and measured intensity. Sorting places
 * louder notes first.
 */
using System;

namespace Evolution.Synthesis
{
	/// <summary>
	/// Summary description for Note.
	/// </summary>
	/// 
	public class Note:System.IComparable
	{
		public string Symbol;
		public float Frequency;
		public int Octave;
		public float Intensity;
		public int Index;

		public int CompareTo(object operand)
		{
			if (operand is Note)
			{
				// The operand is compared to this note, reversing the usual order so that higher
				// intensity sorts first.
				return ((Note)operand).Intensity.CompareTo(this.Intensity);
			}
			else
				throw new ArgumentException("Comparison operand is not a Note");
		}


		public Note()
		{
		}

		public Note(string symbol,float frequency,int octave,int index)
		{
			this.Symbol=symbol;
			this.Frequency=frequency;
			this.Octave=octave;
			this.Index=index;
		}

		/// <summary>
		/// Builds the same note one octave up by doubling the frequency; Intensity is not copied
		/// and starts at 0.
		/// </summary>
		public Note(Note lower)
		{
			this.Symbol=lower.Symbol;
			this.Octave=lower.Octave+1;
			this.Frequency=lower.Frequency*2;
			this.Index=lower.Index;
		}

		public string ToString()
		{
			return string.Format("{0} -- {1} --> {2}",this.Symbol,this.Octave.ToString(),this.Intensity.ToString());
		}
	}
}
