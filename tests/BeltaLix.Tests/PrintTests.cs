using System;
using System.Linq;
using JalreLor;
using Microsoft.Win32;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace BeltaLix.Tests
{
    /// <summary>Printing through a profile's button, and the branches that PrintFromProfile takes.</summary>
    public class PrintTests
    {
        public PrintTests()
        {
            Host.Reset();
        }

        /// <summary>
        /// Host.Profile rewrites PrinterName and the tray values on each call, so a printer set
        /// here reverts to Front_Desk on any later Set of that profile.
        /// </summary>
        private static void Set(int profile, string name, object value)
        {
            Host.Run(() => Host.Profile(profile).SetValue(name, value));
        }

        [Fact]
        public void ProfileButtonPrintsFirstPageFromFirstTrayAndPutsPrinterAndTraysBack()
        {
            Set(0, "Copies", 2);
            Word.Document doc = Host.Open("one", "two", "three");
            // The document's own tray is set to 5 so the asserts below can show the add-in puts it
            // back.
            doc.Sections[1].PageSetup.FirstPageTray = (Word.WdPaperTray)5;

            Outcome ribbon = Host.Click(0);
            Outcome commandBar = Host.Do(() => AddinModule.toolbarProfileButtons[0].RaiseClick());

            // Copies=2 comes from the profile; page one takes tray 4, and pages two and three tray
            // 7.
            string expected = "PrintOut document=" + doc.Name + " printer=Front_Desk copies=2 collate=True range=wdPrintAllDocument pages=1:4,2:7,3:7";
            Assert.Equal(new[] { expected }, ribbon.Lines);
            Assert.Equal(new[] { expected }, commandBar.Lines);
            Assert.Empty(ribbon.Dialogs);
            // Host.Reset left Office_Laser active, so this shows the printer is restored after
            // printing to Front_Desk.
            Assert.Equal("Office_Laser", Host.App.ActivePrinter);
            Assert.Equal((Word.WdPaperTray)5, doc.Sections[1].PageSetup.FirstPageTray);
            Assert.Equal((Word.WdPaperTray)0, doc.Sections[1].PageSetup.OtherPagesTray);
        }

        [Fact]
        public void MoreThanOneFirstPagePrintsAJobPerTrayForEachCopy()
        {
            Set(0, "FirstPages", 2);
            Set(0, "Copies", 2);
            Host.Open("one", "two", "three", "four");

            string[] jobs = Host.Click(0).Lines.Select(l => l.Substring(l.IndexOf("copies="))).ToArray();

            string first = "copies=1 collate=True range=1-2 pages=1:4,2:4";
            string other = "copies=1 collate=True range=3- pages=3:7,4:7";
            // Two first-tray pages out of four: each copy is two jobs, pages 1-2 on tray 4 then
            // page 3 onward on tray 7, each with copies=1, giving four lines.
            Assert.Equal(new[] { first, other, first, other }, jobs);
        }

        [Fact]
        public void PageRangeFromTheProfile()
        {
            Set(0, "PageRange", "2-3");
            Host.Open("one", "two", "three", "four");
            // With one section the range is passed as written; page 2 is not the document's first
            // page, so it takes tray 7.
            Assert.EndsWith("range=2-3 pages=2:7,3:7", Host.Click(0).Lines.Single());

            // Two sections of two pages: page numbers are translated to section-based ones.
            Host.Open("one", "two\n[section]", "three", "four");
            // Page 3 is section 2's first page, so it takes tray 4 while page 2 keeps tray 7.
            Assert.EndsWith("range=p2s1-p1s2 pages=2:7,3:4", Host.Click(0).Lines.Single());
            // A single page stays a single page.
            Set(0, "PageRange", "4");
            Host.Open("one", "two", "three\n[section]\nfour", "five");
            // In this document section 2 starts at page 4, so page 4 becomes p1s2 and takes tray
            // 4.
            Assert.EndsWith("range=p1s2 pages=4:4", Host.Click(0).Lines.Single());
            // Every part of a list is translated, ranges and single pages alike.
            Set(0, "PageRange", "1-2,4-5");
            Assert.EndsWith("range=p1s1-p2s1,p1s2-p2s2 pages=1:4,2:7,4:4,5:7", Host.Click(0).Lines.Single());
            Set(0, "PageRange", "2,4");
            Assert.EndsWith("range=p2s1,p1s2 pages=2:7,4:4", Host.Click(0).Lines.Single());

            // With two first-tray pages only a simple range is taken, split between the trays.
            Set(0, "FirstPages", 2);
            Set(0, "PageRange", "2-");
            Host.Open("one", "two", "three", "four", "five");
            string[] jobs = Host.Click(0).Lines.ToArray();
            Assert.Equal(2, jobs.Length);
            // Range 2- on five pages: the first job takes the range's first two pages, 2-3, on
            // tray 4, and the second takes the rest from page 4 on tray 7.
            Assert.EndsWith("range=2-3 pages=2:4,3:4", jobs[0]);
            Assert.EndsWith("range=4- pages=4:7,5:7", jobs[1]);
            // A range shorter than the first-tray pages is one job, and only its own pages.
            Set(0, "PageRange", "2");
            Assert.EndsWith("range=2-2 pages=2:4", Host.Click(0).Lines.Single());
        }

        [Fact]
        public void ExtraCopiesGoToTheSecondPrinter()
        {
            Host.Run(() =>
            {
                RegistryKey key = Host.Profile(0);
                key.SetValue("CopiesExtra", 2);
                key.SetValue("PrinterNameExtra", "Office_Laser");
                key.SetValue("FirstBinNumberExtra", 5);
                // Extra copies go to Office_Laser, with tray 5 for the first page and tray 4 for
                // the rest.
                key.SetValue("OtherBinNumberExtra", 4);
            });
            Host.Open("one", "two");

            string[] lines = Host.Click(0).Lines.ToArray();

            Assert.Equal(2, lines.Length);
            Assert.Contains("printer=Front_Desk copies=1 collate=True range=wdPrintAllDocument pages=1:4,2:7", lines[0]);
            Assert.Contains("printer=Office_Laser copies=2 collate=True range=wdPrintAllDocument pages=1:5,2:4", lines[1]);
        }

        [Fact]
        public void SegmentsPrintOnlyWholeSegments()
        {
            Set(0, "SegmentSize", 2);
            Host.Open("one", "two", "three", "four", "five");
            string[] lines = Host.Click(0).Lines.ToArray();
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("range=1-2 pages=1:4,2:7", lines[0]);
            // Segments of two on five pages: 1-2 and 3-4 print as separate jobs and page five is
            // left out; page 3 starts a segment yet takes tray 7.
            Assert.EndsWith("range=3-4 pages=3:7,4:7", lines[1]);

            // A segment must hold the first-tray pages.
            Set(0, "FirstPages", 3);
            Outcome tooSmall = Host.Click(0);
            Assert.Empty(tooSmall.Lines);
            // Three first-tray pages do not fit a segment of two, so nothing prints and the one
            // dialog names both sizes.
            Assert.Contains("segments of size 2 which must be more than or equal to 3", tooSmall.Dialogs.Single());
        }

        [Fact]
        public void MailMergePrintsEveryRecordOrOnlyThisDocument()
        {
            Host.Open("[merge 3]\nDear <<Name>>,", "page two");

            // Answering All Records gives one line per record, record=1 to 3, each with the same
            // trays.
            Outcome all = Host.Click(0, "All Records");
            Assert.Equal(new[] { "Mail Merge" }, all.Dialogs);
            Assert.Equal(new[] { "record=1", "record=2", "record=3" }, all.Lines.Select(l => l.Substring(l.IndexOf("record="))));
            Assert.All(all.Lines, l => Assert.Contains("pages=1:4,2:7", l));

            Assert.Empty(Host.Click(0, "Cancel").Lines);

            Action<System.Windows.Forms.Form> rememberThisDocument = form =>
            {
                Host.Find<System.Windows.Forms.CheckBox>(form, "rememberAnswer").Checked = true;
                Host.Press(form, "This Document");
            };
            // With rememberAnswer ticked, This Document prints once, and the next click asks
            // nothing and prints one job again.
            Assert.Single(Host.Click(0, rememberThisDocument).Lines);
            Outcome remembered = Host.Click(0);
            Assert.Empty(remembered.Dialogs);
            Assert.Single(remembered.Lines);

            // This document alone is cut into segments, too.
            Set(0, "SegmentSize", 1);
            Assert.Equal(new[] { "range=1-1 pages=1:4 record=1", "range=2-2 pages=2:7 record=1" },
                Host.Click(0).Lines.Select(l => l.Substring(l.IndexOf("range="))));
        }

        [Fact]
        public void EnvelopeBeforeTheDocumentOrOnItsOwn()
        {
            Host.Run(() =>
            {
                RegistryKey key = Host.Profile(0);
                key.SetValue("EnvelopePrinting", 1);
                key.SetValue("EnvelopePrintWhen", "Before");
                key.SetValue("EnvelopePrinter", "Office_Laser");
            });
            Word.Document doc = Host.Open("one", "two");

            // Before prints the envelope on Office_Laser with an empty return address, ahead of
            // the document on Front_Desk.
            string[] lines = Host.Click(0).Lines.ToArray();
            Assert.Equal(2, lines.Length);
            Assert.Equal("Envelope document=" + doc.Name + " printer=Office_Laser return=\"\"", lines[0]);
            Assert.StartsWith("PrintOut document=" + doc.Name + " printer=Front_Desk", lines[1]);

            Set(0, "EnvelopeOnly", 1);
            Assert.Equal(new[] { lines[0] }, Host.Click(0).Lines);
            Assert.Equal("Office_Laser", Host.App.ActivePrinter);
        }

        [Fact]
        public void PrinterThatNoLongerExistsIsMappedByPrinterMapRegex()
        {
            Set(0, "PrinterName", "FRONT DESK (2)");
            // The pattern removes spaces, underscores and a bracketed number, so the names become
            // FRONTDESK and FrontDesk; the test expects them to match despite case, and the found
            // name to be saved to the profile.
            Host.Run(() => Registry.CurrentUser.CreateSubKey(@"Software\BeltaLix\").SetValue("PrinterMapRegex", @"[ _]|\(\d+\)"));
            Host.Open("one");

            Assert.Contains("printer=Front_Desk", Host.Click(0).Lines.Single());
            Assert.Equal("Front_Desk", Reg.RegGetProfilePrinterName(0));
        }

        [Fact]
        public void PrinterThatNoLongerExistsIsAskedAboutEvenRightAfterStart()
        {
            Set(0, "PrinterName", "Gone_Printer");
            // A new module is started after the printer is changed, and that module must still ask
            // about it.
            Host.StartAddin();
            Host.Open("one");

            Outcome outcome = Host.Click(0, "No");

            Assert.StartsWith("The printer you set for this print profile no longer exists.", outcome.Dialogs.Single());
            Assert.Empty(outcome.Lines);
        }

        [Fact]
        public void TrialDaysAreCountedAndAnExpiredTrialPrintsNothing()
        {
            Host.Open("one");
            Host.Run(() => LicenseServer.WarningShown = false);
            Reg.RegSetFirstStartDate(DateTime.Today.AddDays(-4).ToString("yyyy-MM-dd"));
            Outcome trial = Host.Click(0, "OK");
            // A start date four days back is day 5, so today counts as day 1; WarningShown is
            // cleared because Host.Reset sets it to keep the message out of other tests.
            Assert.Equal(new[] { "You are on day 5 of your free trial" }, trial.Dialogs);
            Assert.Single(trial.Lines);

            Reg.RegSetFirstStartDate(DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"));
            // Thirty days back the trial has expired: the dialog still shows and nothing prints.
            Outcome expired = Host.Click(0, "OK");
            Assert.Equal(new[] { "Your free trial has expired. Please buy licenses." }, expired.Dialogs);
            Assert.Empty(expired.Lines);
        }

        [Fact]
        public void TsClickButtonAfterMacroPrintsTheNamedProfile()
        {
            Set(0, "AfterMacro", "tsclickbutton,2");
            Set(1, "PrinterName", "Office_Laser");
            Host.Open("one");

            // The 2 in tsclickbutton is counted from 1 and picks profile index 1, moved to
            // Office_Laser so its line can be told apart.
            string[] lines = Host.Click(0).Lines.ToArray();

            Assert.Equal(2, lines.Length);
            Assert.Contains("printer=Front_Desk", lines[0]);
            Assert.Contains("printer=Office_Laser", lines[1]);
        }

        [Fact]
        public void ProtectedDocumentIsUnprotectedWithTheStoredPassword()
        {
            Word.Document doc = Host.Open("[protected secret]\none", "two");

            Outcome wrong = Host.Click(0, "OK");
            Assert.Empty(wrong.Lines);
            Assert.StartsWith("Could not set the paper trays", wrong.Dialogs.Single());

            Host.Run(() => Host.Module.SetDocumentProtectPassword("secret"));
            Assert.EndsWith("pages=1:4,2:7", Host.Click(0).Lines.Single());
            Assert.Equal(Word.WdProtectionType.wdAllowOnlyReading, doc.ProtectionType);
            // After the print, the document is read-only again and a tray change throws.
            Assert.Throws<System.Runtime.InteropServices.COMException>(() => doc.Sections[1].PageSetup.FirstPageTray = 0);

            // A print that Word refuses, a page past the end, puts protection and printer back too.
            Set(0, "PageRange", "9");
            Assert.Empty(Host.Click(0).Lines);
            Assert.Equal(Word.WdProtectionType.wdAllowOnlyReading, doc.ProtectionType);
            Assert.Equal("Office_Laser", Host.App.ActivePrinter);
        }

        [Fact]
        public void MacrosRunWithTheirArgumentsAroundThePrint()
        {
            Set(0, "BeforeMacro", "!Stamp,$PROFILE, draft");
            Set(0, "AfterMacro", "Tidy,a,b,c,d,e");
            Host.Open("one", "[cursor]\ntwo", "three");

            string[] lines = Host.Click(0).Lines.ToArray();

            // The leading ! is dropped from the macro name, $PROFILE becomes the profile name
            // Letter, and " draft" loses its space.
            Assert.Equal("Run macro=Stamp args=[Letter,draft]", lines[0]);
            Assert.StartsWith("PrintOut", lines[1]);
            Assert.Equal("Run macro=Tidy args=[]", lines[2]);

            // Built-in before macros: print the page holding the cursor; pad to an even page count.
            Set(0, "BeforeMacro", "CurrentPageOnly");
            Set(0, "AfterMacro", "ClearNextPageRange");
            // The [cursor] marker is on page 2, so only that page prints; built-in macros write no
            // Run line, and the whole document prints again on the next click.
            Assert.EndsWith("range=2 pages=2:7", Host.Click(0).Lines.Single());
            Set(0, "BeforeMacro", "ExtraPageForOddPageDocument");
            Assert.EndsWith("pages=1:4,2:7,3:7,4:7", Host.Click(0).Lines.Single());
        }

        [Fact]
        public void CopiesAskedForAreRememberedWhenTheProfileSaysSo()
        {
            Set(0, "SelectCopies", "Y");
            Set(0, "RememberCopies", "Y");
            Host.Open("one");
            Action<System.Windows.Forms.Form> three = form =>
            {
                Host.Find<System.Windows.Forms.NumericUpDown>(form, "copiesUpDown").Value = 3;
                Host.Press(form, "OK");
            };

            // The 3 entered in the copies dialog is used for this job and, with RememberCopies,
            // stored in the profile; cancelling prints nothing.
            Assert.Contains("copies=3", Host.Click(0, three).Lines.Single());
            Assert.Equal(3, Reg.RegGetProfileCopies(0));
            Assert.Empty(Host.Click(0, "Cancel").Lines);
        }
    }
}
