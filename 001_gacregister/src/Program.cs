/*
 * Command-line driver that installs or removes an assembly in the global assembly cache: the first
 * argument picks the action, the second names the assembly, and both go to the Enterprise Services
 * Publish helper.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.EnterpriseServices;
using System.Globalization;
using System.EnterpriseServices.Internal;

using System.Runtime.Versioning;

/*=====================================================================
  File:      Program.cs

  Summary:   Driver to install assemblies into the global assembly cache.
  
=====================================================================*/
namespace gacregister
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // The switch is trimmed and lowercased with the invariant culture, so " /I"
                // matches; any other switch does nothing and exits with code 0.
                if(args[0].Trim().ToLower(CultureInfo.InvariantCulture) == "/i")
                {
                    InstallGac(args);
                }
                else if(args[0].Trim().ToLower(CultureInfo.InvariantCulture) == "/u")
                {
                    UninstallGac(args);
                }

            }
            catch
            {
                // Any failure, including a missing first or second argument, ends with exit code 1
                // and no message.
                Environment.Exit(1);
            }
        }
        static void UninstallGac(string[] args)
        {
            Publish p = new Publish();
            p.GacRemove(args[1]);
        }
        static void InstallGac(string[] args)
        {
            Publish p = new Publish();
            p.GacInstall(args[1]);
        }

    }
}
