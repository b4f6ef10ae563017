/*
 * Opens the settings screen by clicking the settingsButton ribbon control through Host.Do, fills
 * the modal form with SetUpInvoice, then checks the next print of that profile or the registry
 * values left behind.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Xunit;

namespace BeltaLix.Tests
{
    public class MainFormTests
    {
        public MainFormTests()
        {
            Host.Reset();
        }

        /// <summary>On the settings screen: profile 2's tab, Office_Laser, its trays and 3 copies.</summary>
        private static void SetUpInvoice(Form form)
        {
            Find<TabControl>(form, "profileTabs").SelectedIndex = 1;
            Find<ComboBox>(form, "printerCombo").SelectedItem = "Office_Laser";
            Choose(Find<ComboBox>(form, "firstTrayCombo"), "Envelope Feeder");
            Choose(Find<ComboBox>(form, "otherTrayCombo"), "Letterhead");
            Find<NumericUpDown>(form, "copiesUpDown").Value = 3;
            Host.Press(form, "OK");
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return Host.Find<T>(form, name);
        }

        private static void Choose(ComboBox trays, string name)
        {
            // The tray lists hold PaperSource items, so the item is picked by SourceName; Single
            // fails if no tray, or more than one, has that name.
            trays.SelectedItem = trays.Items.Cast<PaperSource>().Single(p => p.SourceName == name);
        }

        private static Outcome Settings(Action<Form> person)
        {
            // Single fails the test unless exactly one container component has this Id.
            ADXRibbonButton settings = Host.Module.GetContainer().Components.OfType<ADXRibbonButton>().Single(b => b.Id == "settingsButton");
            return Host.Do(settings.RaiseClick, person);
        }

        [Fact]
        public void ProfileSetUpOnTheSettingsScreenPrintsWithThoseSettings()
        {
            Host.Open("one", "two");

            Outcome settings = Settings(SetUpInvoice);

            Assert.Equal(new[] { "BeltaLix Settings" }, settings.Dialogs);
            // Click(1) is profile index 1, the tab SetUpInvoice selects; pages=1:5,2:4 means page
            // one from tray 5 and page two from tray 4, as chosen on the screen.
            Assert.EndsWith("printer=Office_Laser copies=3 collate=True range=wdPrintAllDocument pages=1:5,2:4", Host.Click(1).Lines.Single());
        }

        [Fact]
        public void LockedProfileIsShownDisabledAndNothingIsWritten()
        {
            Host.Run(() => Host.Profile(1).SetValue("Locked", 1));
            bool enabled = true;

            // OK is still pressed on the disabled panel, so the asserts show nothing was saved:
            // Front_Desk and tray 4 from Host.Profile, and 1 copy where none is stored.
            Settings(form => { SetUpInvoice(form); enabled = Find<Panel>(form, "profilePanel").Enabled; });

            Assert.False(enabled);
            Assert.Equal("Front_Desk", Reg.RegGetProfilePrinterName(1));
            Assert.Equal(4, Reg.RegGetProfileFirstBinNumber(1));
            Assert.Equal(1, Reg.RegGetProfileCopies(1));
        }
    }
}
