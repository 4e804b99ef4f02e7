/*
 * Records, under the current user's FEATURE_BROWSER_EMULATION key, which Internet Explorer version
 * the WebBrowser control in this process should emulate. The entry is named after the running
 * executable and holds the DWORD that GetEmulationValue picks for the Version enum.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BRIRENEX.Cloud.Winforms.Registry
{
    public static class WebBrowserVersionEmulation
    {
        public static void EnsureIEVersion(Version version)
        {
            string entryName = Process.GetCurrentProcess().ProcessName + ".exe";
            int iEVersion = GetEmulationValue(version);
            // Opens the key for writing, or creates it when it is absent; if both return null,
            // nothing is written.
            RegistryKey browserEmulation = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", RegistryKeyPermissionCheck.ReadWriteSubTree) ?? Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");
            if (browserEmulation == null)
            {
                return;
            }
            browserEmulation.SetValue(entryName, (object)iEVersion, RegistryValueKind.DWord);
            browserEmulation.Close();
        }

        /// <summary>
        /// Maps each enum member to its DWORD, for example IE11 gives 11000; any other value
        /// throws.
        /// </summary>
        private static int GetEmulationValue(Version version)
        {
            switch (version)
            {
                case Version.IE9:
                    return 9999;
                case Version.IE10:
                    return 10000;
                case Version.IE11:
                    return 11000;
                default:
                    throw new ArgumentOutOfRangeException("version", (object)version, null);
            }
        }

        public enum Version
        {
            IE9,
            IE10,
            IE11
        }
    }
}
