using System;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using System.Windows.Forms;

namespace BeltaLix
{
    /// <summary>
    /// Static helpers that stamp the active document's full file name as a text-effect shape into
    /// its footers, and remove those shapes again. The Word application and document are cached in
    /// static fields shared by all methods.
    /// </summary>
    class FileFooter 
    {
        /// <summary>
        /// Fetched from the add-in module on first use and then reused by every later call.
        /// </summary>
        private static Word.Application wordApp;
        /// <summary>
        /// Reassigned from ActiveDocument at the start of every call, so it refers to whichever
        /// document was active when the latest call began.
        /// </summary>
        private static Word.Document doc;

        /// <summary>
        /// Adds the filename to the footer so all pages are stamped
        /// </summary>
        /// <returns>True is successful</returns>
        public static bool InsertFileFooter()
        {      
            //Tag "TS-Footer_{rndnum} Footer";
            try
            {               
                if (wordApp == null)
                {
                    wordApp = (Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
                }

                doc = wordApp.ActiveDocument;

                //Check if protection is on
                if (wordApp.ActiveDocument.ProtectionType != Word.WdProtectionType.wdNoProtection)
                {
                    MessageBox.Show("Document is protected so cannot insert a file in the footer");
                    return false;
                }

                // Set once the user accepts the warning, so the Yes/No prompt appears at most once
                // per run even when many sections use special footers.
                bool suboptimal = false;
                int sectionCounter = 1;

                foreach (Word.Section sect in doc.Sections)
                {
                    //Normally for an odd/even page we would all need to add this to both footers but for this 
                    //A different shape will be added to each footer anyway so this is fine
                    //If we want to remove a footer we iwll need to delete this for all pages

                    if (suboptimal == false)
                    {
                        // Word reports these page setup flags as -1 for true, so the code compares
                        // against -1 rather than 1.
                        if (sect.PageSetup.OddAndEvenPagesHeaderFooter == -1 || sect.PageSetup.DifferentFirstPageHeaderFooter == -1)
                        {
                            //Could be a unlikely scenario to print a documnet where the first page footer is different but we have a warning as some docs have different odd/even footers
                            //So warn but give the user the chnce to continue.                        
                            if (MessageBox.Show("The documemnt you are printing has different odd/even footers or different first page footer. The filename may not be placed on the footer all pages.\nAttempt regardless?", "Warning",
                                MessageBoxButtons.YesNo) != DialogResult.Yes)
                            {
                                // Declining stops the loop here, but sections before this one have
                                // already been stamped and keep their shapes.
                                return false;
                            }
                            else
                            {
                                suboptimal = true;
                            }

                        }
                    }

                    Logging.WriteLog("Adding file footer in section " + sectionCounter.ToString(), true);
                    // Every section gets a stamp in its primary footer. Even-page and first-page
                    // footers each get a separate shape below, and only when the section uses
                    // them.
                    Word.Shape fileFooter = InsertFileInFooter(sect.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary],sect );

                    //Repeast for even pages if odd/even then do the same for even
                    if (sect.PageSetup.OddAndEvenPagesHeaderFooter == -1)
                    {
                        Logging.WriteLog("Adding even page file footer in section " + sectionCounter.ToString(), true);
                        InsertFileInFooter(sect.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterEvenPages], sect);
                    }

                    //Different first page header footer
                    if (sect.PageSetup.DifferentFirstPageHeaderFooter == -1)
                    {
                        Logging.WriteLog("Adding firstpage file footer in section " + sectionCounter.ToString(), true);
                        InsertFileInFooter(sect.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage], sect);
                    }                                        
                }
            
            }
            catch (Exception ex)
            {
                Logging.WriteLog("InsertFileFooter() threw exception " + ex.Message, true);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Removes all file names from the document. Should run this before doing an insert to clean
        /// up any remains from a previous time the document was used.
        /// </summary>
        public static void RemoveAllFileFooters()
        {
           
            try
            {

                if (wordApp == null)
                {
                    wordApp = (Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
                }

                doc = wordApp.ActiveDocument;

                //Loop through every footer in every section
                foreach (Word.Section sec in doc.Sections)
                {
                    // Walks every footer variant of the section. Exists skips the variants the
                    // section does not use.
                    foreach (Word.HeaderFooter foot in sec.Footers)
                    {
                        // A failure in one footer is logged, and the loop goes on to the next
                        // footer.
                        try
                        {
                            if (foot.Exists)
                            {
                                DeleteFileinFooter(foot);
                               
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.WriteLog("RemoveAllFileFooters() calling DeleteFileinFooter() threw exception " + ex.Message, true);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLog("RemoveAllFileFooters() threw exception " + ex.Message, true);
            }
        }

        /// <summary>
        /// Deletes only shapes whose name starts with "TS-Footer", the prefix InsertFileInFooter
        /// gives its stamps. Other shapes in the footer are left alone.
        /// </summary>
        private static void DeleteFileinFooter(Word.HeaderFooter footer)
        {
            //Only remove where the name startw with our footer marker
           //Tag "TS-Footer_{rndnum} Footer"
            try
            {
                // Word's Shapes collection is 1-based. It is walked from the end, so deleting a shape
                // shifts none that are still to be looked at.
                for (int i = footer.Shapes.Count; i >= 1; i--)
                {
                    try
                    {
                      
                        // This StartsWith overload is case-sensitive and culture-sensitive.
                        if (footer.Shapes.Item(i).Name.StartsWith("TS-Footer"))
                            footer.Shapes.Item(i).Delete();
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLog(ex.Message,true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLog("Error deleting file footer " + ex.Message, true);
            }
        }

        /// <summary>
        /// Adds one text-effect shape showing the document's path and name to the given footer,
        /// placed relative to the section's page size. Returns null when the footer does not exist
        /// or AddTextEffect fails.
        /// </summary>
        private static Word.Shape InsertFileInFooter(Word.HeaderFooter footer ,Word.Section section)
        {
           

            Word.Shape footerName = null;    

            if (wordApp == null)
            {
                wordApp = (Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
            }

            
            doc = wordApp.ActiveDocument;

            string fileName;
            // An unsaved document has an empty Path, so only its name is used. A saved one gives,
            // for example, Path "C:\Docs" and Name "Report.docx" joined as "C:\Docs\Report.docx".
            if (doc.Path != "")
            {
                fileName = doc.Path + wordApp.PathSeparator + doc.Name;
            }
            else
            {
                fileName = doc.Name;
            }

            Logging.WriteLog("InsertFileInFooter called for filename " + fileName, true);

            //
            //Microsfot.Office.Interop.Word.Shape Shapes.AddTextEffect(MsoPresetTextEffect presetTextEffect, string text, string fontName, float fontSize, 
            //  MsoTriState fontBold, MsoTriState fontItalic, float newLeft, float newTop, ref object anchor)
            // The function that inserts a text effect into the document.

            // * Shape type MsoPresetTextEffect presetTextEffect 
            // Text effect formatting. The Microso‌ft.Office.Interop.Word.MsoPresetTextEffect value that is 
            // returned or set can be one of these Microso‌ft.Office.Interop.Word.MsoPresetTextEffect 
            // constants: msoTextEffect1, msoTextEffect10, msoTextEffect12, msoTextEffect13, msoTextEffect14, 
            // msoTextEffect16, msoTextEffect17, msoTextEffect18, msoTextEffect2, msoTextEffect20, 
            // msoTextEffect23, msoTextEffect25,msoTextEffect28, msoTextEffect29, msoTextEffect3, msoTextEffect6, 
            // msoTextEffect7, msoTextEffect8, msoTextEffect9, or msoTextEffectMixed.

            // * [string text]Required
            // Shape text. 
            // * [string fontName]Required  
            // Font name. 
            // * [float fontSize]Required 
            // Font size. 
            // * [MsoTriState fontBold]Required 
            // Boldface. 
            // * [MsoTriState fontItalic]Required  
            // Italic. 
            // * [float newLeft]Required 
            // Left-side position, in points. 
            // * [float newTop]Required
            // Top position, in points. 
            // * [ref object anchor]Required
            // The object that anchors the shape on a range of text or in some other object. With the Microsoft Word object model, the range that is 
            // anchored by the picture always stays with the shape.
            // 
            if (!footer.Exists)
            {
                Logging.WriteLog("Footer does not exist, cannot insert filename", true);
                // No shape is created in this case, so callers must accept a null result.
                return null;
            }

            try
            {
                //We need to calculate the position of the footer for the position 
               //param newTop should always be the height - bottommargin 

                footerName = footer.Shapes.AddTextEffect(
                   Office.MsoPresetTextEffect.msoTextEffect1, //0
                    fileName, //text no longer using 0231 escaped filename because esceped ops not displayed in textbox
                    "Arial",//font
                    10,//size
                    Office.MsoTriState.msoFalse,
                      Office.MsoTriState.msoFalse,
                       0,
                       0,
                       footer.Range);
                footerName.Visible = Microsoft.Office.Core.MsoTriState.msoCTrue;
//tag "TS-Footer_{rndnum}"
                int rndInt = new Random().Next(0, int.MaxValue);
                // DeleteFileinFooter finds the stamps by the "TS-Footer" prefix alone. The numeric
                // suffix only varies the name from one shape to the next.
                footerName.Name = "TS-Footer_" + rndInt.ToString();               
                footerName.TextEffect.NormalizedHeight = Microsoft.Office.Core.MsoTriState.msoFalse;
                footerName.Line.Visible = Office.MsoTriState.msoFalse;
                footerName.Fill.Visible = Office.MsoTriState.msoTrue;
                footerName.LockAspectRatio = Office.MsoTriState.msoTrue;
                footerName.Fill.ForeColor.RGB = 0;

                  //Transparency ainght otbe ideal, however we're using it to allow the footer to be rendered, and use the wrapping to push it below the text
                footerName.Fill.Transparency = 0.1f;
                footerName.Fill.Solid();
                footerName.Rotation = 0;                             

                // Top is measured from the page's top edge and Left from the margin, so Left = 0
                // lines the text up with the left margin.
                footerName.RelativeVerticalPosition = Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
                footerName.RelativeHorizontalPosition = Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin;               
                
                //TextOverlap did not seems to work in visio example, as textboxes without transparency overlap the text                
                footerName.WrapFormat.AllowOverlap = -1;
                footerName.WrapFormat.Side = Word.WdWrapSideType.wdWrapBoth;
                // With no wrapping and overlap allowed, the shape sits over the footer without
                // pushing its text aside.
                footerName.WrapFormat.Type = Word.WdWrapType.wdWrapNone;

                footerName.Left =0;

                //Position is the page height minus the bottom margin, nudged down by 5
                footerName.Top = section.PageSetup.PageHeight-section.PageSetup.BottomMargin + 5;
                footerName.Visible = Office.MsoTriState.msoTrue;

            }                                                            
            catch (Exception ex)
            {
                // If AddTextEffect succeeded, a later formatting failure still returns the partly
                // formatted shape rather than null.
                Logging.WriteLog("InsertFileInFooter() : Error adding file footer " + ex.Message,true);
            }                                                

            return footerName;
        }
    }
}
