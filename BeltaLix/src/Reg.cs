/*
 * Reads and writes the product's settings in the Windows registry through static accessors.
 * Per-user settings live under the product's key in HKEY_CURRENT_USER, and per-profile settings
 * live under its Profiles\<n> subkeys. The static constructor runs RegSetup before any accessor is
 * used, so the base key and the numbered profile keys exist before the getters open them. Every
 * profile setter first reads the profile's Locked value and silently skips the write when it is 1.
 * Branding values come only from HKEY_LOCAL_MACHINE, several options check the current user before
 * falling back to the machine, and the license value is mirrored between both hives.
 */
using Microsoft.Win32;
using System;

namespace BeltaLix
{
    /// <summary>
    /// No key handle is cached in a field: each accessor opens its key afresh from
    /// Registry.CurrentUser or Registry.LocalMachine, so a change made by another accessor or
    /// process is seen on the next call.
    /// </summary>
    public static class Reg
    {
        /// <summary>
        /// Runs once, before the first access to any member of Reg, so callers do not have to call
        /// RegSetup first for the keys to exist.
        /// </summary>
        static Reg()
        {
            RegSetup();
        }

        public static void RegSetup()
        {
            //  Make sure the registry is set up for the product
            RegistryKey rkCU = Registry.CurrentUser;

            // The base key is created before GetNumProfiles is called below, because that getter
            // opens it with OpenSubKey, which returns null for a key that does not exist yet on a
            // first run.
            rkCU.CreateSubKey(@"Software\BeltaLix").Close();
            // The returned handle is reassigned so the loop below creates each numbered key
            // directly under Profiles.
            rkCU = rkCU.CreateSubKey(@"Software\BeltaLix\Profiles");

            //  Set up the profiles
            int numProfiles = BeltaLix.Reg.GetNumProfiles();

            // NumProfiles defaults to 20 when unset. A stored value above 20 or below 1 is
            // replaced by 7, so 0 or 25 both give keys 0 to 6, while an unset value gives keys 0
            // to 19.
            if (numProfiles > 20 || numProfiles < 1)   //  Force hard limit on number
                numProfiles = 7;

            // CreateSubKey opens a key that already exists instead of failing, so running this
            // again leaves the values of existing profiles untouched.
            for (int i = 0; i < numProfiles; ++i)
            {
                //  Create the key just to make sure it is here
                rkCU.CreateSubKey(i.ToString()).Close();
            }
            rkCU.Close();
        }

        public static bool DisableMsgBox()
        {
            //  See if message box disable is turned on
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\");

            // The value is read as a DWORD, and only 1 turns the suppression on. An absent value
            // uses the default 0 and gives false.
            return (1 == (int)rk.GetValue("DisableMsgBox", 0));
        }

        //  See whether the given profile has been locked by the admin
        public static bool RegGetProfileLocked(int p)
        {
            // Locked is only read in this class; no method here writes it. Every profile setter
            // calls this first and returns without writing when it is true, so a locked profile
            // keeps its stored values.
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            int locked = (int)rk.GetValue("Locked", 0);
            if (locked == 1)
                return true;
            else
                return false;
        }

        public static int IsProfileVisible(int p)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            // The default depends on the profile: with no stored "visible" value, profile 0 reads
            // as 1 (shown) and profile 3 reads as 0 (hidden). RegSaveVisible writes an explicit 1
            // or 0 that replaces this default.
            return (int)rk.GetValue("visible", p == 0 ? 1 : 0);
        }

