/*
 * Runs as an installer custom action that, during Install, looks for earlier BeltaLix editions in
 * the machine's uninstall registry entries and lets the user skip each one or cancel the whole
 * setup. Install finds the Windows Installer window and checks each edition name, through
 * IsInstalled or a direct key probe. For each hit it shows an UninstPrevVer dialog, and a Cancel
 * choice becomes simulated clicks on that window's Cancel button. Uninstall copies the
 * LicenseDotNet value to LicenseDotNetBackup, and Commit copies it back and deletes the backup.
 * Registry reads go through raw advapi32 calls so the 32-bit and 64-bit views can each be chosen
 * explicitly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Collections;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace JalreLorCustomAction
{
    /// <summary>
    /// With this attribute the installer tooling finds this class and calls its Install, Commit and
    /// Uninstall overrides as custom actions.
    /// </summary>
    [RunInstaller(true)]
    public class JalreLorInstaller : Installer
    {
        /// <summary>
        /// Adapts a raw window handle to IWin32Window, so a WinForms dialog can be shown with the
        /// installer's window as its owner.
        /// </summary>
        public class WindowWrapper : System.Windows.Forms.IWin32Window
        {
            public WindowWrapper(IntPtr handle)
            {
                _hwnd = handle;
            }

            public IntPtr Handle
            {
                get { return _hwnd; }
            }

            private IntPtr _hwnd;
        }

        /// <summary>
        /// Win32 system error codes as the advapi32 registry functions return them. Zero is
        /// success; the enumeration loops below stop on any other result, for example 259 once the
        /// subkeys run out.
        /// </summary>
        public const int Success = 0;
        public const int FileNotFound = 2;
        public const int AccessDenied = 5;
        public const int InvalidParameter = 87;
        public const int MoreData = 234;
        public const int NoMoreEntries = 259;
        public const int MarkedForDeletion = 1018;
        public const int BufferMaxLength = 2048;

        private System.ComponentModel.IContainer components = null;
        private WindowWrapper wrapper;

        public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
        public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);

        public static int KEY_QUERY_VALUE = 0x0001;
        /// <summary>
        /// KEY_READ combines the standard read right with value query, subkey enumeration and
        /// change notification; callers OR it with one of the WOW64 flags below.
        /// </summary>
        public static int KEY_READ = 0x20019;
        public static int KEY_SET_VALUE = 0x0002;
        public static int KEY_CREATE_SUB_KEY = 0x0004;
        public static int KEY_ENUMERATE_SUB_KEYS = 0x0008;
        /// <summary>
        /// These flags force the 32-bit or the 64-bit registry view whatever the bitness of the
        /// current process, which is how IsInstalled reads both uninstall lists.
        /// </summary>
        public static int KEY_WOW64_64KEY = 0x0100;
        public static int KEY_WOW64_32KEY = 0x0200;

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName,
          string lpWindowName);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string className, string windowTitle);

        /// <summary>
        /// Returns a Win32 error code and writes the opened handle, which the caller closes with
        /// RegCloseKey.
        /// </summary>
        [DllImport("advapi32", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int RegOpenKeyExW(UIntPtr hKey, string subKey, uint options, int sam, out UIntPtr phkResult);

        /// <summary>
        /// Writes the name of the subkey at the given index into nameBuffer; bufferLength counts
        /// characters.
        /// </summary>
        [DllImport("advapi32", CharSet = CharSet.Unicode)]
        private static extern int RegEnumKeyW(UIntPtr keyBase, int index, System.Text.StringBuilder nameBuffer, int bufferLength);

        [DllImport("advapi32", SetLastError = true)]
        public static extern int RegCloseKey(UIntPtr hKey);

        /// <summary>
        /// lpcbData is a byte count on input and is replaced by the number of bytes written, so a
        /// size of 1024 holds at most 512 UTF-16 characters.
        /// </summary>
        [DllImport("advapi32", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, int lpReserved, out uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(int hWnd, int msg, int wParam, IntPtr lParam);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Opens an HKLM key for reading in the 32-bit view. found is false when RegOpenKeyExW
        /// reports any error; the returned handle is meaningful only when found is true, and then
        /// the caller must close it.
        /// </summary>
        public UIntPtr GetRegistryKeyHandle32(string regKeyPath, out bool found)
        {
            found = true;
            UIntPtr hKey;
            if (RegOpenKeyExW(HKEY_LOCAL_MACHINE, regKeyPath, 0, KEY_READ | KEY_WOW64_32KEY, out hKey) != Success)
            {
                found = false;
            }
            return hKey;
        }

        public UIntPtr GetRegistryKeyHandle64(string regKeyPath, out bool found)
        {
            found = true;
            UIntPtr hKey;
            if (RegOpenKeyExW(HKEY_LOCAL_MACHINE, regKeyPath, 0, KEY_READ | KEY_WOW64_64KEY, out hKey) != Success)
            {
                found = false;
            }
            return hKey;
        }

        /// <summary>
        /// Returns true when some uninstall subkey has a DisplayName exactly equal to name and a
        /// major version below 2, searching the 32-bit view first and then the 64-bit view. The
        /// major version is the DisplayVersion text before the first dot: 1.4.7 gives 1 and counts,
        /// 2.0 gives 2 and the search goes on. An exception ends a pass silently, so a failure
        /// reads as not installed.
        /// </summary>
        private bool IsInstalled(string name)
        {
            UIntPtr uKey = UIntPtr.Zero, hSubKey = UIntPtr.Zero;
            uint dataSize = 1024;
            System.Text.StringBuilder value = new System.Text.StringBuilder((int)dataSize);

            try
            {
                bool found;
                uKey = GetRegistryKeyHandle32("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\", out found);
                int nameLength = 1024;
                System.Text.StringBuilder nameBuffer = new System.Text.StringBuilder(nameLength);
                int index = 0;
                uint lDataType;
                if (found == true)
                {
                    // index++ moves on after each call; the loop ends at the first nonzero code,
                    // normally 259 when no subkeys remain.
                    while (RegEnumKeyW(uKey, index++, nameBuffer, nameLength) == Success)
                    {
                        // RegQueryValueEx overwrites dataSize with the size it read, so it is
                        // reset before every query. Otherwise a shorter earlier value would cap
                        // the next read.
                        dataSize = 1024;
                        // The previous entry's key is closed before the next one is opened.
                        if (hSubKey != UIntPtr.Zero) { RegCloseKey(hSubKey); hSubKey = UIntPtr.Zero; }
                        // The && chain stops at the first failing step, so entries without a
                        // DisplayName are passed over; the value buffer serves first DisplayName,
                        // then DisplayVersion.
                        if (RegOpenKeyExW(uKey, nameBuffer.ToString(), 0, KEY_READ | KEY_WOW64_32KEY, out hSubKey) == Success &&
                            RegQueryValueEx(hSubKey, "DisplayName", 0, out lDataType, value, ref dataSize) == Success && value.ToString() == name)
                        {
                            int majorVersion = 0;
                            // Reset again because the DisplayName query has just shrunk it to that
                            // string's size.
                            dataSize = 1024;
                            if (RegQueryValueEx(hSubKey, "DisplayVersion", 0, out lDataType, value, ref dataSize) == Success)
                            {
                                string version = value.ToString();
                                if (version.IndexOf('.') != -1)
                                    version = version.Substring(0, version.IndexOf('.'));

                                // A missing or unparsable version leaves majorVersion at 0, which
                                // the check below treats as an old edition.
                                int.TryParse(version, out majorVersion);
                            }

                            if (majorVersion < 2)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (uKey != UIntPtr.Zero)
                    RegCloseKey(uKey);

                if (hSubKey != UIntPtr.Zero)
                    RegCloseKey(hSubKey);
                // Reset, so the 64-bit pass below does not close these handles a second time.
                uKey = hSubKey = UIntPtr.Zero;
            }

            /* We have the name in WOW6432Node.  What is name when we are 32 bit running on the 32 bit registry
             * and we need to look in the 64 bit registry?  Do we need to do this check or can we just have two checks if else the 
             * first time through set a var telling us to not look in the 32 bit registry the 2nd time and ??? */
            try
            {
                bool found;
                uKey = GetRegistryKeyHandle64("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\", out found);
                int nameLength = 1024;
                System.Text.StringBuilder nameBuffer = new System.Text.StringBuilder(nameLength);
                int index = 0;
                uint lDataType;
                if (found == true)
                {
                    while (RegEnumKeyW(uKey, index++, nameBuffer, nameLength) == Success)
                    {
                        dataSize = 1024;
                        if (hSubKey != UIntPtr.Zero) { RegCloseKey(hSubKey); hSubKey = UIntPtr.Zero; }
                        if (RegOpenKeyExW(uKey, nameBuffer.ToString(), 0, KEY_READ | KEY_WOW64_64KEY, out hSubKey) == Success &&
                            RegQueryValueEx(hSubKey, "DisplayName", 0, out lDataType, value, ref dataSize) == Success && value.ToString() == name)
                        {
                            int majorVersion = 0;
                            dataSize = 1024;
                            if (RegQueryValueEx(hSubKey, "DisplayVersion", 0, out lDataType, value, ref dataSize) == Success)
                            {
                                string version = value.ToString();
                                if (version.IndexOf('.') != -1)
                                    version = version.Substring(0, version.IndexOf('.'));

                                int.TryParse(version, out majorVersion);
                            }

                            if (majorVersion < 2)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (uKey != UIntPtr.Zero)
                    RegCloseKey(uKey);

                if (hSubKey != UIntPtr.Zero)
                    RegCloseKey(hSubKey);
            }

            // Reached when neither view held a matching entry below version 2, or when both passes
            // failed.
            return false;
        }

        /// <summary>
        /// Presses the installer window's Cancel button. Without a handle it looks for a top-level
        /// MsiDialogCloseClass window titled BeltaLix; if no child button captioned Cancel is
        /// found, nothing happens.
        /// </summary>
        public void CancelInstaller(IntPtr hwndWindow)
        {
            /* 1st of 2 ways to find missing pointer to Window Handle */
            if (hwndWindow == System.IntPtr.Zero)
            {
                hwndWindow = JalreLorInstaller.FindWindow("MsiDialogCloseClass", "BeltaLix");
            }

            /* Now get the handle for the Cancel button */
            IntPtr hwndCancel = JalreLorInstaller.FindWindowEx(hwndWindow, System.IntPtr.Zero, "Button", "Cancel");
            if (hwndCancel != System.IntPtr.Zero)
            {
                // Sends a press and a release, marks the button pushed, then sends BM_CLICK, which
                // the button turns into a click notification to its parent dialog.
                JalreLorInstaller.SendMessage((int)hwndCancel, 0x0201 /* WM_LBUTTONDOWN = 0x0201 */, 0, System.IntPtr.Zero);
                JalreLorInstaller.SendMessage((int)hwndCancel, 0x0202 /* WM_LBUTTONUP = 0x0202 */, 0, System.IntPtr.Zero);

                JalreLorInstaller.SendMessage((int)hwndCancel, 0x00F3 /* BM_SETSTATE = 0x00F3 */, 1, System.IntPtr.Zero);
                JalreLorInstaller.SendMessage((int)hwndCancel, 0x00F5 /* BM_CLICK = 0x00F5 */, 0, System.IntPtr.Zero);
            }
        }

        /// <summary>
        /// Called from Uninstall. Copies LicenseDotNet under HKLM SOFTWARE\BeltaLix\Key to
        /// LicenseDotNetBackup with the same value kind. If the key is absent, OpenSubKey returns
        /// null, and the exception that follows is swallowed, so nothing is copied.
        /// </summary>
        public void BackupLicenseKey()
        {
            try
            {
                // Key will exist as we will be uninstalling 
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BeltaLix\\Key", /* writable = */ true);
                object myValue = regKey.GetValue("LicenseDotNet");
                if (myValue != null)
                {
                    Microsoft.Win32.RegistryValueKind valueKind = regKey.GetValueKind("LicenseDotNet");
                    regKey.SetValue("LicenseDotNetBackup", myValue, valueKind);
                }
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Called from Commit. Moves LicenseDotNetBackup back to LicenseDotNet and deletes the
        /// backup, so a later Commit finds nothing to restore; with no backup nothing changes.
        /// </summary>
        public void RestoreLicenseKey()
        {
            try
            {
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BeltaLix\\Key", /* writable = */ true);
                object myValue = regKey.GetValue("LicenseDotNetBackup");
                if (myValue != null)
                {
                    Microsoft.Win32.RegistryValueKind valueKind = regKey.GetValueKind("LicenseDotNetBackup");
                    regKey.SetValue("LicenseDotNet", myValue, valueKind);
                    regKey.DeleteValue("LicenseDotNetBackup");
                }
            }
            catch (System.Exception)
            {

            }
        }

        public JalreLorInstaller()
        {
            InitializeComponent();
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            RestoreLicenseKey();
            base.Dispose();
        }

        /// <summary>
        /// The backup is taken after base.Uninstall has run; RestoreLicenseKey during Commit or
        /// Reg.GetLicense can pick it up later.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            BackupLicenseKey();
            base.Dispose();
        }

        /* We override Install in order to check the registry for existing installs */
        public override void Install(IDictionary stateSaver)
        {
            // The work sits in try so that base.Install in finally always runs: on the early
            // return, after a cancel, and when anything throws.
            try
            {
                IntPtr hwndWindow = System.IntPtr.Zero;

                // Takes the first msiexec process's MainWindowHandle. That value is zero when the
                // process has no main window, which brings in the FindWindow fallback.
                Process[] processes = Process.GetProcessesByName("msiexec");
                if (processes != null && processes.Length > 0)
                {
                    hwndWindow = processes[0].MainWindowHandle;
                }

                /* Find the MsiDialogCloseClass HWND but this may be one of 2 ways to get it */
                if (hwndWindow == System.IntPtr.Zero)
                {
                    hwndWindow = JalreLorInstaller.FindWindow("MsiDialogCloseClass", "BeltaLix");
                }

                /* Convert HWND to Wrapped HWND */
                if (hwndWindow != System.IntPtr.Zero)
                {
                    wrapper = new WindowWrapper(hwndWindow);
                }
                else
                {
                    // With no owner window, no edition is checked and no dialog is shown;
                    // base.Install still runs.
                    return;
                }

                // Order sets which edition is reported first. Choosing Skip moves on to the next
                // name, so the prompt can appear once per edition found; a name listed twice is
                // checked once.
                string[] names = {
                    "BeltaLix32",
                    "BeltaLix64",
                    "BeltaLix", /* keep this just in case of some earlier version */
                    "BeltaLix"
                };

                foreach (string name in names.Distinct())
                {
                    bool found = false;
                    // This name is detected by the mere presence of the BeltaLix uninstall key
                    // in the 32-bit view. Neither DisplayName nor version is checked.
                    if (name == "BeltaLix")
                    {
                        UIntPtr hSubKey = UIntPtr.Zero;
                        hSubKey = GetRegistryKeyHandle32("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\BeltaLix", out found);
                        if (found) RegCloseKey(hSubKey);
                    }
                    else
                    {
                        found = IsInstalled(name);
                    }

                    if (found == true)
                    {
                        // One dialog per detected name. displayName must be set before showing,
                        // since the form copies it into its label only in its Load handler.
                        UninstPrevVer upgradeScreen = new UninstPrevVer();
                        upgradeScreen.displayName = name;
                        upgradeScreen.StartPosition = FormStartPosition.CenterParent;

                        if (wrapper != null)
                        {
                            upgradeScreen.ShowDialog(wrapper);
                        }
                        else
                        {
                            upgradeScreen.ShowDialog();
                        }

                        // Only the dialog's Cancel button sets this flag. After pressing the
                        // installer's Cancel, the loop stops, so no further editions are offered.
                        if (upgradeScreen.CancelInstaller == true)
                        {
                            CancelInstaller(hwndWindow);
                            break;
                        }
                    }

                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                base.Install(stateSaver);
            }
        }

    }
}
