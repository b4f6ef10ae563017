/*
 * Adds and removes text-effect watermark shapes in the active Word document, reached through the
 * add-in's Word application. InsertWatermark either puts one shape on the document body, or
 * switches off the different-first-page and odd/even header flags of the first section, records
 * each flag it switched off in a static list, and puts the shape in that section's primary header
 * while the header's own content is moved out and back through the clipboard. RemoveAllWatermarks
 * deletes shapes whose names carry the watermark prefix from headers and the body, then uses those
 * lists to switch the flags back on. The cached application and current document are static fields
 * shared by every call.
 */
using Microsoft.Office.Interop.Word;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Office = Microsoft.Office.Core;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using MsoPresetTextEffect = Microsoft.Office.Core.MsoPresetTextEffect;
using JalreLor;

namespace BeltaLix
{
    class Watermark
    {
        /// <summary>
        /// Fetched once from the add-in instance and then reused, while doc is reread from
        /// ActiveDocument on each public call and read by DeleteWatermarkInHeader.
        /// </summary>
        static Microsoft.Office.Interop.Word.Application wordApp = null;
        static Microsoft.Office.Interop.Word.Document doc = null;

        /// <summary>
        /// Setting holds the value written when a flag was switched off, which is always false
        /// here; the restore writes the opposite, so a recorded false becomes msoTrue again.
        /// </summary>
        private class PageSettingChanged
        {
            public Section Section
            {
                get;
                set;
            }

            public bool Setting
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Filled by InsertWatermark and emptied only at its start, so a restore undoes only the
        /// changes of the latest insert and repeats them if called twice.
        /// </summary>
        private static List<PageSettingChanged> DiffFirstPageChange = new List<PageSettingChanged>();
        private static List<PageSettingChanged> DiffOddEvenPageChange = new List<PageSettingChanged>();

        private static void CutPageHeader(Section section, WdHeaderFooterIndex idx)
        {
            // Moves the header text to the clipboard, replacing whatever was there, and leaves the
            // header empty for the shape to be anchored in.
            section.Headers[idx].Range.Cut();
        }

        private static void PastePageHeader(Section section, WdHeaderFooterIndex idx)
        {
            // Collapsing to the start first makes the paste go in front of anything now in the
            // header, such as the new shape's anchor.
            Range r = section.Headers[idx].Range;
            object start = WdCollapseDirection.wdCollapseStart;
            r.Collapse(ref start);
            r.Paste();
            start = WdCollapseDirection.wdCollapseEnd;
            r.Collapse(ref start);
            object unit = WdUnits.wdCharacter;
            object unit1 = -1;
            // Deletes one character backward from the end point of the pasted content.
            r.Delete(ref unit, ref unit1);
        }

        public static void ClearFirstPageAndOddEvenSettings()
        {
            // A recorded false gives msoTrue, a recorded true would give msoFalse.
            foreach (PageSettingChanged r in DiffFirstPageChange)
                r.Section.PageSetup.DifferentFirstPageHeaderFooter = r.Setting ? (int)MsoTriState.msoFalse : (int)MsoTriState.msoTrue;

            foreach (PageSettingChanged r in DiffOddEvenPageChange)
                r.Section.PageSetup.OddAndEvenPagesHeaderFooter = r.Setting ? (int)MsoTriState.msoFalse : (int)MsoTriState.msoTrue;
        }