        public static string GetProfileName(int p)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            // ToString turns whatever type is stored into text; an absent Name gives the empty
            // string.
            return (rk.GetValue("Name", "").ToString());
        }

        public static void SetProfileName(int p, string name)
        {
            // As in every profile setter, the write is dropped silently for a locked profile, and
            // the caller gets no indication that nothing was saved.
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            // Setters use CreateSubKey because it returns a writable handle and creates the
            // profile key if it is missing; OpenSubKey without a writable flag would give a
            // read-only handle.
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("Name", name);
        }

        public static string GetDocumentProtectPassword()
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\");

            // Returns the string exactly as SetDocumentProtectPassword stored it under the base
            // key, or an empty string when none is set.
            return ((string)rk.GetValue("ProtectPassword", ""));
        }

        public static void SetDocumentProtectPassword(string password)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\");

            rk.SetValue("ProtectPassword", password);
        }

        public static int GetNumProfiles()
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\");

            // The default of 20 is also what RegSetup falls back to when no count is stored,
            // before it applies its 1 to 20 range check.
            return ((int)rk.GetValue("NumProfiles", 20));
        }

        public static int GetSettingsVisible()
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\");

            // Defaults to 1 when unset.
            return ((int)rk.GetValue("SettingsVisible", 1));
        }

        public static int RegGetFirstPages(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Defaults to 1 page when unset. GetToolTip shows this number in its "First n Page(s)"
            // text.
            return ((int)rk.GetValue("FirstPages", 1));
        }

        public static void RegSetFirstPages(int p, int i)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            // An int passed to SetValue is stored as a DWORD, which matches the (int) cast in
            // RegGetFirstPages.
            rk.SetValue("FirstPages", i);
        }

        public static int RegGetFirstPagesExtra(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            // Unlike the other getters, this one opens the profile with CreateSubKey, so reading
            // it creates the profile key if it is absent.
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((int)rk.GetValue("FirstPagesExtra", 1));
        }

        public static void RegSetFirstPagesExtra(int p, int i)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("FirstPagesExtra", i);
        }

        public static string RegGetProfileFirstBinName(int p)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            // Trim removes surrounding whitespace, so a stored "  Tray 1 " comes back as "Tray 1".
            // The setters store the name untrimmed.
            return (((string)rk.GetValue("FirstBinName", "")).Trim());
        }

        public static void RegSetProfileFirstBinName(int p, string name)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("FirstBinName", name);
        }

        public static string RegGetProfileOtherBinName(int p)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            // Trimmed the same way as the first-bin name, with an empty string when unset.
            return (((string)rk.GetValue("OtherBinName", "")).Trim());
        }

        public static void RegSetProfileOtherBinName(int p, string name)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("OtherBinName", name);
        }

        public static int RegGetProfileCopies(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Defaults to 1 copy. The extra-copies count below defaults to 0, which GetToolTip
            // treats as having no extra set.
            return ((int)rk.GetValue("Copies", 1));
        }

        public static void RegSetProfileCopies(int i, int n)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("Copies", n);
        }

        public static int RegGetProfileCopiesExtra(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((int)rk.GetValue("CopiesExtra", 0));
        }

        public static void RegSetProfileCopiesExtra(int i, int n)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("CopiesExtra", n);
        }

        public static string RegGetProfilePrinterName(int p)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            // Unlike the bin names, printer names are returned without trimming.
            return ((string)rk.GetValue("PrinterName", ""));
        }

        public static void RegSetProfilePrinterName(int p, string name)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("PrinterName", name);
        }

        public static string RegGetProfilePrinterNameExtra(int p)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            return ((string)rk.GetValue("PrinterNameExtra", ""));
        }

        public static void RegSetProfilePrinterNameExtra(int p, string name)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("PrinterNameExtra", name);
        }

        /// <summary>
        /// Writes the bin name and number together so both values describe the same tray.
        /// RegSetProfileFirstBinName updates only the name and leaves FirstBinNumber as it was.
        /// </summary>
        public static void RegSaveFirstBin(int p, string firstBinName, int firstBinNumber)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("FirstBinName", firstBinName);
            rk.SetValue("FirstBinNumber", firstBinNumber);
        }

        /// <summary>
        /// The Extra variants store the second set of bins under separate value names with an Extra
        /// suffix, which the matching Extra getters read.
        /// </summary>
        public static void RegSaveFirstBinExtra(int p, string firstBinName, int firstBinNumber)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("FirstBinNameExtra", firstBinName);
            rk.SetValue("FirstBinNumberExtra", firstBinNumber);
        }

        /// <summary>
        /// Pairs the other-pages bin name with its number, in the same way as RegSaveFirstBin.
        /// </summary>
        public static void RegSaveOtherBin(int p, string otherBinName, int otherBinNumber)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("OtherBinName", otherBinName);
            rk.SetValue("OtherBinNumber", otherBinNumber);
        }

        public static void RegSaveOtherBinExtra(int p, string otherBinName, int otherBinNumber)
        {
            if (RegGetProfileLocked(p))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            rk.SetValue("OtherBinNameExtra", otherBinName);
            rk.SetValue("OtherBinNumberExtra", otherBinNumber);
        }

        public static string RegGetProfileFirstBinNameExtra(int p)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            return (((string)rk.GetValue("FirstBinNameExtra", "")).Trim());
        }

        public static string RegGetProfileOtherBinNameExtra(int p)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + p.ToString());

            return (((string)rk.GetValue("OtherBinNameExtra", "")).Trim());
        }

        public static string GetToolTip(int p)
        {
            string tip;
            // Each getter below opens the profile key on its own, so building one tip performs
            // several registry reads.
            string first = RegGetFirstPages(p).ToString();
            string extra = RegGetFirstPagesExtra(p).ToString();

            tip = "";

            // Example: with printer P1, 2 first pages from Tray 1, Tray 2 for the rest and 3
            // copies, the tip reads "Printer: P1, First 2 Page(s): Tray 1, Other Page(s): Tray 2,
            // Copies: 3".
            tip += "Printer: " + RegGetProfilePrinterName(p) + ", ";
            tip += "First " + first + " Page(s): " + RegGetProfileFirstBinName(p) + ", ";
            tip += "Other Page(s): " + RegGetProfileOtherBinName(p) + ", ";
            tip += "Copies: " + RegGetProfileCopies(p);

            // The extra section is appended only when CopiesExtra is nonzero. For example, with
            // printer P2, bins A and B and 1 extra copy it adds ",Extra Copies P2,A,B[1]". Note
            // that these parts are separated by commas without spaces.
            if (RegGetProfileCopiesExtra(p) != 0)
            {
                tip += ",Extra Copies " + RegGetProfilePrinterNameExtra(p);
                tip += "," + RegGetProfileFirstBinNameExtra(p);
                tip += "," + RegGetProfileOtherBinNameExtra(p);
                tip += "[" + RegGetProfileCopiesExtra(p) + "]";
            }

            return (tip);
        }

        public static void RegSaveCloneToDefaultPrinter(int i, bool b)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // The bool is stored as a DWORD 1 or 0 under MaskToDefaultPrinter, the same value name
            // that RegGetCloneToDefaultPrinter reads back with a default of 0.
            rk.SetValue("MaskToDefaultPrinter", (b == true) ? 1 : 0);
        }

        public static int RegGetCloneToDefaultPrinter(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((int)rk.GetValue("MaskToDefaultPrinter", 0));
        }

        public static void RegSaveVisible(int i, bool b)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Writes the "visible" value read by IsProfileVisible. Once it is written, the
            // profile-0 default of 1 no longer applies to that profile.
            rk.SetValue("visible", (b == true) ? 1 : 0);
        }

        public static int RegGetSegmentSize(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Defaults to 0 when unset.
            return ((int)rk.GetValue("SegmentSize", 0));
        }

        public static void RegSetSegmentSize(int i, int n)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("SegmentSize", n);
        }

        public static string GetBrandName()
        {
            try
            {
                // Branding is read only from the machine hive, so it is shared by every user and
                // is never written by this class.
                RegistryKey rk = Registry.LocalMachine;
                rk = rk.OpenSubKey(@"Software\BeltaLix");

                return ((string)rk.GetValue("BrandName", "BeltaLix"));
            }
            catch (Exception)
            {
                // Any exception falls back to the default brand, such as a missing key, where
                // OpenSubKey returns null and GetValue then throws.
                return ("BeltaLix");
            }
        }

        public static string RegGetBrandSettingButtonFile()
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                rk = rk.OpenSubKey(@"Software\BeltaLix");

                // Like the other brand getters, this gives an empty string both when the value is
                // unset and when reading fails.
                return ((string)rk.GetValue("BrandSettingButtonFile", ""));
            }
            catch (Exception)
            {
                return ("");
            }
        }

        public static string RegGetBrandIconFile()
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                rk = rk.OpenSubKey(@"Software\BeltaLix");

                return ((string)rk.GetValue("BrandIconFile", ""));
            }
            catch (Exception)
            {
                return ("");
            }
        }

        public static string RegGetBrandLicenseFile()
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                rk = rk.OpenSubKey(@"Software\BeltaLix");

                return ((string)rk.GetValue("BrandLicenseFile", ""));
            }
            catch (Exception)
            {
                return ("");
            }
        }

        public static string RegGetBrandBuyUrl()
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                rk = rk.OpenSubKey(@"Software\BeltaLix");

                return ((string)rk.GetValue("BrandBuyUrl", ""));
            }
            catch (Exception)
            {
                return ("");
            }
        }

        public static string RegGetBrandHelpUrl()
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                rk = rk.OpenSubKey(@"Software\BeltaLix");

                return ((string)rk.GetValue("BrandHelpUrl", ""));
            }
            catch (Exception)
            {
                return ("");
            }
        }

        public static void RegSetSelectPages(int i, bool p)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Stored as the string "Y" or "N", not as a DWORD, so RegGetSelectPages returns text
            // that callers compare against "Y" or "N".
            rk.SetValue("SelectPages", (p) ? "Y" : "N");
        }

        public static void RegSetSelectCopies(int i, bool p)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("SelectCopies", (p) ? "Y" : "N");
        }

        public static string RegGetSelectPages(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Defaults to "N" when unset, so an unset value matches what RegSetSelectPages(i,
            // false) would store.
            return ((string)rk.GetValue("SelectPages", "N"));
        }

        public static string RegGetSelectCopies(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((string)rk.GetValue("SelectCopies", "N"));
        }

        public static string RegGetBeforeMacro(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Macro names are returned as stored, with an empty string when unset. Nothing here
            // checks that the named macro exists.
            return ((string)rk.GetValue("BeforeMacro", ""));
        }

        public static string RegGetAfterMacro(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((string)rk.GetValue("AfterMacro", ""));
        }

        public static string RegGetBeforeMacroExtra(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((string)rk.GetValue("BeforeMacroExtra", ""));
        }

        public static string RegGetAfterMacroExtra(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((string)rk.GetValue("AfterMacroExtra", ""));
        }

        public static string RegGetPageRange(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // The range is kept as free text, and nothing in this class parses or validates it.
            return ((string)rk.GetValue("PageRange", ""));
        }

        public static void RegSetPageRange(int i, string range)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("PageRange", range);
        }

        public static void RegSetBeforeMacro(int i, string name)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("BeforeMacro", name);
        }

        public static void RegSetAfterMacro(int i, string name)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("AfterMacro", name);
        }

        public static void RegSetBeforeMacroExtra(int i, string name)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("BeforeMacroExtra", name);
        }

        public static void RegSetAfterMacroExtra(int i, string name)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("AfterMacroExtra", name);
        }

        public static string RegGetFirstStartDate()
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix");

            // Kept as whatever string RegSetFirstStartDate received; nothing here parses it as a
            // date.
            return ((string)rk.GetValue("FirstStartDate", ""));
        }

        public static void RegSetFirstStartDate(string date)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix");

            rk.SetValue("FirstStartDate", date);
        }

        public static string RegGetLogging()
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix");

            // Logging is stored as a string, not a DWORD, and defaults to "0".
            return ((string)rk.GetValue("logging", "0"));
        }

        public static void RegSetProfilePrinterNameEnvelope(int i, string p)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Writes EnvelopePrinter under the profile key, where RegGetProfileEnvelopePrinter(i)
            // reads it.
            rk.SetValue("EnvelopePrinter", p);
        }

        public static string RegGetProfilePrinterNameEnvelope()
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix");

            // This overload takes no profile and reads EnvelopePrinter from the base key, not from
            // a Profiles subkey.
            return ((string)rk.GetValue("EnvelopePrinter", ""));
        }

        public static int RegGetProfileFirstBinNumber(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Bin numbers default to 0 and are written only by the matching RegSave...Bin methods.
            return ((int)rk.GetValue("FirstBinNumber", 0));
        }

        public static int RegGetProfileFirstBinNumberExtra(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((int)rk.GetValue("FirstBinNumberExtra", 0));
        }

        public static int RegGetProfileOtherBinNumber(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((int)rk.GetValue("OtherBinNumber", 0));
        }

        public static int RegGetProfileOtherBinNumberExtra(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((int)rk.GetValue("OtherBinNumberExtra", 0));
        }

        public static int GetProfileEnvelopePrinting(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Defaults to 0 when unset. SetProfileEnvelopePrinting stores whatever int it is
            // given.
            return ((int)rk.GetValue("EnvelopePrinting", 0));
        }

        public static int RegGetProfileEnvelopeOnly(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((int)rk.GetValue("EnvelopeOnly", 0));
        }

        public static int RegGetImageIndex(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((int)rk.GetValue("ImageIndex", 0));
        }

        public static void RegSetImageIndex(int i, int idx)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("ImageIndex", idx);
        }

        public static string RegGetProfileEnvelopePrinter(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            return ((string)rk.GetValue("EnvelopePrinter", ""));
        }

        public static string RegGetProfileEnvelopePrintWhen(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Defaults to "Before" when unset. The setter stores any string it receives without
            // checking it.
            return ((string)rk.GetValue("EnvelopePrintWhen", "Before"));
        }

        public static string RegGetProfileRememberCopies(int i)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            // Defaults to "N". RegSetProfileRememberCopies stores the caller's string as is,
            // without restricting it to "Y" or "N".
            return ((string)rk.GetValue("RememberCopies", "N"));
        }

        public static void RegSetProfileRememberCopies(int i, string p)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("RememberCopies",p);
        }

        public static void RegSetProfileEnvelopePrintWhen(int i, string p)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("EnvelopePrintWhen", p);
        }

        public static void SetProfileEnvelopePrinting(int i, int p)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("EnvelopePrinting", p);
        }

        public static void RegSetProfileEnvelopeOnly(int i, int p)
        {
            if (RegGetProfileLocked(i))
                return;

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\Profiles\" + i.ToString());

            rk.SetValue("EnvelopeOnly", p);
        }

        public static string RegGetPrinterMapRegex()
        {
            string value;

            // The four string options below share one pattern: they check the current user first,
            // use the machine value only when the user value is empty or absent, and return an
            // empty string on any exception.
            try
            {
                //  Check HKCU first
                RegistryKey rkCU = Registry.CurrentUser;
                RegistryKey rkLM = Registry.LocalMachine;

                rkCU = rkCU.OpenSubKey(@"Software\BeltaLix\");
                value = (string)rkCU.GetValue("PrinterMapRegex", "");
                // An empty user value counts as "not set", so a user cannot hide a non-empty
                // machine value by storing an empty string.
                if (value == "")
                {
                    //  Check HKLM second
                    rkLM = rkLM.OpenSubKey(@"Software\BeltaLix\");
                    value = (string)rkLM.GetValue("PrinterMapRegex", "");
                }

            }
            catch (Exception)
            {
                // This also covers a missing machine key, where OpenSubKey returns null and
                // GetValue throws.
                value = "";
            }

            return (value);
        }

        public static string RegGetChangeDefaultDocPath()
        {
            string value;

            try
            {
                //  Check HKCU first
                RegistryKey rkCU = Registry.CurrentUser;
                RegistryKey rkLM = Registry.LocalMachine;

                rkCU = rkCU.OpenSubKey(@"Software\BeltaLix\");
                value = (string)rkCU.GetValue("ChangeDefaultDocPath", "");
                if (value == "")
                {
                    //  Check HKLM second
                    rkLM = rkLM.OpenSubKey(@"Software\BeltaLix\");
                    value = (string)rkLM.GetValue("ChangeDefaultDocPath", "");
                }

            }
            catch (Exception)
            {
                value = "";
            }

            return (value);
        }

        public static string RegGetPageRangePrintOut()
        {
            string value;

            try
            {
                //  Check HKCU first
                RegistryKey rkCU = Registry.CurrentUser;
                RegistryKey rkLM = Registry.LocalMachine;

                rkCU = rkCU.OpenSubKey(@"Software\BeltaLix\");
                value = (string)rkCU.GetValue("PageRangePrintOut", "");
                if (value == "")
                {
                    //  Check HKLM second
                    rkLM = rkLM.OpenSubKey(@"Software\BeltaLix\");
                    value = (string)rkLM.GetValue("PageRangePrintOut", "");
                }

            }
            catch (Exception)
            {
                value = "";
            }

            return (value);
        }

        public static string RegGetSuppressMailMerge()
        {
            string value;

            try
            {
                //  Check HKCU first
                RegistryKey rkCU = Registry.CurrentUser;
                RegistryKey rkLM = Registry.LocalMachine;

                rkCU = rkCU.OpenSubKey(@"Software\BeltaLix\");
                value = (string)rkCU.GetValue("SuppressMailMerge", "");
                if (value == "")
                {
                    //  Check HKLM second
                    rkLM = rkLM.OpenSubKey(@"Software\BeltaLix\");
                    value = (string)rkLM.GetValue("SuppressMailMerge", "");
                }

            }
            catch (Exception)
            {
                value = "";
            }

            return (value);
        }

        public static string RegGetNoLoad()
        {
            string value;

            try
            {
                RegistryKey rk = Registry.CurrentUser;

                rk = rk.OpenSubKey(@"Software\BeltaLix\");
                // Unlike the options above, noload is read only from the current user's hive, with
                // no fallback to the machine.
                value = (string)rk.GetValue("noload", "");
            }
            catch (Exception)
            {
                value = "";
            }
            return (value);
        }

        public static bool GetCheckForUpdates()
        {
            string value;

            try
            {
                //  Check HKCU first
                RegistryKey rkCU = Registry.CurrentUser;
                RegistryKey rkLM = Registry.LocalMachine;

                rkCU = rkCU.OpenSubKey(@"Software\BeltaLix\");
                // A missing user value counts as "true".
                value = (string)rkCU.GetValue("CheckForUpdates", "true");
                // The machine hive is consulted only when the user value is exactly "true" in
                // lower case (or absent), so a user "false" decides the result without a machine
                // lookup.
                if (value == "true")
                {
                    //  Check HKLM second
                    rkLM = rkLM.OpenSubKey(@"Software\BeltaLix\");
                    value = (string)rkLM.GetValue("CheckForUpdates", "true");
                }

            }
            catch (Exception)
            {
                value = "true";
            }

            // Example: a user value of "false" gives false. With no user value, a machine value of
            // "False" gives false through ToLower. A user value of "True" skips the machine lookup
            // and gives true. An exception gives true.
            return (value.ToLower() == "true");
        }

        public static void RegSetSuppressMailMerge(string value)
        {
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.CreateSubKey(@"Software\BeltaLix\");

            // Written to the user hive, which RegGetSuppressMailMerge checks before the machine
            // hive.
            rk.SetValue("SuppressMailMerge", value);
        }

        public static void RestoreAndBackupLicenseKey()
        {
            try
            {
                // The key is opened writable in the machine hive. If that fails or the key is
                // absent, the exception is swallowed by the empty catch below and nothing changes.
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BeltaLix\Key", true);
                object backupLicense = rk.GetValue(@"LicenseDotNetBackup");

                // Case 1: there is no usable backup. The current license is copied into the
                // backup, and nothing is restored.
                if (backupLicense == null || (backupLicense.ToString() == ""))
                {
                    rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BeltaLix\Key", true);
                    object currentLicense = rk.GetValue(@"LicenseDotNet");

                    //  If there is a current license copy it to the backup
                    if (currentLicense != null)
                    {
                        // The registry value kind is read and reused, so the backup keeps the same
                        // type (string, binary and so on) as the original.
                        RegistryValueKind kind = rk.GetValueKind(@"LicenseDotNet");

                        rk.SetValue(@"LicenseDotNetBackup", currentLicense, kind);
                    }

                    // Returns even when there was no current license to copy, leaving both values
                    // absent.
                    return; //  Nothing to restore!
                }

                //  There is a backup license, make sure there is a current license as well!
                RegistryValueKind backUpKind = rk.GetValueKind(@"LicenseDotNetBackup");

                // The restore happens only when LicenseDotNet is missing entirely. An existing
                // empty value is left as it is.
                if (rk.GetValue(@"LicenseDotNet") == null)  //  No License!
                {
                    rk.SetValue(@"LicenseDotNet", backupLicense, backUpKind);
                }
            }
            catch (Exception)
            {
            }
        }

        public static string GetLicense()
        {
            string l;

            try
            {
                RegistryKey rk = Registry.LocalMachine;

                rk = rk.OpenSubKey(@"Software\BeltaLix\Key\");
                // The machine hive is read first, and an absent value gives an empty string.
                l = (string)rk.GetValue("LicenseDotNet", "");
            }
            catch (Exception e)
            {
                l = "";
                Logging.WriteLog("Exception raised trying to read LicenseDotNet reg key from HKLM " + e.Message);
            }

            //  See if we found the key in HKLM
            if (l != "")
            {
                //  Write to HKCU in case we later on don't have Admin rights
                try
                {
                    // A non-empty machine license is copied into the user hive. If this write
                    // fails, it is logged and the machine value is still returned.
                    RegistryKey rkCU = Registry.CurrentUser;

                    rkCU.CreateSubKey(@"Software\BeltaLix\");
                    rkCU = rkCU.CreateSubKey(@"Software\BeltaLix\Key\");
                    rkCU.SetValue("LicenseDotNet", l);

                }
                catch (Exception e)
                {
                    Logging.ForceWriteLog("Exception raised trying to write LicenseDotNet reg key to HKCU from HKLM" + e.Message);
                }

                return (l); //  HKLM was set - return that value
            }

            //  HKLM is blank so check for HKCU
            try
            {
                RegistryKey rk = Registry.CurrentUser;

                rk = rk.OpenSubKey(@"Software\BeltaLix\Key\");
                // Fallback to the user hive, used when the machine value was empty or unreadable.
                // If this also fails, the method returns an empty string.
                l = (string)rk.GetValue("LicenseDotNet", "");
            }
            catch (Exception e)
            {
                l = "";
                Logging.WriteLog("Exception raised trying to read LicenseDotNet reg key from HKCU after failing to find in HKLM " + e.Message);
            }

            return (l);
        }

        public static bool SetLicense(string l)
        {
            // The result is overwritten by each attempt, so the value returned reflects only the
            // user-hive write below.
            bool success = false;

            //  Try HKLM first
            try
            {
                // Writing to the machine hive usually needs elevated rights. A failure is logged,
                // and the method goes on to the user hive.
                RegistryKey rk = Registry.LocalMachine;

                rk.CreateSubKey(@"Software\BeltaLix\");
                rk = rk.CreateSubKey(@"Software\BeltaLix\Key\");
                rk.SetValue("LicenseDotNet", l);
                success = true;
            }
            catch (Exception e)
            {
                Logging.ForceWriteLog("Exception raised trying to write LicenseDotNet reg key to HKLM" + e.Message);
                success = false;
            }

            //  Now write to HKCU
            try
            {
                RegistryKey rk = Registry.CurrentUser;

                rk.CreateSubKey(@"Software\BeltaLix\");
                rk = rk.CreateSubKey(@"Software\BeltaLix\Key\");
                rk.SetValue("LicenseDotNet", l);
                success = true;
            }
            catch (Exception e)
            {
                Logging.ForceWriteLog("Exception raised trying to write LicenseDotNet reg key to HKCU" + e.Message);
                success = false;
            }

            // Example: if the machine write fails but the user write succeeds, the result is true.
            // If the machine write succeeds but the user write fails, the result is false.
            return (success);
        }

        public static bool IsTrayRestricted(string trayName, string printerName)
        {
            string restricted = "";
            bool value = false;

            try
            {
                //  Check HKCU first
                RegistryKey rkCU = Registry.CurrentUser;
                RegistryKey rkLM = Registry.LocalMachine;

                rkCU = rkCU.OpenSubKey(@"Software\BeltaLix\");
                // Each printer has its own value, named printer name plus "#OKTrayNames", holding
                // an allow-list of tray names separated by '|'.
                restricted = (string)rkCU.GetValue(printerName + "#OKTrayNames", "");
                if (restricted == "")
                {
                    //  Check HKLM second
                    rkLM = rkLM.OpenSubKey(@"Software\BeltaLix\");
                    restricted = (string)rkLM.GetValue(printerName + "#OKTrayNames", "");
                }

                if (restricted != "") //  Lets first see if their is an OKTray list for this printer
                {
                    // Trays are matched exactly and case-sensitively against each list entry, so
                    // in "Tray 1| Tray 2" the second entry is " Tray 2" and does not match "Tray
                    // 2".
                    string[] tray = restricted.Split('|');

                    if (tray.Length > 0)
                    {
                        value = true;   //  Start by assuming the tray is bad, unless found in the list

                        foreach (string a in tray)
                        {
                            if (a == trayName)
                            {
                                value = false;  //  Yup this tray is ok!
                            }
                        }

                        // Example: with an allow-list of "Tray 1|Tray 2", tray "Tray 3" returns
                        // true at once. Tray "Tray 1" passes this check and goes on to the
                        // deny-list check.
                        if (value)
                            return (true);  //  Wasn't in the OK list, so its bad
                    }
                }

                //  Now check for the exclusion list
                if (value == false)     //  Don't bother if OKList already shows tray is bad
                {
                    //  Check HKCU first
                    rkCU = Registry.CurrentUser;
                    rkLM = Registry.LocalMachine;

                    rkCU = rkCU.OpenSubKey(@"Software\BeltaLix\");
                    // The deny-list uses a value named printer name plus "#BadTrayNames", with the
                    // same user-first, machine-second lookup and the same '|' format.
                    restricted = (string)rkCU.GetValue(printerName + "#BadTrayNames", "");
                    if (restricted == "")
                    {
                        //  Check HKLM second
                        rkLM = rkLM.OpenSubKey(@"Software\BeltaLix\");
                        restricted = (string)rkLM.GetValue(printerName + "#BadTrayNames", "");
                    }

                    if (restricted != "") //  See if there is an exclusion list
                    {
                        string[] tray = restricted.Split('|');

                        if (tray.Length > 0)
                        {
                            value = false;  //  Start by assuming the tray is good

                            foreach (string a in tray)
                            {
                                if (a == trayName)
                                {
                                    value = true;  //  Yup this tray is on the bad list!
                                }
                            }

                            // Example: with a deny-list of "Tray 1", tray "Tray 1" returns true
                            // even if it was on the allow-list.
                            if (value)
                                return (true);  //  Was in the bad list, so its bad
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during lookup, such as a missing machine key, treats the tray as
                // allowed.
                return (false);  //  Some exception then allow by default
            }

            // Reached only when neither list flagged the tray, so the result here is false.
            return (value);
        }
    }
}
