namespace Voice_Analysis
{
    public class AnalysisProgress : ProgressDialog
    {
        public AnalysisProgress() : base("Analysis")
        {
        }

        public void AnalysisEvent(Analyzer.AnalysisProgressArgs args)
        {
            bool finished = args.Status == Analyzer.AnalyzerStatus.Finished || args.Status == Analyzer.AnalyzerStatus.Cancelled;
            args.Cancel = Report(args.Percent, args.Status.ToString(), finished);
        }
    }
}
