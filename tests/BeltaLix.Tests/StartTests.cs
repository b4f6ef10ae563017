/*
 * Starts the add-in after a Host reset with profile 1 made visible. It then checks the single
 * ribbon tab and the single command bar, each with 21 buttons, of which only Settings, Letter and
 * Invoice are visible.
 */
using System.Linq;
using AddinExpress.MSO;
using JalreLor;
using Xunit;

namespace BeltaLix.Tests
{
    public class StartTests
    {
        [Fact]
        public void AddinBuildsItsRibbonAndCommandBarButtonsFromTheProfiles()
        {
            Host.Reset();
            // The profile value is set before StartAddin, because the buttons are built from the
            // profiles when the add-in starts.
            Host.Run(() => Host.Profile(1).SetValue("visible", 1));
            AddinModule module = Host.StartAddin();

            ADXRibbonTab tab = module.GetContainer().Components.OfType<ADXRibbonTab>().Single();
            ADXRibbonButton[] ribbon = tab.Controls.Single().Controls.ToArray();
            Assert.Equal("BeltaLix", tab.Caption);
            Assert.Equal(21, ribbon.Length);
            Assert.Equal(new[] { "Settings", "Letter", "Invoice" }, ribbon.Where(b => b.Visible).Select(b => b.Caption));
            // Index 1 is the Letter button; its ScreenTip carries the profile's printer and
            // first-page setting.
            Assert.Contains("Printer: Front_Desk, First 1 Page(s): Letterhead", ribbon[1].ScreenTip);

            ADXCommandBarButton[] bar = module.GetContainer().Components.OfType<ADXCommandBar>().Single().Controls.ToArray();
            Assert.Equal(21, bar.Length);
            Assert.Equal(new[] { "Settings", "Letter", "Invoice" }, bar.Where(b => b.Visible).Select(b => b.Caption));
        }
    }
}
