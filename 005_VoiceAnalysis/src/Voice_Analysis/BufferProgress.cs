namespace Voice_Analysis
{
    public class BufferProgress : ProgressDialog
    {
        public BufferProgress() : base("Preparing the program")
        {
        }

        public void SaveEvent(VAApplication.BufferProgressArgs args)
        {
            args.Cancel = Report(args.Percent, "Preparing the program", args.Status != VAApplication.BufferStatus.Saving);
        }
    }
}
