namespace DotNetPLog
{
    /// <summary>
    /// Holds one sampled pair of receive and send rates for a single network interface; both rates
    /// use kilobytes per second, not bits.
    /// </summary>
    public class NetInterfacePerformance
    {
        public NetworkInterface NetworkInterface { get; set; }

        /// <summary>
        /// In KB/s
        /// </summary>
        public double ReceivedKBPS { get; set; }

        /// <summary>
        /// In KB/s
        /// </summary>
        public double SentKBPS { get; set; }
    }
}
