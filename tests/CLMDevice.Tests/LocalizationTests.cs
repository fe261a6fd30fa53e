/*
 * Switches the program's language through the main form's menu and checks that texts already on
 * screen change: the menu items, the device tabs, an overview column, the graph axis title and a
 * new DeviceForm. A second test checks the language file against the built-in dictionary, which it
 * reads through the private _dictDefaultLanguage field. Both tests choose English again in a
 * finally block, so the culture ends as en-US even when an assertion fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CLMDevice.Tests
{
    public class LocalizationTests
    {
        private static void Choose(MainForm mainForm, string language)
        {
            // The language entries sit under the first drop-down item of the second top-level
            // menu. The wanted entry is found by its text, and Single throws if none or more than
            // one matches.
            var languageOption = (ToolStripMenuItem)((ToolStripMenuItem)mainForm.MainMenuStrip.Items[1]).DropDownItems[0];
            languageOption.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == language).PerformClick();
        }

        [Fact]
        public void ChoosingALanguageTurnsTheOpenWindowsIntoIt()
        {
            var configReader = ProgramFolder.Start();
            using (var mainForm = new MainForm())
            {
                // The main form is passed where other tests pass a new LanguageSource, so this
                // device's texts follow the menu's choice.
                var device = new TcpDevice("Meter", "127.0.0.1", 1000, "TcpMeter", "", configReader, false, DeviceType.Remote, mainForm, 10001);
                // The device control's first child is the tab control whose page titles are
                // checked.
                var tabs = (TabControl)device.DeviceControl.Controls[0];
                try
                {
                    Choose(mainForm, "Deutsch");
                    Assert.Equal(new[] { "&Datei", "&Einstellungen", "&Hilfe" }, mainForm.MainMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text));
                    Assert.Equal(new[] { "Übersicht", "Daten", "Grafik" }, tabs.TabPages.Cast<TabPage>().Select(page => page.Text));
                    Assert.Equal("Istwert", device.DeviceControl.OverviewList.Columns[1].Text);
                    Assert.Equal("Zeit", device.DeviceControl.ZedGraphControl.GraphPane.XAxis.Title.Text);
                    using (var deviceForm = new DeviceForm(configReader, new List<string>(), DeviceOperationType.Create, mainForm, new DeviceTree(new TreeView(), configReader, mainForm)))
                    {
                        Assert.Equal("Gerät auswählen", deviceForm.GBSelect.Text);
                    }
                    // An unknown key gives an empty string rather than an exception.
                    Assert.Equal(string.Empty, Localization.GetLocalization().GetText("NoSuchKey"));
                }
                finally
                {
                    Choose(mainForm, "English");
                }
                // Choosing English turns the texts already shown back, just as choosing German
                // changed them.
                Assert.Equal("&File", mainForm.MainMenuStrip.Items[0].Text);
                Assert.Equal("OverView", tabs.TabPages[0].Text);
                Assert.Equal("en-US", Localization.GetLocalization().Culture);
            }
        }

        [Fact]
        public void TheFileHoldsEveryBuiltInKeyInBothLanguages()
        {
            ProgramFolder.Start();
            var localization = Localization.GetLocalization();
            var builtIn = ProgramFolder.Field<Dictionary<string, string>>(localization, "_dictDefaultLanguage");
            try
            {
                foreach (var culture in new[] { "de-DE", "en-US" })
                {
                    localization.ReadLanguagesFromFile(culture);
                    // Every built-in key must have a non-empty text in both files.
                    Assert.All(builtIn.Keys, key => Assert.NotEqual(string.Empty, localization.GetText(key)));
                }
                // After the loop en-US is the last culture loaded, so each built-in value must
                // equal the English text in the file.
                Assert.All(builtIn, pair => Assert.Equal(pair.Value, localization.GetText(pair.Key)));
            }
            finally
            {
                localization.ReadLanguagesFromFile("en-US");
            }
        }
    }
}
