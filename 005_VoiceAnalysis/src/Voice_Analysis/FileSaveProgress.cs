namespace Voice_Analysis
{
    public class FileSaveProgress : ProgressDialog
    {
        public FileSaveProgress() : base("Saving")
        {
        }

        public void SaveEvent(VAApplication.FileSaveProgressArgs args)
        {
            args.Cancel = Report(args.Percent, "Saving", args.Status != VAApplication.FileSaveStatus.Saving);
        }
    }
}
