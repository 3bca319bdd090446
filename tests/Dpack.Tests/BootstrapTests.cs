/*
 * Calls Dpack's AssemblyResolve handler through reflection, with a null sender, the same way the
 * runtime would raise it. The test expects the embedded DotNetPLog and DpackCollector assemblies
 * to come back. A bare simple name should return the same Assembly instance as the full display
 * name, and a name the handler does not carry should return null.
 */
using System;
using System.Reflection;
using Xunit;

namespace Dpack.Tests
{
    public class BootstrapTests
    {
        [Fact]
        public void ResolveHandlerServesBothPartsFromTheEmbeddedBytes()
        {
            Type bootstrap = Type.GetType("Dpack.Bootstrap.BootstrapMain, Dpack", true);
            object instance = Activator.CreateInstance(bootstrap, true);
            MethodInfo resolve = bootstrap.GetMethod("CurrentDomain_AssemblyResolve", BindingFlags.Instance | BindingFlags.NonPublic);
            // Only the requested name is filled in on the event args; the sender is null.
            Func<string, Assembly> handler = name => (Assembly)resolve.Invoke(instance, new object[] { null, new ResolveEventArgs(name) });

            Assembly dotNetPLog = handler("DotNetPLog, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            Assembly collector = handler("DpackCollector, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");

            Assert.NotNull(dotNetPLog.GetType("DotNetPLog.DotNetPLog"));
            Assert.NotNull(collector.GetType("DpackCollector.TargetManager"));
            Assert.Same(dotNetPLog, handler("DotNetPLog"));
            Assert.Null(handler("System.Xml"));
        }
    }
}
