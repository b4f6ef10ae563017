/*
 * Checks that running ElevateUAT.exe under mono with /install and /uninstall first adds the
 * add-in's Word registration under the current user and then removes it. The test copies the
 * add-in DLL into a temp folder and clears any leftover key. It then runs the tool and polls the
 * registry through WaitForKey until the key appears or goes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace BeltaLix.Tests
{
    public class RegistrationTests
    {
        private const string Key = @"Software\Microsoft\Office\Word\Addins\JalreLor.AddinModule";

        /// <summary>Waits for the registration to appear or go; gives its LoadBehavior and Assembly.</summary>
        private static object[] WaitForKey(bool present)
        {
            // The loop polls 150 times, 100 ms apart, so the tool has about 15 seconds before a
            // TimeoutException ends the test.
            for (int i = 0; i < 150; i++)
            {
                // Mono keeps an open key as it was: each look opens and closes it.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
                {
                    // When the key is wanted and found, LoadBehavior comes first and Assembly
                    // second, matching the array the test compares against; when it must be gone,
                    // null is returned.
                    if ((key != null) == present)
                        return present ? new[] { key.GetValue("LoadBehavior"), key.GetValue("Assembly") } : null;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("The add-in's Word registration did not " + (present ? "appear" : "go"));
        }

        private static void ElevateUAT(string argument)
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(RegistrationTests).Assembly.CodeBase).LocalPath);
            // The tool is looked for beside the test assembly, and its path is quoted so a space
            // in the folder keeps it one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "ElevateUAT.exe") + "\" " + argument);
            start.UseShellExecute = false;
            start.WorkingDirectory = Path.GetTempPath();
            using (Process process = Process.Start(start))
                Assert.True(process.WaitForExit(60000));
        }

        [Fact]
        public void ElevateUATRegistersTheAddinWithWordAndUnregistersIt()
        {
            // The add-in lies in a folder whose name holds a space.
            string dll = Path.Combine(Path.GetTempPath(), "Belta Lix", "BeltaLix.dll");
            Directory.CreateDirectory(Path.GetDirectoryName(dll));
            File.Copy(new Uri(typeof(JalreLor.AddinModule).Assembly.CodeBase).LocalPath, dll, true);
            // Passing false means no exception when the key is absent, so the test starts from no
            // registration either way.
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);

            // The whole /install=path argument is quoted, so the space in "Belta Lix" does not
            // split it.
            ElevateUAT("\"/install=" + dll + "\"");
            Assert.Equal(new object[] { 3, dll }, WaitForKey(true));

            ElevateUAT("\"/uninstall=" + dll + "\"");
            WaitForKey(false);
        }
    }
}