        public static bool InsertWatermark(string watermarkText, int opacity, int orientation, int fontSize, int YOffset, int XOffset, bool firstPageOnly, bool centerOnPage)
        {
            // Cleared even when the text is empty and nothing else changes, so an earlier insert's
            // record is lost from here on.
            DiffFirstPageChange.Clear();
            DiffOddEvenPageChange.Clear();

            // Empty or null text counts as success with the document untouched.
            if (string.IsNullOrEmpty(watermarkText))
                return true;

            if (wordApp == null)
                wordApp = AddinModule.CurrentInstance.WordApp as Microsoft.Office.Interop.Word.Application;

            doc = wordApp.ActiveDocument;

            // Checked before any change, so a protected document is left as it was and the caller
            // gets false.
            if (wordApp.ActiveDocument.ProtectionType != WdProtectionType.wdNoProtection)
            {
                MessageBox.Show("Document is protected so cannot be watermarked");
                return false;
            }

            // Each path through this body ends in break or return, so only the first section is
            // ever handled.
            foreach (Section section in doc.Sections)
            {
                if (firstPageOnly)
                {
                    // Moves the selection to the document start before a body shape is added
                    // without an anchor.
                    Bookmarks bms = wordApp.ActiveDocument.Bookmarks;
                    object name = @"\StartOfDoc";
                    bms.Item(ref name).Select();

                    InsertWatermarkInDocument(doc, section, watermarkText, opacity, orientation, fontSize, YOffset, XOffset, centerOnPage);
                    break;
                }
                // Asked before any flag is changed, so No leaves the section as it was and returns
                // false.
                if (section.PageSetup.DifferentFirstPageHeaderFooter == (int)MsoTriState.msoTrue || section.PageSetup.OddAndEvenPagesHeaderFooter == (int)MsoTriState.msoTrue)
                {
                    DialogResult dr = MessageBox.Show("The document contains different even/odd headers or a different\nfirst page header. To watermark all pages we need to disable\nthis during printing which may result in different headers on\nthe printed copy. Do you want to continue?", "Warning", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.No)
                        return false;
                }

                // Turning these flags off makes the primary header show on every page of the
                // section, so one header shape covers all of them.
                if (section.PageSetup.DifferentFirstPageHeaderFooter == (int)MsoTriState.msoTrue)
                {
                    section.PageSetup.DifferentFirstPageHeaderFooter = (int)MsoTriState.msoFalse;
                    DiffFirstPageChange.Add(new PageSettingChanged { Section = section, Setting = false });
                }

                if (section.PageSetup.OddAndEvenPagesHeaderFooter == (int)MsoTriState.msoTrue)
                {
                    section.PageSetup.OddAndEvenPagesHeaderFooter = (int)MsoTriState.msoFalse;
                    DiffOddEvenPageChange.Add(new PageSettingChanged { Section = section, Setting = false });
                }

                // Order matters: cut empties the header, the shape is added anchored to the empty
                // header range, then the cut text is pasted back in front.
                CutPageHeader(section, WdHeaderFooterIndex.wdHeaderFooterPrimary);

                InsertWatermarkInHeader(section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary], section, watermarkText, opacity, orientation, fontSize, YOffset, XOffset, centerOnPage);
                PastePageHeader(section, WdHeaderFooterIndex.wdHeaderFooterPrimary);
                break;
            }
            return true;
        }

