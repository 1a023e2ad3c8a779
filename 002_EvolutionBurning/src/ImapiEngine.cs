/*
 * Holds one disc master and, on the first request, wraps each of its recorders in a Burner,
 * keeping only those whose media can take a burn.
 */
using System;
using System.Collections;

namespace Evolution.Burning
{
	public class ImapiEngine
	{
		private ImapiWrapper.DiscMaster master;
		private Burner [] burners;
		private bool burnersLoaded = false;

		public ImapiEngine()
		{
			try
			{
				master = new ImapiWrapper.DiscMaster();
			
			}
			catch (Exception)
			{
				if(master != null)
					master.Dispose();
			}
		}
		
		private void LoadBurners()
		{
			// The array is built once, so drives or discs that change afterwards are not
			// reflected.
			if(burnersLoaded)
				return;

			ArrayList arr = new ArrayList();

			for(int i = 0; i < this.master.DiscRecorders.Count; i++)
			{
				// Every Burner shares this master, and each gets its own recorder.
				Burner br = new Burner(this.master.DiscRecorders[i], this.master);
				if(br.CanBurn)
					arr.Add(br);
					
			}

			burners = (Burner [])arr.ToArray(typeof(Burner));
			burnersLoaded = true;
		}


		public Burner [] Recorders
		{
			get
			{

				LoadBurners();
				return burners;
			}
		}
	}
}
