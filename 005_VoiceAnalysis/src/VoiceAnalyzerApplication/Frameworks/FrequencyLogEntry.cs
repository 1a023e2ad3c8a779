/*
 * Holds one row of a frequency log and turns it into a CSV line whose columns line up with
 * GetCsvHeader. Each row holds up to two frequencies and waveform names per channel, plus element
 * and harmonic values. The timestamp is fixed at construction. Callers set the other fields, and
 * any left null produce empty cells.
 */
using System;
using System.Linq;

namespace VoiceAnalyzerApplication.Frameworks
{
    public class FrequencyLogEntry
    {
        /// <summary>
        /// The private setter means the timestamp is set only in the constructor, in local time.
        /// </summary>
        public DateTime Timestamp { get; private set; }
        public string CallingMethod { get; set; }
        public string SegmentFilename { get; set; }
        public string SourceNoteInfo { get; set; }
        public float? L_Freq1_Hz { get; set; }
        public string L_Waveform1 { get; set; }
        public float? L_Freq2_Hz { get; set; }
        public string L_Waveform2 { get; set; }
        public float? R_Freq1_Hz { get; set; }
        public string R_Waveform1 { get; set; }
        public float? R_Freq2_Hz { get; set; }
        public string R_Waveform2 { get; set; }
        public float? Element_FreqA_Hz { get; set; }
        public float? Element_FreqB_Hz { get; set; }
        public float? Calculated_Harmonic_Hz { get; set; }
        public string OtherInfo { get; set; }


        public FrequencyLogEntry(string callingMethod, string segmentFilename = null, string otherInfo = null)
        {
            Timestamp = DateTime.Now;
            CallingMethod = callingMethod;
            SegmentFilename = segmentFilename;
            OtherInfo = otherInfo;
        }

        // Helper to format values that can be null
        private string FormatValue(object value)
        {
            // Nullable floats arrive boxed either as float or as null, so they take the first two
            // branches; 440f becomes "440.00". The Timestamp column gets millisecond precision.
            if (value == null) return "";
            if (value is float) return ((float)value).ToString("F2"); // Format to 2 decimal places
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff"); // Standard date format
            string s = value.ToString();
            // Escape commas and quotes if the string value could contain them
            if (s.Contains(",") || s.Contains("\"") || s.Contains("\n"))
            {
                // For example, a"b,c becomes "a""b,c".
                return $"\"{s.Replace("\"", "\"\"")}\""; // Enclose in quotes and double internal quotes
            }
            return s;
        }

        public string ToCsvString()
        {
            // The array order must match GetCsvHeader, so a new field has to be added at the same
            // position in both.
            return string.Join(",",
                new object[] {
            Timestamp,
            CallingMethod,
            SegmentFilename,
            SourceNoteInfo,
            L_Freq1_Hz,
            L_Waveform1,
            L_Freq2_Hz,
            L_Waveform2,
            R_Freq1_Hz,
            R_Waveform1,
            R_Freq2_Hz,
            R_Waveform2,
            Element_FreqA_Hz,
            Element_FreqB_Hz,
            Calculated_Harmonic_Hz,
            OtherInfo
                }.Select(v => FormatValue(v))
            );
        }

        public static string GetCsvHeader()
        {
            // Header names differ from the property names (L_Channel_Freq1_Hz against L_Freq1_Hz),
            // so only position ties each column to its value.
            return string.Join(",", new[] {
                "Timestamp",
                "CallingMethod",
                "SegmentFilename",
                 "SourceNoteInfo",
                "L_Channel_Freq1_Hz",
                "L_Channel_Waveform1",
                "L_Channel_Freq2_Hz",
                "L_Channel_Waveform2",
                "R_Channel_Freq1_Hz",
                "R_Channel_Waveform1",
                "R_Channel_Freq2_Hz",
                "R_Channel_Waveform2",
                "Element_FreqA_Hz",
                "Element_FreqB_Hz",
                "Calculated_Harmonic_Hz",
                "OtherInfo"
            });
        }
    }
}
