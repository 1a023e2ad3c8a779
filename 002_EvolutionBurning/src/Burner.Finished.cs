namespace Evolution.Burning
{
	public partial class Burner
	{
		/// <summary>
		/// Subscribed by BurnStream; reports the end of the burn to the handlers attached through
		/// CompletionHandler.
		/// </summary>
		private void BurnFinished(object sender, ImapiWrapper.CompletionStatusEventArgs args)
		{
			BurnCompleteHandler?.Invoke();
		}
	}
}