        public static void RemoveAllWatermarks()
        {
            if (wordApp == null)
                wordApp = AddinModule.CurrentInstance.WordApp as Microsoft.Office.Interop.Word.Application;

            doc = wordApp.ActiveDocument;

            foreach (Section section in doc.Sections)
            {
                // Exists can throw or be false for some header kinds; any error on one header is
                // dropped so the others are still processed.
                foreach (HeaderFooter hf in section.Headers)
                {
                    try
                    {
                        if (hf.Exists)
                        {
                            DeleteWatermarkInHeader(hf);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Switches back on the header flags that the last InsertWatermark switched off.
            ClearFirstPageAndOddEvenSettings();
        }

        static private void DeleteWatermarkInHeader(HeaderFooter header)
        {
            try
            {
                // Counts down because deleting item i shifts the items after it down by one, which
                // would skip shapes when counting up.
                for (int i = header.Shapes.Count; i >= 1; i--)
                {
                    try
                    {
                        if (header.Shapes.Item(i).Name.StartsWith("TS-WaterMark_"))
                        {
                            header.Shapes.Item(i).Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLog(ex.Message, true);
                    }
                }
                // Scans the whole document body through the static doc, so it runs again for every
                // header; after the first pass it finds nothing left to delete.
                for (int i = doc.Shapes.Count; i >= 1; i--)
                {
                    try
                    {
                        if (doc.Shapes.Item(i).Name.StartsWith("TS-WaterMark_"))
                        {
                            doc.Shapes.Item(i).Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLog(ex.Message, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLog("Error deleting watermark " + ex.Message, true);
            }
        }
        static private Microsoft.Office.Interop.Word.Shape InsertWatermarkInDocument(Document doc, Section section, string watermarkText, int opacity, int orientation, int fontSize, int YOffset, int XOffset, bool centerOnPage)
        {
            Microsoft.Office.Interop.Word.Shape shape = null;
            try
            {
                Microsoft.Office.Interop.Word.Shapes shapes = doc.Shapes;

                // No anchor is passed, and the shape starts at 0,0 in Times New Roman, neither
                // bold nor italic, before being moved below.
                shape = shapes.AddTextEffect(MsoPresetTextEffect.msoTextEffect1,
                watermarkText,
                "Times New Roman", fontSize, MsoTriState.msoFalse, MsoTriState.msoFalse, 0.0F, 0.0F, Type.Missing);

                shape.Visible = MsoTriState.msoCTrue;

                // A random suffix after the fixed prefix; removal matches only the prefix, so the
                // number just keeps names apart.
                Random r = new Random();
                int rInt = r.Next(0, int.MaxValue); //for ints
                shape.Name = "TS-WaterMark_" + rInt.ToString();

                shape.TextEffect.NormalizedHeight = MsoTriState.msoFalse;
                shape.Line.Visible = MsoTriState.msoFalse;

                shape.Fill.Visible = MsoTriState.msoTrue;
                shape.LockAspectRatio = MsoTriState.msoTrue;

                int val;
                // Lower opacity gives a lighter gray: opacity 40 gives 0.6 × 255 = 153 for each of
                // red, green and blue, while opacity 100 gives 0, black.
                val = (int)(((100 - opacity) / 100.0f) * 255);
                shape.Fill.ForeColor.RGB = (int)(val + (256 * val) + (65536 * val));

                // Uses the same fraction, so opacity 40 gives transparency 0.6.
                shape.Fill.Transparency = (100 - opacity) / 100.0f;
                shape.Fill.Solid();
                shape.Rotation = orientation;
                // Positions are measured from the page, so XOffset, YOffset and the centering
                // constant refer to the page edges.
                shape.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
                shape.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;

                // Set the watermark position on the page.
                shape.WrapFormat.AllowOverlap = -1;// True
                shape.WrapFormat.Side = WdWrapSideType.wdWrapBoth;
                shape.WrapFormat.Type = WdWrapType.wdWrapNone;

                if (centerOnPage)
                {
                    // The wdShapeCenter constant asks Word to center the shape rather than giving
                    // a distance.
                    shape.Left = (int)WdShapePosition.wdShapeCenter;
                    shape.Top = (int)WdShapePosition.wdShapeCenter;
                }
                else
                {
                    shape.Left = XOffset;
                    shape.Top = YOffset;
                }
                shape.Visible = MsoTriState.msoCTrue;
            }
            catch (Exception ex)
            {
                Logging.WriteLog("Error adding watermark " + ex.Message, true);
            }
            // Null if AddTextEffect failed; if a later step threw, the shape comes back only
            // partly styled.
            return shape;
        }
        static private Microsoft.Office.Interop.Word.Shape InsertWatermarkInHeader(HeaderFooter header, Section section, string watermarkText, int opacity, int orientation, int fontSize, int YOffset, int XOffset, bool centerOnPage)
        {
            Microsoft.Office.Interop.Word.Shape shape = null;

            // Any existing shape whose name starts with the prefix, even without the underscore,
            // makes the method add nothing and return null.
            for (int i = 1; i <= header.Shapes.Count; i++)
            {
                try
                {
                    if (header.Shapes.Item(i).Name.StartsWith("TS-WaterMark"))
                    {
                        return null;
                    }
                }
                catch (Exception)
                {
                }
            }
            try
            {
                Microsoft.Office.Interop.Word.Shapes shapes = header.Shapes;

                // Anchored to the header range, which the caller has just emptied by cutting.
                shape = shapes.AddTextEffect(MsoPresetTextEffect.msoTextEffect1,
                    watermarkText,
                    "Times New Roman", fontSize, MsoTriState.msoFalse, MsoTriState.msoFalse, 0.0F, 0.0F, header.Range);
                shape.Visible = MsoTriState.msoCTrue;

                Random r = new Random();
                int rInt = r.Next(0, int.MaxValue); //for ints
                shape.Name = "TS-WaterMark_" + rInt.ToString();

                shape.TextEffect.NormalizedHeight = MsoTriState.msoFalse;
                shape.Line.Visible = MsoTriState.msoFalse;
                shape.Fill.Visible = MsoTriState.msoTrue;

                shape.LockAspectRatio = MsoTriState.msoTrue;

                int val;
                val = (int)(((100 - opacity) / 100.0f) * 255);
                // Same gray and transparency mapping as the body shape.
                shape.Fill.ForeColor.RGB = (int)(val + (256 * val) + (65536 * val));

                shape.Fill.Transparency = (100 - opacity) / 100.0f;

                shape.Fill.Solid();
                shape.Rotation = orientation;
                shape.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
                shape.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;

                // Set the watermark position on the page.
                shape.WrapFormat.AllowOverlap = -1;// True
                shape.WrapFormat.Side = WdWrapSideType.wdWrapBoth;
                shape.WrapFormat.Type = WdWrapType.wdWrapNone;

                if (centerOnPage)
                {
                    shape.Left = (int)WdShapePosition.wdShapeCenter;
                    shape.Top = (int)WdShapePosition.wdShapeCenter;
                }
                else
                {
                    shape.Left = XOffset;
                    shape.Top = YOffset;
                }
                shape.Visible = MsoTriState.msoCTrue;
            }
            catch (Exception ex)
            {
                Logging.WriteLog("Error adding watermark " + ex.Message, true);
            }
            return shape;
        }
    }
}
