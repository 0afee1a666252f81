/*
 * Builds the PlugIn's three-tab window from a database supporter and a search profile, taking the
 * caption, font, colour and start tab from the app settings. The Search page shows one box for
 * each profile criterion that is not an id. Each selection change in the search container asks the
 * supporter for a result table of the remaining article ids, which is bound to the grid. Selecting
 * the Detail tab while a grid row is current loads that row's article, and the two send buttons
 * pass the shown article id to the supporter. The Manuf page is filled once, at construction, from
 * the first manufacturer info read over the supporter's connection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NewDatabaseSupport;
using PlugInUtilities;
using SearchTableWorks;
using Structure;

namespace PlugIn
{
    /// <summary>
    /// The PlugIn's main window: the search for articles of the catalogue, the details of the chosen article
    /// and the manufacturer's information, one tab page each.
    /// </summary>
    public class MainForm : Form
    {
        private readonly TabControl m_TabControl = new TabControl();
        /// <summary>
        /// Maps each tab value to its page; the constructor, the tab handler and the fill methods
        /// all find pages through this map, so every key they use must be added in the constructor
        /// loop.
        /// </summary>
        private readonly Dictionary<Tabs, TabPage> m_Pages = new Dictionary<Tabs, TabPage>();
        private readonly NewDbSupporter m_DbSupporter;
        private readonly SearchTableProfile m_Profile;
        private readonly int m_LanguageId;

        private readonly SearchContainer m_SearchContainer = new SearchContainer();
        private readonly DataGridView m_ResultGrid = new DataGridView();
        private readonly PictureBox m_ProductPicture = new PictureBox();
        private readonly PictureBox m_LdcPicture = new PictureBox();
        private readonly Label m_ArticleLabel = new Label();
        private readonly TextBox m_Description = new TextBox();
        private readonly Label m_SendStatus = new Label();
        /// <summary>
        /// -1 means no article is shown. ShowDetail sets it, and resets it to -1 when the article
        /// is not found. The tab handler compares against it so that the same article is not loaded
        /// twice, and SendToRalneren does nothing while it is negative.
        /// </summary>
        private int m_DetailArticleId = -1;

        public MainForm(NewDbSupporter dbSupporter, SearchTableProfile profile)
        {
            m_DbSupporter = dbSupporter;
            m_Profile = profile;
            // The first language of the profile, or 0 when the profile has none; every query of
            // the form uses this one language.
            m_LanguageId = profile.Languages.Count > 0 ? profile.Languages[0] : 0;
            Text = "RalneRen PlugIn - " + ConfigurationManager.AppSettings["Manufacturer"];
            Size = new Size(900, 650);

            string fontSize = ConfigurationManager.AppSettings["FontSize"] ?? string.Empty;
            string fontStyle = ConfigurationManager.AppSettings["FontStyle"] ?? string.Empty;
            // The font is replaced only when the configured size parses to more than 0, so a
            // missing or bad setting keeps the default font; the style is parsed only in that
            // case.
            if (CUtilities.GetFontSizeFromString(fontSize) > 0)
            {
                Font = new Font(Font.FontFamily, CUtilities.GetFontSizeFromString(fontSize), CUtilities.GetFontStyleFromString(fontStyle));
            }
            string fontColor = ConfigurationManager.AppSettings["FontColor"];
            if (!string.IsNullOrEmpty(fontColor))
            {
                ForeColor = CUtilities.GetColorFromString(fontColor);
            }

            // The pages are added in the fixed order Search, Detail, Manuf, and each page's text
            // and name are the enum name.
            foreach (Tabs tab in new Tabs[] { Tabs.Search, Tabs.Detail, Tabs.Manuf })
            {
                TabPage page = new TabPage(tab.ToString());
                page.Name = tab.ToString();
                m_Pages.Add(tab, page);
                m_TabControl.TabPages.Add(page);
            }
            m_TabControl.Dock = DockStyle.Fill;
            Controls.Add(m_TabControl);

            // The pages are filled before the tab handler is attached. FillManufPage opens the
            // supporter's connection here in the constructor, so a catalogue read failure surfaces
            // as an exception from new MainForm.
            FillSearchPage();
            FillDetailPage();
            FillManufPage();

            m_TabControl.SelectedIndexChanged += TabControl_SelectedIndexChanged;
            // The configured start tab must be one of the three keys added above, because the
            // dictionary lookup throws for any other value. The handler is attached first, so
            // starting on Detail runs it at once; with no current grid row it then does nothing.
            m_TabControl.SelectedTab = m_Pages[CUtilities.GetStartTabFromString(ConfigurationManager.AppSettings["StartTab"] ?? string.Empty)];
        }

        #region Search

        /// <summary>
        /// One search box for each criterion of the profile that has texts or numbers, and the grid of the found articles
        /// </summary>
        private void FillSearchPage()
        {
            m_SearchContainer.Dock = DockStyle.Left;
            m_SearchContainer.Width = 260;
            m_SearchContainer.AutoScroll = true;
            int top = 8;
            // Criteria of the ID type are skipped without moving top. Each shown criterion takes
            // 50 px: its label sits at top and its box at top + 18, so the third shown criterion
            // has its label at 108 and its box at 126.
            foreach (KeyValuePair<ProductParts, SearchCategories> criterion in m_Profile.Criteria)
            {
                CategoryType type = GetCategoryType(criterion.Value);
                if (type == CategoryType.ID)
                {
                    continue;
                }
                Label label = new Label();
                label.Text = criterion.Key + " " + criterion.Value;
                label.SetBounds(8, top, 230, 18);
                SearchBox box = new SearchBox(criterion.Key, criterion.Value, type);
                box.DropDownStyle = ComboBoxStyle.DropDownList;
                // The box name uses the same part_category form as the result grid's column names,
                // for example Lamp_Flux.
                box.Name = criterion.Key + "_" + criterion.Value;
                box.SetBounds(8, top + 18, 230, 24);
                m_SearchContainer.Controls.Add(label);
                m_SearchContainer.Controls.Add(box);
                top += 50;
            }

            m_ResultGrid.Dock = DockStyle.Fill;
            m_ResultGrid.ReadOnly = true;
            m_ResultGrid.AllowUserToAddRows = false;
            m_ResultGrid.AllowUserToDeleteRows = false;
            m_ResultGrid.MultiSelect = false;
            m_ResultGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_ResultGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_ResultGrid.DataBindingComplete += ResultGrid_DataBindingComplete;
            m_ResultGrid.CellDoubleClick += ResultGrid_CellDoubleClick;

            // The Fill grid is added before the Left container. The container therefore takes its
            // 260 px strip first, and the grid fills the rest of the page.
            m_Pages[Tabs.Search].Controls.Add(m_ResultGrid);
            m_Pages[Tabs.Search].Controls.Add(m_SearchContainer);

            // The handler is attached before the search table is set and the boxes are filled, so
            // a selection change raised while filling still reaches the grid.
            m_SearchContainer.SelectionChanged += SearchContainer_SelectionChanged;
            m_SearchContainer.SearchTable = m_DbSupporter.GetDataBaseSearchTable(m_LanguageId);
            m_SearchContainer.FillSearchBoxes();
        }

        /// <summary>
        /// The kind of values of a search category: ids of nodes, numbers or texts
        /// </summary>
        private static CategoryType GetCategoryType(SearchCategories category)
        {
            // Ids of nodes and files are never shown to the user, the five measure categories are
            // numbers, and every other category is treated as text.
            switch (category)
            {
                case SearchCategories.ID:
                case SearchCategories.Picture:
                case SearchCategories.Picture2:
                case SearchCategories.LDC:
                case SearchCategories.DescriptionId:
                    return CategoryType.ID;
                case SearchCategories.Flux:
                case SearchCategories.Power:
                case SearchCategories.NrLamps:
                case SearchCategories.ColorIndex:
                case SearchCategories.ProductType:
                    return CategoryType.Numeric;
                default:
                    return CategoryType.Text;
            }
        }

        private void SearchContainer_SelectionChanged(object sender, SearchContainer.SelectionChangedArgs args)
        {
            // Rebinding the grid replaces its columns and raises DataBindingComplete, which then
            // hides the id columns again.
            m_ResultGrid.DataSource = m_DbSupporter.GetResultTable(m_LanguageId, args.RemainingIds, m_Profile.Criteria);
        }

        private void ResultGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn column in m_ResultGrid.Columns)
            {
                // Only names of the form part_category can be visible: "ArticleNodeId" splits into
                // one part and is hidden, "Article_LDC" is hidden because LDC is an ID category,
                // and "Lamp_Flux" stays visible.
                string[] name = column.Name.Split('_');
                column.Visible = name.Length == 2 && GetCategoryType((SearchCategories)Enum.Parse(typeof(SearchCategories), name[1])) != CategoryType.ID;
            }
        }

        private void ResultGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is a double click on a header, which is ignored. For a data row,
            // switching to Detail raises SelectedIndexChanged, and the detail is loaded there
            // rather than here.
            if (e.RowIndex >= 0)
            {
                m_TabControl.SelectedTab = m_Pages[Tabs.Detail];
            }
        }

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // CurrentRow is null while the grid is empty. The article is loaded only when the tab
            // switches to Detail and its id differs from the one already shown.
            if (m_TabControl.SelectedTab == m_Pages[Tabs.Detail] && m_ResultGrid.CurrentRow != null)
            {
                DataRowView row = m_ResultGrid.CurrentRow.DataBoundItem as DataRowView;
                if (row != null && Convert.ToInt32(row["ArticleNodeId"]) != m_DetailArticleId)
                {
                    ShowDetail(row.Row);
                }
            }
        }

        #endregion

        #region Detail

        /// <summary>
        /// The picture, light distribution and description of the chosen article, and the buttons sending it to Ralneren
        /// </summary>
        private void FillDetailPage()
        {
            TabPage page = m_Pages[Tabs.Detail];
            m_ArticleLabel.SetBounds(10, 10, 860, 20);
            m_ArticleLabel.Text = "Choose an article on the Search tab (double click).";
            m_ProductPicture.SetBounds(10, 40, 250, 250);
            m_ProductPicture.SizeMode = PictureBoxSizeMode.Zoom;
            m_ProductPicture.BorderStyle = BorderStyle.FixedSingle;
            m_LdcPicture.SetBounds(270, 40, 250, 250);
            m_LdcPicture.SizeMode = PictureBoxSizeMode.Zoom;
            m_LdcPicture.BorderStyle = BorderStyle.FixedSingle;
            m_Description.SetBounds(10, 300, 510, 180);
            m_Description.Multiline = true;
            m_Description.ReadOnly = true;
            m_Description.ScrollBars = ScrollBars.Vertical;

            Button toProject = new Button();
            toProject.Text = "Send to project";
            toProject.SetBounds(540, 40, 200, 30);
            // Both buttons share SendToRalneren; the flag chooses the project (true) or the user
            // database (false) as the target, and it also chooses the status text.
            toProject.Click += delegate { SendToRalneren(true); };
            Button toUserDatabase = new Button();
            toUserDatabase.Text = "Send to user database";
            toUserDatabase.SetBounds(540, 80, 200, 30);
            toUserDatabase.Click += delegate { SendToRalneren(false); };
            m_SendStatus.SetBounds(540, 120, 320, 40);

            page.Controls.AddRange(new Control[] { m_ArticleLabel, m_ProductPicture, m_LdcPicture, m_Description, toProject, toUserDatabase, m_SendStatus });
        }

        private void ShowDetail(DataRow row)
        {
            // The id is stored before the lookup and reset to -1 on failure, so the send buttons
            // stay idle and the next selection of the same row tries again.
            m_DetailArticleId = Convert.ToInt32(row["ArticleNodeId"]);
            m_SendStatus.Text = string.Empty;
            if (!m_DbSupporter.GetSelectedArticle(m_DetailArticleId, m_LanguageId))
            {
                m_ArticleLabel.Text = "The article was not found in the catalogue.";
                m_DetailArticleId = -1;
                return;
            }
            m_ArticleLabel.Text = m_DbSupporter.SelectedArticle.GetNumber(m_LanguageId) + "  " + m_DbSupporter.SelectedArticle.GetName(m_LanguageId);
            m_ProductPicture.Image = m_DbSupporter.GetProductImage(m_DetailArticleId, m_LanguageId);
            // The light distribution image is cleared first, so an article without an Article_LDC
            // value does not keep the previous article's image. The box width is passed to size
            // the new image.
            m_LdcPicture.Image = null;
            if (row.Table.Columns.Contains("Article_LDC") && row["Article_LDC"] != DBNull.Value)
            {
                m_LdcPicture.Image = m_DbSupporter.GetProductLdc(Convert.ToInt32(row["Article_LDC"]), m_LanguageId, m_LdcPicture.Width);
            }
            m_Description.Text = m_DbSupporter.GetProductDescription(m_DetailArticleId, m_LanguageId);
        }

        private void SendToRalneren(bool toProject)
        {
            if (m_DetailArticleId < 0)
            {
                return;
            }
            try
            {
                bool sent = m_DbSupporter.SendSelectedArticleToRalneren(m_DetailArticleId, m_LanguageId, toProject);
                // False from the supporter means the article was not found; true gives a message
                // for the chosen target.
                m_SendStatus.Text = !sent ? "The article was not found in the catalogue."
                    : toProject ? "Sent to Ralneren's project." : "Sent to Ralneren's user database.";
            }
            catch (Exception ex)
            {
                // The error is logged and shown in the status label, and the form stays open.
                CUtilities.WritePlugInErrorInformation("MainForm.cs", "SendToRalneren", ex.Message, ex.StackTrace);
                m_SendStatus.Text = "Sending failed: " + ex.Message;
            }
        }

        #endregion

        #region Manuf

        /// <summary>
        /// The manufacturer's information from the catalogue, with its mail and web links
        /// </summary>
        private void FillManufPage()
        {
            TabPage page = m_Pages[Tabs.Manuf];
            // The connection is opened only for this one read and is closed in finally even when
            // the read throws.
            m_DbSupporter.OpenCon();
            List<ManufacturerInfo> infos;
            try
            {
                infos = m_DbSupporter.Dba.GetManufacturerInfoList(false);
            }
            finally
            {
                m_DbSupporter.CloseCon();
            }
            // When there is no manufacturer info, the Manuf page stays empty.
            if (infos.Count == 0)
            {
                return;
            }
            // Only the first info of the list is shown.
            ManufacturerInfo info = infos[0];

            PictureBox logo = new PictureBox();
            logo.SetBounds(10, 10, 200, 100);
            logo.SizeMode = PictureBoxSizeMode.Zoom;
            // The logo in the form's language is used, or else the one of language 0; with
            // neither, or without content, the box stays blank.
            File logoFile = info.GetLogo(m_LanguageId) ?? info.GetLogo(0);
            if (logoFile != null && logoFile.BinaryContent != null)
            {
                logo.Image = Helper.Bytes2Image(logoFile.BinaryContent);
            }

            Label name = new Label();
            name.Text = info.GetName(m_LanguageId);
            // The name uses the form's font family, 4 points larger and bold.
            name.Font = new Font(Font.FontFamily, Font.Size + 4, FontStyle.Bold);
            name.SetBounds(220, 10, 600, 30);
            Label address = new Label();
            address.Text = info.GetAdress(m_LanguageId);
            address.SetBounds(220, 45, 600, 60);

            LinkLabel mail = new LinkLabel();
            mail.Text = info.GetEmailAdress(m_LanguageId);
            mail.SetBounds(220, 110, 600, 20);
            // The handlers read the label text at click time, not when they are attached.
            mail.LinkClicked += delegate { CUtilities.StartApplication(mail.Text, string.Empty, CUtilities.WindowStyle.Norm, false, true); };
            LinkLabel web = new LinkLabel();
            web.Text = info.GetURL(m_LanguageId);
            web.SetBounds(220, 135, 600, 20);
            web.LinkClicked += delegate { CUtilities.StartApplication(web.Text, string.Empty, CUtilities.WindowStyle.Norm, false, false); };

            TextBox description = new TextBox();
            description.Multiline = true;
            description.ReadOnly = true;
            description.Text = info.GetDescription(m_LanguageId);
            description.SetBounds(10, 170, 810, 200);

            page.Controls.AddRange(new Control[] { logo, name, address, mail, web, description });
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The form owns the supporter and disposes it with itself, so Program does not
                // dispose it after Application.Run returns.
                m_DbSupporter.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
