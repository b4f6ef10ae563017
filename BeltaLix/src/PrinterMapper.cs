/*
 * Resolves a printer name stored in a profile against the printers installed on this machine. When
 * there is no exact match, it tries a regex-based match and finally the default printer, writing
 * the replacement into the profile slot chosen by a one-letter type code.
 */
using System;
using System.Linq;

using System.Text.RegularExpressions;
using System.Drawing.Printing;

namespace BeltaLix
{
    class PrinterMapper
    {
        private PrinterMapper() {  }
        /// <summary>
        /// Deletes every match of the stored regex from both names and compares them
        /// case-insensitively, returning the first installed printer that agrees. An empty regex
        /// turns mapping off and returns "".
        /// </summary>
        public static string MapPrinter(string s)
        {
            string printerMapRegex = Reg.RegGetPrinterMapRegex();
            if (printerMapRegex == "")
            {
                return "";
            }
            Regex rgx = new Regex(printerMapRegex);
            foreach (string printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters) 
            {
                if (rgx.Replace(printer, "").ToLower() == rgx.Replace(s,"").ToLower()) {
                    return printer;
                }
            }

            return "";
        }
        public static bool AnyPrinters()
        {
            return System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count > 0;
        }
        public static string GetDefaultPrinter()
        {
            // A fresh PrinterSettings starts on the system default printer, so its name is the
            // default.
            PrinterSettings settings = new PrinterSettings();
            return settings.PrinterName;
        }
        /// <summary>
        /// Returns the installed name when it matches case-insensitively, or the mapped name, which
        /// is also saved. Otherwise the profile is reset to the default printer but "" is still
        /// returned. The which code "M", "X" or "E" picks the main, extra or envelope slot; other
        /// codes save nothing.
        /// </summary>
        public static string PrinterExists(string sPrinter, int i, string which)
        {
            string newPrinterName = "";
            foreach (string printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters) 
            {
                if (printer.ToLower() == sPrinter.ToLower()) {
                    return printer;
                }
            }
            if ((newPrinterName = MapPrinter(sPrinter)) != "")
            {
                if (which == "M") Reg.RegSetProfilePrinterName(i, newPrinterName);
                if (which == "X") Reg.RegSetProfilePrinterNameExtra(i, newPrinterName);
                if (which == "E") Reg.RegSetProfilePrinterNameEnvelope(i, newPrinterName);
                Logging.WriteLog("PrinterExists(): Has mapped printer name from [" + sPrinter + "] to [" + newPrinterName + "] for type " + which);
                return newPrinterName;
            }
   
            string defaultPrinter = GetDefaultPrinter();
            if (defaultPrinter != "") {
                if (which == "M") Reg.RegSetProfilePrinterName(i, defaultPrinter);
                if (which == "X") Reg.RegSetProfilePrinterNameExtra(i, defaultPrinter);
                if (which == "E") Reg.RegSetProfilePrinterNameEnvelope(i, defaultPrinter);
                Logging.WriteLog("PrinterExists(): Has reset printer name from [" + sPrinter + "] to default printer [" + defaultPrinter + "] for type " + which);
                return "";
            }
            return "";
        }
    }
}
