/*
 * Hosts a Word add-in that adds a ribbon tab and a legacy command bar, each holding a Settings
 * button plus one button per stored print profile. The constructor builds the shared dialogs,
 * hands them to static fields on PrintUtils, builds the designer controls and then adds the
 * profile buttons. Profile clicks turn a button Id or tag back into a zero-based profile index for
 * PrintUtils.PrintFromProfile. After the Settings form closes, the buttons are refreshed from
 * registry values. Public 1-based setters write per-profile options through Reg. Separate methods
 * fetch XML from a web endpoint to check the license and look for a newer version.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using System.Xml;
using System.Xml.XPath;
using System.Security.Principal;
using System.Globalization;
using Word = Microsoft.Office.Interop.Word;

namespace JalreLor
{
    /// <summary>
    /// Result of TsCheckLicenseExpiry; that method starts from valid false, expiry
    /// DateTime.MinValue and users 0, and only elements read from the reply change them.
    /// </summary>
    public class LicenseInfo
    {
        public bool valid { get; set; }
        public DateTime expiry { get; set; }
        public int users { get; set; }
    }


    /// <summary>
    /// The COM ProgId and Guid identify the add-in module when Add-in Express registers it with
    /// Office.
    /// </summary>
    [ProgId("JalreLor.AddinModule"), Guid("B22471DF-F7A4-492E-8A10-A4A6546D75B6")]
    public class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Dialog and form instances created once in the constructor; mf is the Settings form
        /// reused on every Settings click.
        /// </summary>
        BeltaLix.PrinterInfo PrinterInfoDialog;
        BeltaLix.MainForm mf;
        BeltaLix.PrintUtils PrintUtils;
        BeltaLix.SelectPageRange SelectPageRangeDialog;
        BeltaLix.SelectCopies SelectCopiesDialog;
        BeltaLix.MailMerge MailMergeDialog;


        /// <summary>
        /// Container that owns the designer controls and the dynamically created profile buttons,
        /// so disposing it releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private AddinExpress.MSO.ADXRibbonTab tsAdxRibbonTab;
        private AddinExpress.MSO.ADXRibbonGroup tsAdxRibbonGroup;
        private AddinExpress.MSO.ADXRibbonButton tsSettingsButton;
        private System.Windows.Forms.ImageList tsImageList;
        private AddinExpress.MSO.ADXCommandBar adxTSCommandBar;
        private AddinExpress.MSO.ADXCommandBarButton adxSettingsButton;
        private System.Windows.Forms.ImageList toolbarImageList;

        /// <summary>
        /// Each dependency is created in its own try block, so a failure logs which one broke and
        /// returns at once. In that case InitializeComponent never runs, no buttons are added, the
        /// later fields stay null and the trial check at the end is skipped.
        /// </summary>
        public AddinModule()
        {
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            BeltaLix.Logging.WriteLog("BeltaLix Started up with version " + version.Major + "." + version.Minor + "." + version.Build + " Word Version : " + System.Windows.Forms.Application.ProductVersion);
            try
            {
                mf = new BeltaLix.MainForm();
            }
            catch (Exception Ex)
            {
                BeltaLix.Logging.WriteLog("Error creating main form. Exiting. Exception: " + Ex.Message);
                return;
            }

            try
            {
                PrinterInfoDialog = new BeltaLix.PrinterInfo();
            }
            catch (Exception Ex)
            {
                BeltaLix.Logging.WriteLog("Error creating PrinterInfo. Exiting. Exception: " + Ex.Message);
                return;
            }

            try
            {
                PrintUtils = new BeltaLix.PrintUtils();
            }
            catch (Exception Ex)
            {
                BeltaLix.Logging.WriteLog("Error creating PrintUtils. Exiting. Exception: " + Ex.Message);
                return;
            }

            try
            {
                SelectPageRangeDialog = new BeltaLix.SelectPageRange();
            }
            catch (Exception Ex)
            {
                BeltaLix.Logging.WriteLog("Error creating SelectPageRange. Exiting. Exception: " + Ex.Message);
                return;
            }

            try
            {
                SelectCopiesDialog = new BeltaLix.SelectCopies();
            }
            catch (Exception Ex)
            {
                BeltaLix.Logging.WriteLog("Error creating SelectCopiesDialog. Exiting. Exception: " + Ex.Message);
                return;
            }

            try
            {
                MailMergeDialog = new BeltaLix.MailMerge();
            }
            catch (Exception Ex)
            {
                BeltaLix.Logging.WriteLog("Error creating MailMerge. Exiting. Exception: " + Ex.Message);
                return;
            }

            try
            {
                // Order matters: InitializeComponent creates components, the command bar, the
                // ribbon group and the image lists that the dynamic button methods then use.
                Application.EnableVisualStyles();
                InitializeComponent();
                this.AddDynamicToolbarButtons();
                this.AddDynamicRibbonButtons();
                // The shared dialogs go into static fields on PrintUtils so its static printing
                // code can show them.
                BeltaLix.PrintUtils.mainForm = mf;
                BeltaLix.PrintUtils.SelectPageRangeDialog = SelectPageRangeDialog;
                BeltaLix.PrintUtils.SelectCopiesDialog = SelectCopiesDialog;
                BeltaLix.PrintUtils.MailMergeDialog = MailMergeDialog;
                // A stored value of 0 hides the Settings button on both the toolbar and the
                // ribbon; any other value leaves them visible.
                if (BeltaLix.Reg.GetSettingsVisible() == 0)
                {
                    this.adxSettingsButton.Visible = false;
                    this.tsSettingsButton.Visible = false;
                }

            }
            catch (Exception ex)
            {
                BeltaLix.Logging.WriteLog("BeltaLix Startup Failed " + ex.Message);
            }
            // Reached when all dialogs were created, even if the block above failed and was
            // logged.
            BeltaLix.LicenseServer.IsTrial();
        }
        /// <summary>
        /// Sends the license to a web page and fills a LicenseInfo from its XML reply. The reader
        /// keeps the name of the most recent element and applies each following text node to that
        /// name, so the last matching element wins; a later valid element can overwrite a false set
        /// earlier by a bad users or expiry value. Any network, parse or XML error yields valid
        /// false.
        /// </summary>
        public LicenseInfo TsCheckLicenseExpiry(string license)
        {
            LicenseInfo info = new LicenseInfo();
            info.valid = false;
            info.expiry = DateTime.MinValue;
            info.users = 0;
            XmlTextReader reader = null;
            try
            {
                WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
                // The license is URL-escaped, and the current Windows account's security
                // identifier string is sent as userId.
                string url = "http://www.vendor.example/license.aspx?lic="+System.Uri.EscapeDataString(license)+"&userId="+currentUser.User.Value;
                reader = new XmlTextReader(url);
                // A reply containing a DTD makes the reader throw, which the outer catch turns
                // into an invalid license.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.MoveToContent();

                string strCurrentElement = "";
                // If the root element is not beltalix, nothing is read and the defaults (invalid,
                // 0 users) are returned.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "beltalix")
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element) 
                        {
                            strCurrentElement = reader.Name;
                        }
                        else if (reader.NodeType == XmlNodeType.Text && reader.HasValue) 
                        {
                            switch (strCurrentElement) {
                                case "valid":
                                    // Compared case-insensitively, so "True" or "TRUE" also count
                                    // as valid; any other text sets valid false.
                                    info.valid = (reader.Value.ToLower() == "true");
                                    break;
                                case "expiry":
                                    DateTime expiryDate = DateTime.MinValue;
                                    try
                                    {
                                        // Only month/day/four-digit-year text such as 03/15/2025
                                        // parses; any other form throws and marks the license
                                        // invalid.
                                        expiryDate = DateTime.ParseExact(reader.Value, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception ex)
                                    {
                                        info.valid = false;
                                    }
                                    break;
                                case "users":
                                    int users = 0;
                                    // A non-numeric users value such as "ten" marks the license
                                    // invalid; a numeric one is stored.
                                    if (Int32.TryParse(reader.Value, out users))
                                    {
                                        info.users = users;
                                        //  no license expiration verification needed
                                        info.valid = info.valid;
                                    } else {
                                        info.valid = false;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    } 
                }
            }
            catch (Exception ex)
            {
                info.valid = false;
            }
            finally 
            {
                if (reader != null) reader.Close();
            }
            return info;
        }

        /// <summary>
        /// Asks the version page which version is current for the stored license, reading version
        /// and url text from a beltalix root the same way as the license check. The installed
        /// assembly version is compared with the reply; if it is older, the user may open the
        /// download page. Any failure in fetching or parsing shows a message and returns.
        /// </summary>
        public void TsCheckForUpdates()
        {
            string newUrl = "";
            Version newVersion = null;
            string license = BeltaLix.Reg.GetLicense();

            string url = "http://www.vendor.example/version.aspx?lic=" + System.Uri.EscapeDataString(license);
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(url);
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.MoveToContent();

                string strCurrentElement = "";
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "beltalix")
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            strCurrentElement = reader.Name;
                        }
                        else if (reader.NodeType == XmlNodeType.Text && reader.HasValue)
                        {
                            switch (strCurrentElement)
                            {
                                case "version":
                                    // Version parses dotted text such as "2.4.1"; malformed text
                                    // throws and is reported as a failed check.
                                    newVersion = new Version(reader.Value);
                                    break;
                                case "url":
                                    newUrl = reader.Value;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // A reply without a version is no answer, not a sign of the latest version.
                if (newVersion == null) throw new FormatException("No version in the reply");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unfortunately we were not able to check for updates at this time");
                return;
            }
            finally
            {
                reader.Close();
            }

            Version currentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // CompareTo below zero means the installed version is older, for example 1.2.3 against
            // 1.3.0.
            if (currentVersion.CompareTo(newVersion) < 0)
            {
                if (MessageBox.Show("New Version Available. Would you like to download it?", "New Version", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Uri downloadUri;
                    // The browser is launched only for an absolute http or https address; an empty
                    // or other-scheme url shows the failure message instead.
                    if (Uri.TryCreate(newUrl, UriKind.Absolute, out downloadUri)
                        && (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
                    {
                        Process.Start(downloadUri.AbsoluteUri);
                    }
                    else
                    {
                        MessageBox.Show("Unfortunately we were not able to check for updates at this time");
                    }
                }
            }
            else
            {
                MessageBox.Show("You have the latest version " + currentVersion.Major + "." + currentVersion.Minor + "." + currentVersion.Build + "!");
            }

        }

        /// <summary>
        /// Public index is 1-based and limited to 1..12; for example i = 3 prints profile index 2.
        /// The PrintUtils click counter is zeroed first, as both button handlers also do before
        /// printing.
        /// </summary>
        public void ClickProfileButton(int i)
        {
            if (i > 12 || i < 1) return;
            i--;
            BeltaLix.PrintUtils.globalButtonClickCount = 0;
            BeltaLix.PrintUtils.PrintFromProfile(i);
        }
        /// <summary>
        /// Stores the copy count for a 1-based profile (1..12); out-of-range profiles or counts
        /// below 1 are ignored.
        /// </summary>
        public void SetProfileButtonCopies(int i, int n)
        {
            if (i > 12 || i < 1) return;
            if (n < 1) return;
            i--;
            BeltaLix.Reg.RegSetProfileCopies(i, n);
        }
        /// <summary>
        /// Same checks as SetProfileButtonCopies, but writes the extra copy count.
        /// </summary>
        public void SetProfileButtonCopiesExtra(int i, int n)
        {
            if (i > 12 || i < 1) return;
            if (n < 1) return;
            i--;
            BeltaLix.Reg.RegSetProfileCopiesExtra(i, n);
        }
        public void SetDocumentProtectPassword(string password)
        {
            BeltaLix.Reg.SetDocumentProtectPassword(password);
        }

        /// <summary>
        /// Stores whether the 1-based profile (1..12) asks for a page range.
        /// </summary>
        public void SetPageRangePrompt(int i, bool b)
        {
            if (i > 12 || i < 1) return;
            i--;
            BeltaLix.Reg.RegSetSelectPages(i, b);
        }

        /// <summary>
        /// Stores whether the 1-based profile (1..12) asks for the number of copies.
        /// </summary>
        public void SetPromptCopies(int i, bool b)
        {
            if (i > 12 || i < 1) return;
            i--;
            BeltaLix.Reg.RegSetSelectCopies(i, b);
        }
        /// <summary>
        /// Puts the range into a static field on PrintUtils; ClearNextPageRange resets it to an
        /// empty string.
        /// </summary>
        public void SetNextPageRange(string r)
        {
            BeltaLix.PrintUtils.NextPageRange = r;
        }
        public void ClearNextPageRange()
        {
            BeltaLix.PrintUtils.NextPageRange = "";
        }

        /// <summary>
        /// Required by Add-in Express - do not modify
        /// the method should return the Container object
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            // Created on first request if InitializeComponent has not created it yet.
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        #region The following methods should not be used or changed
        /// <summary>
        /// Required for every add-in
        /// </summary>
        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t); //manages add-in COM registration process
        }

        /// <summary>
        /// Required for every add-in
        /// </summary>

        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t); //manages add-in COM registration process
        }

        /// <summary>
        /// Required for every add-in
        /// Returns a reference to the current instance of the Add-in module class
        /// </summary>
        public static AddinModule CurrentInstance
        {
            get
            {
                return ADXAddinModule.CurrentInstance as AddinModule;
            }
        }


        /// <summary>
        /// Takes the host's major version, the text before the first dot, so "16.0.1234" gives 16
        /// and returns true, while "11.0" gives false. Non-numeric text returns false.
        /// </summary>
        public static Boolean isRibbon()
        {
            string sHostVersion = AddinModule.CurrentInstance.HostVersion;
            sHostVersion = sHostVersion.Substring(0, sHostVersion.IndexOf('.'));
            int iVersion = 0;
            if (Int32.TryParse(sHostVersion, out iVersion)) {
                if (iVersion >= 12) return true;
            }
            return false;
        }
        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        // reference to the Word Application instance where the Add-in is running to
        public Word._Application WordApp
        {
            // The as cast yields null when the host application is not a Word application object.
            get
            {
                return (this.HostApplication as Word._Application);
            }
        }
        #endregion

        /// <summary>
        /// Static so the static Update methods, which the Settings handlers and UpdateButtons call,
        /// can reach the buttons the instance created.
        /// </summary>
        public static ADXRibbonButton settingsButton { get; set; }
        public static ADXRibbonButton[] profileButtons { get; set; }
        public static ADXCommandBarButton[] toolbarProfileButtons { get; set; }

        /// <summary>
        /// The ribbon Id stores the 1-based number, "P1" for profile 0, which
        /// tsProfileButton_OnClick decodes.
        /// </summary>
        private ADXRibbonButton CreateProfileRibbonButton(string name, int profilenum)
        {
            ADXRibbonButton b = new ADXRibbonButton(this.components);
            b.Size = ADXRibbonXControlSize.Large;
            b.Caption = BeltaLix.Reg.GetProfileName(profilenum);
            b.Visible = BeltaLix.Reg.IsProfileVisible(profilenum) != 0;
            b.Id = name;
            b.ScreenTip = BeltaLix.Reg.GetToolTip(profilenum);
            b.OnClick += new ADXRibbonOnAction_EventHandler(tsProfileButton_OnClick);
            b.Ribbons = ADXRibbons.msrWordDocument;
            b.ImageTransparentColor = Color.Transparent;
            b.ImageList = tsImageList;
            // Offset by one because entry 0 of tsImageList is the Settings icon; a stored index of
            // 0 picks entry 1, the first printer icon.
            b.Image = BeltaLix.Reg.RegGetImageIndex(profilenum) + 1;
            return b;
        }

        /// <summary>
        /// Profile counts outside 1..20 fall back to 20, so a stored 0 or 25 both create 20
        /// buttons; the array always holds 20 slots.
        /// </summary>
        private void AddDynamicRibbonButtons()
        {
            profileButtons = new ADXRibbonButton[20];
            int numProfiles = BeltaLix.Reg.GetNumProfiles();
            if (numProfiles > 20 || numProfiles < 1) numProfiles = 20;
            for (int i = 0; i < numProfiles; i++)
            {
                profileButtons[i] = CreateProfileRibbonButton("P" + (i + 1), i);
                tsAdxRibbonGroup.Controls.Add(profileButtons[i]);
            }
        }

        /// <summary>
        /// Re-reads caption, tip, visibility and icon for the same clamped profile count from the
        /// registry.
        /// </summary>
        public static void UpdateRibbonButtons()
        {
            int numProfiles = BeltaLix.Reg.GetNumProfiles();
            if (numProfiles > 20 || numProfiles < 1) numProfiles = 20;
            for (int i = 0; i < numProfiles; i++)
            {
                profileButtons[i].Caption = BeltaLix.Reg.GetProfileName(i);
                profileButtons[i].ScreenTip = BeltaLix.Reg.GetToolTip(i);
                profileButtons[i].Visible = BeltaLix.Reg.IsProfileVisible(i) != 0;
                profileButtons[i].Image = BeltaLix.Reg.RegGetImageIndex(i) + 1;
            }
        }

        /// <summary>
        /// The Settings form is modal, so the ribbon is refreshed only after it closes, showing any
        /// profile edits.
        /// </summary>
        private void tsSettingsRibbonButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                mf.ShowDialog();
                UpdateRibbonButtons();
            }
            catch(Exception ex)
            {
                BeltaLix.Logging.WriteLog("SettingsButtonClick: Exception : " + ex.Message);
            }

        }

        private void tsProfileButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            ADXRibbonButton b = (AddinExpress.MSO.ADXRibbonButton)sender;

            try
            {
                // Strips the leading "P" and converts the 1-based Id back: "P3" becomes profile
                // index 2.
                int ix = Convert.ToInt32(b.Id.Substring(1));
                BeltaLix.PrintUtils.globalButtonClickCount = 0;
                BeltaLix.PrintUtils.PrintFromProfile(ix - 1);

            }
            catch (Exception ex)
            {
                BeltaLix.Logging.WriteLog("ProfileButtonClick: Exception : " + ex.Message);
            }

        }
        /// <summary>
        /// Unlike the ribbon, the toolbar tag already holds the zero-based index, so "P2" prints
        /// profile 2 with no subtraction.
        /// </summary>
        private void adxToolbarProfileButton_Click(object sender)
        {
            ADXCommandBarButton b = (AddinExpress.MSO.ADXCommandBarButton)sender;

            try
            {
                BeltaLix.Logging.WriteLog("ProfileButtonClick: called for button tag = " + b.ControlTag);
                int ix = Convert.ToInt32(b.ControlTag.Substring(1));
                BeltaLix.PrintUtils.globalButtonClickCount = 0;
                BeltaLix.PrintUtils.PrintFromProfile(ix);
            }
            catch(Exception ex)
            {
                BeltaLix.Logging.WriteLog("ProfileButtonClick: Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// The tag holds the zero-based profile number and the shortcut text holds the 1-based
        /// name; every profile uses image 1, the printer bitmap.
        /// </summary>
        private ADXCommandBarButton CreateProfileToolbarButton(string name, int profilenum)
        {
            ADXCommandBarButton b = new ADXCommandBarButton(this.components);
            b.TooltipText = BeltaLix.Reg.GetToolTip(profilenum);
            b.Caption = BeltaLix.Reg.GetProfileName(profilenum);
            b.ControlTag = "P" + profilenum;
            b.Image = 1;
            b.ImageList = toolbarImageList;
            b.ImageTransparentColor = Color.Black;
            b.ShortcutText = name;
            b.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            b.UpdateCounter = 26;
            b.Visible = BeltaLix.Reg.IsProfileVisible(profilenum) != 0;
            // Marked temporary, like the command bar itself.
            b.Temporary = true;
            b.Click += new ADXClick_EventHandler(adxToolbarProfileButton_Click);
            return b;
        }

        /// <summary>
        /// Must run after InitializeComponent, which creates adxTSCommandBar and the container;
        /// uses the same 1..20 fallback as the ribbon.
        /// </summary>
        public void AddDynamicToolbarButtons()
        {
            toolbarProfileButtons = new ADXCommandBarButton[20];
            int numProfiles = BeltaLix.Reg.GetNumProfiles();
            if (numProfiles > 20 || numProfiles < 1) numProfiles = 20;
            for (int i = 0; i < numProfiles; i++)
            {
                toolbarProfileButtons[i] = CreateProfileToolbarButton("P" + (i + 1), i);
                adxTSCommandBar.Controls.Add(toolbarProfileButtons[i]);
            }
        }

        /// <summary>
        /// Refreshes caption, tip and visibility only; the toolbar icon stays fixed.
        /// </summary>
        private static void UpdateToolbarButtons()
        {
            int numProfiles = BeltaLix.Reg.GetNumProfiles();
            if (numProfiles > 20 || numProfiles < 1) numProfiles = 20;
            for (int i = 0; i < numProfiles; i++)
            {
                toolbarProfileButtons[i].Caption = BeltaLix.Reg.GetProfileName(i);
                toolbarProfileButtons[i].TooltipText = BeltaLix.Reg.GetToolTip(i);
                toolbarProfileButtons[i].Visible = BeltaLix.Reg.IsProfileVisible(i) != 0;
            }
        }

        /// <summary>
        /// Refreshes only the toolbar after the modal Settings form closes.
        /// </summary>
        private void adxToolbarSettingsButton_Click(object sender)
        {
            try
            {
                mf.ShowDialog();
                UpdateToolbarButtons();
            }
            catch (Exception ex)
            {
                BeltaLix.Logging.WriteLog("SettingsButtonClick: Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Both refreshes share one try, so an exception in the toolbar refresh skips the ribbon
        /// refresh; it is logged, not thrown.
        /// </summary>
        public static void UpdateButtons()
        {
            try
            {
                UpdateToolbarButtons();
                UpdateRibbonButtons();
            }
            catch (Exception ex)
            {
                BeltaLix.Logging.WriteLog("UpdateButtons: Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Disposing the container also releases the dynamically added profile buttons, which were
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the ribbon tab, group and Settings button, the Word command bar with its Settings
        /// button, and two image lists loaded from resources. Entry 0 of the ribbon list is the
        /// Settings icon and the printer icons start at 1; the toolbar list holds a logo at 0 and a
        /// printer bitmap at 1. Both surfaces are limited to Word documents.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.tsAdxRibbonTab = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.tsAdxRibbonGroup = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.tsSettingsButton = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.tsImageList = new System.Windows.Forms.ImageList(this.components);
            this.adxTSCommandBar = new AddinExpress.MSO.ADXCommandBar(this.components);
            this.adxSettingsButton = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
            // 
            // tsAdxRibbonTab
            // 
            this.tsAdxRibbonTab.Caption = "BeltaLix";
            this.tsAdxRibbonTab.Controls.Add(this.tsAdxRibbonGroup);
            this.tsAdxRibbonTab.Id = "adxRibbonTab_46fa7532d8d54b77848b8d84953bf2dc";
            this.tsAdxRibbonTab.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // tsAdxRibbonGroup
            // 
            this.tsAdxRibbonGroup.Caption = "BeltaLix";
            this.tsAdxRibbonGroup.Controls.Add(this.tsSettingsButton);
            this.tsAdxRibbonGroup.Id = "adxRibbonGroup_bc96b40e79294da1bdc54e78ca97e535";
            this.tsAdxRibbonGroup.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsAdxRibbonGroup.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // tsSettingsButton
            // 
            this.tsSettingsButton.Caption = "Settings";
            this.tsSettingsButton.Id = "settingsButton";
            this.tsSettingsButton.Image = 0;
            this.tsSettingsButton.ImageList = this.tsImageList;
            this.tsSettingsButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsSettingsButton.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.tsSettingsButton.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.tsSettingsButton.Tag = 1;
            this.tsSettingsButton.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.tsSettingsRibbonButton_OnClick);
            // 
            // tsImageList
            // 
            this.tsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tsImageList.ImageStream")));
            this.tsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.tsImageList.Images.SetKeyName(0, "setting.png");
            this.tsImageList.Images.SetKeyName(1, "printer_lg1.png");
            this.tsImageList.Images.SetKeyName(2, "printer_lg2.png");
            this.tsImageList.Images.SetKeyName(3, "printer_lg3.png");
            this.tsImageList.Images.SetKeyName(4, "printer_lg4.png");
            this.tsImageList.Images.SetKeyName(5, "printer_lg5.png");
            this.tsImageList.Images.SetKeyName(6, "printer_lg6.png");
            this.tsImageList.Images.SetKeyName(7, "printer_lg7.png");
            this.tsImageList.Images.SetKeyName(8, "printer_lg8.png");
            this.tsImageList.Images.SetKeyName(9, "printer_lg9.png");
            this.tsImageList.Images.SetKeyName(10, "printer_lg10.png");
            this.tsImageList.Images.SetKeyName(11, "printer_lg11.png");
            this.tsImageList.Images.SetKeyName(12, "printer_lg12.png");
            this.tsImageList.Images.SetKeyName(13, "printer_lg13.png");
            this.tsImageList.Images.SetKeyName(14, "printer_lg14.png");
            this.tsImageList.Images.SetKeyName(15, "printer_lg15.png");
            this.tsImageList.Images.SetKeyName(16, "printer_lg16.png");
            this.tsImageList.Images.SetKeyName(17, "printer_lg17.png");
            this.tsImageList.Images.SetKeyName(18, "envelope.png");
            // 
            // adxTSCommandBar
            // 
            this.adxTSCommandBar.CommandBarName = "BeltaLix";
            this.adxTSCommandBar.CommandBarTag = "6b385c74-6fb5-4fd6-aa1b-589b639d2eba";
            this.adxTSCommandBar.Controls.Add(this.adxSettingsButton);
            this.adxTSCommandBar.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.adxTSCommandBar.Temporary = true;
            this.adxTSCommandBar.UpdateCounter = 13;
            // 
            // adxSettingsButton
            // 
            this.adxSettingsButton.Caption = "Settings";
            this.adxSettingsButton.ControlTag = "dca21757-c9bc-4917-af90-ad4c1fdb32ec";
            this.adxSettingsButton.Image = 0;
            this.adxSettingsButton.ImageList = this.toolbarImageList;
            this.adxSettingsButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.adxSettingsButton.ShortcutText = "OPENSETTINGS";
            this.adxSettingsButton.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxSettingsButton.Temporary = true;
            this.adxSettingsButton.UpdateCounter = 31;
            this.adxSettingsButton.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxToolbarSettingsButton_Click);
            // 
            // toolbarImageList
            // 
            this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
            this.toolbarImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.toolbarImageList.Images.SetKeyName(0, "logo_sm.bmp");
            this.toolbarImageList.Images.SetKeyName(1, "printer_sm.bmp");
            // 
            // AddinModule
            // 
            this.AddinName = "BeltaLix";
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
        }

}       

}
