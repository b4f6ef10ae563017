/*
 * Prints the active Word document through the Word interop object model according to numbered
 * print profiles whose settings are read from Reg. PrintFromProfile is the entry point: it checks
 * the profile's printer and trays, runs any before macro, may ask for a page range and copies,
 * splits each job into a first-tray part and an other-tray part, and hands each part to PrintOut.
 * It then handles envelopes and the after macro. PrintOut converts page numbers into Word's
 * page-section references for multi-section documents, checks the license, switches printer and
 * trays, prints, and puts them back. The Word-facing methods read the static wordApp field, which
 * InitApps or PrintFromProfile must set first; NextPageRange and globalButtonClickCount carry
 * state from one call to the next.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using JalreLor;

namespace BeltaLix {
    /// <summary>
    /// Every member is static, so the fields below hold one shared state for all callers for as
    /// long as the class is loaded.
    /// </summary>
    internal class PrintUtils {

        /// <summary>
        /// Word application that every Word call here goes through. It is null until InitApps or
        /// PrintFromProfile copies it from the add-in module, and the other methods dereference it
        /// directly, so one of those two must have run first.
        /// </summary>
        private static Microsoft.Office.Interop.Word.Application wordApp = null;
        /// <summary>
        /// Set only while it is null, so it keeps the document that was active the first time; the
        /// printing code reads wordApp.ActiveDocument afresh each time instead.
        /// </summary>
        private static Microsoft.Office.Interop.Word.Document doc = null;
        public static Microsoft.Office.Interop.Word.Application Context = null;
        /// <summary>
        /// Settings form offered when a profile lacks a printer, tray or extra printer. Each of
        /// those paths skips the form when this is null and still returns without printing.
        /// </summary>
        public static MainForm mainForm = null;
        /// <summary>
        /// Shared page-range dialog whose selX, selY and fullRange fields carry the chosen range
        /// into PrintFromProfile. selX of -1 means no explicit start and -2 means the dialog was
        /// cancelled. It is used without a null check, so it must be assigned before a profile
        /// prints.
        /// </summary>
        public static SelectPageRange SelectPageRangeDialog = null;
        /// <summary>
        /// Copies dialog read after ShowDialog for cancelPressed and nCopies; like the page-range
        /// dialog it must be assigned before a profile that asks for copies prints.
        /// </summary>
        public static SelectCopies SelectCopiesDialog = null;
        /// <summary>
        /// Mail-merge prompt whose answer decides the mode: Yes prints each record, No prints as an
        /// ordinary document, and Cancel stops the print.
        /// </summary>
        public static MailMerge MailMergeDialog = null;
        /// <summary>
        /// One-shot page range. The CurrentPageOnly pseudo-macro sets it to "c" and
        /// ClearNextPageRange empties it. While it is non-empty, the page-range dialog is not shown
        /// and this value is applied over the stored default. Nothing in PrintFromProfile clears
        /// it, so it stays in force until ClearNextPageRange runs.
        /// </summary>
        public static string NextPageRange = "";
        /// <summary>
        /// Incremented on every PrintFromProfile call, including the nested calls that a
        /// tsclickbutton after macro makes. Once it passes 20, printing is refused.
        /// </summary>
        public static int globalButtonClickCount = 0;

        /// <summary>
        /// Sets a property by late binding, because the settings of Word's built-in dialogs are not
        /// declared on the interop Dialog type. The name must match a public property that the
        /// dialog object reports, or InvokeMember throws.
        /// </summary>
        public static void SetPropertyHelper(object targetObject, string propertyName, object propertyValue) {
            targetObject.GetType().InvokeMember(propertyName, BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public,
                null, targetObject, new object[] { propertyValue }, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Switches Word's active printer by filling in the built-in Print Setup dialog and
        /// executing it without showing it. Nothing is done when the name already equals the active
        /// printer, so calling it to restore an unchanged printer costs only one comparison. It
        /// reads ActiveDocument, so it needs an open document.
        /// </summary>
        public static void ChangePrinter(string printer) {
            Logging.WriteLog("ChangePrinter: Changing printer to : " + printer);
            if (wordApp.ActiveDocument.Application.ActivePrinter != printer) {
                Microsoft.Office.Interop.Word.Dialog d = wordApp.Dialogs[Microsoft.Office.Interop.Word.WdWordDialog.wdDialogFilePrintSetup];
                Logging.WriteLog("ChangePrinter: created dialog box : " + ((d == null) ? "NOT OK" : "OK"));
                // Printer must be set before Execute; the dialog applies whatever properties it
                // holds at that moment.
                SetPropertyHelper(d, "printer", printer);

                
                
                Logging.WriteLog("ChangePrinter: set printer property to : " + printer);

                // Asks the Print Setup dialog to leave the system default printer unchanged, so
                // only Word's active printer moves.
                SetPropertyHelper(d, "DoNotSetAsSysDefault", true);
                Logging.WriteLog("ChangePrinter: set DoNotSetAsSysDefault true ");
                // Execute applies the dialog's settings without displaying it.
                d.Execute();
                Logging.WriteLog("ChangePrinter: called execute");

            }
        }

        /// <summary>
        /// Makes the same check but assigns ActivePrinter directly rather than going through the
        /// Print Setup dialog, so the DoNotSetAsSysDefault option used above is not applied.
        /// </summary>
        protected static void ChangePrinter2(string printer) {
            Logging.WriteLog("ChangePrinter2: Changing printer to : " + printer);

            if (wordApp.ActiveDocument.Application.ActivePrinter != printer) {
                wordApp.ActiveDocument.Application.ActivePrinter = printer;
                Logging.WriteLog("ChangePrinter2: changed to : " + printer);
            }
        }

        /// <summary>
        /// Opens Word's Create Envelope dialog with ExtractAddress on, so the delivery address is
        /// taken from the document. It fills EnvReturn only for a non-empty return address and
        /// returns the dialog's result. PrintOut hands that result back to PrintFromProfile, where
        /// 0 stops the rest of the print.
        /// </summary>
        public static int PrintEnvelope(string ReturnAddr) {

            Logging.WriteLog("PrintEnvelope: called");

            object bExtractAddress = 1;
            object sReturnAddr = ReturnAddr;

            Microsoft.Office.Interop.Word.Dialog dlogEnvelopeWizard = wordApp.Dialogs[Microsoft.Office.Interop.Word.WdWordDialog.wdDialogToolsCreateEnvelope];
 
            // Same late-bound property set as SetPropertyHelper, done inline; the value is boxed
            // as object because InvokeMember takes an object array.
            dlogEnvelopeWizard.GetType().InvokeMember("ExtractAddress",
                    BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public,
                    null, dlogEnvelopeWizard, new object[] { bExtractAddress }, CultureInfo.CurrentCulture);

            // An empty return address leaves the dialog's own EnvReturn value untouched; PrintOut
            // passes "" in every call shown here.
            if (ReturnAddr != "") {
                dlogEnvelopeWizard.GetType().InvokeMember("EnvReturn",
                       BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public,
                       null, dlogEnvelopeWizard, new object[] { sReturnAddr }, CultureInfo.CurrentCulture);
            }

            Logging.WriteLog("PrintEnvelope: showing dialog");
            // Missing.Value lets Show use its default for its optional timeout argument.
            object missing = System.Reflection.Missing.Value;
            // Show displays the dialog modally and performs its action if the user confirms; val
            // is the result code Word returns.
            int val = dlogEnvelopeWizard.Show(ref missing);

            string ver = wordApp.Version;

            // Matched by string prefix on Application.Version; for any other version the result of
            // the first Show is returned.
            if (ver.StartsWith("15.") || ver.StartsWith("16.0") || ver.StartsWith("17.0")){
                // Bug in Word VBA wdDialogToolsEnvelopeAndLabels
                // All return values are 0
                Logging.WriteLog("Showing dialog box again due to bug in Word version " + ver);
                // Display shows the dialog again without performing its action; the timeout goes
                // by reference, as the interop signature requires, and this second result replaces
                // val.
                object timeout = 1;
                val = dlogEnvelopeWizard.Display(ref timeout);
            }

            Logging.WriteLog("PrintEnvelope: back form envelope dialog");
            // A result of 0 makes PrintFromProfile stop after a before-printing envelope.
            return val;
        }

        /// <summary>
        /// Pads a one-page document to two pages by moving to the end, inserting a page break and
        /// typing a full stop on the new page. This edits the document itself and is reached
        /// through ExecuteMacro's pseudo-macro name of the same text.
        /// </summary>
        protected static void ExtraPageForSinglePageDocument() {
            // The page of the end of the whole content range is the document's page count.
            int nPages = (int)wordApp.ActiveDocument.Content.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);

            if (nPages == 1) {
                // wdStory with wdMove puts the insertion point at the very end of the document and
                // collapses the selection.
                object oCount = Microsoft.Office.Interop.Word.WdUnits.wdStory;
                object oExtend = Microsoft.Office.Interop.Word.WdMovementType.wdMove;

                wordApp.Selection.EndKey(ref oCount, ref oExtend);

                object oTypePage = Microsoft.Office.Interop.Word.WdBreakType.wdPageBreak;

                // The break goes in at the insertion point, so it starts a new last page; the full
                // stop typed next lands on that page.
                wordApp.Selection.InsertBreak(ref oTypePage);

                wordApp.Selection.TypeText(".");
            }
        }

        /// <summary>
        /// Applies the same padding to any odd page count: 3 pages gives 3 % 2 == 1, so a break and
        /// a full stop make 4 pages, while a 4-page document is left alone. A 1-page document is
        /// also padded, to 2 pages.
        /// </summary>
        public static void ExtraPageForOddPageDocument() {
            int nPages = (int)wordApp.ActiveDocument.Content.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);

            if ((nPages % 2) == 1) {
                object oCount = Microsoft.Office.Interop.Word.WdUnits.wdStory;
                object oExtend = Microsoft.Office.Interop.Word.WdMovementType.wdMove;

                wordApp.Selection.EndKey(ref oCount, ref oExtend);

                object oTypePage = Microsoft.Office.Interop.Word.WdBreakType.wdPageBreak;

                wordApp.Selection.InsertBreak(ref oTypePage);

                wordApp.Selection.TypeText(".");
            }
        }

        /// <summary>
        /// Maps a physical page p to Word's page-section reference "p&lt;page&gt;s&lt;section&gt;".
        /// It scans the sections in order and stops at the first whose last physical page is at or
        /// beyond p. Example: section 1 ends on physical page 3, and section 2 restarts its
        /// numbering and ends on physical page 7, which shows as 4. For p = 5, section 1 fails
        /// because 5 &gt; 3, and section 2 gives 4 - (7 - 5) = 2, so the result is "p2s2". It
        /// returns "" for a one-section document or for a page past the end.
        /// </summary>
        protected static string SectionFromPage(int p) {
            int nSectionPage = -1;
            int nSection = -1;
            // Word collections are 1-based; the loop below runs i from 2 to nSections + 1 and
            // reads Sections[i - 1], so it visits sections 1 through nSections.
            int nSections = wordApp.ActiveDocument.Sections.Count;
            // If only one section, pages naturally count from 1.
            if (nSections == 1) {
                return "";
            }
            // Check each section in the document.
            for (int i = 2; i <= (nSections+1); i++) {
                // Get the last page of the section, both as a physical and as an adjusted page number.
                int endOfs = (int)wordApp.ActiveDocument.Sections[i - 1].Range.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);
                // The adjusted number applies the section's own page-numbering restart, which is
                // what Word expects in the p part.
                int adjustedEndOfs = (int)wordApp.ActiveDocument.Sections[i - 1].Range.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndAdjustedPageNumber);
                // Section number at the end of the section's range, used as the s part of the
                // reference.
                int startSectionNumber = (int)wordApp.ActiveDocument.Sections[i - 1].Range.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndSectionNumber);

                // Page number is within this section's range.
                if (p <= endOfs) {
                    // Sections are checked in document order, so the first section ending at or
                    // after p is the one that contains p.
                    nSection = startSectionNumber;
                    // Real page is the adjusted page as far short of the section's end.
                    nSectionPage = adjustedEndOfs - (endOfs-p);
                    break;
                }
            }
            // Still -1 only when p lies beyond the last page of the last section; callers then
            // keep the plain number.
            if (nSection != -1) {
                return "p" + nSectionPage.ToString() + "s" + nSection.ToString();
            }
            return "";
        }

        /// <summary>
        /// Calls Document.PrintOut with only Background, Range, Copies, Pages, PageType and Collate
        /// filled in; every other optional argument is Missing, so Word uses its defaults for them.
        /// Background false makes Word finish the print before returning, so the printer and tray
        /// restore that follows in PrintOut comes after the job.
        /// </summary>
        protected static void PrintOutWrapper(int nCopies, Microsoft.Office.Interop.Word.WdPrintOutRange printOutRange, Microsoft.Office.Interop.Word.WdPrintOutPages printOutPages, string range){

            object missing = System.Reflection.Missing.Value;
            object background = false;
            object oCollate = true;
            object typeOutput = printOutPages;
            object typeRange = printOutRange;
            object copies = nCopies;
            // An empty range becomes Missing, because the whole-document, current-page and
            // selection modes take no Pages string.
            object sRange = (range == "" ? missing : range);
            // Collate is passed only for more than one copy; a single copy leaves it to Word.
            object iCollate = nCopies > 1 ? oCollate : missing;

            // Arguments are positional: Background, Append, Range, OutputFileName, From, To, Item,
            // Copies, Pages, PageType, PrintToFile, Collate, then the rest left Missing.
            wordApp.ActiveDocument.PrintOut(ref background, ref missing,
                ref typeRange, ref missing, ref missing,
                ref missing, ref missing, ref copies,
                ref sRange, ref typeOutput,
                ref missing, ref iCollate,
                ref missing, ref missing,
                ref missing, ref missing,
                ref missing, ref missing);
        }

        /// <summary>
        /// Returns the page that holds the selection as a printable reference: the adjusted number
        /// alone when it is in section 1, otherwise "p&lt;adjusted&gt;s&lt;section&gt;". Word's
        /// predefined \Page bookmark covers the page that contains the selection. Example: the
        /// selection is on physical page 6, in section 2, whose numbering restarted so that page 6
        /// shows as 3, which gives "p3s2". It returns "" if no section's last page reaches that
        /// page.
        /// </summary>
        protected static string GetCurrentPageRange() {
            
            // Get current start page of selection.
            Microsoft.Office.Interop.Word.Range r;
            object objwdPage = @"\Page";
            // The bookmark is looked up on ActiveDocument, so the result follows the document that
            // is active when printing starts.
            r = wordApp.ActiveDocument.Bookmarks.get_Item(ref objwdPage).Range;

            // Page start and end.
            int startPage = (int)r.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);   // Start page index of selection.
            // Adjusted number of the same page, with any section restart applied; this is the
            // number placed in the result.
            int adjustedStartPage = (int)r.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndAdjustedPageNumber);

            int lastPage = 0;
            string translatedStartPage = "";
            // The section is found by physical page, because adjusted numbers can repeat from one
            // section to the next.
            foreach (Microsoft.Office.Interop.Word.Section sect in wordApp.ActiveDocument.Sections)
            {
                lastPage = (int)sect.Range.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);
                // If the last page of the section is greater than the start then the start is in this section
                if (lastPage >= startPage){
                    // Section 1 gets the bare number; any later section gets the p...s... form
                    // with the section's index.
                    if (sect.Index == 1){
                        translatedStartPage = adjustedStartPage.ToString();
                    } else {
                        translatedStartPage = "p" + adjustedStartPage.ToString() + "s" + sect.Index.ToString();
                    }
                    break;
                }
            }
            return translatedStartPage;
        }

        /// <summary>
        /// Prints one part of a job on SelectedPrinter with firstTray and otherTray, or shows the
        /// envelope dialog when printEnvelope is set. The order is: translate the range, check the
        /// license, save the printer, save the trays, switch the printer, set the trays, print,
        /// then restore the printer and the trays. It returns the envelope dialog's result on the
        /// envelope path and 0 on every other path, including after a successful print. The
        /// arguments i, Message and name are only written to the log.
        /// </summary>
        protected static int PrintOut(int firstTray, int otherTray, string SelectedPrinter, int i, string Message, string name, int nCopies, string PagesToPrint, bool printEnvelope) {
            // Stays "" until the default document path is read; the restore at the end skips an
            // empty value.
            string savedDefaultPath = "";
            // null until the active printer is recorded, so the catch puts back a printer only if
            // one was saved.
            string savedDefaultPrinter = null;
            // null until trays are saved, so the catch calls Restore only on a SaveTrays object
            // that was created.
            SaveTrays save = null;

            try {
                // Only a multi-section document with an explicit range is translated below. The
                // codes "c", "l" and "x" contain no digits, so they pass through both passes
                // unchanged.
                int nSections = wordApp.ActiveDocument.Sections.Count;

                // With more than one section, translate the page indexes into
                // section based page references.
                if (nSections != 1 && PagesToPrint != ""){
                    // First pass on "a-b" pairs. Example: section 1 holds physical pages 1-3, and
                    // section 2 holds pages 4-7 with its numbering restarted at 1. Then "2-5"
                    // becomes "p2s1-p2s2", because page 2 is adjusted page 2 of section 1 and page
                    // 5 is adjusted page 2 of section 2.
                    System.Text.RegularExpressions.Regex mr = new System.Text.RegularExpressions.Regex(@"(\d+)-(\d+)");
                    // Each "a-b" part of a list such as "1-2,5-6" is translated in place, the last
                    // first, so the places of the parts before it stay as matched.
                    if (mr.IsMatch(PagesToPrint)){
                        System.Text.RegularExpressions.MatchCollection mrs = mr.Matches(PagesToPrint);
                        for (int m = mrs.Count - 1; m >= 0; m--){
                            // A run of digits too large for int makes Parse throw; the outer catch
                            // logs it and nothing is printed.
                            int startPageIndex = Int32.Parse(mrs[m].Groups[1].Value);
                            int endPageIndex = Int32.Parse(mrs[m].Groups[2].Value);

                            // Get the section and real page numbers.
                            string startPageSectionRep = SectionFromPage(startPageIndex);
                            // If either end returns "", the pair is left as typed, because Word
                            // reads a bare number as it stands.
                            string endPageSectionRep = SectionFromPage(endPageIndex);

                            // We succeeded in locating the replaced sections.
                            if (startPageSectionRep != "" && endPageSectionRep != ""){
                                // Full section report under this case is just a page range.
                                PagesToPrint = PagesToPrint.Remove(mrs[m].Index, mrs[m].Length).Insert(mrs[m].Index, startPageSectionRep + "-" + endPageSectionRep);
                            }
                        }
                    }
                    // One part only ranges, like 1- or the single pages of 2,4, that the above left.
                    mr = new System.Text.RegularExpressions.Regex(@"(?<![ps\d])(\d+)-?");
                    // The lookbehind skips digits that follow p, s or another digit, so references
                    // written by the first pass and the inner digits of longer numbers are not
                    // matched again. Left over are single pages, as in "2,4", and open starts, as
                    // in "5-".
                    if (mr.IsMatch(PagesToPrint)){
                        System.Text.RegularExpressions.MatchCollection mrs = mr.Matches(PagesToPrint);
                        for (int m = mrs.Count - 1; m >= 0; m--){
                            // Each match is the whole number plus an optional trailing hyphen;
                            // Groups[1] holds only the digits.
                            int startPageIndex = Int32.Parse(mrs[m].Groups[1].Value);
                            // Convert the first half of the range to use sections.
                            string startPageSectionRep = SectionFromPage(startPageIndex);
                            if (startPageSectionRep != ""){
                                // The hyphen is written back only if the match had one. With the
                                // sections above, "5-" becomes "p2s2-", which stays open to the
                                // end of the document.
                                PagesToPrint = PagesToPrint.Remove(mrs[m].Index, mrs[m].Length).Insert(mrs[m].Index, startPageSectionRep + (mrs[m].Value.EndsWith("-") ? "-" : ""));
                            }
                        }
                    }
                }

                // Check the license.
                string msg = LicenseServer.IsRegistered();
                // A result starting with "X" ends the call before any printer or tray is touched,
                // and 0 is returned.
                if (msg.StartsWith("X")) {
                    MessageBox.Show("Your free trial has expired. Please buy licenses.", "Free trial expired", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return 0; // Expired - do nothing
                } else if (msg.StartsWith("T")) {
                    // A "T" result without a colon prints without any notice; with one, only the
                    // part after the first colon is shown, and only until
                    // LicenseServer.WarningShown is set.
                    if (msg.Contains(":")) {
                        string[] retVal = msg.Split(new char[] {':'}); // Eg TRIAL:5 - day 5
                        if (!LicenseServer.WarningShown) {
                            MessageBox.Show("You are on day " + retVal[1] + " of your free trial", "Free Trial", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            LicenseServer.WarningShown = true;
                        }
                    }
                }

                // Saved here and written back at the end only when the ChangeDefaultDocPath
                // registry value is "Y" in any case.
                savedDefaultPath = wordApp.Options.get_DefaultFilePath(Microsoft.Office.Interop.Word.WdDefaultFilePath.wdDocumentsPath);

                Logging.WriteLog("PrintOut: Default printer currently" + wordApp.ActivePrinter);
                // Save the current printer so we can put it back.
                savedDefaultPrinter = wordApp.ActivePrinter;

                Logging.WriteLog("PrintOut: Saved printer : " + savedDefaultPrinter);

                // The envelope path skips tray handling: it switches the printer, runs the dialog,
                // switches back and returns the dialog result rather than 0. Because it returns
                // from inside the try, the default-path restore at the end does not run for
                // envelopes.
                if (printEnvelope) {
                    ChangePrinter(SelectedPrinter);
                    int success = PrintEnvelope("");
                    ChangePrinter(savedDefaultPrinter);
                    return success;
                }

                Logging.WriteLog("PrintOut: Saving paper trays");
                // Save runs before the printer switch and Set runs after it; Restore at the end
                // undoes them.
                save = new SaveTrays();
                if (!save.Save((Microsoft.Office.Interop.Word.WdPaperTray)firstTray, (Microsoft.Office.Interop.Word.WdPaperTray)otherTray)) {
                    // At this point the printer has not yet been switched, so returning leaves
                    // Word's printer as it was.
                    MessageBox.Show("Could not set the paper trays before printing. Please ensure document unproteced?", "Change Paper Trays", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return 0; // False - do nothing
                }

                Logging.WriteLog("PrintOut: Paper trays saved");

                // The printer must be switched before Set, so the trays are applied with the
                // target printer active.
                ChangePrinter(SelectedPrinter);
                if (!save.Set((Microsoft.Office.Interop.Word.WdPaperTray)firstTray, (Microsoft.Office.Interop.Word.WdPaperTray)otherTray)) {
                    MessageBox.Show("Could not set the paper trays before printing. Please ensure document unproteced?", "Change Paper Trays", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return 0; // False - do nothing
                }

                Logging.WriteLog("PrintOut: Calling Printout");
                if (PagesToPrint!=""){
                    // A registry-named replacement macro, when configured, takes over every
                    // non-empty range, including "c", "l" and "x". It receives the copy count and
                    // the translated range as its first two arguments.
                    string macro = Reg.RegGetPageRangePrintOut();
                    if (macro != ""){
                        Logging.WriteLog("PrintOut: Found a replacement macro for page range printing to call");
                        Logging.WriteLog("PrintOut: Calling " + macro + " copies=" + nCopies + " pagerange=" + PagesToPrint);
                        try {
                                // Application.Run takes arguments by position; only copies and
                                // pagerange carry values, and the 28 slots after them are
                                // Type.Missing.
                                object copies        = nCopies;
                                object pagerange     = PagesToPrint;
                                object simpleprint   = System.Type.Missing;
                                object font          = System.Type.Missing;
                                object size          = System.Type.Missing;
                                object bold          = System.Type.Missing;
                                object italic        = System.Type.Missing;
                                object underline     = System.Type.Missing;
                                object outline       = System.Type.Missing;
                                object shadow        = System.Type.Missing;
                                object strike        = System.Type.Missing;
                                object superscript   = System.Type.Missing;
                                object subscript     = System.Type.Missing;
                                object allcaps       = System.Type.Missing;
                                object smallallcaps  = System.Type.Missing;
                                object underlinestyle = System.Type.Missing;
                                object fontstyle     = System.Type.Missing;
                                object colr          = System.Type.Missing;
                                object spacing       = System.Type.Missing;
                                object position      = System.Type.Missing;

                                object fit           = System.Type.Missing;
                                object combine       = System.Type.Missing;
                                object canscale      = System.Type.Missing;
                                object charscale     = System.Type.Missing;
                                object sendasattach  = System.Type.Missing;
                                object sendasbody    = System.Type.Missing;
                                object subject       = System.Type.Missing;
                                object filespec      = System.Type.Missing;
                                object savedoc       = System.Type.Missing;
                                object lastarg       = System.Type.Missing;

                            // Run is given 30 arguments after the macro name, which is the most it
                            // accepts.
                            wordApp.Run(macro, ref copies,        ref pagerange,     ref simpleprint,   ref font, 
                                               ref size,          ref bold,          ref italic,        ref underline,
                                               ref outline,       ref shadow,        ref strike,        ref superscript,
                                               ref subscript,     ref allcaps,       ref smallallcaps,  ref underlinestyle,
                                               ref fontstyle,     ref colr,          ref spacing,       ref position,
                                               ref fit,           ref combine,       ref canscale,      ref charscale, 
                                               ref sendasattach,  ref sendasbody,    ref subject,       ref filespec, ref savedoc,
                                               ref lastarg);
                        }
                        catch (Exception e){
                            // A failing macro is only logged, so the code still reaches the
                            // printer and tray restore below.
                            Logging.WriteLog("Exception when calling replacement macro = "+macro + " Exception :-" + e.Message);
                        }
                        Logging.WriteLog("PrintOut: Back from calling replacement macro");
                    } else if (PagesToPrint != "c" && PagesToPrint != "l" && PagesToPrint != "x") {
                        PrintOutWrapper(nCopies, Microsoft.Office.Interop.Word.WdPrintOutRange.wdPrintRangeOfPages, Microsoft.Office.Interop.Word.WdPrintOutPages.wdPrintAllPages, PagesToPrint);
                    } else if (PagesToPrint == "c"){
                        // "c" is turned into the page holding the selection, in the same
                        // page-section form as above, and printed as a one-page range.
                        string curPage = GetCurrentPageRange();
                        Logging.WriteLog("Current page found as :" + curPage);
                        // For print current page we do not want odd page printer selections.
                        PrintOutWrapper(nCopies, Microsoft.Office.Interop.Word.WdPrintOutRange.wdPrintRangeOfPages, Microsoft.Office.Interop.Word.WdPrintOutPages.wdPrintAllPages, curPage);
                    } else if (PagesToPrint == "x"){
                        // "x" uses Word's own current-page mode, so no range string is passed.
                        PrintOutWrapper(nCopies, Microsoft.Office.Interop.Word.WdPrintOutRange.wdPrintCurrentPage, Microsoft.Office.Interop.Word.WdPrintOutPages.wdPrintAllPages, "");
                    } else if (PagesToPrint == "l"){
                        // "l" prints the current selection only.
                        PrintOutWrapper(nCopies, Microsoft.Office.Interop.Word.WdPrintOutRange.wdPrintSelection, Microsoft.Office.Interop.Word.WdPrintOutPages.wdPrintAllPages, "");
                    }
                } else{
                    // An empty range prints the whole document.
                    PrintOutWrapper(nCopies, Microsoft.Office.Interop.Word.WdPrintOutRange.wdPrintAllDocument, Microsoft.Office.Interop.Word.WdPrintOutPages.wdPrintAllPages, "");
                }

                Logging.WriteLog("PrintOut: Calling Printout returned");

                // Put back before the trays are restored, in the reverse of the order in which
                // they were set up.
                ChangePrinter(savedDefaultPrinter);

                // A failed tray restore returns 0 directly, so the default-path restore below does
                // not run in that case.
                if (!save.Restore()) {
                    MessageBox.Show("Could not restore the paper trays. Is the document proteced?", "Change Paper Trays", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return 0; // False - do nothing
                }
            }
            catch (Exception e) {
                // Every argument goes into the log, because the exception is handled here and the
                // caller only sees 0.
                Logging.WriteLog("PrintOut: PrintOut Error " +
                    "firstTray = " + firstTray.ToString() +
                    " otherTray = " + otherTray.ToString() +
                    " SelectedPrinter = " + SelectedPrinter +
                    " profile = " + i.ToString() +
                    " Message = " + Message +
                    " name= " + name +
                    " nCopies = " + nCopies.ToString() +
                    " Exception  PagesToPrint = " + PagesToPrint +
                    " printEnvelop " + (printEnvelope ? "true" : "false") +
                    " Exception : " + e.Message);
                // A print that threw still gets the trays, protection and printer put back.
                if (save != null) save.Restore();
                // ChangePrinter returns at once when the saved printer is already active, so this
                // is harmless when the failure came before the switch.
                if (savedDefaultPrinter != null) ChangePrinter(savedDefaultPrinter);
            }

            // Runs after a finished print and after a caught exception, but not after any of the
            // early returns above.
            if (Reg.RegGetChangeDefaultDocPath().ToUpper() == "Y") {
                // Empty when an exception came before the path was read; writing an empty path
                // back is skipped.
                if (savedDefaultPath != "") {
                    wordApp.Application.Options.set_DefaultFilePath(Microsoft.Office.Interop.Word.WdDefaultFilePath.wdDocumentsPath, savedDefaultPath);
                }
            }
            // Ordinary printing returns 0 whether or not it worked; only the envelope path passes
            // a different value upward.
            return 0; // False - do nothing
        }

        /// <summary>
        /// Replaces every "$PROFILE" with the name of profile i and trims the surrounding spaces,
        /// so " $PROFILE.docx" for a profile named Letters becomes "Letters.docx".
        /// </summary>
        private static string ReplaceProfileName(string s, int i) {
            return s.Replace("$PROFILE", Reg.GetProfileName(i)).Trim();
        }

        /// <summary>
        /// Runs one before or after step for a profile. Five names are handled in code, and "" does
        /// nothing. Any other text is a comma-separated list, "Macro,arg1,...,arg4", run through
        /// Word's Application.Run with $PROFILE replaced in each argument. Errors from Word are
        /// logged and not rethrown, so a failing macro does not stop the print that called it.
        /// </summary>
        public static void ExecuteMacro(string sMacro, int profile) {
            if (sMacro == "") {
                return;
            } else if (sMacro == "ExtraPageForSinglePageDocument") {
                // Edits the active document before it is printed; it is used as a before macro.
                ExtraPageForSinglePageDocument();
                return;
            } else if (sMacro == "ExtraPageForOddPageDocument") {
                ExtraPageForOddPageDocument();
                return;
            } else if (sMacro == "CurrentPageOnly") {
                // CurrentPageOnly needs to be a macro that is executed before print.
                NextPageRange = "c";
                return;
            } else if (sMacro == "ClearNextPageRange") {
                NextPageRange = "";
                return;
            }

            try {
                // A lone name runs with no arguments. More than five parts is treated the same
                // way, so "A,b,c,d,e,f" runs A with none of its arguments.
                string[] s = sMacro.Split(new char[] { ',' });
                // If too many or too little parameters in comma separated list.
                if (s.Length == 1 || s.Length > 5) {
                    // Check for "!" character for synchronous entries.
                    if (s[0].StartsWith("!"))
                        s[0] = s[0].Substring(1);
                    // A leading "!" is removed before the run, and no other effect of it appears
                    // here. Every unused argument slot is Type.Missing.
                    object o1 = System.Type.Missing; object o2 = System.Type.Missing;
                    object o3 = System.Type.Missing; object o4 = System.Type.Missing;
                    object o5 = System.Type.Missing; object o6 = System.Type.Missing;
                    object o7 = System.Type.Missing; object o8 = System.Type.Missing;
                    object o9 = System.Type.Missing; object o10 = System.Type.Missing;
                    object o11 = System.Type.Missing; object o12 = System.Type.Missing;
                    object o13 = System.Type.Missing; object o14 = System.Type.Missing;
                    object o15 = System.Type.Missing; object o16 = System.Type.Missing;
                    object o17 = System.Type.Missing; object o18 = System.Type.Missing;
                    object o19 = System.Type.Missing; object o20 = System.Type.Missing;
                    object o21 = System.Type.Missing; object o22 = System.Type.Missing;
                    object o23 = System.Type.Missing; object o24 = System.Type.Missing;
                    object o25 = System.Type.Missing; object o26 = System.Type.Missing;
                    object o27 = System.Type.Missing; object o28 = System.Type.Missing;
                    object o29 = System.Type.Missing; object o30 = System.Type.Missing;
                    // Run receives only the macro name here, with nothing substituted in it.
                    wordApp.Run(s[0], ref o1, ref o2, ref o3, ref o4, ref o5, ref o6, ref o7, ref o8, ref o9, ref o10, 
                        ref o11, ref o12, ref o13, ref o14, ref o15, ref o16, ref o17, ref o18, ref o19, ref o20, 
                        ref o21, ref o22, ref o23, ref o24, ref o25, ref o26, ref o27, ref o28, ref o29, ref o30);
                }
                else if (s.Length == 2) {
                    // Check for "!" character for synchronous entries.
                    if (s[0].StartsWith("!"))
                        s[0] = s[0].Substring(1);
                    // Example: "Mac,$PROFILE" for a profile named Letters runs Mac with "Letters"
                    // as its only argument.
                    object o1 = ReplaceProfileName(s[1], profile);
                    object o2 = System.Type.Missing; object o3 = System.Type.Missing;
                    object o4 = System.Type.Missing; object o5 = System.Type.Missing; object o6 = System.Type.Missing;
                    object o7 = System.Type.Missing; object o8 = System.Type.Missing;
                    object o9 = System.Type.Missing; object o10 = System.Type.Missing;
                    object o11 = System.Type.Missing; object o12 = System.Type.Missing;
                    object o13 = System.Type.Missing; object o14 = System.Type.Missing;
                    object o15 = System.Type.Missing; object o16 = System.Type.Missing;
                    object o17 = System.Type.Missing; object o18 = System.Type.Missing;
                    object o19 = System.Type.Missing; object o20 = System.Type.Missing;
                    object o21 = System.Type.Missing; object o22 = System.Type.Missing;
                    object o23 = System.Type.Missing; object o24 = System.Type.Missing;
                    object o25 = System.Type.Missing; object o26 = System.Type.Missing;
                    object o27 = System.Type.Missing; object o28 = System.Type.Missing;
                    object o29 = System.Type.Missing; object o30 = System.Type.Missing;
                    wordApp.Run(s[0], ref o1, ref o2, ref o3, ref o4, ref o5, ref o6, ref o7, ref o8, ref o9, ref o10,
                        ref o11, ref o12, ref o13, ref o14, ref o15, ref o16, ref o17, ref o18, ref o19, ref o20,
                        ref o21, ref o22, ref o23, ref o24, ref o25, ref o26, ref o27, ref o28, ref o29, ref o30);
                }
                else if (s.Length == 3) {
                    // Check for "!" character for synchronous entries.
                    if (s[0].StartsWith("!"))
                        s[0] = s[0].Substring(1);
                    // Two arguments; each gets the $PROFILE replacement and trimming
                    // independently.
                    object o1 = ReplaceProfileName(s[1], profile);
                    object o2 = ReplaceProfileName(s[2], profile);
                    object o3 = System.Type.Missing; object o4 = System.Type.Missing;
                    object o5 = System.Type.Missing; object o6 = System.Type.Missing; object o7 = System.Type.Missing;
                    object o8 = System.Type.Missing; object o9 = System.Type.Missing;
                    object o10 = System.Type.Missing; object o11 = System.Type.Missing;
                    object o12 = System.Type.Missing; object o13 = System.Type.Missing;
                    object o14 = System.Type.Missing; object o15 = System.Type.Missing;
                    object o16 = System.Type.Missing; object o17 = System.Type.Missing;
                    object o18 = System.Type.Missing; object o19 = System.Type.Missing;
                    object o20 = System.Type.Missing; object o21 = System.Type.Missing;
                    object o22 = System.Type.Missing; object o23 = System.Type.Missing;
                    object o24 = System.Type.Missing; object o25 = System.Type.Missing;
                    object o26 = System.Type.Missing; object o27 = System.Type.Missing;
                    object o28 = System.Type.Missing; object o29 = System.Type.Missing;
                    object o30 = System.Type.Missing;
                    wordApp.Run(s[0], ref o1, ref o2, ref o3, ref o4, ref o5, ref o6, ref o7, ref o8, ref o9, ref o10,
                        ref o11, ref o12, ref o13, ref o14, ref o15, ref o16, ref o17, ref o18, ref o19, ref o20,
                        ref o21, ref o22, ref o23, ref o24, ref o25, ref o26, ref o27, ref o28, ref o29, ref o30);
                }
                else if (s.Length == 4) {
                    // Check for "!" character for synchronous entries.
                    if (s[0].StartsWith("!"))
                        s[0] = s[0].Substring(1);
                    // Three arguments, substituted in the same way; the first unused slot is o4.
                    object o1 = ReplaceProfileName(s[1], profile);
                    object o2 = ReplaceProfileName(s[2], profile);
                    object o3 = ReplaceProfileName(s[3], profile);
                    object o4 = System.Type.Missing;
                    object o5 = System.Type.Missing; object o6 = System.Type.Missing;
                    object o7 = System.Type.Missing; object o8 = System.Type.Missing; object o9 = System.Type.Missing;
                    object o10 = System.Type.Missing; object o11 = System.Type.Missing;
                    object o12 = System.Type.Missing; object o13 = System.Type.Missing;
                    object o14 = System.Type.Missing; object o15 = System.Type.Missing;
                    object o16 = System.Type.Missing; object o17 = System.Type.Missing;
                    object o18 = System.Type.Missing; object o19 = System.Type.Missing;
                    object o20 = System.Type.Missing; object o21 = System.Type.Missing;
                    object o22 = System.Type.Missing; object o23 = System.Type.Missing;
                    object o24 = System.Type.Missing; object o25 = System.Type.Missing;
                    object o26 = System.Type.Missing; object o27 = System.Type.Missing;
                    object o28 = System.Type.Missing; object o29 = System.Type.Missing;
                    object o30 = System.Type.Missing;
                    wordApp.Run(s[0], ref o1, ref o2, ref o3, ref o4, ref o5, ref o6, ref o7, ref o8, ref o9, ref o10,
                        ref o11, ref o12, ref o13, ref o14, ref o15, ref o16, ref o17, ref o18, ref o19, ref o20,
                        ref o21, ref o22, ref o23, ref o24, ref o25, ref o26, ref o27, ref o28, ref o29, ref o30);
                }
                else if (s.Length == 5) {
                    // The same "!" removal as in the other branches; this branch passes four
                    // arguments, the most that any branch supports.
                    if (s[0].StartsWith("!"))
                        s[0] = s[0].Substring(1);
                    object o1 = ReplaceProfileName(s[1], profile);
                    object o2 = ReplaceProfileName(s[2], profile);
                    object o3 = ReplaceProfileName(s[3], profile);
                    object o4 = ReplaceProfileName(s[4], profile);
                    object o5 = System.Type.Missing;
                    object o6 = System.Type.Missing;
                    object o7 = System.Type.Missing;
                    object o8 = System.Type.Missing;
                    object o9 = System.Type.Missing;
                    object o10 = System.Type.Missing; object o11 = System.Type.Missing; object o12 = System.Type.Missing;
                    object o13 = System.Type.Missing; object o14 = System.Type.Missing; object o15 = System.Type.Missing;
                    object o16 = System.Type.Missing; object o17 = System.Type.Missing; object o18 = System.Type.Missing;
                    object o19 = System.Type.Missing; object o20 = System.Type.Missing; object o21 = System.Type.Missing;
                    object o22 = System.Type.Missing; object o23 = System.Type.Missing; object o24 = System.Type.Missing;
                    object o25 = System.Type.Missing; object o26 = System.Type.Missing; object o27 = System.Type.Missing;
                    object o28 = System.Type.Missing; object o29 = System.Type.Missing; object o30 = System.Type.Missing;
                    wordApp.Run(s[0], ref o1, ref o2, ref o3, ref o4, ref o5, ref o6, ref o7, ref o8, ref o9, ref o10,
                        ref o11, ref o12, ref o13, ref o14, ref o15, ref o16, ref o17, ref o18, ref o19, ref o20,
                        ref o21, ref o22, ref o23, ref o24, ref o25, ref o26, ref o27, ref o28, ref o29, ref o30);
                }
            }
            catch (Exception e) {
                // The whole pseudo-macro string is logged, so the failing entry can be found in
                // the profile's settings.
                Logging.WriteLog("ExecuteMacro error : (" + sMacro + ") " + e.Message);
            }
        }

        /// <summary>
        /// Returns true whenever reading MailMerge.ViewMailMergeFieldCodes succeeds, whatever the
        /// value, and false if the read throws.
        /// </summary>
        private static bool IsMailMerge() {
            try {
                bool b = wordApp.ActiveDocument.MailMerge.ViewMailMergeFieldCodes == 0;
                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Fills wordApp from the add-in module and doc from the then-active document, each only
        /// while it is still null, so later calls keep the first values.
        /// </summary>
        public static void InitApps() {
            // Have the dummy macros not yet initialised these objects?
            if (wordApp == null) {
                wordApp = (Microsoft.Office.Interop.Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
            }
            if (doc == null) {
                doc = wordApp.ActiveDocument;
            }
        }

        /// <summary>
        /// Prints the active document with the registry settings of profile i. It guards against
        /// click cycles, checks for printers and a document, runs the before macro, and checks the
        /// printer and trays, offering the settings form and returning when one is missing. It then
        /// offers mail merge, prints envelopes first if set, and uses one of three modes: plain
        /// printing with an optional range, copies and extra copies on a second printer; fixed-size
        /// segments; or one print per merge record. Last come envelopes after, and the after macro.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        public static void PrintFromProfile(int i) {

            Logging.WriteLog("PrintFromProfile: called for profile: " + i.ToString());

            // Same lazy set-up as InitApps, so a profile can print without InitApps having been
            // called.
            if (wordApp == null) {
                wordApp = (Microsoft.Office.Interop.Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
            }
            if (doc == null) {
                doc = wordApp.ActiveDocument;
            }

            // Each button click resets the count, so it bounds the prints that one click chains
            // through "tsclickbutton" to twenty.
            globalButtonClickCount++;

            // Starting from a count of 0, the first 20 calls print and the 21st is refused with a
            // message.
            if (globalButtonClickCount > 20) {
                Logging.WriteLog("PrintFromProfile: Detected cycle of >" + 20 + " button clicks no further printing");
                MessageBox.Show("Detected cycle of >" + 20 + " button clicks no further printing");
                return;
            }

            // Checked after the count is incremented, so a call that returns here still counts
            // toward the limit.
            if (wordApp.Application == null) {
                Logging.WriteLog("PrintFromProfile: No context so returning");
                return;
            }

            int nFirstPages, nTotalPages;
            string pagerange;

            try {
                // Stops before any macro runs when the machine has no printers.
                if (!PrinterMapper.AnyPrinters()) {
                    MessageBox.Show("You have not added any printers to this computer. To use " + Reg.GetBrandName() + " you must have at least one printer installed.");
                    Logging.WriteLog("PrintFromProfile: No printers mapped to computer");
                    return;
                }

                Microsoft.Office.Interop.Word.Document activeDoc = wordApp.ActiveDocument;
                if (activeDoc == null) {
                    MessageBox.Show("No document to print");
                    Logging.WriteLog("PrintFromProfile: No document to print");
                    return;
                }

                // Execute before macro if specified in the registry for 'soft copy' printing.
                string before = Reg.RegGetBeforeMacro(i);
                // The before macro runs before the printer and tray checks, so it has already run
                // even if the profile then stops for a missing setting.
                if (before != ""){
                    Logging.WriteLog("Calling Macro name = " + before);
                    // Execute the macro based on the type syntax.
                    ExecuteMacro(before, i);
                }

                // All the settings for main printing
                string printer = Reg.RegGetProfilePrinterName(i);
                // A missing printer returns without printing even after the settings form closes;
                // the user has to start the print again.
                if (printer == "") {
                    if (MessageBox.Show("You have not selected a printer for this print profile.\nWould you like to select one now?"
                        , "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                        // do this 2nd because it checks printer names which may have
                        // chnanged for the other code above.
                        if (mainForm != null) {
                            mainForm.SelectTab(i);
                            mainForm.ShowDialog();
                            JalreLor.AddinModule.UpdateButtons();
                        }
                    }
                    return;
                }

                // When cloning is on, the default printer replaces the profile's printer and is
                // also written back to the registry, so later prints use it too.
                if (Reg.RegGetCloneToDefaultPrinter(i) != 0){
                    Logging.WriteLog("Setting profile " + i.ToString() + " to default printer with same tray numbers as printer in registry not found on machine");
                    string defPrinterName = PrinterMapper.GetDefaultPrinter();
                    if (!String.IsNullOrEmpty(defPrinterName)){
                        Reg.RegSetProfilePrinterName(i, defPrinterName);
                        printer = defPrinterName;
                    }
                    else{
                        Logging.WriteLog("No default printer found");
                    }
                }

                // PrinterExists returns "" to stop the print, or a name that replaces printer from
                // here on.
                if ("" == (printer = PrinterMapper.PrinterExists(printer, i, "M"))) {
                    if (MessageBox.Show("The printer you set for this print profile no longer exists.\nWould you like to select a new printer now?"
                        , "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                        // do this 2nd because it checks printer names which may have
                        // chnanged for the other code above.
                        if (mainForm != null) {
                            mainForm.SelectTab(i);
                            mainForm.ShowDialog();
                            JalreLor.AddinModule.UpdateButtons();
                        }
                    }
                    return;
                }

                // The tray names are only checked for being set; the tray numbers read next are
                // what PrintOut is given.
                string firstBin = Reg.RegGetProfileFirstBinName(i);
                if (firstBin == "") {
                    if (MessageBox.Show("You did not set a \"First page:\" tray for this print profile.\nWould you like to set one now?."
                        , "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                        if (mainForm != null) {
                            mainForm.SelectTab(i);
                            mainForm.ShowDialog();
                            JalreLor.AddinModule.UpdateButtons();
                        }
                    }
                    return;
                }

                // Passed to PrintOut as firstTray, where it is cast to WdPaperTray.
                int firstNumber = Reg.RegGetProfileFirstBinNumber(i);
                string firstOtherBin = Reg.RegGetProfileOtherBinName(i);
                if (firstOtherBin == "") {
                    if (MessageBox.Show("You did not set a \"Other pages:\" tray for this print profile.\nWould you like to set one now?."
                        , "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                        if (mainForm != null) {
                            mainForm.SelectTab(i);
                            mainForm.ShowDialog();
                            JalreLor.AddinModule.UpdateButtons();
                        }
                    }
                    return;
                }

                // Passed to PrintOut as otherTray, cast in the same way.
                int otherNumber = Reg.RegGetProfileOtherBinNumber(i);
                // Default copy count; the copies dialog below may replace it, and mail-merge
                // printing does not use it.
                int copies = Reg.RegGetProfileCopies(i);

                bool bMail = IsMailMerge();
                if (bMail){
                    // Only Yes, No and Cancel are handled, and any other answer leaves bMail true.
                    MailMergeDialog.CheckShowDialog();
                    switch (MailMergeDialog.answer)
                    {
                        case System.Windows.Forms.DialogResult.Yes:
                            break;

                        case System.Windows.Forms.DialogResult.No:
                            bMail = false;
                            break;

                        case System.Windows.Forms.DialogResult.Cancel:
                            return;
                    }
                }

                string envelopePrinter = "";

                // Envelope printing before?
                if (Reg.GetProfileEnvelopePrinting(i)!= 0){
                    // The block runs for "Before" and also for envelope-only profiles, so
                    // envelope-only profiles print their envelope here whatever the When setting
                    // is.
                    if (Reg.RegGetProfileEnvelopePrintWhen(i) == "Before" || Reg.RegGetProfileEnvelopeOnly(i) != 0) {
                        envelopePrinter = Reg.RegGetProfileEnvelopePrinter(i);
                        if (Reg.RegGetCloneToDefaultPrinter(i) != 0){
                            Logging.WriteLog("Setting profile " + i.ToString() + " for envelope printing to default printer with same tray numbers as printer in registry not found on machine");
                            string defPrinterName = PrinterMapper.GetDefaultPrinter();
                            if (!String.IsNullOrEmpty(defPrinterName)){
                                Reg.RegSetProfilePrinterNameEnvelope(i, defPrinterName);
                                envelopePrinter = defPrinterName;
                            }
                            else {
                                Logging.WriteLog("No default printer found");
                            }
                        }
                        
                        // The same existence check as for the main printer, with ShowEnv opening
                        // the envelope part of the form.
                        if ("" == (envelopePrinter = PrinterMapper.PrinterExists(envelopePrinter, i, "E"))) {
                            if (MessageBox.Show("The envelope printer you set for this print profile no longer exists.\nWould you like to select a new envelope printer now?"
                                , "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                                // do this 2nd because it checks printer names which may have
                                // chnanged for the other code above.
                                if (mainForm != null) {
                                    mainForm.SelectTab(i);
                                    mainForm.ShowEnv();
                                    mainForm.ShowDialog();
                                    JalreLor.AddinModule.UpdateButtons();
                                }
                            }
                            return;
                        }

                        Logging.WriteLog("Calling PrintOut for envelopes before printing", i);

                        // Trays 0 and 0, one copy and no range, because the envelope path in
                        // PrintOut ignores them. The value returned is the envelope dialog's
                        // result.
                        int success = BeltaLix.PrintUtils.PrintOut(0, 0, envelopePrinter, i, "Envelope...", Reg.GetProfileName(i), 1, "", true);

                        // If the printing of the envelope was activated, and failed, do not continue to the main page printing
                        if (Reg.RegGetProfileEnvelopeOnly(i) != 0 || success == 0) return; // Not printing envelope this time - or cancelled or failure - all parameters have been verified
                        // This will return on the first printing so as not to print the main pages
                    }
                }
                
                // We want to print the document - check for segmenting
                int segType = Reg.RegGetSegmentSize(i);
                // segType 0 means no segmenting. A mail-merge document stays in the merge branch
                // whatever its segment size.
                if (!bMail && segType == 0){

                    // Advanced page range section.
                    SelectPageRangeDialog.selX = SelectPageRangeDialog.selY = -1;
                    // Reset on each print so that the previous click's range does not carry over.
                    // selX and selY of -1 mean that no range has been chosen.
                    SelectPageRangeDialog.fullRange = "";
                    SelectPageRangeDialog.profile = i;
                    SelectPageRangeDialog.type = SelectPageRange.SelectPageRangeType.Main;
                    string currentDefaultRange = "";
                    // The stored default range goes through ValidateMe, the same call used for
                    // NextPageRange below, before the dialog may be shown.
                    if ((currentDefaultRange = Reg.RegGetPageRange(i)) != ""){
                        SelectPageRangeDialog.ValidateMe(currentDefaultRange);
                    }

                    // Adjust the current page range if show active in registry.
                    // This will change the default start and end page "" "" if requested.
                    if (Reg.RegGetSelectPages(i) == "Y" && NextPageRange == "") {
                        // Shown only when the profile asks for it and no one-shot range is
                        // pending.
                        SelectPageRangeDialog.ShowDialog();
                        // Dialog cancelled.
                        if (SelectPageRangeDialog.selX == -2){
                            // Ensure variable is reset.
                            SelectPageRangeDialog.selX = -1;
                            return;
                        }
                    }

                    // If something other than a page range was macros selected, page ranges not allowed overwrite.
                    if (NextPageRange != ""){
                        // Applied after the dialog and the stored default, so a pending one-shot
                        // range takes precedence over both.
                        SelectPageRangeDialog.ValidateMe(NextPageRange);
                    }

                    // A cancelled copies dialog stops the print; otherwise its count replaces the
                    // profile's copies.
                    if (Reg.RegGetSelectCopies(i) == "Y") {
                        SelectCopiesDialog.profile = i;
                        SelectCopiesDialog.ShowDialog();
                        if (SelectCopiesDialog.cancelPressed) return;
                        copies = SelectCopiesDialog.nCopies;
                    }

                    // print copies of first firstBin page to first printer.

                    // Print copies of second tray pages to second printer
                    // <copies for first printer>
                    //      <fixed value> bins printed to first printer <fixed value> pages < numberof pages>
                    //      <fixed value> bins printed to first printer <fixed value> pages < numberof pages>
                    //      <fixed value> bins printed to first printer <fixed value> pages < numberof pages>
                    // .
                    //
                    // <copies for second printer>
                    //      <number of pages - first binnumber > printed to second printer
                    // Find the number of pages in the document

                    nFirstPages = Reg.RegGetFirstPages(i);
                    // The page count at the moment of printing, after any before macro has padded
                    // the document.
                    nTotalPages = (int)wordApp.ActiveDocument.Content.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);

                    // Example: a 2-page document with 3 first-tray pages counts only 2 pages as
                    // first-tray pages.
                    if (nTotalPages < nFirstPages) {
                        // Fewer pages than the first
                        nFirstPages = nTotalPages;
                    }

                    // selX and selY as left by the dialog or ValidateMe; an endPage of 0 is
                    // treated below as the end of the document.
                    int startPage = SelectPageRangeDialog.selX;
                    int endPage = SelectPageRangeDialog.selY;

                    // Handle out of bounds start page.
                    if (startPage > 0 && startPage > nTotalPages) {
                        // Example: a range starting at 8 in a 5-page document prints nothing and
                        // returns before the extra copies and after macros.
                        MessageBox.Show("Warning the Document only has " + nTotalPages + " page(s) and the range you specified starts above this number. No pages to print");
                        return;
                    }

                    // With one first-tray page, a single PrintOut call sends all copies, and the
                    // split between trays is left to the two tray values given to SaveTrays. The
                    // range is fullRange whenever a start or a fullRange is set.
                    if (nFirstPages == 1){
                        // Only printing n copies to the first printer as 1 page default
                        if (startPage == -1 && SelectPageRangeDialog.fullRange == ""){
                            PrintOut(firstNumber, otherNumber, printer, i, "Printing...", Reg.GetProfileName(i), copies, "", false);
                        }
                        else{
                            pagerange = SelectPageRangeDialog.fullRange;
                            PrintOut(firstNumber, otherNumber, printer, i, "Printing...", Reg.GetProfileName(i), copies, pagerange, false);
                        }
                    }
                    else{
                        // With several first-tray pages, each copy is printed as its own one-copy
                        // calls, so the first-tray and other-tray parts of a copy come out
                        // together.
                        for (int j = 1; j <= copies; j++){
                            if (startPage == -1){
                                // Only printing n copies to the first printer
                                if (SelectPageRangeDialog.fullRange == "c"){
                                    // Current page.
                                    PrintOut(firstNumber, firstNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, "c", false);
                                }else{
                                    // Example: 5 pages and 2 first-tray pages print "1-2" from the
                                    // first tray, then "3-" from the other tray. With no explicit
                                    // start, any fullRange other than "c" does not affect this
                                    // path.
                                    PrintOut(firstNumber, firstNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, "1-" + nFirstPages, false);
                                    // Print the remaining pages (1-firstbin) to the otherbin
                                    if (nTotalPages > nFirstPages) {
                                        PrintOut(otherNumber, otherNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, (nFirstPages + 1) + "-", false);
                                    }
                                }
                            }else{
                                // Set the range of pages to print
                                // The first tray's part stops at the end of the range or of the document.
                                pagerange = startPage + "-" + Math.Min(startPage+nFirstPages-1, endPage == 0 ? nTotalPages : endPage);
                                // Example: start 3, end 0, 2 first-tray pages and 10 pages print
                                // "3-4" from the first tray; the test below then passes and "5-"
                                // goes to the other tray. With an end of 4, only "3-4" prints.
                                PrintOut(firstNumber, firstNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, pagerange, false);
                                // Both the document and the selected end must reach the page after
                                // the first-tray part, so there is something left for the other
                                // tray.
                                if (nTotalPages >= (startPage + nFirstPages) && (endPage == 0 || endPage >= startPage + nFirstPages)){
                                    // Print the remaining pages ([first bin]->[firstbin + remainder of pages]) to the otherbin
                                    pagerange =(startPage + nFirstPages)+ "-" + (endPage == 0 ? "" : endPage.ToString());
                                    // An end of 0 leaves the range open, as "5-", so it runs to
                                    // the end of the document.
                                    PrintOut(otherNumber, otherNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, pagerange, false);
                                }
                            }
                        }
                    }

                    // Execute extra printing to another printer
                    if (Reg.RegGetProfileCopiesExtra(i) != 0) {
                        // Extra copies reuse the page range and nTotalPages from above with their
                        // own copies, first-page count, trays and printer. Their before macro runs
                        // ahead of the printer checks below.
                        before = Reg.RegGetBeforeMacroExtra(i);
                        if (before != ""){
                            Logging.WriteLog("Calling before macro for extra copies name = " + before);
                            ExecuteMacro(before, i);
                        }

                        // The main copy count is overwritten here; it is not needed afterwards.
                        copies = Reg.RegGetProfileCopiesExtra(i);
                        nFirstPages = Reg.RegGetFirstPagesExtra(i);
                        // All the settings for extra printing
                        int eFirstBinNumber = Reg.RegGetProfileFirstBinNumberExtra(i);
                        int eOtherBinNumber = Reg.RegGetProfileOtherBinNumberExtra(i);
                        string ePrinter = Reg.RegGetProfilePrinterNameExtra(i);
                        // A missing extra printer returns at once, so the envelopes-after and
                        // after-macro steps do not run.
                        if (ePrinter == "") {
                            if (MessageBox.Show("You have not selected a printer for extra copies for this print profile.\nWould you like to select one now?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {

                                if (mainForm != null) {
                                    // do this 2nd because it checks printer names which may have
                                    // chnanged for the other code above.
                                    mainForm.SelectTab(i);
                                    mainForm.ShowDialog();
                                    JalreLor.AddinModule.UpdateButtons();
                                }
                            }
                            return;
                        }

                        // Cloning writes the default printer into the extra-printer setting, in
                        // the same way as for the main printer.
                        if (Reg.RegGetCloneToDefaultPrinter(i) != 0){
                            Logging.WriteLog("Setting profile " + i.ToString() + " to default printer for extra copies with same tray numbers as printer in registry not found on machine");
                            string defPrinterName = PrinterMapper.GetDefaultPrinter();
                            if (!String.IsNullOrEmpty(defPrinterName)){
                                Reg.RegSetProfilePrinterNameExtra(i, defPrinterName);
                                ePrinter = defPrinterName;
                            }
                            else{
                                Logging.WriteLog("No default printer found");
                            }
                        }

                        // ShowCopies opens the extra-copies part of the settings form before it is
                        // shown.
                        if ("" == (ePrinter = PrinterMapper.PrinterExists(ePrinter, i, "X"))) {
                            if (MessageBox.Show("The printer you set for extra copeis for this print profile no longer exists.\nWould you like to select a new printer now?"
                                , "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                                // do this 2nd because it checks printer names which may have
                                // chnanged for the other code above.
                                if (mainForm != null) {
                                    mainForm.SelectTab(i);
                                    mainForm.ShowCopies();
                                    mainForm.ShowDialog();
                                    JalreLor.AddinModule.UpdateButtons();
                                }
                            }
                            return;
                        }

                        // Print extra pages
                        // Check the current firstBin printing
                        if (nFirstPages == 1) {
                            // The same single-call rule as for the main copies, using the extra
                            // trays and printer.
                            if (startPage == -1 && SelectPageRangeDialog.fullRange == ""){
                                PrintOut(eFirstBinNumber, eOtherBinNumber, ePrinter, i, "Extras...", Reg.GetProfileName(i), copies, "", false);
                            }
                            else{
                                pagerange = SelectPageRangeDialog.fullRange;
                                PrintOut(eFirstBinNumber, eOtherBinNumber, ePrinter, i, "Extras...", Reg.GetProfileName(i), copies, pagerange, false);
                            }
                        }
                        else {
                            // One pass per extra copy, with the same split of first-tray and
                            // other-tray parts as for the main copies.
                            for (int j = 1; j <= copies; j++) {
                                if (startPage == -1){
                                    if (SelectPageRangeDialog.fullRange == "c"){
                                        // Current page.
                                        PrintOut(eFirstBinNumber, eFirstBinNumber, ePrinter, i, "Extras...", Reg.GetProfileName(i), 1, "c", false);
                                    }else{
                                        // Print setting dictate all pages printed from the first bin number 1-first pages.
                                        PrintOut(eFirstBinNumber, eFirstBinNumber, ePrinter, i, "Extras...", Reg.GetProfileName(i), 1, "1-" + nFirstPages, false);
                                        // If there were remaining pages from the page number printed, then print the remaining pages in the second bin until the end of the document, or
                                        // <the end of the first bled page to the end of the document or
                                        // <the end of the first bled to the end of the second bled
                                        if (nTotalPages > nFirstPages) {
                                            PrintOut(eOtherBinNumber, eOtherBinNumber, ePrinter, i, "Extras...", Reg.GetProfileName(i), 1, (nFirstPages + 1) + "-", false);
                                        }
                                    }
                                }else{
                                    // The same range arithmetic as for the main copies, using the
                                    // extra first-page count.
                                    pagerange = startPage + "-" + Math.Min(startPage+nFirstPages-1, endPage == 0 ? nTotalPages : endPage);
                                    PrintOut(eFirstBinNumber, eFirstBinNumber, ePrinter, i, "Extras...", Reg.GetProfileName(i), 1, pagerange, false);
                                    if (nTotalPages >= (startPage+nFirstPages) && (endPage == 0 || endPage >= startPage + nFirstPages)){
                                        PrintOut(eOtherBinNumber, eOtherBinNumber, ePrinter, i, "Extras...", Reg.GetProfileName(i), 1, (startPage + nFirstPages) + "-" + (endPage == 0 ? "": endPage.ToString()), false);
                                    }
                                }
                            }
                        }

                        // The extra after macro goes straight to ExecuteMacro; the tsclickbutton
                        // form is recognised only for the main after macro.
                        before = Reg.RegGetAfterMacroExtra(i);
                        if (before != ""){
                            Logging.WriteLog("Calling after macro for extra copies name = " + before);
                            ExecuteMacro(before, i);
                        }

                    }
                } else if (!bMail && segType != 0) {
                    // Segment mode prints the document as consecutive blocks of segType pages,
                    // each split between the first tray and the other tray.
                    nFirstPages = Reg.RegGetFirstPages(i);
                    nTotalPages = (int)wordApp.ActiveDocument.Content.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);
                    // Example: segments of 2 with 3 first-tray pages are refused, because a
                    // segment could not hold its first-tray part.
                    if (segType < nFirstPages) {
                        MessageBox.Show("You have choosen to split the document into segments of size " + segType + " which must be more than or equal to " + nFirstPages + " sent to the first tray.");
                        return;
                    }
                    if (nTotalPages < segType) {
                        MessageBox.Show("You have choosen to split the document into segments of size " + segType + " pages but the document is only " + nTotalPages + " in length.");
                        return;
                    }

                    // Integer division counts only whole segments: 10 pages in segments of 3 print
                    // 1-3, 4-6 and 7-9, and page 10 is in none of them.
                    int nSegments = (nTotalPages / segType);
                    for (int j = 0; j < nSegments; j++) {
                        // Segment j covers pages segType*j + 1 through segType*(j + 1); for j = 1
                        // and segType 4, that is 5-8.
                        int nstart = ((segType * j) + 1);
                        int nend = (segType * (j + 1));
                        // With one first-tray page, each segment is a single call with all copies,
                        // and the trays are split by SaveTrays.
                        if (nFirstPages == 1){
                            PrintOut(firstNumber, otherNumber, printer, i, "Printing...", Reg.GetProfileName(i), copies, nstart + "-" + nend, false);
                        } else {
                            // Example: segments of 4 with 2 first-tray pages send "5-6" to the
                            // first tray and "7-8" to the other tray for the second segment.
                            for (int k = 1; k <= copies; k++) {
                                int first = nstart;
                                int last = nstart + nFirstPages - 1;
                                if (first <= nTotalPages) {
                                    // The end is clamped to nTotalPages so that a range never goes
                                    // past the last page.
                                    PrintOut(firstNumber, firstNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, first + "-" + (last <= nTotalPages ? last : nTotalPages), false);
                                }
                                first = nstart + nFirstPages;
                                last = nend;
                                if (first <= nTotalPages) {
                                    PrintOut(otherNumber, otherNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, first + "-" + (last <= nTotalPages ? last : nTotalPages), false);
                                }
                            }
                        }
                    }
                } else if (bMail) {
                    // Print all documents in a mail merge
                    // Save and then restore the state so we don't mess Word whilst printing
                    int ViewMailMergeFieldCodes = wordApp.ActiveDocument.MailMerge.ViewMailMergeFieldCodes;
                    // 0 turns off the field-code view so that merged values show while each record
                    // prints; the old setting is put back after the loop.
                    wordApp.ActiveDocument.MailMerge.ViewMailMergeFieldCodes = 0;
                    Microsoft.Office.Interop.Word.MailMergeDataSource mergeSource = wordApp.ActiveDocument.MailMerge.DataSource;

                    // Saved so the user's current record can be restored after every record has
                    // printed.
                    Microsoft.Office.Interop.Word.WdMailMergeActiveRecord oldActiveRecord = mergeSource.ActiveRecord;

                    // Printing starts from the first record, whichever record was active before.
                    mergeSource.ActiveRecord = Microsoft.Office.Interop.Word.WdMailMergeActiveRecord.wdFirstRecord;
                    Microsoft.Office.Interop.Word.WdMailMergeActiveRecord currentRecord;

                    // One print per record, always one copy, with no page-range or copies dialog.
                    do {
                        nFirstPages = Reg.RegGetFirstPages(i);
                        // Recounted for each record, because the merged values for that record can
                        // change the number of pages.
                        nTotalPages = (int)wordApp.ActiveDocument.Content.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);
                        if (nTotalPages < nFirstPages) {
                            nFirstPages = nTotalPages;
                        }

                        if (nFirstPages == 1) {
                            PrintOut(firstNumber, otherNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, "", false);
                        }
                        else {
                            PrintOut(firstNumber, firstNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, "1-" + nFirstPages, false);
                            if (nTotalPages > nFirstPages) {
                                PrintOut(otherNumber, otherNumber, printer, i, "Printing...", Reg.GetProfileName(i), 1, (nFirstPages + 1) + "-", false);
                            }
                        }

                        // The loop ends when moving to the next record leaves ActiveRecord
                        // unchanged; the code takes that as the last record.
                        currentRecord = mergeSource.ActiveRecord;   //Save current record
                        mergeSource.ActiveRecord = mergeSource.ActiveRecord + 1; //Go to next record
                    } while (mergeSource.ActiveRecord != currentRecord); // Test whether last record

                    // Restores the record and the view saved before the loop, in the reverse of
                    // the order in which they were changed.
                    mergeSource.ActiveRecord = oldActiveRecord;
                    wordApp.ActiveDocument.MailMerge.ViewMailMergeFieldCodes = ViewMailMergeFieldCodes;
                }

                envelopePrinter = "";
                // Envelope printing after?
                if (Reg.GetProfileEnvelopePrinting(i) != 0 && Reg.RegGetProfileEnvelopePrintWhen(i) == "After") {
                    // Only "After" reaches here; envelope-only profiles have already returned in
                    // the before-envelope block.
                    envelopePrinter = Reg.RegGetProfileEnvelopePrinter(i);

                    if (Reg.RegGetCloneToDefaultPrinter(i) != 0){
                        Logging.WriteLog("Setting profile " + i.ToString() + " for envelope printing to default printer with same tray numbers as printer in registry not found on machine");
                        string defPrinterName = PrinterMapper.GetDefaultPrinter();
                        if (!String.IsNullOrEmpty(defPrinterName)){
                            Reg.RegSetProfilePrinterNameEnvelope(i, defPrinterName);
                            envelopePrinter = defPrinterName;
                        }
                        else{
                            Logging.WriteLog("No default printer found");
                        }
                    }

                    // Same existence check and settings-form offer as for the before-envelope
                    // printer.
                    if ("" == (envelopePrinter = PrinterMapper.PrinterExists(envelopePrinter, i, "E"))) {
                        if (MessageBox.Show("The envelope printer you set for this print profile no longer exists.\nWould you like to select a new envelope printer now?"
                            , "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                            // do this 2nd because it checks printer names which may have
                            // chnanged for the other code above.
                            if (mainForm != null) {
                                mainForm.SelectTab(i);
                                mainForm.ShowEnv();
                                mainForm.ShowDialog();
                                JalreLor.AddinModule.UpdateButtons();
                            }
                        }
                        return;
                    }

                    Logging.WriteLog("Calling PrintOut for envelopes after printing", i);
                    // The envelope result is not checked here, because nothing else follows except
                    // the after macro.
                    PrintOut(0, 0, envelopePrinter, i, "Envelope...", Reg.GetProfileName(i), 1, "", true);
                }

                // Execute after macros.
                before = Reg.RegGetAfterMacro(i);
                if (before != ""){
                    Logging.WriteLog("Calling after macro for main copies name = " + before);

                    // The prefix is matched in any case. Example: "tsclickbutton,3" prints profile
                    // 2, because buttons are numbered from 1 and profiles from 0. Any other shape
                    // starting with that word, such as "tsclickbutton" alone or with three parts,
                    // does nothing and is not passed to ExecuteMacro.
                    if (before.ToLower().StartsWith("tsclickbutton")){
                        // Split the parameters
                        string[] split = before.Split(new char[] { ',' });
                        // Only handle second set of parameters with first one being
                        // the word clickbutton and second the profile index to click.
                        if (split.Length == 2){
                            int profileIndex = 0;
                            if (Int32.TryParse(split[1], out profileIndex)){
                                // Restrict to valid indexes.
                                if (split[0].ToLower() == "tsclickbutton"){
                                    Logging.WriteLog("Clicking button " + profileIndex);
                                    // Button numbers 1 to 20 map to profile indexes 0 to 19; any
                                    // other number is ignored.
                                    if (profileIndex >= 1 && profileIndex <= 20){
                                        // The nested call increments globalButtonClickCount
                                        // without resetting it, so a chain of profiles that click
                                        // each other stops after 20 calls.
                                        PrintFromProfile(profileIndex - 1);
                                    }
                                }
                            }
                        }
                    }
                    else{
                        // Any other after macro follows the ExecuteMacro rules, with $PROFILE
                        // taken from this profile.
                        ExecuteMacro(before, i);
                    }
                }
            }
            catch (Exception e) {
                // Jobs already sent before the exception are not undone, and the caller gets no
                // sign of the failure beyond the log.
                string exceptionMessage = "Excecption in PrintFromProfile:(" + i.ToString() + ") Exception: " + e.Message;
                Logging.WriteLog(exceptionMessage);
            }
        }

        /// <summary>
        /// Returns the active document's page count in the same way as the printing code; wordApp
        /// must already be set.
        /// </summary>
        public static int TestDocumentPages() {
            return (int)wordApp.ActiveDocument.Content.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);
        }
    }
}
