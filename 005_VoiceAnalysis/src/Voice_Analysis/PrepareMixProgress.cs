/*
 * Progress window for preparing the mix: SaveEvent passes each report's percent and status to
 * Report and stores the result in args.Cancel.
 */
namespace Voice_Analysis
{
    public class PrepareMixProgress : ProgressDialog
    {
        public PrepareMixProgress() : base("Preparing the mix")
        {
        }

        public void SaveEvent(VAApplication.PrepareMixProgressArgs args)
        {
            args.Cancel = Report(args.Percent, "Preparing the mix", args.Status != VAApplication.PrepareMixStatus.Saving);
        }
    }
}
