namespace DotNetPLog
{
    /// <summary>
    /// Describes one interface by id, name and speed. The unit of Speed is not set here, so callers
    /// comparing it with the KB/s rates must convert it themselves.
    /// </summary>
    public class NetworkInterface
    {
        /// <summary>
        /// The id for this network interface.
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// The name of this network interface.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The amount of bandwidth available on this network interface.
        /// </summary>
        public ulong Speed { get; set; }
    }
}
