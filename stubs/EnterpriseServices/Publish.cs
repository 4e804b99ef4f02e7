// Stand-in for System.EnterpriseServices.Internal.Publish (GacInstall/GacRemove) of the .NET Framework on Windows.
// Mono's Publish throws NotImplementedException, so gacregister compiles this file in where the OS is not Windows
// and its jobs hand on to Mono's gacutil.
using System;
using System.Diagnostics;
using System.Reflection;

namespace System.EnterpriseServices.Internal
{
    public class Publish
    {
        public void GacInstall(string AssemblyPath)
        {
            RunGacutil("-i \"" + AssemblyPath + "\"");
        }

        public void GacRemove(string AssemblyPath)
        {
            RunGacutil("-u \"" + AssemblyName.GetAssemblyName(AssemblyPath).FullName + "\"");
        }

        static void RunGacutil(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("gacutil", arguments);
            info.UseShellExecute = false;
            using (Process gacutil = Process.Start(info))
            {
                gacutil.WaitForExit();
                if (gacutil.ExitCode != 0)
                {
                    throw new InvalidOperationException("gacutil " + arguments + " failed with exit code " + gacutil.ExitCode);
                }
            }
        }
    }
}
