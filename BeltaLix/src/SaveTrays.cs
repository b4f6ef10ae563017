/*
 * Changes the paper trays of every section in Word's active document and later puts the old trays
 * back. Save must run first: it captures the document and its protection type, unprotects the
 * document with the registry password, and records each section's first-page and other-pages trays
 * in two parallel lists. Set writes one pair of trays to all sections. Restore writes the recorded
 * pairs back by position and re-applies the remembered protection.
 */
using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

namespace BeltaLix
{
    /// <summary>
    /// Remembers the paper trays of every section of the active document, sets the profile's
    /// trays for printing and puts the remembered ones back. A protected document is unprotected
    /// with the stored password and protected again on Restore. Each step returns false when Word
    /// refuses it.
    /// </summary>
    public class SaveTrays
    {
        /// <summary>
        /// Only Save assigns this field. If Set or Restore runs before Save, the null reference
        /// throws, and their catch blocks turn that into false.
        /// </summary>
        private Word.Document doc;
        private Word.WdProtectionType protection = Word.WdProtectionType.wdNoProtection;
        private List<Word.WdPaperTray> firstTrays = new List<Word.WdPaperTray>();
        private List<Word.WdPaperTray> otherTrays = new List<Word.WdPaperTray>();

        public bool Save(Word.WdPaperTray first, Word.WdPaperTray other)
        {
            try
            {
                doc = ((Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp).ActiveDocument;
                protection = doc.ProtectionType;
                if (protection != Word.WdProtectionType.wdNoProtection)
                {
                    object password = Reg.GetDocumentProtectPassword();
                    // The document stays unprotected from here until Restore protects it again.
                    doc.Unprotect(ref password);
                }

                // Entry i of each list belongs to the i-th section, in the order Word enumerates
                // them.
                foreach (Word.Section section in doc.Sections)
                {
                    firstTrays.Add(section.PageSetup.FirstPageTray);
                    otherTrays.Add(section.PageSetup.OtherPagesTray);
                }
                return true;
            }
            catch (Exception e)
            {
                Logging.WriteLog("SaveTrays.Save: " + e.Message);
                return false;
            }
        }

        public bool Set(Word.WdPaperTray first, Word.WdPaperTray other)
        {
            try
            {
                foreach (Word.Section section in doc.Sections)
                {
                    section.PageSetup.FirstPageTray = first;
                    section.PageSetup.OtherPagesTray = other;
                }
                return true;
            }
            catch (Exception e)
            {
                Logging.WriteLog("SaveTrays.Set: " + e.Message);
                return false;
            }
        }

        public bool Restore()
        {
            try
            {
                // Pairs recorded trays with sections by index, so this assumes the same section
                // count and order as when Save ran.
                int i = 0;
                foreach (Word.Section section in doc.Sections)
                {
                    section.PageSetup.FirstPageTray = firstTrays[i];
                    section.PageSetup.OtherPagesTray = otherTrays[i];
                    i++;
                }

                if (protection != Word.WdProtectionType.wdNoProtection)
                {
                    // Passing true for NoReset keeps the contents of form fields when protection
                    // is re-applied.
                    object noReset = true;
                    object password = Reg.GetDocumentProtectPassword();
                    // Missing.Value leaves the remaining optional Protect parameters at Word's
                    // defaults.
                    object missing = System.Reflection.Missing.Value;
                    doc.Protect(protection, ref noReset, ref password, ref missing, ref missing);
                }
                return true;
            }
            catch (Exception e)
            {
                Logging.WriteLog("SaveTrays.Restore: " + e.Message);
                return false;
            }
        }
    }
}
