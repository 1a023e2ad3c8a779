namespace Models
{
    /// <summary>
    /// The licence record kept on this machine: who activated it, when, and what the server last
    /// said about it.
    /// </summary>
    public class AppData
    {
        public string Email { get; set; }
        public string ActivationCode { get; set; }
        public string ActivationDate { get; set; }
        public string HardwareId { get; set; }
        public string LastInternetAccess { get; set; }
        public bool IsCheckIn { get; set; }
        public bool IsDeactivated { get; set; }
        public int VowelCounts { get; set; }
        public int AffirmationCounts { get; set; }
    }
}
