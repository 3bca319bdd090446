/*
 * Starts the program by loading two managed libraries from embedded byte arrays and writing an
 * embedded native DLL to a per-user folder, then running the collector's WPF application.
 * InstanceMain sets things up in a fixed order. It first registers the assembly resolve handler,
 * then unpacks the native DLL and adds its folder to the DLL search path, and only then calls
 * InnerMain. The native DLL is rewritten only when it is missing or its SHA-256 hash differs from
 * the embedded copy.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;
using Dpack.Bootstrap.EmbeddedAssemblies;

namespace Dpack.Bootstrap
{
    class BootstrapMain
    {
        /// <summary>
        /// Guards the unpack flag and the two cached assemblies, so the unpack and resolve steps
        /// never overlap.
        /// </summary>
        private object _lock = new object();
        private bool _nativePlogUnpacked = false;
        private System.Reflection.Assembly _dotNetPLog = null;
        private System.Reflection.Assembly _DpackCollector = null;
        private string[] _args = null;

        [DllImport("PLogDll.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void SetMetaFilePublicKey(string publicKeyPem);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetDllDirectory(string lpPathName);

        [STAThread]
        public static void Main(string[] args)
        {
            BootstrapMain bootstrap = new BootstrapMain();
            bootstrap.InstanceMain(args);
        }

        private void InstanceMain(string[] args)
        {
            this._args = args;
            AppDomain.CurrentDomain.AssemblyResolve += this.CurrentDomain_AssemblyResolve;
            this.UnpackNativePLogDll();
            // Types from the embedded collector assembly appear only in InnerMain, so they are
            // resolved after the handler above has been registered.
            this.InnerMain();
        }

        private void InnerMain()
        {
            // This native call finds PLogDll.dll through the directory set during unpacking, so it
            // must run after UnpackNativePLogDll.
            SetMetaFilePublicKey(ResourceEmbeddedAssemblies.PublicMetaKey);
            DpackCollector.App app = new DpackCollector.App();
            app.CommandLineArgs = this._args;
            app.InitializeComponent();
            app.Run();
        }

        private void UnpackNativePLogDll()
        {
            lock (_lock)
            {
                // The flag is set before any work is done, so a second call throws even if the
                // first one failed partway.
                if (this._nativePlogUnpacked) throw new InvalidOperationException("cannot call UnpackNativePlogDll() more than once.");
                this._nativePlogUnpacked = true;
                byte[] embeddedPlogDll = ResourceEmbeddedAssemblies.PLogDll;
                byte[] embeddedPlogHash = null;
                using (SHA256CryptoServiceProvider sha = new SHA256CryptoServiceProvider())
                {
                    embeddedPlogHash = sha.ComputeHash(embeddedPlogDll);
                    string folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "GartaTro");
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    string unpackedPlogDll = Path.Combine(folder, "PLogDll.dll");
                    bool mustUnpackPLogDll = false;
                    if (File.Exists(unpackedPlogDll))
                    {
                        byte[] unpackedPlogBytes = File.ReadAllBytes(unpackedPlogDll);
                        byte[] unpackedPlogHash = sha.ComputeHash(unpackedPlogBytes);
                        // Both arrays are 32-byte SHA-256 digests, so indexing by the embedded
                        // hash length stays in range; one differing byte forces a rewrite.
                        for (int i = 0; i < embeddedPlogHash.Length; i++)
                        {
                            if (embeddedPlogHash[i] != unpackedPlogHash[i])
                            {
                                mustUnpackPLogDll = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        mustUnpackPLogDll = true;
                    }
                    if (mustUnpackPLogDll)
                    {
                        try
                        {
                            // If the write throws, the handler below shows the exception in a
                            // message box and ends the process with exit code 1.
                            File.WriteAllBytes(unpackedPlogDll, embeddedPlogDll);
                        }
                        catch (Exception x)
                        {
                            string msg = $"An older version of DPACK appears to be running.\nYou may not have two different versions of DPACK running on the same machine at the same time.\nPlease close the old version and restart DPACK.\n{x.GetType().Name}: {x.Message}";
                            MessageBox.Show(msg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            Environment.Exit(1);
                        }
                    }
                    // Adds the folder to the DLL search path, so P/Invoke calls to PLogDll.dll
                    // load this unpacked copy.
                    SetDllDirectory(folder);
                }
            }
        }

        /// <summary>
        /// Each matched assembly is loaded from its bytes at most once and cached, so repeated
        /// requests get the same Assembly instance. Any other name returns null, which leaves
        /// normal resolution failure in place.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            lock (_lock)
            {
                if (args.Name.StartsWith("DotNetPLog"))
                {
                    if (this._dotNetPLog != null)
                    {
                        return this._dotNetPLog;
                    }
                    else
                    {
                        byte[] embeddedBytes = ResourceEmbeddedAssemblies.DotNetPLog;
                        this._dotNetPLog = System.Reflection.Assembly.Load(embeddedBytes);
                        return this._dotNetPLog;
                    }
                }
                else if (args.Name.StartsWith("DpackCollector,"))
                {
                    if (this._DpackCollector != null)
                    {
                        return this._DpackCollector;
                    }
                    else
                    {
                        byte[] embeddedBytes = ResourceEmbeddedAssemblies.DpackCollector;
                        this._DpackCollector = System.Reflection.Assembly.Load(embeddedBytes);
                        return this._DpackCollector;
                    }
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
