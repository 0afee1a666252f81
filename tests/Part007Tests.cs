/*
 * These tests cover static helpers of CUtilities. They parse settings strings into tabs, font
 * styles, colours, sizes and flags; check the start-up conditions against a running Ralneren host
 * process; find a catalogue in a manufacturer's folder under the common application data; append
 * error information to a log in the user's documents; and find a control by name in a tree of
 * controls.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PlugInUtilities;
using Xunit;

namespace Tests
{
    public class Part007Tests
    {
        [Fact]
        public void SettingsStringsAreParsed()
        {
            // Names match without regard to case ("manuf"), and "Update" gives the Search tab.
            Assert.Equal(Tabs.Detail, CUtilities.GetStartTabFromString("Detail"));
            Assert.Equal(Tabs.Manuf, CUtilities.GetStartTabFromString("manuf"));
            Assert.Equal(Tabs.Search, CUtilities.GetStartTabFromString("Update"));
            // Names separated by '|' combine into one style. A name that isn't a style, like
            // "plain", gives Regular.
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, CUtilities.GetFontStyleFromString("Bold|Italic"));
            Assert.Equal(FontStyle.Regular, CUtilities.GetFontStyleFromString("plain"));
            // The hex pairs FF, 00 and 80 give red 255, green 0 and blue 128.
            Assert.Equal(Color.FromArgb(255, 0, 128), CUtilities.GetColorFromString("#FF0080"));
            Assert.Equal(12, CUtilities.GetFontSizeFromString("12"));
            // Text that is not a number gives 0. An empty string counts as false.
            Assert.Equal(0, CUtilities.GetTabDistanceFromString("wide"));
            Assert.True(CUtilities.GetBoolFromString("TRUE"));
            Assert.False(CUtilities.GetBoolFromString(""));
        }

        [Fact]
        public void StartUpNeedsRalneren()
        {
            // without a host (unless another one runs on this machine): not met
            if (Process.GetProcessesByName("Ralneren").Length == 0)
            {
                Assert.False(CUtilities.TestStartUpConditionsMet());
            }

            using (Process host = Process.Start(TestPaths.RalnerenHost))
            {
                try
                {
                    // With the host running, the conditions count as met exactly when
                    // RunningInstance returns null.
                    Assert.Equal(CUtilities.RunningInstance() == null, CUtilities.TestStartUpConditionsMet());
                }
                finally
                {
                    // The host is killed and awaited in finally, so it stops even when the
                    // assertion fails.
                    host.Kill();
                    host.WaitForExit();
                }
            }
        }

        [Fact]
        public void MissingCatalogueIsReported()
        {
            // The manufacturer name includes a new Guid, so no such folder can exist and the
            // lookup must throw.
            Assert.Throws<FileNotFoundException>(() => CUtilities.SetDBPath("PlugIn.exe", "No Such Manufacturer " + Guid.NewGuid()));
        }

        [Fact]
        public void CatalogueIsFoundUnderTheManufacturersFolder()
        {
            string manufacturer = "Test Manufacturer " + Guid.NewGuid();
            // The catalogue file is looked up as Catalogue.dxb in the manufacturer's folder under
            // "RalneRen PlugIns". An empty file is enough to be found, and the folder is deleted
            // in finally.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalneRen PlugIns", manufacturer);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Catalogue.dxb"), "");
            try
            {
                Assert.Equal(Path.Combine(folder, "Catalogue.dxb"), CUtilities.SetDBPath("PlugIn.exe", manufacturer));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ErrorInformationIsAppendedToTheLog()
        {
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Dialux", "RalneRen PlugIn Error Information.txt");
            string message = "Test error " + Guid.NewGuid();
            CUtilities.WritePlugInErrorInformation("Program.cs", "Main", message, "at Main()");
            string text = File.ReadAllText(log);
            Assert.Contains(message, text);
            // The search starts at this call's message, so an older entry's "Stack Trace: " in the
            // same file can't satisfy the check.
            Assert.Contains("Stack Trace: ", text.Substring(text.IndexOf(message)));
        }

        [Fact]
        public void ControlIsFoundByName()
        {
            // The button sits two levels below root, so FindControl must search nested children. A
            // name that no control has gives null.
            Panel root = new Panel();
            Panel middle = new Panel();
            Button button = new Button();
            button.Name = "Send";
            middle.Controls.Add(button);
            root.Controls.Add(middle);
            Assert.Same(button, CUtilities.FindControl(root, "Send"));
            Assert.Null(CUtilities.FindControl(root, "Missing"));
        }
    }
}
