/*
 * Runs gacregister.exe under mono against a freshly emitted assembly and checks the global
 * assembly cache with gacutil. /i must install the assembly, /u must remove it, and a missing path
 * or an assembly without a strong name must end with exit code 1. Each test instance uses its own
 * temp folder and a unique assembly name, and Dispose uninstalls that name and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography;
using Xunit;

namespace BRIRENEX.Tests
{
    public class GacRegisterTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh folder and
        /// assembly name.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "gacregister-" + Guid.NewGuid().ToString("N"));
        readonly string name = "GacRegisterTest" + Guid.NewGuid().ToString("N");

        public GacRegisterTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Uninstalls even when the test never installed anything, and ignores the result.
            Run("gacutil", "-u " + name);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Install()
        {
            string path = BuildAssembly(true);

            // Item1 is the exit code and Item2 is gacutil's standard output, where the listing
            // must show the name with version 1.0.0.0.
            Assert.Equal(0, Run("mono", Quote(GacRegister()) + " /i " + Quote(path)).Item1);
            Assert.Contains(name + ", Version=1.0.0.0", Run("gacutil", "-l " + name).Item2);
        }

        [Fact]
        public void Remove()
        {
            string path = BuildAssembly(true);
            Run("mono", Quote(GacRegister()) + " /i " + Quote(path));

            Assert.Equal(0, Run("mono", Quote(GacRegister()) + " /u " + Quote(path)).Item1);
            Assert.DoesNotContain(name, Run("gacutil", "-l " + name).Item2);
        }

        [Fact]
        public void FailsWithExitCode1()
        {
            Assert.Equal(1, Run("mono", Quote(GacRegister()) + " /i").Item1);
            // An assembly without a strong name must be refused as well, so nothing shows up in
            // the listing.
            Assert.Equal(1, Run("mono", Quote(GacRegister()) + " /i " + Quote(BuildAssembly(false))).Item1);
            Assert.DoesNotContain(name, Run("gacutil", "-l " + name).Item2);
        }

        string BuildAssembly(bool strongNamed)
        {
            AssemblyName assemblyName = new AssemblyName(name);
            assemblyName.Version = new Version(1, 0, 0, 0);
            if (strongNamed)
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
                {
                    // A strong name needs the key pair including the private key, hence
                    // ExportCspBlob(true) from a 1024-bit RSA key.
                    assemblyName.KeyPair = new StrongNameKeyPair(rsa.ExportCspBlob(true));
                }
            }
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Save, dir);
            // The assembly is written under the name it was defined with, inside dir, and the
            // returned path points there.
            builder.DefineDynamicModule(name, name + ".dll");
            builder.Save(name + ".dll");
            return Path.Combine(dir, name + ".dll");
        }

        static string GacRegister()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gacregister.exe");
        }

        static string Quote(string path)
        {
            // The quotes keep a path with spaces, such as a temp folder, as one command-line
            // argument.
            return "\"" + path + "\"";
        }

        static Tuple<int, string> Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                // Reading the output before WaitForExit stops a full pipe buffer from blocking the
                // child process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return Tuple.Create(process.ExitCode, output);
            }
        }
    }
}
