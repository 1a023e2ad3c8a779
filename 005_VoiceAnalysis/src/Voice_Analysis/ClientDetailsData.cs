namespace Voice_Analysis
{
    /// <summary>
    /// The client's details, entered in the ClientEditor and printed with the results.
    /// </summary>
    public class ClientDetailsData
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string[] Address { get; set; } = new string[3];
        public string Tel { get; set; }
        public string Cell { get; set; }
    }
}
