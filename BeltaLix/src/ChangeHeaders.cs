/*
 * Shows or hides the header and footer text of every section in Word's active document by setting
 * the hidden font attribute on the whole range of each section's primary, even-page and first-page
 * headers and footers. ShowHeaders and HideHeaders both route to ShowHideHeaders, which fetches
 * the Word application from the add-in module once, keeps it in a static field, and rereads the
 * active document on each call.
 */
using System;
using BeltaLix;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using System.Windows.Forms;

namespace BeltaLix
{
    public class ChangeHeaders
    {
   

        private static Word.Application wordApp;
        private static Word.Document doc;

        public static void ShowHeaders()
        {
            ShowHideHeaders(true);
        }

 
        public static void HideHeaders()
        {

            ShowHideHeaders(false);

        }

        private static void ShowHideHeaders(bool show)
        {

            if (wordApp == null)
            {
                wordApp = (Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
            }

            doc = wordApp.ActiveDocument;

            foreach (Word.Section sect in doc.Sections)
            {
                // A failure in any assignment skips the remaining ones for that section only, and
                // the loop goes on with the next section.
                try
                {                    
                    // Hidden takes 0 to show and 1 to hide, so show = true clears the attribute.
                    sect.Headers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Font.Hidden = (show) ? 0 : 1;
                    sect.Headers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterEvenPages].Range.Font.Hidden = (show) ? 0 : 1;
                    sect.Headers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Font.Hidden = (show) ? 0 : 1;                   


                    //Footers
                    sect.Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Font.Hidden = (show) ? 0 : 1;
                    sect.Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterEvenPages].Range.Font.Hidden = (show) ? 0 : 1;
                    sect.Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Font.Hidden = (show) ? 0 : 1;

                }
                catch (Exception ex)
                { 
                
                }
            }
                                     
        }
    }
}
