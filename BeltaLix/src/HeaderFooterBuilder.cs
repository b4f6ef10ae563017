/*
 * Places image files as floating pictures in the headers and footers of Word's active document,
 * and removes them again. InsertHeaderFooterImages checks the document and the image paths, then
 * for each section (or only the first) calls InsertIntoHeaderSet and InsertIntoFooterSet. Those
 * pick the primary, first-page and even-page variants and hand each one to
 * InsertPictureIntoHeaderFooter. That method clears its own earlier pictures, embeds the image,
 * centres it on the page, pins it to the page top or bottom and names it with a prefix.
 * SafeDeletePrefixedShapes finds pictures by that prefix, both for this replacement and for
 * RemoveHeaderFooterImages.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using BeltaLix;

namespace BeltaLix
{
    public class HeaderFooterBuilder
    {
        /// <summary>
        /// Set by the static constructor, or later by either public method. It stays null only
        /// while the add-in module cannot supply it.
        /// </summary>
        private static Word.Application wordApp;
        /// <summary>
        /// Reassigned to the active document at the start of each public call; no helper reads it,
        /// since the helpers work from the section passed to them.
        /// </summary>
        private static Word.Document doc;

        // Track shapes we add so removal is reliable
        private const string HeaderShapePrefix = "TS-HeaderImg_";
        /// <summary>
        /// TS-FooterImg_ also begins with TS-Footer, the marker that FileFooter's removal matches,
        /// so RemoveAllFileFooters deletes these footer images too.
        /// </summary>
        private const string FooterShapePrefix = "TS-FooterImg_";

        /// <summary>
        /// Runs once, before the class is first used. A failure here leaves wordApp null, and the
        /// public methods then fetch it themselves.
        /// </summary>
        static HeaderFooterBuilder()
        {
            // Attempt to grab current Word app from the add-in module, same pattern as FileFooter
            try
            {
                wordApp = (Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
            }
            catch
            {
                // ignore; will attempt again in the method if null
            }
        }

        /// <summary>
        /// Insert header/footer images.
        /// </summary>
        public static bool InsertHeaderFooterImages(
            string headerImagePath,
            string footerImagePath,
            bool includeFirstPageHeaderFooter = true,
            bool includeEvenPagesHeaderFooter = true,
            bool cropToFillNoDistortion = false,
            bool allPages = true)
        {
            // Failures in validation or in the section loop end in a logged false, and a failure
            // of the logging itself is swallowed as well.
            try
            {
                if (wordApp == null)
                {
                    wordApp = (Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
                }

                doc = wordApp.ActiveDocument;
                if (doc == null)
                {
                    return false;
                }

                // Any protection type, not only read-only, stops insertion with a message box and
                // a false result.
                if (doc.ProtectionType != Word.WdProtectionType.wdNoProtection)
                {
                    MessageBox.Show("Document is protected so header/footer images cannot be inserted.");
                    return false;
                }

                // The flag starts true, and only a named file that is missing clears it. A blank
                // path leaves it true, and InsertIntoHeaderSet then returns without inserting. So
                // a null header path with a valid footer path adds only footer images and still
                // returns true.
                bool haveHeader = true;
                if (!String.IsNullOrWhiteSpace(headerImagePath))
                {
                    // A missing file is only logged; the call still returns true, with the other
                    // image inserted if there is one.
                    if (!File.Exists(headerImagePath))
                    {
                        Logging.WriteLog("Header image file not found:\n\n" + headerImagePath, true);
                        haveHeader = false;
                    }
                }

                bool haveFooter = true;
                if (!String.IsNullOrWhiteSpace(footerImagePath))
                {
                    if (!File.Exists(footerImagePath))
                    {
                        Logging.WriteLog("Footer image file not found:\n\n" + footerImagePath, true);
                        haveFooter = false;
                    }
                }

                foreach (Word.Section section in doc.Sections)
                {
                    // Header
                    if (haveHeader)
                    {
                        if (allPages)
                        {
                            InsertIntoHeaderSet(section, headerImagePath, includeFirstPageHeaderFooter, includeEvenPagesHeaderFooter);
                        }
                        else
                        {
                            // First section only – force a different first page header/footer.
                            section.PageSetup.DifferentFirstPageHeaderFooter = Convert.ToInt32(Word.WdTernaryFlag.wdTrue);
                            // The first section has just been switched to a different first-page
                            // header. With includeFirstPageHeaderFooter true, the first-page check
                            // in InsertIntoHeaderSet therefore passes, and the first page gets the
                            // image in addition to the primary header. The even-page variant is
                            // skipped.
                            InsertIntoHeaderSet(section, headerImagePath, includeFirstPageHeaderFooter, false);
                        }
                    }

                    // Footer
                    if (haveFooter)
                    {
                        if (allPages)
                        {
                            InsertIntoFooterSet(section, footerImagePath, includeFirstPageHeaderFooter, includeEvenPagesHeaderFooter);
                        }
                        else
                        {
                            // If the header branch already set this flag, setting it again changes
                            // nothing.
                            section.PageSetup.DifferentFirstPageHeaderFooter = Convert.ToInt32(Word.WdTernaryFlag.wdTrue);
                            InsertIntoFooterSet(section, footerImagePath, includeFirstPageHeaderFooter, false);
                        }
                    }

                    if (!allPages)
                    {
                        break; // finished after first section
                    }
                }

                // Returns true even where a single picture failed, because
                // InsertPictureIntoHeaderFooter logs and swallows its own errors. False comes only
                // from a missing document, protection, or an exception outside that helper.
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    Logging.WriteLog("Error inserting header/footer images: " + ex.Message, true);
                }
                catch
                {
                    // swallow logging issues
                }
                return false;
            }
        }

        /// <summary>
        /// Remove all images we inserted (those whose shape names start with our prefixes).
        /// </summary>
        public static void RemoveHeaderFooterImages()
        {
            // Per-shape errors are swallowed inside SafeDeletePrefixedShapes, so this catch only
            // sees failures in reaching the document or its sections.
            try
            {
                if (wordApp == null)
                {
                    wordApp = (Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
                }

                doc = wordApp.ActiveDocument;
                if (doc == null) return;

                foreach (Word.Section section in doc.Sections)
                {
                    // Headers
                    foreach (Word.HeaderFooter hf in section.Headers)
                    {
                        // Each header loses only shapes with the header prefix and each footer
                        // only those with the footer prefix. This covers all three variants of
                        // every section, whichever options were used when inserting.
                        SafeDeletePrefixedShapes(hf, HeaderShapePrefix);
                    }

                    // Footers
                    foreach (Word.HeaderFooter hf in section.Footers)
                    {
                        SafeDeletePrefixedShapes(hf, FooterShapePrefix);
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Logging.WriteLog("Error removing header/footer images: " + ex.Message, true);
                }
                catch { }
            }
        }

        // ---------------- PRIVATE HELPERS ----------------

        private static void InsertIntoHeaderSet(Word.Section section, string imagePath, bool includeFirstPage, bool includeEvenPages)
        {
            // A blank path means no header image was asked for; see the flag logic in
            // InsertHeaderFooterImages.
            if (String.IsNullOrWhiteSpace(imagePath))
            {
                return;
            }

            // Primary
            InsertPictureIntoHeaderFooter(section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary],
                imagePath, HeaderShapePrefix, section, isFooter: false);

            // First page variant
            if (includeFirstPage && section.PageSetup.DifferentFirstPageHeaderFooter == Convert.ToInt32(Word.WdTernaryFlag.wdTrue))
            {
                // The first-page header is filled only when the section really has a different
                // first page. Otherwise Word shows the primary header there, and that already has
                // the image.
                InsertPictureIntoHeaderFooter(section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage],
                    imagePath, HeaderShapePrefix, section, isFooter: false);
            }

            // Even pages variant
            if (includeEvenPages && section.PageSetup.OddAndEvenPagesHeaderFooter == Convert.ToInt32(Word.WdTernaryFlag.wdTrue))
            {
                // Likewise, the even-page header is filled only when odd and even pages differ.
                InsertPictureIntoHeaderFooter(section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterEvenPages],
                    imagePath, HeaderShapePrefix, section, isFooter: false);
            }
        }

        /// <summary>
        /// Mirrors InsertIntoHeaderSet for footers, using the footer prefix and isFooter true so
        /// that pictures are pinned to the page bottom.
        /// </summary>
        private static void InsertIntoFooterSet(Word.Section section, string imagePath, bool includeFirstPage, bool includeEvenPages)
        {
            if (String.IsNullOrWhiteSpace(imagePath))
            {
                return;
            }

            // Primary footer
            InsertPictureIntoHeaderFooter(section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary],
                imagePath, FooterShapePrefix, section, isFooter: true);

            // First page footer
            if (includeFirstPage && section.PageSetup.DifferentFirstPageHeaderFooter == Convert.ToInt32(Word.WdTernaryFlag.wdTrue))
            {
                InsertPictureIntoHeaderFooter(section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage],
                    imagePath, FooterShapePrefix, section, isFooter: true);
            }

            // Even pages footer
            if (includeEvenPages && section.PageSetup.OddAndEvenPagesHeaderFooter == Convert.ToInt32(Word.WdTernaryFlag.wdTrue))
            {
                InsertPictureIntoHeaderFooter(section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterEvenPages],
                    imagePath, FooterShapePrefix, section, isFooter: true);
            }
        }

        /// <summary>
        /// Replaces this header's or footer's earlier picture with a fresh one, and logs and
        /// swallows errors from any step. The prefixed name is assigned last, so later removal
        /// finds the shape only after every earlier step has succeeded.
        /// </summary>
        private static void InsertPictureIntoHeaderFooter(
            Word.HeaderFooter hf,
            string imagePath,
            string shapePrefix,
            Word.Section section,
            bool isFooter)
        {
            try
            {
                if (hf == null) return;

                // Remove any previous one of ours (so we don't duplicate if user runs twice)
                SafeDeletePrefixedShapes(hf, shapePrefix);

                float pageWidth = section.PageSetup.PageWidth;
                float pageHeight = section.PageSetup.PageHeight;

                // Insert picture anchored at collapsed range start
                Word.Range r = hf.Range;
                // Collapsing to the start anchors the picture at the beginning of the header or
                // footer text, rather than replacing or spanning that text.
                r.Collapse(Word.WdCollapseDirection.wdCollapseStart);

                // The image is embedded in the document rather than linked to the file, so the
                // document keeps it if the file later moves.
                object linkToFile = false;
                object saveWithDocument = true;
                // Left and top are placeholders; both are overwritten once the shape exists.
                object left = 0f;
                object top = 0f;
                // Missing width and height let Word use the picture's own size, which the centring
                // step below reads back.
                object width = System.Type.Missing;
                object height = System.Type.Missing;
                object anchor = r;

                // The anchor range decides which story and section the picture belongs to, and
                // SafeDeletePrefixedShapes later compares against both.
                Word.Shape shape = hf.Shapes.AddPicture(
                    FileName: imagePath,
                    LinkToFile: ref linkToFile,
                    SaveWithDocument: ref saveWithDocument,
                    Left: ref left,
                    Top: ref top,
                    Width: ref width,
                    Height: ref height,
                    Anchor: ref anchor);

                // Basic formatting so Word does not reflow odd stuff
                shape.WrapFormat.AllowOverlap = -1; // true
                // With no wrapping, the picture floats over body and header text without pushing
                // it aside.
                shape.WrapFormat.Type = Word.WdWrapType.wdWrapNone;
                // Both positions are measured from the page edges, so the Left and Top values set
                // below are page coordinates.
                shape.RelativeHorizontalPosition = Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
                shape.RelativeVerticalPosition = Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

                // Lock aspect ratio
                shape.LockAspectRatio = Office.MsoTriState.msoTrue;

                // Center horizontally
                float shapeWidth = shape.Width;
                float sectionWidth = section.PageSetup.PageWidth;
                // Centres on the full page width. For example, a 612-point page and a 200-point
                // picture give Left = (612 - 200) / 2 = 206.
                shape.Left = (sectionWidth - shapeWidth) / 2f;

                // Vertical placement
                if (!isFooter)
                {
                    // Header pictures sit flush with the page's top edge, above any top margin.
                    shape.Top = 0f; // header at top
                }
                else
                {
                    // The picture's bottom edge sits on the page's bottom edge. For example, a
                    // 100-point picture on a 792-point page gets Top = 792 - 100 = 692.
                    shape.Top = pageHeight - shape.Height; // bottom
                    // A picture taller than the page would get a negative Top, so it is clamped to
                    // the top edge instead.
                    if (shape.Top < 0f) shape.Top = 0f;
                }

                // Name with prefix so we can find/remove later
                shape.Name = shapePrefix + Guid.NewGuid().ToString("N");
            }
            catch (Exception ex)
            {
                try
                {
                    Logging.WriteLog("InsertPictureIntoHeaderFooter failed: " + ex.Message, true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Deletes the shapes in the given header or footer whose names start with the prefix,
        /// ignoring case. Any failure, whether for one shape or overall, is swallowed so the caller
        /// carries on.
        /// </summary>
        private static void SafeDeletePrefixedShapes(Word.HeaderFooter hf, string prefix)
        {
            try
            {
                if (hf == null) return;

                // Determine total shapes first
                int total;
                try
                {
                    // If Word cannot report the count, nothing is deleted.
                    total = hf.Shapes.Count;
                }
                catch
                {
                    return; // nothing to do
                }

                // Work from bottom to top to avoid index shifting
                for (int i = total; i >= 1; i--)
                {
                    try
                    {
                        Word.Shape s = hf.Shapes.Item(i);
                        // Shapes holds the shapes of every header and footer in the document, so
                        // only those anchored in this one's story and section are ours to delete.
                        if (s != null && !string.IsNullOrEmpty(s.Name) && s.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                            && s.Anchor.StoryType == hf.Range.StoryType
                            && (int)s.Anchor.get_Information(Word.WdInformation.wdActiveEndSectionNumber) == (int)hf.Range.get_Information(Word.WdInformation.wdActiveEndSectionNumber))
                        {
                            s.Delete(); // deletes the COM shape & image
                        }
                    }
                    catch
                    {
                        // swallow; can't guarantee each index is valid (Word sometimes shrinks collection)
                    }
                }
            }
            catch
            {
                // swallow total failure so we never crash Word host
            }
        }
    }
}
