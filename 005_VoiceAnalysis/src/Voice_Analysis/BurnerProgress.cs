namespace Voice_Analysis
{
    public class BurnerProgress : ProgressDialog
    {
        public BurnerProgress() : base("Preparing the burn")
        {
        }

        public void SaveEvent(VAApplication.BurnProgressArgs args)
        {
            args.Cancel = Report(args.Percent, "Preparing the burn", args.Status != VAApplication.BurnStatus.Saving);
        }
    }
}
