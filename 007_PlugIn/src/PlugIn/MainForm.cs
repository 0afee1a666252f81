using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using PlugInUtilities;

namespace PlugIn
{
    /// <summary>
    /// The PlugIn's main window: one tab page for each tab that has content.
    /// </summary>
    public class MainForm : Form
    {
        private readonly TabControl m_TabControl = new TabControl();
        private readonly Dictionary<Tabs, TabPage> m_Pages = new Dictionary<Tabs, TabPage>();
        private readonly string m_DatabasePath;

        public MainForm(string databasePath)
        {
            m_DatabasePath = databasePath;
            Text = "RalneRen PlugIn - " + ConfigurationManager.AppSettings["Manufacturer"];
            Size = new Size(900, 650);

            string fontSize = ConfigurationManager.AppSettings["FontSize"] ?? string.Empty;
            string fontStyle = ConfigurationManager.AppSettings["FontStyle"] ?? string.Empty;
            if (CUtilities.GetFontSizeFromString(fontSize) > 0)
            {
                Font = new Font(Font.FontFamily, CUtilities.GetFontSizeFromString(fontSize), CUtilities.GetFontStyleFromString(fontStyle));
            }
            string fontColor = ConfigurationManager.AppSettings["FontColor"];
            if (!string.IsNullOrEmpty(fontColor))
            {
                ForeColor = CUtilities.GetColorFromString(fontColor);
            }

            foreach (Tabs tab in new Tabs[] { Tabs.Search, Tabs.Detail, Tabs.Manuf })
            {
                TabPage page = new TabPage(tab.ToString());
                page.Name = tab.ToString();
                m_Pages.Add(tab, page);
                m_TabControl.TabPages.Add(page);
            }
            m_TabControl.Dock = DockStyle.Fill;
            Controls.Add(m_TabControl);

            m_TabControl.SelectedTab = m_Pages[CUtilities.GetStartTabFromString(ConfigurationManager.AppSettings["StartTab"] ?? string.Empty)];
        }
    }
}
