/*
 * Runs JalreLorInstaller's Install, Commit and Uninstall against a real key under HKLM
 * SOFTWARE\BeltaLix\Key and checks the licence values left there, then drives the UninstPrevVer
 * dialog through Host.Do. Each test gets a freshly recreated key, and the state that Install fills
 * is handed on to the step that follows.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using JalreLorCustomAction;
using Microsoft.Win32;
using Xunit;

namespace BeltaLix.Tests
{
    /// <summary>The installer's custom action, run as the installer runs it: Install, then Commit or Uninstall.</summary>
    public class CustomActionTests
    {
        private readonly RegistryKey key;

        public CustomActionTests()
        {
            // Passing false lets a missing key go without error; xUnit builds a new instance per
            // test, so every test starts with neither LicenseDotNet nor its backup.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\BeltaLix\Key", false);
            key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\BeltaLix\Key");
        }

        /// <summary>
        /// Commit and Uninstall are given this same Hashtable, which is how an installer expects
        /// its saved state back.
        /// </summary>
        private static IDictionary Install(JalreLorInstaller installer)
        {
            Hashtable state = new Hashtable();
            installer.Install(state);
            return state;
        }

        [Fact]
        public void InstallThenCommitRestoresTheBackedUpLicenceKey()
        {
            // Only the backup exists beforehand, so the licence value can only come from Commit
            // copying it.
            key.SetValue("LicenseDotNetBackup", "ABCD-1234");
            JalreLorInstaller installer = new JalreLorInstaller();

            installer.Commit(Install(installer));

            Assert.Equal("ABCD-1234", key.GetValue("LicenseDotNet"));
            Assert.Null(key.GetValue("LicenseDotNetBackup"));
        }

        [Fact]
        public void UninstallBacksUpTheLicenceKeyWithItsValueKind()
        {
            // A binary value makes the GetValueKind check show that the backup keeps the kind and
            // not just the bytes.
            key.SetValue("LicenseDotNet", new byte[] { 1, 2, 3 }, RegistryValueKind.Binary);
            JalreLorInstaller installer = new JalreLorInstaller();

            installer.Uninstall(Install(installer));

            Assert.Equal(RegistryValueKind.Binary, key.GetValueKind("LicenseDotNetBackup"));
            Assert.Equal(new byte[] { 1, 2, 3 }, key.GetValue("LicenseDotNetBackup"));
        }

        [Fact]
        public void PreviousVersionPromptShowsTheNameAndCancelOrSkip()
        {
            // CancelInstaller starts opposite to the expected answer ("Skip" starts true and must
            // end false), so a dialog that never sets it fails both passes.
            foreach (string button in new[] { "Cancel", "Skip" })
            {
                string shown = null;
                bool cancel = false;
                // The form action runs once the modal form is visible, reading the label before
                // pressing; the captured values are read only after Do returns.
                Host.Do(() =>
                {
                    UninstPrevVer prompt = new UninstPrevVer();
                    prompt.displayName = "BeltaLix32";
                    prompt.CancelInstaller = button == "Skip";
                    prompt.ShowDialog();
                    cancel = prompt.CancelInstaller;
                }, (Action<Form>)(form => { shown = Host.Find<Label>(form, "prevVersionName").Text; Host.Press(form, button); }));

                Assert.Equal("BeltaLix32", shown);
                Assert.Equal(button == "Cancel", cancel);
            }
        }
    }
}
