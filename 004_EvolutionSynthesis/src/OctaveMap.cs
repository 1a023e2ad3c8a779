/*
 * Builds a table of 12 semitones over 5 octaves from one base octave, fills each note's intensity
 * from a spectrum, and lists the notes by pitch or by loudness.
 */
using System;

namespace Evolution.Synthesis
{
	/// <summary>
	/// Summary description for OctaveMap.
	/// </summary>
	public class OctaveMap
	{
		/// <summary>
		/// Indexed as [semitone, octave], semitone 0 being C.
		/// </summary>
		private Note[,] notes=new Note[12,5];

		public Note[,] Notes
		{
			get
			{
				return notes;
			}
			set
			{
				notes=value;
			}
		}

		public OctaveMap()
		{
			//intialize the first octave
			notes[0,0]=new Note("C",65.406f,0,0);
			notes[1,0]=new Note("C#",69.296f,0,1);
			notes[2,0]=new Note("D",73.416f,0,2);
			notes[3,0]=new Note("D#",77.782f,0,3);
			notes[4,0]=new Note("E",82.407f,0,4);
			notes[5,0]=new Note("F",87.307f,0,5);
			notes[6,0]=new Note("F#",92.499f,0,6);
			notes[7,0]=new Note("G",97.999f,0,7);
			notes[8,0]=new Note("G#",103.826f,0,8);
			notes[9,0]=new Note("A",110,0,9);
			notes[10,0]=new Note("A#",116.541f,0,10);
			notes[11,0]=new Note("B",123.471f,0,11);

			//derive the higher octaves from the first one
			for (int i=1;i<5;i++)
			{
				for (int j=0;j<12;j++)
				{
					// Each octave doubles the one below, so A runs 110, 220, 440, 880 and 1760 Hz.
					notes[j,i]=new Note(notes[j,i-1]);
				}
			}
		}

		public void LoadIntensities(float[] data)
		{
			uint sampleRate=44100;
			// data is treated as a spectrum of data.Length bins at 44100 Hz; with 4096 bins, 1760
			// Hz maps to bin 163.
			uint sampleSize=(uint)data.Length;
			int index=0;
			foreach (Note note in notes)
			{
				index=(int)Fourier.Frequency_to_index(sampleRate,sampleSize,note.Frequency);
				note.Intensity=data[index];
			}
		}
		public Note[] OrderByFrequency()
		{
			// Octave by octave, semitone by semitone, giving 60 notes in ascending pitch.
			Note[] sortArray=new Note[5*12];

			int index=0;
			for (int i=0;i<5;i++)
			{
				for (int j=0;j<12;j++)
				{
					sortArray[index]=notes[j,i];
					index++;
				}
			}

			return sortArray;
		}

		public Note[] OrderByIntensity()
		{
			Note[] sortArray=this.OrderByFrequency();
			// Uses Note.CompareTo, so the loudest note comes first; the sort does not keep the
			// order of equal intensities.
			Array.Sort(sortArray);
			return sortArray;
		}

		public float GetFrequency(int note,int octave)
		{
				return notes[note,octave].Frequency;
		}

		public float GetFrequency(string noteSymbol,int octave)
		{
			// Finds the symbol in the base octave and returns the requested octave, so ("A", 2)
			// gives 440; an unknown symbol gives 0.
			for (int i=0;i<12;i++)
			{
				Note tempNote=notes[i,0];
				if (tempNote.Symbol==noteSymbol)
				{
					return notes[i,octave].Frequency;
				}
			}
			return 0;
		}
	}
}
