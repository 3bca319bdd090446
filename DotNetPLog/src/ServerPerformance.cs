namespace DotNetPLog
{
    /// <summary>
    /// Holds one sample for a server. Cpu is a percentage from 0 to 100 and free memory is in
    /// kilobytes, so their units differ from the interface rates.
    /// </summary>
    public class ServerPerformance
    {
        public Server Server { get; set; }

        /// <summary>
        /// Value from 0.0 to 100.0
        /// </summary>
        public double Cpu { get; set; }

        /// <summary>
        /// In Kb
        /// </summary>
        public double FreePhysicalMemoryKB { get; set; }

        /// <summary>
        /// The number of page faults per second.
        /// </summary>
        public uint PageFaultsPerSec { get; set; }

        /// <summary>
        /// The number of cores considered to be saturated.
        /// </summary>
        public uint SaturatedCores { get; set; }
    }
}
