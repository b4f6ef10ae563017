/*
 * Looks up the stored license string and returns the first non-empty value from three places in
 * turn: LicenseDotNet under HKLM Software\BeltaLix\Key, then LicenseDotNetBackup there, then
 * LicenseDotNet under the same path in HKCU. An absent key makes OpenSubKey return null, and the
 * exception that follows is caught. That step then yields an empty string and the next place is
 * tried.
 */
using Microsoft.Win32;

namespace JalreLorCustomAction
{
    class Reg
    {
        public static string GetLicense()
        {
            string licenseKey = "";
            try
            {
                RegistryKey localMachineRegistry = Registry.LocalMachine;
                localMachineRegistry = localMachineRegistry.OpenSubKey("Software\\BeltaLix\\Key\\");
                // The empty default covers a missing value; a value that is not a string makes the
                // cast throw and is handled like a missing one.
                licenseKey = (string)localMachineRegistry.GetValue("LicenseDotNet", "");
            }
            catch (System.Exception)
            {
                // If no key, then licenseKey = "";
                licenseKey = "";
            }

            if (licenseKey != "")
                return licenseKey;


            // Check the backup key if not found in regular key.
            try
            {
                RegistryKey localMachineRegistry = Registry.LocalMachine;
                localMachineRegistry = localMachineRegistry.OpenSubKey("Software\\BeltaLix\\Key\\");
                licenseKey = (string)localMachineRegistry.GetValue("LicenseDotNetBackup", "");
            }
            catch (System.Exception)
            {
                // If no key, then licenseKey = "";
                licenseKey = "";
            }

            if (licenseKey != "")
                return licenseKey;

            // Check HKEY_CURRENT_USER if not found in HKEY_LOCAL_MACHINE
            try
            {
                RegistryKey currentUserRegistry = Registry.CurrentUser;
                currentUserRegistry = currentUserRegistry.OpenSubKey("Software\\BeltaLix\\Key\\");
                licenseKey = (string)currentUserRegistry.GetValue("LicenseDotNet", "");
            }
            catch (System.Exception)
            {
                // If no key, then licenseKey = "";
                licenseKey = "";
            }


            return licenseKey;
        }
    }

}
