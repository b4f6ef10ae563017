// Stand-in for Word's object model (Microsoft.Office.Interop.Word): only the members that the
// add-in's compiled files call, behaving as Word does for them on a document read from a plain
// text file. A form feed ends a page; the lines [section], [cursor], [merge N] and
// [protected PASSWORD] are markers, not text. Print jobs, envelopes and macro runs are written as
// lines on standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Models a document as a list with one Section entry per page, the same Section repeated over
    /// all of its pages. A page's section, a section's first page (first index + 1) and its last
    /// page (last index + 1) all come from that list, and the selection is a one-based page number.
    /// Selection, Range and Bookmark objects are made anew on each access and read that shared
    /// state only when asked. Unlike Word, the enums carry only the members the add-in uses.
    /// </summary>
    public enum WdWordDialog { wdDialogFilePrintSetup = 97, wdDialogToolsCreateEnvelope = 173 }
    public enum WdInformation { wdActiveEndAdjustedPageNumber = 1, wdActiveEndSectionNumber = 2, wdActiveEndPageNumber = 3 }
    public enum WdUnits { wdStory = 6 }
    public enum WdMovementType { wdMove = 0 }
    public enum WdBreakType { wdPageBreak = 7 }
    public enum WdPrintOutRange { wdPrintAllDocument = 0, wdPrintSelection = 1, wdPrintCurrentPage = 2, wdPrintRangeOfPages = 4 }
    public enum WdPrintOutPages { wdPrintAllPages = 0 }
    public enum WdDefaultFilePath { wdDocumentsPath = 0 }
    public enum WdPaperTray { wdPrinterDefaultBin = 0 }
    public enum WdProtectionType { wdNoProtection = -1, wdAllowOnlyReading = 3 }
    public enum WdMailMergeActiveRecord { wdNextRecord = -2, wdFirstRecord = -4 }

    public interface _Application
    {
    }

    public interface Application : _Application
    {
        Document ActiveDocument { get; }
        string ActivePrinter { get; set; }
        Application Application { get; }
        Dialogs Dialogs { get; }
        Options Options { get; }
        Selection Selection { get; }
        string Version { get; }

        object Run(string MacroName, ref object a1, ref object a2, ref object a3, ref object a4, ref object a5,
            ref object a6, ref object a7, ref object a8, ref object a9, ref object a10, ref object a11, ref object a12,
            ref object a13, ref object a14, ref object a15, ref object a16, ref object a17, ref object a18, ref object a19,
            ref object a20, ref object a21, ref object a22, ref object a23, ref object a24, ref object a25, ref object a26,
            ref object a27, ref object a28, ref object a29, ref object a30);
    }

    public class ApplicationClass : Application
    {
        private readonly Dictionary<WdDefaultFilePath, string> paths = new Dictionary<WdDefaultFilePath, string>();

        public ApplicationClass()
        {
            // Reports a fixed version, where Word reports that of the installed copy.
            // ActivePrinter starts empty, where Word gives the current printer, so a host sets it.
            Version = "16.0";
            Dialogs = new Dialogs(this);
            Options = new Options(paths);
            ActivePrinter = "";
        }

        public Document ActiveDocument { get; private set; }
        public string ActivePrinter { get; set; }
        public Application Application { get { return this; } }
        public Dialogs Dialogs { get; private set; }
        public Options Options { get; private set; }
        public Selection Selection { get { return ActiveDocument.Selection; } }
        public string Version { get; set; }

        /// <summary>Opens a document file and makes it the active document.</summary>
        public Document Open(string fileName)
        {
            ActiveDocument = new Document(this, fileName);
            return ActiveDocument;
        }

        public object Run(string MacroName, ref object a1, ref object a2, ref object a3, ref object a4, ref object a5,
            ref object a6, ref object a7, ref object a8, ref object a9, ref object a10, ref object a11, ref object a12,
            ref object a13, ref object a14, ref object a15, ref object a16, ref object a17, ref object a18, ref object a19,
            ref object a20, ref object a21, ref object a22, ref object a23, ref object a24, ref object a25, ref object a26,
            ref object a27, ref object a28, ref object a29, ref object a30)
        {
            object[] given = { a1, a2, a3, a4, a5, a6, a7, a8, a9, a10, a11, a12, a13, a14, a15, a16, a17, a18, a19, a20,
                a21, a22, a23, a24, a25, a26, a27, a28, a29, a30 };
            // Runs no macro and returns null; it writes the name and the arguments given, leaving
            // out nulls and Missing. Word runs the macro and raises an error when it cannot find
            // it.
            Console.WriteLine("Run macro=" + MacroName + " args=[" +
                string.Join(",", given.Where(a => a != null && !(a is System.Reflection.Missing)).Select(a => a.ToString())) + "]");
            return null;
        }
    }

    public class Options
    {
        private readonly Dictionary<WdDefaultFilePath, string> paths;

        internal Options(Dictionary<WdDefaultFilePath, string> paths)
        {
            this.paths = paths;
        }

        public string get_DefaultFilePath(WdDefaultFilePath Path)
        {
            string value;
            return paths.TryGetValue(Path, out value) ? value : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public void set_DefaultFilePath(WdDefaultFilePath Path, string value)
        {
            paths[Path] = value;
        }
    }

    public class Dialogs
    {
        private readonly Application app;

        internal Dialogs(Application app)
        {
            this.app = app;
        }

        public Dialog this[WdWordDialog index]
        {
            get { return new Dialog(app, index); }
        }
    }

    /// <summary>
    /// A built-in dialog. Its settings are late-bound in Word, so they are plain properties here
    /// that the add-in sets by name.
    /// </summary>
    public class Dialog
    {
        private readonly Application app;
        private readonly WdWordDialog kind;

        internal Dialog(Application app, WdWordDialog kind)
        {
            this.app = app;
            this.kind = kind;
        }

        public object printer { get; set; }
        public object DoNotSetAsSysDefault { get; set; }
        public object ExtractAddress { get; set; }
        public object EnvReturn { get; set; }

        public void Execute()
        {
            // Applies only the print-setup printer; for the envelope dialog it does nothing, where
            // Word applies the dialog's settings.
            if (kind == WdWordDialog.wdDialogFilePrintSetup && printer != null)
                app.ActivePrinter = printer.ToString();
        }

        public int Show(ref object TimeOut)
        {
            // Shows no dialog and returns -1, as if OK were chosen. The envelope dialog writes a
            // line instead of printing an envelope.
            if (kind == WdWordDialog.wdDialogToolsCreateEnvelope)
                Console.WriteLine("Envelope document=" + app.ActiveDocument.Name + " printer=" + app.ActivePrinter +
                    " return=\"" + (EnvReturn ?? "") + "\"");
            else
                Execute();
            return -1;
        }

        public int Display(ref object TimeOut)
        {
            // Displays nothing and returns -1, where Word shows the dialog and returns the button
            // chosen.
            return -1;
        }
    }

    public class Document
    {
        internal readonly List<Section> pages = new List<Section>();
        internal readonly List<Section> sections = new List<Section>();
        internal int selectionPage = 1;
        private string password;

        internal Document(Application app, string fileName)
        {
            Application = app;
            Name = System.IO.Path.GetFileName(fileName);
            Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName));
            ProtectionType = WdProtectionType.wdNoProtection;
            int records = 0;
            Section current = NewSection();
            pages.Add(current);
            bool pageEmpty = true;
            foreach (string raw in File.ReadAllText(fileName).Replace("\r", "").Split('\n'))
            {
                string[] parts = raw.Split('\f');
                for (int i = 0; i < parts.Length; i++)
                {
                    if (i > 0)
                    {
                        pages.Add(current);
                        pageEmpty = true;
                    }
                    string line = parts[i].Trim();
                    Match m;
                    if (line == "[section]")
                    {
                        // A section starts on a new page, unless the page was just begun.
                        if (!pageEmpty || pages.IndexOf(current) == pages.Count - 1)
                            pages.Add(null);
                        current = NewSection();
                        pages[pages.Count - 1] = current;
                        pageEmpty = true;
                    }
                    else if (line == "[cursor]")
                        selectionPage = pages.Count;
                    else if ((m = Regex.Match(line, @"^\[merge (\d+)\]$")).Success)
                        records = int.Parse(m.Groups[1].Value);
                    else if ((m = Regex.Match(line, @"^\[protected ?(.*)\]$")).Success)
                    {
                        ProtectionType = WdProtectionType.wdAllowOnlyReading;
                        password = m.Groups[1].Value;
                    }
                    else
                        pageEmpty &= line == "";
                }
            }
            MailMerge = new MailMerge(records);
        }

        private Section NewSection()
        {
            Section s = new Section(this, sections.Count + 1);
            sections.Add(s);
            return s;
        }

        public Application Application { get; private set; }
        public string Name { get; private set; }
        public string Path { get; private set; }
        public WdProtectionType ProtectionType { get; private set; }
        public MailMerge MailMerge { get; private set; }
        public Sections Sections { get { return new Sections(sections); } }
        public Range Content { get { return new Range(this, () => pages.Count); } }
        public Bookmarks Bookmarks { get { return new Bookmarks(this); } }
        internal Selection Selection { get { return new Selection(this); } }

        internal int FirstPageOf(Section s)
        {
            return pages.IndexOf(s) + 1;
        }

        public void Unprotect(ref object Password)
        {
            if (ProtectionType == WdProtectionType.wdNoProtection)
                return;
            if (password != "" && !(Password is string && (string)Password == password))
                throw new COMException("The password is incorrect. Word is unable to open the document.");
            ProtectionType = WdProtectionType.wdNoProtection;
        }

        public void Protect(WdProtectionType Type, ref object NoReset, ref object Password, ref object UseIRM, ref object EnforceStyleLock)
        {
            ProtectionType = Type;
            password = Password as string ?? "";
        }

        public void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName,
            ref object From, ref object To, ref object Item, ref object Copies, ref object Pages, ref object PageType,
            ref object PrintToFile, ref object Collate, ref object FileName, ref object ActivePrinterMacGX,
            ref object ManualDuplexPrint, ref object PrintZoomColumn, ref object PrintZoomRow, ref object PrintZoomPaperWidth)
        {
            // Prints nothing; it writes a line listing each page and its tray number. It reads
            // only Range, Pages, Copies and Collate, and ignores From, To, OutputFileName and the
            // rest. wdPrintSelection prints the selection's page, where Word prints the selected
            // text.
            WdPrintOutRange kind = Range is WdPrintOutRange ? (WdPrintOutRange)Range : WdPrintOutRange.wdPrintAllDocument;
            string range = Pages as string ?? "";
            List<int> printed = new List<int>();
            if (kind == WdPrintOutRange.wdPrintCurrentPage || kind == WdPrintOutRange.wdPrintSelection)
                printed.Add(selectionPage);
            else if (kind == WdPrintOutRange.wdPrintRangeOfPages)
                printed = PagesOf(range);
            else
                printed = Enumerable.Range(1, pages.Count).ToList();

            string line = "PrintOut document=" + Name + " printer=" + Application.ActivePrinter +
                " copies=" + (Copies is int ? (int)Copies : 1) + " collate=" + (Collate is bool ? (bool)Collate : true) +
                " range=" + (kind == WdPrintOutRange.wdPrintRangeOfPages ? range : kind.ToString()) +
                " pages=" + string.Join(",", printed.Select(p => p + ":" + (int)TrayOf(p)));
            if (MailMerge.records > 0)
                line += " record=" + MailMerge.DataSource.record;
            Console.WriteLine(line);
        }

        private WdPaperTray TrayOf(int page)
        {
            Section s = pages[page - 1];
            return FirstPageOf(s) == page ? s.PageSetup.FirstPageTray : s.PageSetup.OtherPagesTray;
        }

        /// <summary>Absolute page numbers of a page list such as "1-2,5,p2s1-p1s3,s2,4-".</summary>
        internal List<int> PagesOf(string range)
        {
            List<int> result = new List<int>();
            foreach (string part in range.Replace(" ", "").ToLower().Split(','))
            {
                Match m = Regex.Match(part, @"^s(\d+)$");
                if (m.Success)
                {
                    Section s = SectionAt(int.Parse(m.Groups[1].Value));
                    for (int p = FirstPageOf(s); p <= pages.LastIndexOf(s) + 1; p++)
                        result.Add(p);
                    continue;
                }
                string[] ends = part.Split('-');
                if (ends.Length > 2 || ends[0] == "")
                    throw new COMException("The page range is not valid: " + range);
                int from = PageAt(ends[0]);
                int to = ends.Length == 1 ? from : (ends[1] == "" ? pages.Count : PageAt(ends[1]));
                for (int p = from; p <= to; p++)
                    result.Add(p);
            }
            return result;
        }

        private int PageAt(string text)
        {
            Match m = Regex.Match(text, @"^(?:p(\d+)s(\d+)|(\d+))$");
            if (!m.Success)
                throw new COMException("The page range is not valid: " + text);
            int page = m.Groups[3].Success ? int.Parse(m.Groups[3].Value)
                : FirstPageOf(SectionAt(int.Parse(m.Groups[2].Value))) + int.Parse(m.Groups[1].Value) - 1;
            if (page < 1 || page > pages.Count)
                throw new COMException("The number must be between 1 and " + pages.Count + ".");
            return page;
        }

        private Section SectionAt(int index)
        {
            if (index < 1 || index > sections.Count)
                throw new COMException("The requested member of the collection does not exist.");
            return sections[index - 1];
        }
    }

    public class Sections : IEnumerable
    {
        private readonly List<Section> list;

        internal Sections(List<Section> list)
        {
            this.list = list;
        }

        public int Count { get { return list.Count; } }

        public Section this[int Index]
        {
            get
            {
                if (Index < 1 || Index > list.Count)
                    throw new COMException("The requested member of the collection does not exist.");
                return list[Index - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    public class Section
    {
        private readonly Document doc;

        internal Section(Document doc, int index)
        {
            this.doc = doc;
            Index = index;
            PageSetup = new PageSetup(doc);
        }

        public int Index { get; private set; }
        public PageSetup PageSetup { get; private set; }
        public Range Range { get { return new Range(doc, () => doc.pages.LastIndexOf(this) + 1); } }
    }

    public class PageSetup
    {
        private readonly Document doc;
        private WdPaperTray first, other;

        internal PageSetup(Document doc)
        {
            this.doc = doc;
        }

        public WdPaperTray FirstPageTray
        {
            get { return first; }
            set { Editable(); first = value; }
        }

        public WdPaperTray OtherPagesTray
        {
            get { return other; }
            set { Editable(); other = value; }
        }

        private void Editable()
        {
            if (doc.ProtectionType != WdProtectionType.wdNoProtection)
                throw new COMException("This method or property is not available because the document is locked for editing.");
        }
    }

    public class Range
    {
        private readonly Document doc;
        private readonly Func<int> endPage;

        internal Range(Document doc, Func<int> endPage)
        {
            this.doc = doc;
            this.endPage = endPage;
        }

        public object get_Information(WdInformation Type)
        {
            int page = endPage();
            Section s = doc.pages[page - 1];
            switch (Type)
            {
                case WdInformation.wdActiveEndAdjustedPageNumber:
                    return page - doc.FirstPageOf(s) + 1;
                case WdInformation.wdActiveEndSectionNumber:
                    return s.Index;
                default:
                    return page;
            }
        }
    }

    public class Bookmarks
    {
        private readonly Document doc;

        internal Bookmarks(Document doc)
        {
            this.doc = doc;
        }

        public Bookmark get_Item(ref object Index)
        {
            // Only the \Page bookmark exists here; any other name throws, even one Word would
            // resolve.
            if (!"\\Page".Equals(Index))
                throw new COMException("The requested member of the collection does not exist.");
            return new Bookmark(new Range(doc, () => doc.selectionPage));
        }
    }

    public class Bookmark
    {
        internal Bookmark(Range range)
        {
            Range = range;
        }

        public Range Range { get; private set; }
    }

    public class Selection
    {
        private readonly Document doc;

        internal Selection(Document doc)
        {
            this.doc = doc;
        }

        public int EndKey(ref object Unit, ref object Extend)
        {
            // Moves to the last page whatever Unit and Extend say, and returns 0, where Word
            // returns how far the selection moved.
            doc.selectionPage = doc.pages.Count;
            return 0;
        }

        public void InsertBreak(ref object Type)
        {
            // Ignores Type and always adds a page break: the selection's page entry is repeated
            // after it, and the selection moves onto the new page.
            doc.pages.Insert(doc.selectionPage, doc.pages[doc.selectionPage - 1]);
            doc.selectionPage++;
        }

        /// <summary>
        /// Inserts no text, unlike Word.
        /// </summary>
        public void TypeText(string Text)
        {
        }
    }

    public class MailMerge
    {
        internal readonly int records;
        private readonly MailMergeDataSource source;

        internal MailMerge(int records)
        {
            this.records = records;
            source = new MailMergeDataSource(records);
        }

        public int ViewMailMergeFieldCodes
        {
            get { MainDocument(); return view; }
            set { MainDocument(); view = value; }
        }
        private int view;

        public MailMergeDataSource DataSource
        {
            get { MainDocument(); return source; }
        }

        private void MainDocument()
        {
            if (records == 0)
                throw new COMException("This method or property is not available because the document is not a mail merge main document.");
        }
    }

    public class MailMergeDataSource
    {
        private readonly int records;
        internal int record = 1;

        internal MailMergeDataSource(int records)
        {
            this.records = records;
        }

        public WdMailMergeActiveRecord ActiveRecord
        {
            get { return (WdMailMergeActiveRecord)record; }
            set
            {
                int r = (int)value;
                if (value == WdMailMergeActiveRecord.wdFirstRecord)
                    r = 1;
                else if (value == WdMailMergeActiveRecord.wdNextRecord)
                    r = record + 1;
                if (r >= 1 && r <= records)
                    record = r;
            }
        }
    }
}
