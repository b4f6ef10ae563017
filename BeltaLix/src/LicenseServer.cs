using System;
using System.Globalization;

namespace BeltaLix
{
    /// <summary>
    /// The licence state: registered with a licence key that the vendor's server finds valid,
    /// otherwise a free trial counted in days from the first start, expired after TrialDays.
    /// </summary>
    public static class LicenseServer
    {
        public static bool WarningShown = false;
        private const int TrialDays = 30;
        private const string DateFormat = "yyyy-MM-dd";

        /// <summary>
        /// Called once at start-up: puts a backed-up licence key back and records the date of the
        /// first start. True when no licence key is installed; the key itself is checked with the
        /// vendor's server when printing.
        /// </summary>
        public static bool IsTrial()
        {
            Reg.RestoreAndBackupLicenseKey();
            if (Reg.RegGetFirstStartDate() == "")
                Reg.RegSetFirstStartDate(DateTime.Today.ToString(DateFormat, CultureInfo.InvariantCulture));

            return Reg.GetLicense() == "";
        }

        /// <summary>
        /// "REGISTERED", "TRIAL:day" for days 1 to TrialDays of the trial, or "X..." once it has
        /// expired.
        /// </summary>
        public static string IsRegistered()
        {
            string license = Reg.GetLicense();
            if (license != "" && JalreLor.AddinModule.CurrentInstance.TsCheckLicenseExpiry(license).valid)
                return "REGISTERED";

            DateTime firstStart;
            if (DateTime.TryParseExact(Reg.RegGetFirstStartDate(), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out firstStart))
            {
                int day = (DateTime.Today - firstStart).Days + 1;
                if (day >= 1 && day <= TrialDays)
                    return "TRIAL:" + day.ToString();
            }
            return "XEXPIRED";
        }
    }
}
