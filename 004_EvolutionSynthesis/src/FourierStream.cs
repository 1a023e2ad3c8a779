/*
 * An internal type whose only member is an empty constructor.
 */
using NAudio;
using NAudio.Wave;

namespace Evolution.Synthesis
{
	internal class FourierStream
	{
		public FourierStream()
		{

		}
	}
}
