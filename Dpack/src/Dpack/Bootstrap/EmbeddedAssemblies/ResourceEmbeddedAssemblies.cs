using System.IO;
using System.Reflection;

namespace Dpack.Bootstrap.EmbeddedAssemblies
{
    /// <summary>
    /// The parts that Dpack carries as embedded resources (see Dpack.csproj): the two managed
    /// assemblies that the AssemblyResolve handler loads, and the native engine that is unpacked
    /// beside them.
    /// </summary>
    internal static class ResourceEmbeddedAssemblies
    {
        internal static byte[] DotNetPLog
        {
            get { return Read("DotNetPLog.dll"); }
        }

        internal static byte[] DpackCollector
        {
            get { return Read("DpackCollector.dll"); }
        }

        internal static byte[] PLogDll
        {
            get { return Read("PLogDll.dll"); }
        }

        /// <summary>
        /// No meta-file key ships with this source, so the key is empty and every meta file is
        /// refused.
        /// </summary>
        internal static string PublicMetaKey
        {
            get { return string.Empty; }
        }

        private static byte[] Read(string name)
        {
            using (Stream stream = typeof(ResourceEmbeddedAssemblies).Assembly.GetManifestResourceStream(name))
            using (MemoryStream bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
