namespace Voice_Analysis
{
    /// <summary>
    /// The recording dialog for vowel samples: IntentSamplingDialog, whose sampler records for as
    /// long as HelperClass.CaptureType says.
    /// </summary>
    public class SamplingDialog : IntentSamplingDialog
    {
        public SamplingDialog()
        {
            Text = "Create Vowel Sample";
        }
    }
}
