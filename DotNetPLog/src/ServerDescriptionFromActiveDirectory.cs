using System;

namespace DotNetPLog
{
    /// <summary>
    /// Carries one server from the directory listing along with its scan result and connection
    /// state. The connection flags and Status are separate settable values, and nothing here keeps
    /// them consistent.
    /// </summary>
    public class ServerDescriptionFromActiveDirectory
    {
        /// <summary>
        /// Hostname
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Version and service pack
        /// </summary>
        public string OperatingSystem { get; set; }

        public string Hostname { get; set; }

        // Zero based index in the list to iterate
        public int Index { get; set; }

        public ActiveDirectoryScanResults ScanResults { get; set; }

        public bool TryToAutoConnectThisServer { get; set; }

        public bool WasConnectionAttempted { get; set; }
        public bool DidConnectionFail { get; set; }
        public string Status { get; set; }
        public Target ConnectedTarget { get; set; }
    }
}
