/*
 * Wraps one disc recorder for audio burning. The constructor reads the media details once, and
 * CanBurn uses them to decide whether a burn is tried. A burn stores the stream in currentStream
 * and runs either on the caller's thread or on a new one. The burn attaches the master's events,
 * makes this recorder active, clears the master's content, adds the stream as an audio track and
 * records. The master's events become BurnState stages passed to the single progress handler,
 * which is cleared after Complete.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Evolution.Burning
{
	public partial class Burner
	{
		public delegate void BurnComplete();

		public delegate void BurnProgress(BurnState state, ImapiWrapper.ProgressEventArgs args);


		ImapiWrapper.DiscRecorder recorder;
		/// <summary>
		/// Stays null when the recorder could not be opened exclusively, and CanBurn then returns
		/// false.
		/// </summary>
		ImapiWrapper.MediaDetails media;
		ImapiWrapper.DiscMaster   master;
		ImapiWrapper.RedbookDiscMaster redbook;
		bool ejectAfterBurn;
		bool simulateBurn;

		/// <summary>
		/// Set by the public BurnStream and read by the private one, so a second burn replaces the
		/// first stream.
		/// </summary>
		Stream currentStream;
		BurnComplete BurnCompleteHandler;
		BurnProgress burnProgressHandler;

		public BurnProgress BurnProgressHandler
		{
			get
			{
				return burnProgressHandler;
			}
			set
			{
				burnProgressHandler = value;
			}
		}

		public enum BurnState
		{
			Preparing, 
			Adding,
			Burning, 
			Staging,
			Closing, 
			Complete
		};

		/// <summary>
		/// OpenExclusive is tried twice. If both attempts throw, the constructor returns before
		/// media is read, so this Burner reports CanBurn false.
		/// </summary>
		public Burner(ImapiWrapper.DiscRecorder baseRecorder, ImapiWrapper.DiscMaster discMaster)
		{
			recorder = baseRecorder;
			master = discMaster;
			redbook = master.RedbookDiscMaster();
			
			try
			{
				recorder.OpenExclusive();
			}
			catch(Exception)
			{
				try
				{
					recorder.OpenExclusive();
				}
				catch(Exception)
				{
					//Recorder will not accept a burn.

					return;
				}
			}

			// Media is read only here, so CanBurn reflects the disc that was present when the
			// Burner was built.
			media = recorder.GetMediaDetails();

			recorder.CloseExclusive();
		}


		public BurnComplete CompletionHandler
		{
			get
			{
				return BurnCompleteHandler;
			}
			set
			{
				BurnCompleteHandler = value;
			}
		}

		private void AddBurnHandlers()
		{
			Debug.WriteLine("AddBurnHandlers in Burner");
			// Handlers of an earlier burn are taken off first, so each stage is reported once.
			master.TrackProgress -= new ImapiWrapper.ProgressEventHandler(master_TrackProgress);
			master.TrackProgress += new ImapiWrapper.ProgressEventHandler(master_TrackProgress);
			master.PreparingBurn -= new ImapiWrapper.EstimatedTimeOperationEventHandler(master_PreparingBurn);
			master.PreparingBurn += new ImapiWrapper.EstimatedTimeOperationEventHandler(master_PreparingBurn);
			master.ClosingDisc -= new ImapiWrapper.EstimatedTimeOperationEventHandler(master_ClosingDisc);
			master.ClosingDisc += new ImapiWrapper.EstimatedTimeOperationEventHandler(master_ClosingDisc);
			master.AddProgress -= new ImapiWrapper.ProgressEventHandler(master_AddProgress);
			master.AddProgress += new ImapiWrapper.ProgressEventHandler(master_AddProgress);
			master.BurnComplete -= new ImapiWrapper.CompletionStatusEventHandler(master_BurnComplete);
			master.BurnComplete += new ImapiWrapper.CompletionStatusEventHandler(master_BurnComplete);

		}

		private void master_BurnComplete(object sender, ImapiWrapper.CompletionStatusEventArgs args)
		{
			Debug.WriteLine("BurnComplete in Burner");
			if(burnProgressHandler != null)
			{
				burnProgressHandler(BurnState.Complete, new ImapiWrapper.ProgressEventArgs(0, 0));
				// The handler is cleared after Complete, so it must be set again before the next
				// burn to receive its stages.
				burnProgressHandler = null;
			}
		}

		private void master_TrackProgress(object sender, ImapiWrapper.ProgressEventArgs args)
		{
			if(burnProgressHandler != null)
			{
				burnProgressHandler(BurnState.Burning, args);
			}
		}


		private void master_PreparingBurn(object sender, ImapiWrapper.EstimatedTimeOperationEventArgs args)
		{
			if(burnProgressHandler != null)
			{
				burnProgressHandler(BurnState.Preparing, new ImapiWrapper.ProgressEventArgs(0, 0));
			}
		}


		private void master_ClosingDisc(object sender, ImapiWrapper.EstimatedTimeOperationEventArgs args)
		{
			if(burnProgressHandler != null)
			{
				burnProgressHandler(BurnState.Closing, new ImapiWrapper.ProgressEventArgs(0, 0));
			}
		}


		private void master_AddProgress(object sender, ImapiWrapper.ProgressEventArgs args)
		{
			if(burnProgressHandler != null)
			{
				burnProgressHandler(BurnState.Adding, args);
			}
		}

		private void master_BlockProgress(object sender, ImapiWrapper.ProgressEventArgs args)
		{
			if(burnProgressHandler != null)
			{
				burnProgressHandler(BurnState.Staging, args);
			}
		}

		private void BurnStream()
		{
			// Rewinds a seekable stream so the whole content is added even if it was read before.
			// A non-seekable stream is burned from its current position.
			if(currentStream.CanSeek)
				currentStream.Seek(0, SeekOrigin.Begin);

			// Without burnable media this returns with no error and without calling the completion
			// handler.
			if(!CanBurn)
				return;

			AddBurnHandlers();

			master.BurnComplete -= new ImapiWrapper.CompletionStatusEventHandler(BurnFinished);
			master.BurnComplete += new ImapiWrapper.CompletionStatusEventHandler(BurnFinished);

			// The steps run in order: this recorder is made active, old content is cleared, the
			// track is added, and only then does RecordDisc start with the simulate and eject
			// flags.
			SetActive();
			master.ClearFormatContent();
			redbook.AddAudioTrackFromStream(currentStream);
			master.RecordDisc(simulateBurn, ejectAfterBurn);

		}
		
		/// <summary>
		/// Runs the burn on a new thread and returns at once; progress and completion arrive
		/// through the handlers. A burn that fails ends there: the completion handler is called
		/// without a Complete stage, and the program goes on.
		/// </summary>
		private void InvokeBurn()
		{
			ThreadStart threadStart = new ThreadStart(() =>
			{
				try
				{
					BurnStream();
				}
				catch(Exception)
				{
					BurnCompleteHandler?.Invoke();
				}
			});
			Thread tr = new Thread(threadStart);
			tr.Start();
		}
		
		/// <summary>
		/// An exception from a synchronous burn reaches the caller.
		/// </summary>
		public void BurnStream(Stream stream, bool async)
		{
			currentStream = stream;
			if(!async)
				BurnStream();
			else
				InvokeBurn();
		}

		/// <summary>
		/// File.Open with FileMode.Open throws if the file does not exist. That exception reaches
		/// the caller before any thread starts, even when async is true.
		/// </summary>
		public void BurnFile(string fileName, bool async)
		{
			BurnStream(File.Open(fileName, FileMode.Open), async);
		}

		public void SetActive()
		{
			master.DiscRecorders.ActiveDiscRecorder = recorder;
		}

		public ImapiWrapper.DiscRecorder Recorder
		{
			get
			{
				return recorder;
			}
			set
			{
				recorder = value;
			}
		}

		public override string ToString()
		{
			// For a burnable drive this gives text such as "E: (Vendor Product Rev True)", where
			// the last part is CanBurn.
			return string.Format("{0} ({1} {2} {3} {4})", 
				recorder.DriveLetter,
				recorder.Vendor, 
				recorder.Product,
				recorder.Revision,
				this.CanBurn);
		}

		public string DriveLetter
		{
			get
			{
				return recorder.DriveLetter;				
			}
		}

		public bool EjectAfterBurn
		{
			get
			{
				return ejectAfterBurn;
			}
			set
			{
				ejectAfterBurn = value;
			}
		}

		public bool Simulate
		{
			get
			{
				return simulateBurn;
			}
			set
			{
				simulateBurn = value;
			}
		}

		public bool CanBurn
		{
			get
			{
				if(media == null)
					return false;
								
				// Both the CD_Recordable and Blank flags must be set, so a recordable disc that
				// already holds data gives false.
				return 
					((media.MediaFlags & ImapiWrapper.MediaCapabilities.CD_Recordable) == ImapiWrapper.MediaCapabilities.CD_Recordable) &&
					((media.MediaFlags & ImapiWrapper.MediaCapabilities.Blank) == ImapiWrapper.MediaCapabilities.Blank);
			}
		}

		public ImapiWrapper.MediaDetails Details
		{
			get
			{
				return media;
			}
		}
	}
}
