using System.IO;

namespace Evolution.Synthesis
{
	/// <summary>
	/// Summary description for MixerLevelingData.
	/// </summary>
	public class MixerLevelingData
	{
		/// <summary>
		/// Pairs a stream with a level value; no behaviour is attached.
		/// </summary>
		public Stream dataSource;
		public double attenuateValue;
		public MixerLevelingData()
		{
		}
	}
}
