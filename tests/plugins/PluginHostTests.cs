/*
 * Loads each listed plug-in DLL from obratia's build output into a MetadataLoadContext. It then
 * checks that PluginHost.PluginTipus finds the fenrador.fenrador type, and that the type comes
 * from the DLL that was loaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace obratia.Tests.plugins
{
    public class PluginHostTests
    {
        [Fact]
        public void HostFindsThePluginClassInTheDllsBesideObratia()
        {
            // The plug-ins are read where the host loads them from: obratia's output folder.
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            // Goes three levels up from the test output and reuses its last folder name, so it
            // reads obratia's build for the same target folder.
            string obratiabin = Path.Combine(bin, "..", "..", "..", "obratia", "bin", Path.GetFileName(bin));
            string[] dllek = { "fenrador.dll", "fenrador003.dll", "fenrador009.dll", "fenrador010.dll", "fenrador013.dll", "fenrador008.dll", "fenrador012.dll" };

            // Their classes are WPF controls; read as metadata they need no WPF to run.
            var utak = Directory.GetFiles(obratiabin, "*.dll").Concat(Directory.GetFiles(obratiabin, "*.exe"))
                .Concat(Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll"))
                .Concat(Directory.GetFiles(Path.Combine(bin, "wpfref"), "*.dll"));
            // The resolver must reach every assembly the plug-ins reference, runtime and WPF
            // included, or resolving their types fails.
            using (var mlc = new MetadataLoadContext(new PathAssemblyResolver(utak)))
            {
                foreach (string dll in dllek)
                {
                    Type t = PluginHost.PluginTipus(mlc.LoadFromAssemblyPath(Path.Combine(obratiabin, dll)));
                    // The null-conditional lets a missing type fail this assert instead of
                    // throwing.
                    Assert.Equal("fenrador.fenrador", t?.FullName);
                    // All plug-ins share one type name, so only the assembly name shows it came
                    // from this DLL.
                    Assert.Equal(Path.GetFileNameWithoutExtension(dll), t.Assembly.GetName().Name);
                }
            }
        }
    }
}
