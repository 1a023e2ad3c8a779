/*
 * The three states a sampling run can be in: running, finished, or ended in error.
 */
namespace Voice_Analysis.SamplingEvents
{
    public enum SampleStatus
    {
        InProgress,
        Completed,
        Error
    }
}
