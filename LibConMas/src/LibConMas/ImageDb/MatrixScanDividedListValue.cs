/*
 * Holds one entry's settings as settable properties, with a parameterless constructor and no
 * checks or logic of its own.
 */
namespace LibConMas.ImageDb
{
    public class MatrixScanDividedListValue
    {
        public MatrixScanDividedListValue() { }

        /// <summary>
        /// DividedNo is the only integer; number-like settings such as StartByte, Bytes and Length
        /// are kept as strings, so callers convert them.
        /// </summary>
        public int DividedNo { get; set; }

        public string OutputTargetNo { get; set; }

        public string MatchingColumnNo { get; set; }

        public string StartByte { get; set; }

        public string Bytes { get; set; }

        public string ApplicationId { get; set; }

        public string Length { get; set; }

        /// <summary>
        /// Both flags start as false.
        /// </summary>
        public bool JudgmentRepeating { get; set; }

        public bool OverlayDisplay { get; set; }

        public string DisplayNo { get; set; }

        public string DisplayTitle { get; set; }

        public string MatchingByteMin { get; set; }

        public string MatchingByteMax { get; set; }

        public string ExpiryDateRange { get; set; }

        public string ExpiryDateFormat { get; set; }
    }
}
