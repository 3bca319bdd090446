namespace DotNetPLog
{
    /// <summary>
    /// Holds one sample for a single disk, with the same figures as the native disk poll result.
    /// </summary>
    public class DiskPerformance
    {
        public Disk Disk { get; set; }

        public double ReadIOPS { get; set; }

        public double WriteIOPS { get; set; }

        /// <summary>
        /// In KB/s
        /// </summary>
        public double ReadKBPS { get; set; }

        /// <summary>
        /// In KB/s
        /// </summary>
        public double WriteKBPS { get; set; }

        /// <summary>
        /// In milliseconds
        /// </summary>
        public double ReadLatency { get; set; }

        /// <summary>
        /// In milliseconds
        /// </summary>
        public double WriteLatency { get; set; }

        public double AvgQueueDepth { get; set; }
    }
}
