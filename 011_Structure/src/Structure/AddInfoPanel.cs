/*
 * Provides a tabbed WinForms panel for attaching up to five PDFs, five pictures and ten short
 * texts to a luminaire part or a group, with PDFs and pictures kept per language. The constructors
 * check the license to decide which tabs stay. The Load handler reads slot captions from tool
 * settings and binds the file-picker combos to database lists. LoadLuminaireContent copies a
 * part's existing files and texts into per-slot dictionaries and text boxes. Combos, open buttons,
 * delete buttons and drag-and-drop each change one dictionary entry keyed by a selected language
 * and raise DataChanged. Save and SaveToGroup write the changes back, using a File's VolatileTag
 * and a text box's Tag to tell which slots were touched.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using DBStructureCommon;
using Path = System.IO.Path;

namespace Structure
{
    /// <summary>
    /// All editing state lives in ten File dictionaries and in the Text and Tag of ten text boxes.
    /// The working order is Reset, then LoadLuminaireContent, then user edits, then Save or
    /// SaveToGroup. Loading only ever adds entries, so a reused panel must be reset first or old
    /// entries stay and block new ones.
    /// </summary>
    public class AddInfoPanel : BasicToolPanel
    {
        #region Private Fields

        /// <summary>
        /// Database accessor built from the path given to the three-argument constructor. Each
        /// caller opens the connection just before its queries and closes it just after.
        /// </summary>
        private DBA DB;

        /// <summary>
        /// True when the license grants the files feature for this part kind. When false, the PDF
        /// and picture tabs are removed and Save leaves every file of the part alone, even if the
        /// dictionaries hold entries.
        /// </summary>
        private bool m_HasAdditionalFiles = false;
        /// <summary>
        /// Same for the texts feature. It decides whether the texts tab stays and whether Save
        /// touches the part's LangDepInfos at all.
        /// </summary>
        private bool m_HasAdditionalTexts = false;
        /// <summary>
        /// Set only by the three-argument constructor. In multi mode untouched slots show the
        /// "{unchanged}" marker instead of staying empty.
        /// </summary>
        private bool m_MuliMode;

        /// <summary>
        /// One dictionary per PDF slot, keyed by language ID, where 0 is the Default entry of the
        /// language list. Each value is the File Save writes for that slot and language. Its
        /// VolatileTag tells Save what to do: null leaves the part as it is, true replaces the
        /// part's matching file with a clone of the entry, and false removes the part's matching
        /// file and adds nothing.
        /// </summary>
        private Dictionary<int, File> m_LangDepPDF1 = new Dictionary<int, File>();
        private Dictionary<int, File> m_LangDepPDF2 = new Dictionary<int, File>();
        private Dictionary<int, File> m_LangDepPDF3 = new Dictionary<int, File>();
        private Dictionary<int, File> m_LangDepPDF4 = new Dictionary<int, File>();
        private Dictionary<int, File> m_LangDepPDF5 = new Dictionary<int, File>();

        /// <summary>
        /// Picture slots, keyed by language ID the same way. They follow the same VolatileTag rules
        /// as the PDF dictionaries and also supply the bytes that are decoded for the thumbnails.
        /// </summary>
        private Dictionary<int, File> m_LangDepPic1 = new Dictionary<int, File>();
        private Dictionary<int, File> m_LangDepPic2 = new Dictionary<int, File>();
        private Dictionary<int, File> m_LangDepPic3 = new Dictionary<int, File>();
        private Dictionary<int, File> m_LangDepPic4 = new Dictionary<int, File>();
        private Dictionary<int, File> m_LangDepPic5 = new Dictionary<int, File>();

        /// <summary>
        /// Part kind. Empty, "Lamp" and "Group" each select their own pair of license features. The
        /// value is also appended to every label option key, so "LabelPDF1" becomes "LabelPDF1Lamp"
        /// in a lamp panel. Any other value leaves both license flags false, and all three tabs are
        /// then removed.
        /// </summary>
        private string m_Part = string.Empty;
        /// <summary>
        /// Text put into untouched slot boxes: "{unchanged}" in multi mode, otherwise empty. Init
        /// writes it while Loading is true, so it never marks a text box as edited, and an
        /// untouched marker is never saved.
        /// </summary>
        private string m_UnchangedIndicator = string.Empty;
        #endregion

        #region Private Events

        // Handlers assigned to the DataChanged event.
        private EventHandler m_DataChanged;

        #endregion
        #region constructor / destructure

        /// <summary>
        /// Panel for the base part kind with multi mode off. It passes an empty part to the
        /// three-argument constructor.
        /// </summary>
        public AddInfoPanel(string dbPath) : this(dbPath, string.Empty) { }

        /// <summary>
        /// Panel for a named part kind with multi mode off.
        /// </summary>
        public AddInfoPanel(string dbPath, string part):this(dbPath, part, false) { }

        /// <summary>
        /// Main constructor. It builds the controls, picks the license flags by part kind, creates
        /// the database accessor and removes tabs the license does not cover, then runs Init to
        /// reset every slot. The tab removal has to come after InitializeComponent, because the tab
        /// pages exist only from then on.
        /// </summary>
        public AddInfoPanel(string dbPath, string part, bool multiMode)
        {
            InitializeComponent();
            m_MuliMode = multiMode;
            // Only multi mode sets a marker; single mode keeps the empty default.
            if (m_MuliMode) m_UnchangedIndicator = "{unchanged}";
            m_Part = part;
            // The license key is read once and tested against the feature pair that matches
            // m_Part. The cast expects the option to hold a string.
            string licenseKey = (String)ToolSettingsAccess.GetOption("LicenseKey");
            if (m_Part == string.Empty)
            {
                // Base part kind: general files and texts features.
                m_HasAdditionalFiles = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalFiles);
                m_HasAdditionalTexts = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalTexts);
            }
            else if (m_Part == "Lamp")
            {
                // Lamp panels use their own pair of features.
                m_HasAdditionalFiles = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalFilesLamp);
                m_HasAdditionalTexts = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalTextsLamp);
            }
            else if (m_Part == "Group")
            {
                // Group panels use their own pair of features.
                m_HasAdditionalFiles = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalFilesGroup);
                m_HasAdditionalTexts = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalTextsGroup);
            }

            // Created before Init and before the Load handler, which queries the file lists
            // through it.
            DB = new DBA(dbPath);
            // The Contains checks mean a page that is already gone causes no error. PDFs and
            // pictures share one feature flag, so their two pages are removed together.
            if (!m_HasAdditionalFiles)
            {
                if (tabInformation.TabPages.Contains(tabPDFs)) tabInformation.TabPages.Remove(tabPDFs);
                if (tabInformation.TabPages.Contains(tabPictures)) tabInformation.TabPages.Remove(tabPictures);
            }
            // Only the texts page depends on the texts feature.
            if (!m_HasAdditionalTexts)
                if (tabInformation.TabPages.Contains(tabTexts)) tabInformation.TabPages.Remove(tabTexts);
            // Init runs last, so dictionaries, boxes and combos start empty (or show the marker)
            // whatever the designer set.
            Init();

        }

        /// <summary>
        /// Parameterless constructor. It repeats the license and tab logic of the main constructor
        /// without a part name, so m_MuliMode stays false.
        /// </summary>
        public AddInfoPanel()
        {
            InitializeComponent();
            string licenseKey = (String)ToolSettingsAccess.GetOption("LicenseKey");
            // m_Part still holds its initial empty value here, so this first branch is the one
            // taken; the Lamp and Group branches cannot match in this constructor.
            if (m_Part == string.Empty)
            {
                m_HasAdditionalFiles = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalFiles);
                m_HasAdditionalTexts = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalTexts);
            }
            else if (m_Part == "Lamp")
            {
                m_HasAdditionalFiles = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalFilesLamp);
                m_HasAdditionalTexts = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalTextsLamp);
            }
            else if (m_Part == "Group")
            {
                m_HasAdditionalFiles = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalFilesGroup);
                m_HasAdditionalTexts = ToolLicense.HasLicenseFeature(licenseKey, LicenseFeatures1.AdditionalTextsGroup);
            }
            // Same tab removal rule as the main constructor: no files feature removes both the PDF
            // and picture pages.
            if (!m_HasAdditionalFiles)
            {
                if (tabInformation.TabPages.Contains(tabPDFs)) tabInformation.TabPages.Remove(tabPDFs);
                if (tabInformation.TabPages.Contains(tabPictures)) tabInformation.TabPages.Remove(tabPictures);
            }
            if (!m_HasAdditionalTexts)
                if (tabInformation.TabPages.Contains(tabTexts)) tabInformation.TabPages.Remove(tabTexts);
            // Resets all slots, as in the main constructor.
            Init();
        }

        #endregion constructor

        #region Public Events

        /// <summary>
        /// Raised by every edit handler after Changed is set, so a host can react to unsaved edits.
        /// Loading, Init, Reset and language switches do not raise it.
        /// </summary>
        public event EventHandler DataChanged
        {
            // The Synchronized attribute makes add and remove lock on the panel instance. Two
            // threads subscribing at once therefore cannot lose a handler while Delegate.Combine
            // or Delegate.Remove rebuilds the invocation list.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_DataChanged = (EventHandler)System.Delegate.Combine(m_DataChanged, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_DataChanged = (EventHandler)System.Delegate.Remove(m_DataChanged, value); }
        }

        
        #endregion
        #region Public Methods

        /// <summary>
        /// Lets the part-based loader read a group. Each ContentList entry goes into a temporary
        /// Article by content type, Files or LanguageDependentInformation, and any other content is
        /// skipped. Because the article holds references to the group's own objects, the
        /// dictionaries end up holding the group's File instances, and later slot edits change
        /// those objects directly.
        /// </summary>
        public void LoadLuminaireContentFromGroup(Structure.Group group)
        {
            Article art = new Article();
            // Cleared so that only the group's content reaches the loader, whatever a new Article
            // starts with.
            art.Files.Clear();
            art.LangDepInfos.Clear();
            foreach (NumberedObject no in group.ContentList)
            {
                // An entry may be neither type; it then matches neither test and is not loaded.
                if (no.Content is File) 
                    art.Files.Add((File)no.Content);
                if (no.Content is LanguageDependentInformation)
                    art.LangDepInfos.Add((LanguageDependentInformation)no.Content);
            }
            // The article is then treated like any luminaire part.
            LoadLuminaireContent(art);
        }

        /// <summary>
        /// Fills the dictionaries and boxes from a part. A file counts only if it has the
        /// AdditionalInfo sub type and the PDF or Picture category. Its InternalName ("PDF1" to
        /// "PDF5", "Pic1" to "Pic5") picks the slot, and its LanguageID is the key. The first file
        /// for a slot and language wins, because later duplicates fail the ContainsKey test.
        /// Nothing is cleared here, so call Reset before loading a different part.
        /// </summary>
        public void LoadLuminaireContent(BasicFilesObject luminairePart)
        {
            //first get the language ID
            int langID = 0;
            // The language falls back to 0 when nothing is selected, for example before the Load
            // handler has bound cmbLanguage. Any failure reading the selection is swallowed and
            // gives the same 0.
            try
            {
                if (cmbLanguage.SelectedItem != null)
                    langID = ((Item)cmbLanguage.SelectedItem).Key;
            }
            catch { }

            foreach (File file in luminairePart.Files)
            {
                // Files of any other sub type or category, and null entries, are passed over
                // without effect.
                if (file != null && file.NodeSubType == (int)NodeSubTypes.AdditionalInfo && file.FileCategory == (int)FileCategories.PDF) //PDF
                {
                    if (file.InternalName == "PDF1" && !m_LangDepPDF1.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPDF1.Add(file.LanguageID, file);
                        // Only the file in the selected language is shown; the others wait in the
                        // dictionary until cmbLanguage switches to them. Example: with Default (0)
                        // selected, a PDF1 file in language 7 is stored under key 7, and txtPDF1
                        // keeps its previous text.
                        if (langID == file.LanguageID) 
                            txtPDF1.Text = file.FileName;
                    }
                    if (file.InternalName == "PDF2" && !m_LangDepPDF2.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPDF2.Add(file.LanguageID, file);
                        if (langID == file.LanguageID) 
                            txtPDF2.Text = file.FileName;
                    }
                    if (file.InternalName == "PDF3" && !m_LangDepPDF3.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPDF3.Add(file.LanguageID, file);
                        if (langID == file.LanguageID) 
                            txtPDF3.Text = file.FileName;
                    }
                    if (file.InternalName == "PDF4" && !m_LangDepPDF4.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPDF4.Add(file.LanguageID, file);
                        if (langID == file.LanguageID) 
                            txtPDF4.Text = file.FileName;
                    }
                    if (file.InternalName == "PDF5" && !m_LangDepPDF5.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPDF5.Add(file.LanguageID, file);
                        if (langID == file.LanguageID) 
                            txtPDF5.Text = file.FileName;
                    }
                }
                // Picture files follow the same slot and first-wins rules as PDFs.
                if (file != null && file.NodeSubType == (int)NodeSubTypes.AdditionalInfo && file.FileCategory == (int)FileCategories.Picture) //Picture
                {
                    if (file.InternalName == "Pic1" && !m_LangDepPic1.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPic1.Add(file.LanguageID, file);
                        // The same language ID from cmbLanguage decides which picture is shown.
                        // Its stored bytes are decoded through Helper.Bytes2Image for the
                        // thumbnail.
                        if (langID == file.LanguageID)
                        {
                            txtPic1.Text = file.FileName;
                            pic1.Image = Helper.Bytes2Image(file.BinaryContent);
                        }
                    }
                    if (file.InternalName == "Pic2" && !m_LangDepPic2.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPic2.Add(file.LanguageID, file);
                        if (langID == file.LanguageID) 
                        {
                            txtPic2.Text = file.FileName;
                            pic2.Image = Helper.Bytes2Image(file.BinaryContent);
                        }
                    }
                    if (file.InternalName == "Pic3" && !m_LangDepPic3.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPic3.Add(file.LanguageID, file);
                        if (langID == file.LanguageID) 
                        {
                            txtPic3.Text = file.FileName;
                            pic3.Image = Helper.Bytes2Image(file.BinaryContent);
                        }
                    }
                    if (file.InternalName == "Pic4" && !m_LangDepPic4.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPic4.Add(file.LanguageID, file);
                        if (langID == file.LanguageID) 
                        {
                            txtPic4.Text = file.FileName;
                            pic4.Image = Helper.Bytes2Image(file.BinaryContent);
                        }
                    }
                    if (file.InternalName == "Pic5" && !m_LangDepPic5.ContainsKey(file.LanguageID))
                    {
                        m_LangDepPic5.Add(file.LanguageID, file);
                        if (langID == file.LanguageID) 
                        {
                            txtPic5.Text = file.FileName;
                            pic5.Image = Helper.Bytes2Image(file.BinaryContent);
                        }
                    }
                }

            }

            // Texts are multilanguage but they still use a shortcut on the luminaire
            // as long as Dial is still using it for presentation, it has to be present in ENGLISH
            Loading = true;
            // Loading stays true for this whole loop, so filling the boxes does not run
            // Text_TextChanged. That handler would set Tag and make Save rewrite every loaded
            // text. Only entries with LangID 0 and DialDefined 1 are shown. Information types 12
            // to 21 go to txtText1 to txtText10 in order, and a later entry of the same type
            // overwrites an earlier one in its box.
            foreach (LanguageDependentInformation langDepInfo in luminairePart.LangDepInfos)
            {
                // Each test repeats the null check, so a null entry is skipped by all ten.
                if (langDepInfo != null && langDepInfo.InformationTypeID == 12 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText1.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 13 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText2.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 14 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText3.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 15 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText4.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 16 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText5.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 17 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText6.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 18 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText7.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 19 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText8.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 20 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText9.Text = langDepInfo.Content;
                }
                if (langDepInfo != null && langDepInfo.InformationTypeID == 21 && langDepInfo.DialDefined == 1 && langDepInfo.LangID == 0)
                {
                    txtText10.Text = langDepInfo.Content;
                }
            }
            // From here on, typing in a text box marks it as edited again.
            Loading = false;
        }

        /// <summary>
        /// Puts the panel back into its unloaded state. It creates new empty dictionaries, writes
        /// the marker (or empty text) into every slot box, sets the text boxes' Tags to null and
        /// clears the file combo selections. All of this runs under Loading, so no edit handler
        /// records a change.
        /// </summary>
        private void Init()
        {
            Loading = true;
            // New dictionaries replace the old ones, dropping every entry together with its
            // VolatileTag. Because the text Tags are also nulled below, a Save straight after
            // Reset changes nothing.
            m_LangDepPDF1 = new Dictionary<int, File>();
            m_LangDepPDF2 = new Dictionary<int, File>();
            m_LangDepPDF3 = new Dictionary<int, File>();
            m_LangDepPDF4 = new Dictionary<int, File>();
            m_LangDepPDF5 = new Dictionary<int, File>();

            m_LangDepPic1 = new Dictionary<int, File>();
            m_LangDepPic2 = new Dictionary<int, File>();
            m_LangDepPic3 = new Dictionary<int, File>();
            m_LangDepPic4 = new Dictionary<int, File>();
            m_LangDepPic5 = new Dictionary<int, File>();

            // Writing Text while Loading is true does not reach the Tag logic in Text_TextChanged,
            // so these boxes count as untouched.
            txtText1.Text = m_UnchangedIndicator;
            txtText2.Text = m_UnchangedIndicator;
            txtText3.Text = m_UnchangedIndicator;
            txtText4.Text = m_UnchangedIndicator;
            txtText5.Text = m_UnchangedIndicator;
            txtText6.Text = m_UnchangedIndicator;
            txtText7.Text = m_UnchangedIndicator;
            txtText8.Text = m_UnchangedIndicator;
            txtText9.Text = m_UnchangedIndicator;
            txtText10.Text = m_UnchangedIndicator;

            // The PDF and picture boxes have no TextChanged handler; the marker here only shows
            // which slots have nothing stored.
            txtPDF1.Text = m_UnchangedIndicator;
            txtPDF2.Text = m_UnchangedIndicator;
            txtPDF3.Text = m_UnchangedIndicator;
            txtPDF4.Text = m_UnchangedIndicator;
            txtPDF5.Text = m_UnchangedIndicator;
            
            txtPic1.Text = m_UnchangedIndicator;
            txtPic2.Text = m_UnchangedIndicator;
            txtPic3.Text = m_UnchangedIndicator;
            txtPic4.Text = m_UnchangedIndicator;
            txtPic5.Text = m_UnchangedIndicator;

            // A null Tag means the text slot is untouched. Save only removes or writes texts whose
            // box has a non-null Tag.
            txtText1.Tag = null;
            txtText2.Tag = null;
            txtText3.Tag = null;
            txtText4.Tag = null;
            txtText5.Tag = null;
            txtText6.Tag = null;
            txtText7.Tag = null;
            txtText8.Tag = null;
            txtText9.Tag = null;
            txtText10.Tag = null;
            

            // Setting -1 runs the combo handlers, which return at once for a negative index, so no
            // file is fetched.
            cmbPDF1.SelectedIndex = -1;
            cmbPDF2.SelectedIndex = -1;
            cmbPDF3.SelectedIndex = -1;
            cmbPDF4.SelectedIndex = -1;
            cmbPDF5.SelectedIndex = -1;

            cmbPic1.SelectedIndex = -1;
            cmbPic2.SelectedIndex = -1;
            cmbPic3.SelectedIndex = -1;
            cmbPic4.SelectedIndex = -1;
            cmbPic5.SelectedIndex = -1;
            // The picture dialog starts in the configured PicPath folder when that option is set;
            // a null or empty value keeps the dialog's default.
            string picDir = (String)ToolSettingsAccess.GetOption("PicPath");
            if (!string.IsNullOrEmpty(picDir)) openPictureDialog.InitialDirectory = picDir;
            Loading = false;
        }

        /// <summary>
        /// Public way to run Init. Call it before loading a different part, because
        /// LoadLuminaireContent only adds to the dictionaries and never replaces an existing key.
        /// </summary>
        public void Reset()
        {
            Init();
        }

        #endregion

        #region Private Event Handlers

        /// <summary>
        /// Runs once when the panel first loads. It sets captions, reads one label per slot from
        /// tool settings, hides slots without a label, binds the ten file combos to database lists
        /// and fills both language combos. In the designer it returns at once, so neither settings
        /// nor database are touched there.
        /// </summary>
        private void AddInfoPanel_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            // Loading is held for the whole method, so binding and clearing the combos is not
            // taken as a user edit.
            Loading = true;
            // Labels start empty so that a failing settings lookup below leaves the slot hidden
            // instead of showing the designer caption.
            labelText1.Text = string.Empty;
            labelText2.Text = string.Empty;
            labelText3.Text = string.Empty;
            labelText4.Text = string.Empty;
            labelText5.Text = string.Empty;
            labelText6.Text = string.Empty;
            labelText7.Text = string.Empty;
            labelText8.Text = string.Empty;
            labelText9.Text = string.Empty;
            labelText10.Text = string.Empty;

            labelPDF1.Text = string.Empty;
            labelPDF2.Text = string.Empty;
            labelPDF3.Text = string.Empty;
            labelPDF4.Text = string.Empty;
            labelPDF5.Text = string.Empty;

            labelPic1.Text = string.Empty;
            labelPic2.Text = string.Empty;
            labelPic3.Text = string.Empty;
            labelPic4.Text = string.Empty;
            labelPic5.Text = string.Empty;

            // Tab and language captions come from resource strings and replace the designer text.
            labelLanguage.Text = Structure.Resource1.Language;
            labelLanguagePic.Text = Structure.Resource1.Language;
            tabTexts.Text = Structure.Resource1.Texts;
            tabPictures.Text = Structure.Resource1.Picture;
            tabPDFs.Text = Structure.Resource1.PDFs;

            #region Labels
            // Each lookup has its own try, so a missing or non-string option leaves only that
            // label empty. The key includes m_Part; in a group panel the second PDF caption is
            // read from "LabelPDF2Group".
            try { labelPDF1.Text = (string)ToolSettingsAccess.GetOption("LabelPDF1" + m_Part); } catch { }
            try { labelPDF2.Text = (string)ToolSettingsAccess.GetOption("LabelPDF2" + m_Part); } catch { }
            try { labelPDF3.Text = (string)ToolSettingsAccess.GetOption("LabelPDF3" + m_Part); } catch { }
            try { labelPDF4.Text = (string)ToolSettingsAccess.GetOption("LabelPDF4" + m_Part); } catch { }
            try { labelPDF5.Text = (string)ToolSettingsAccess.GetOption("LabelPDF5" + m_Part); } catch { }
            // A slot without a caption is hidden completely, including label, box, combo and both
            // buttons, so the user can fill only configured slots.
            if (string.IsNullOrEmpty(labelPDF1.Text))
            {
                labelPDF1.Visible = false;
                txtPDF1.Visible = false;
                cmbPDF1.Visible = false;
                btnOpenPDF1.Visible = false;
                btnDeletePDF1.Visible = false;
            }
            if (string.IsNullOrEmpty(labelPDF2.Text))
            {
                labelPDF2.Visible = false;
                txtPDF2.Visible = false;
                cmbPDF2.Visible = false;
                btnOpenPDF2.Visible = false;
                btnDeletePDF2.Visible = false;
            }
            if (string.IsNullOrEmpty(labelPDF3.Text))
            {
                labelPDF3.Visible = false;
                txtPDF3.Visible = false;
                cmbPDF3.Visible = false;
                btnOpenPDF3.Visible = false;
                btnDeletePDF3.Visible = false;
            }
            if (string.IsNullOrEmpty(labelPDF4.Text))
            {
                labelPDF4.Visible = false;
                txtPDF4.Visible = false;
                cmbPDF4.Visible = false;
                btnOpenPDF4.Visible = false;
                btnDeletePDF4.Visible = false;
            }
            if (string.IsNullOrEmpty(labelPDF5.Text))
            {
                labelPDF5.Visible = false;
                txtPDF5.Visible = false;
                cmbPDF5.Visible = false;
                btnOpenPDF5.Visible = false;
                btnDeletePDF5.Visible = false;
            }

            try { labelPic1.Text = (string)ToolSettingsAccess.GetOption("LabelPic1" + m_Part); } catch { }
            try { labelPic2.Text = (string)ToolSettingsAccess.GetOption("LabelPic2" + m_Part); } catch { }
            try { labelPic3.Text = (string)ToolSettingsAccess.GetOption("LabelPic3" + m_Part); } catch { }
            try { labelPic4.Text = (string)ToolSettingsAccess.GetOption("LabelPic4" + m_Part); } catch { }
            try { labelPic5.Text = (string)ToolSettingsAccess.GetOption("LabelPic5" + m_Part); } catch { }
            // Picture slots hide their thumbnail as well.
            if (string.IsNullOrEmpty(labelPic1.Text))
            {
                labelPic1.Visible = false;
                txtPic1.Visible = false;
                cmbPic1.Visible = false;
                btnOpenPic1.Visible = false;
                btnDeletePic1.Visible = false;
                pic1.Visible = false;
            }
            if (string.IsNullOrEmpty(labelPic2.Text))
            {
                labelPic2.Visible = false;
                txtPic2.Visible = false;
                cmbPic2.Visible = false;
                btnOpenPic2.Visible = false;
                btnDeletePic2.Visible = false;
                pic2.Visible = false;
            }
            if (string.IsNullOrEmpty(labelPic3.Text))
            {
                labelPic3.Visible = false;
                txtPic3.Visible = false;
                cmbPic3.Visible = false;
                btnOpenPic3.Visible = false;
                btnDeletePic3.Visible = false;
                pic3.Visible = false;
            }
            if (string.IsNullOrEmpty(labelPic4.Text))
            {
                labelPic4.Visible = false;
                txtPic4.Visible = false;
                cmbPic4.Visible = false;
                btnOpenPic4.Visible = false;
                btnDeletePic4.Visible = false;
                pic4.Visible = false;
            }
            if (string.IsNullOrEmpty(labelPic5.Text))
            {
                labelPic5.Visible = false;
                txtPic5.Visible = false;
                cmbPic5.Visible = false;
                btnOpenPic5.Visible = false;
                btnDeletePic5.Visible = false;
                pic5.Visible = false;
            }
            // Text captions follow the same key scheme, from "LabelText1" to "LabelText10" plus
            // the part suffix.
            try { labelText1.Text = (string)ToolSettingsAccess.GetOption("LabelText1" + m_Part); } catch { }
            try { labelText2.Text = (string)ToolSettingsAccess.GetOption("LabelText2" + m_Part); } catch { }
            try { labelText3.Text = (string)ToolSettingsAccess.GetOption("LabelText3" + m_Part); } catch { }
            try { labelText4.Text = (string)ToolSettingsAccess.GetOption("LabelText4" + m_Part); } catch { }
            try { labelText5.Text = (string)ToolSettingsAccess.GetOption("LabelText5" + m_Part); } catch { }
            try { labelText6.Text = (string)ToolSettingsAccess.GetOption("LabelText6" + m_Part); } catch { }
            try { labelText7.Text = (string)ToolSettingsAccess.GetOption("LabelText7" + m_Part); } catch { }
            try { labelText8.Text = (string)ToolSettingsAccess.GetOption("LabelText8" + m_Part); } catch { }
            try { labelText9.Text = (string)ToolSettingsAccess.GetOption("LabelText9" + m_Part); } catch { }
            try { labelText10.Text = (string)ToolSettingsAccess.GetOption("LabelText10" + m_Part); } catch { }
            // For texts only the box is hidden. Its label already shows nothing, because its text
            // stayed empty.
            if (string.IsNullOrEmpty(labelText1.Text))
            {
                txtText1.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText2.Text))
            {
                txtText2.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText3.Text))
            {
                txtText3.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText4.Text))
            {
                txtText4.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText5.Text))
            {
                txtText5.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText6.Text))
            {
                txtText6.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText7.Text))
            {
                txtText7.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText8.Text))
            {
                txtText8.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText9.Text))
            {
                txtText9.Visible = false;
            }
            if (string.IsNullOrEmpty(labelText10.Text))
            {
                txtText10.Visible = false;
            }
            #endregion

            // One connection serves all ten list queries. Each combo gets its own list from a
            // separate call, so the combos do not share one data source and their selections stay
            // independent.
            DB.OpenDBConnection();
            cmbPDF1.DataSource = DB.GetFileItemList(FileCategories.PDF, false);
            cmbPDF2.DataSource = DB.GetFileItemList(FileCategories.PDF, false);
            cmbPDF3.DataSource = DB.GetFileItemList(FileCategories.PDF, false);
            cmbPDF4.DataSource = DB.GetFileItemList(FileCategories.PDF, false);
            cmbPDF5.DataSource = DB.GetFileItemList(FileCategories.PDF, false);

            // Picture combos list the Picture category the same way.
            cmbPic1.DataSource = DB.GetFileItemList(FileCategories.Picture, false);
            cmbPic2.DataSource = DB.GetFileItemList(FileCategories.Picture, false);
            cmbPic3.DataSource = DB.GetFileItemList(FileCategories.Picture, false);
            cmbPic4.DataSource = DB.GetFileItemList(FileCategories.Picture, false);
            cmbPic5.DataSource = DB.GetFileItemList(FileCategories.Picture, false);
            DB.CloseDBConnection();

            
            
            // Items show Value as their text and use Key as the value member. The file ID the
            // handlers fetch by is read from the item's Tag instead.
            cmbPDF1.DisplayMember = "Value";
            cmbPDF1.ValueMember = "Key";
            cmbPDF2.DisplayMember = "Value";
            cmbPDF2.ValueMember = "Key";
            cmbPDF3.DisplayMember = "Value";
            cmbPDF3.ValueMember = "Key";
            cmbPDF4.DisplayMember = "Value";
            cmbPDF4.ValueMember = "Key";
            cmbPDF5.DisplayMember = "Value";
            cmbPDF5.ValueMember = "Key";

            cmbPic1.DisplayMember = "Value";
            cmbPic1.ValueMember = "Key";
            cmbPic2.DisplayMember = "Value";
            cmbPic2.ValueMember = "Key";
            cmbPic3.DisplayMember = "Value";
            cmbPic3.ValueMember = "Key";
            cmbPic4.DisplayMember = "Value";
            cmbPic4.ValueMember = "Key";
            cmbPic5.DisplayMember = "Value";
            cmbPic5.ValueMember = "Key";
            // Called only after binding, so the helper works on the bound items.
            Structure.Helper.SetDropdownWidth(cmbPDF1);
            Structure.Helper.SetDropdownWidth(cmbPDF2);
            Structure.Helper.SetDropdownWidth(cmbPDF3);
            Structure.Helper.SetDropdownWidth(cmbPDF4);
            Structure.Helper.SetDropdownWidth(cmbPDF5);
            Structure.Helper.SetDropdownWidth(cmbPic1);
            Structure.Helper.SetDropdownWidth(cmbPic2);
            Structure.Helper.SetDropdownWidth(cmbPic3);
            Structure.Helper.SetDropdownWidth(cmbPic4);
            Structure.Helper.SetDropdownWidth(cmbPic5);

            // Binding selects the first item. That change was ignored because Loading is true, and
            // it is cleared here so no slot looks as if a file had been chosen.
            cmbPDF1.SelectedIndex = -1;
            cmbPDF2.SelectedIndex = -1;
            cmbPDF3.SelectedIndex = -1;
            cmbPDF4.SelectedIndex = -1;
            cmbPDF5.SelectedIndex = -1;

            cmbPic1.SelectedIndex = -1;
            cmbPic2.SelectedIndex = -1;
            cmbPic3.SelectedIndex = -1;
            cmbPic4.SelectedIndex = -1;
            cmbPic5.SelectedIndex = -1;

            // Languages come from the license. Any failure keeps this list empty, and the panel
            // then offers only Default.
            List<int> languageIDs = new List<int>();
            try
            {
                languageIDs = ToolLicense.GetLicenseLanguages((String)ToolSettingsAccess.GetOption("LicenseKey"));
            }
            catch { }
            List<Item> languageItems = new List<Item>();
            // Key 0 is the Default entry. It matches the 0 that LoadLuminaireContent falls back to
            // and the LangID that texts always use. The other keys are culture IDs whose names
            // come from CultureInfo.GetCultureInfo, which throws for an ID that is not a known
            // culture; that call is outside the try above.
            languageItems.Add(new Item(0, "Default"));
            foreach (int i in languageIDs) { languageItems.Add(new Item(i, CultureInfo.GetCultureInfo(i).DisplayName)); }
            // Binding cmbLanguage runs cmbLanguage_SelectedIndexChanged, which has no Loading
            // guard, so the PDF boxes are refreshed for the selected language here.
            cmbLanguage.DataSource = languageItems;
            cmbLanguage.DisplayMember = "Value";
            cmbLanguage.ValueMember = "Key";
            // Default is always in the list, so this test always holds and Default becomes the
            // starting language.
            if (cmbLanguage.Items.Count > 0) cmbLanguage.SelectedIndex = 0;

            // The picture language combo is bound to the same list object and also starts on
            // Default.
            cmbLanguagePic.DataSource = languageItems;
            cmbLanguagePic.DisplayMember = "Value";
            cmbLanguagePic.ValueMember = "Key";
            if (cmbLanguagePic.Items.Count > 0) cmbLanguagePic.SelectedIndex = 0;
            Loading = false;
        }

        /// <summary>
        /// Handles picking a stored PDF for slot 1 from the database list. A negative index comes
        /// from Init, a delete or a language switch and is ignored, and so are changes while
        /// Loading is set. Otherwise the file is fetched by the ID in the item's Tag and stored for
        /// the selected language with VolatileTag true, so Save replaces slot 1 in that language.
        /// </summary>
        private void cmbPDF1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPDF1.SelectedIndex < 0) return;
            if (!Loading)
            {
                // The language selected on the PDF tab is the dictionary key.
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPDF1.Text = ((Item)cmbPDF1.SelectedItem).Value;
                Changed = true;
                // Listeners are notified before the content is fetched, so at that moment the
                // dictionary may not yet hold the new entry.
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF1.Text = ((Item)cmbPDF1.SelectedItem).Value;
                try
                {
                    // A new entry gets ID -1; every handler in this panel gives that ID to entries
                    // it creates itself.
                    if (!m_LangDepPDF1.ContainsKey(langID))
                    {
                        m_LangDepPDF1.Add(langID, new File());
                        m_LangDepPDF1[langID].ID = -1;
                    }
                    // The connection is open only around the content lookup. Every call to
                    // GetFileContentUsingFileCache in this panel passes false as its second
                    // argument.
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPDF1.SelectedItem).Tag;
                    m_LangDepPDF1[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    // VolatileTag true makes Save remove the part's PDF1 in this language and add
                    // this entry in its place.
                    m_LangDepPDF1[langID].VolatileTag = true;
                    m_LangDepPDF1[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF1[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF1[langID].FileName = ((Item)cmbPDF1.SelectedItem).Value;
                    m_LangDepPDF1[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF1[langID].LanguageID = langID;
                    // InternalName and LanguageID are what Save matches against the part's files,
                    // so they are set even when the entry already existed.
                    m_LangDepPDF1[langID].InternalName = "PDF1";
                }
                catch
                {
                    // On failure the entry is marked false, so Save removes the slot's file in
                    // this language without adding a new one, and the shown name is cleared.
                    m_LangDepPDF1[langID].VolatileTag = false;
                    txtPDF1.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 2 version of the combo handler: same guards, fetch by the Tag ID, key from
        /// cmbLanguage, VolatileTag true and InternalName "PDF2".
        /// </summary>
        private void cmbPDF2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPDF2.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPDF2.Text = ((Item)cmbPDF2.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF2.Text = ((Item)cmbPDF2.SelectedItem).Value;
                try
                {
                    if (!m_LangDepPDF2.ContainsKey(langID))
                    {
                        m_LangDepPDF2.Add(langID, new File());
                        m_LangDepPDF2[langID].ID = -1;
                    }
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPDF2.SelectedItem).Tag;
                    m_LangDepPDF2[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPDF2[langID].VolatileTag = true;
                    m_LangDepPDF2[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF2[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF2[langID].FileName = ((Item)cmbPDF2.SelectedItem).Value;
                    m_LangDepPDF2[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF2[langID].LanguageID = langID;
                    m_LangDepPDF2[langID].InternalName = "PDF2";
                }
                catch
                {
                    m_LangDepPDF2[langID].VolatileTag = false;
                    txtPDF2.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 3 version of the combo handler, storing the fetched file with InternalName "PDF3".
        /// </summary>
        private void cmbPDF3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPDF3.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPDF3.Text = ((Item)cmbPDF3.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF3.Text = ((Item)cmbPDF3.SelectedItem).Value;
                try
                {
                    if (!m_LangDepPDF3.ContainsKey(langID))
                    {
                        m_LangDepPDF3.Add(langID, new File());
                        m_LangDepPDF3[langID].ID = -1;
                    }
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPDF3.SelectedItem).Tag;
                    m_LangDepPDF3[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPDF3[langID].VolatileTag = true;
                    m_LangDepPDF3[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF3[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF3[langID].FileName = ((Item)cmbPDF3.SelectedItem).Value;
                    m_LangDepPDF3[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF3[langID].LanguageID = langID;
                    m_LangDepPDF3[langID].InternalName = "PDF3";
                }
                catch
                {
                    m_LangDepPDF3[langID].VolatileTag = false;
                    txtPDF3.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 4 version of the combo handler, storing the fetched file with InternalName "PDF4".
        /// </summary>
        private void cmbPDF4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPDF4.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPDF4.Text = ((Item)cmbPDF4.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF4.Text = ((Item)cmbPDF4.SelectedItem).Value;
                try
                {
                    if (!m_LangDepPDF4.ContainsKey(langID))
                    {
                        m_LangDepPDF4.Add(langID, new File());
                        m_LangDepPDF4[langID].ID = -1;
                    }
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPDF4.SelectedItem).Tag;
                    m_LangDepPDF4[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPDF4[langID].VolatileTag = true;
                    m_LangDepPDF4[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF4[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF4[langID].FileName = ((Item)cmbPDF4.SelectedItem).Value;
                    m_LangDepPDF4[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF4[langID].LanguageID = langID;
                    m_LangDepPDF4[langID].InternalName = "PDF4";
                }
                catch
                {
                    m_LangDepPDF4[langID].VolatileTag = false;
                    txtPDF4.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 5 version of the combo handler, storing the fetched file with InternalName "PDF5".
        /// </summary>
        private void cmbPDF5_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPDF5.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPDF5.Text = ((Item)cmbPDF5.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF5.Text = ((Item)cmbPDF5.SelectedItem).Value;
                try
                {
                    if (!m_LangDepPDF5.ContainsKey(langID))
                    {
                        m_LangDepPDF5.Add(langID, new File());
                        m_LangDepPDF5[langID].ID = -1;
                    }
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPDF5.SelectedItem).Tag;
                    m_LangDepPDF5[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPDF5[langID].VolatileTag = true;
                    m_LangDepPDF5[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF5[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF5[langID].FileName = ((Item)cmbPDF5.SelectedItem).Value;
                    m_LangDepPDF5[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF5[langID].LanguageID = langID;
                    m_LangDepPDF5[langID].InternalName = "PDF5";
                }
                catch
                {
                    m_LangDepPDF5[langID].VolatileTag = false;
                    txtPDF5.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Imports a PDF from disk into slot 1 for the selected language; cancelling the dialog
        /// changes nothing. The box and FileName keep only the file name, so a chosen
        /// docs\manual.pdf shows as manual.pdf. BinaryContent holds the whole file as read by
        /// Helper.File2Bytes.
        /// </summary>
        private void btnOpenPDF1_Click(object sender, EventArgs e)
        {
            if (openPDFDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                // Changed and DataChanged are set as soon as the dialog is confirmed, before the
                // file is read.
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF1.Text = Path.GetFileName(openPDFDialog.FileName);
                try
                {
                    if (!m_LangDepPDF1.ContainsKey(langID))
                    {
                        m_LangDepPDF1.Add(langID, new File());
                        m_LangDepPDF1[langID].ID = -1;
                    }
                    // VolatileTag is set before the read, so a read failure falls into the catch,
                    // which turns it to false.
                    m_LangDepPDF1[langID].VolatileTag = true;
                    m_LangDepPDF1[langID].BinaryContent = Helper.File2Bytes(openPDFDialog.FileName);
                    m_LangDepPDF1[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF1[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF1[langID].FileName = Path.GetFileName(openPDFDialog.FileName);
                    m_LangDepPDF1[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF1[langID].LanguageID = langID;
                    m_LangDepPDF1[langID].InternalName = "PDF1";
                }
                catch
                {
                    // A file that cannot be read marks the slot for removal and clears the shown
                    // name.
                    m_LangDepPDF1[langID].VolatileTag = false;
                    txtPDF1.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 2 import from disk, same steps as slot 1 with InternalName "PDF2".
        /// </summary>
        private void btnOpenPDF2_Click(object sender, EventArgs e)
        {
            if (openPDFDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF2.Text = Path.GetFileName(openPDFDialog.FileName);
                try
                {
                    if (!m_LangDepPDF2.ContainsKey(langID))
                    {
                        m_LangDepPDF2.Add(langID, new File());
                        m_LangDepPDF2[langID].ID = -1;
                    }
                    m_LangDepPDF2[langID].VolatileTag = true;
                    m_LangDepPDF2[langID].BinaryContent = Helper.File2Bytes(openPDFDialog.FileName);
                    m_LangDepPDF2[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF2[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF2[langID].FileName = Path.GetFileName(openPDFDialog.FileName);
                    m_LangDepPDF2[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF2[langID].LanguageID = langID;
                    m_LangDepPDF2[langID].InternalName = "PDF2";
                }
                catch
                {
                    m_LangDepPDF2[langID].VolatileTag = false;
                    txtPDF2.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 3 import from disk, same steps as slot 1 with InternalName "PDF3".
        /// </summary>
        private void btnOpenPDF3_Click(object sender, EventArgs e)
        {
            if (openPDFDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF3.Text = Path.GetFileName(openPDFDialog.FileName);
                try
                {
                    if (!m_LangDepPDF3.ContainsKey(langID))
                    {
                        m_LangDepPDF3.Add(langID, new File());
                        m_LangDepPDF3[langID].ID = -1;
                    }
                    m_LangDepPDF3[langID].VolatileTag = true;
                    m_LangDepPDF3[langID].BinaryContent = Helper.File2Bytes(openPDFDialog.FileName);
                    m_LangDepPDF3[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF3[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF3[langID].FileName = Path.GetFileName(openPDFDialog.FileName);
                    m_LangDepPDF3[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF3[langID].LanguageID = langID;
                    m_LangDepPDF3[langID].InternalName = "PDF3";
                }
                catch
                {
                    m_LangDepPDF3[langID].VolatileTag = false;
                    txtPDF3.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 4 import from disk, same steps as slot 1 with InternalName "PDF4".
        /// </summary>
        private void btnOpenPDF4_Click(object sender, EventArgs e)
        {
            if (openPDFDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF4.Text = Path.GetFileName(openPDFDialog.FileName);
                try
                {
                    if (!m_LangDepPDF4.ContainsKey(langID))
                    {
                        m_LangDepPDF4.Add(langID, new File());
                        m_LangDepPDF4[langID].ID = -1;
                    }
                    m_LangDepPDF4[langID].VolatileTag = true;
                    m_LangDepPDF4[langID].BinaryContent = Helper.File2Bytes(openPDFDialog.FileName);
                    m_LangDepPDF4[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF4[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF4[langID].FileName = Path.GetFileName(openPDFDialog.FileName);
                    m_LangDepPDF4[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF4[langID].LanguageID = langID;
                    m_LangDepPDF4[langID].InternalName = "PDF4";
                }
                catch
                {
                    m_LangDepPDF4[langID].VolatileTag = false;
                    txtPDF4.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 5 import from disk, same steps as slot 1 with InternalName "PDF5".
        /// </summary>
        private void btnOpenPDF5_Click(object sender, EventArgs e)
        {
            if (openPDFDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                txtPDF5.Text = Path.GetFileName(openPDFDialog.FileName);
                try
                {
                    if (!m_LangDepPDF5.ContainsKey(langID))
                    {
                        m_LangDepPDF5.Add(langID, new File());
                        m_LangDepPDF5[langID].ID = -1;
                    }
                    m_LangDepPDF5[langID].VolatileTag = true;
                    m_LangDepPDF5[langID].BinaryContent = Helper.File2Bytes(openPDFDialog.FileName);
                    m_LangDepPDF5[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPDF5[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPDF5[langID].FileName = Path.GetFileName(openPDFDialog.FileName);
                    m_LangDepPDF5[langID].FileCategory = (int)FileCategories.PDF;
                    m_LangDepPDF5[langID].LanguageID = langID;
                    m_LangDepPDF5[langID].InternalName = "PDF5";
                }
                catch
                {
                    m_LangDepPDF5[langID].VolatileTag = false;
                    txtPDF5.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Writes the panel's state into a part. For files, each dictionary entry with a non-null
        /// VolatileTag first removes every part file with the same category, InternalName and
        /// LanguageID, then adds a clone of the entry if the tag is true. Example: PDF1 in language
        /// 0 marked true, while the part holds an older PDF1 in language 0; the older file is
        /// removed and the clone appended. Texts follow a matching rule through the text boxes'
        /// Tag.
        /// </summary>
        public void Save(BasicFilesObject luminairePart)
        {
            // Without the files feature the part's files are not touched at all.
            if (m_HasAdditionalFiles) 
            {
                //we need to delete the preexisiting files first.
                Dictionary<int, File>[] pdfDictionaries = { m_LangDepPDF1, m_LangDepPDF2, m_LangDepPDF3, m_LangDepPDF4, m_LangDepPDF5 };
                // The array lists the five slots in order, so one loop covers every PDF
                // dictionary.
                for (int i = 0; i < pdfDictionaries.Length; i++)
                {
                    foreach (int langID in pdfDictionaries[i].Keys)
                    {
                        // VolatileTag is an object. Null means untouched; otherwise it holds the
                        // bool that decides whether a clone is added after the removal.
                        if (pdfDictionaries[i][langID].VolatileTag != null) 
                        {
                            // Walking backwards keeps the indices of files not yet visited valid
                            // while RemoveAt shifts later ones down.
                            for (int j = luminairePart.Files.Count - 1; j >= 0; j--)
                            {
                                File f = luminairePart.Files[j];
                                if (f != null && f.NodeSubType == (int)NodeSubTypes.AdditionalInfo && f.FileCategory == (int)FileCategories.PDF && // PDF
                                    f.InternalName == pdfDictionaries[i][langID].InternalName && f.LanguageID == pdfDictionaries[i][langID].LanguageID)
                                {
                                    luminairePart.Files.RemoveAt(j);
                                }
                            }
                            // A false tag stops here, after the removal; that is how delete
                            // buttons and failed imports clear a slot.
                            if ((bool)pdfDictionaries[i][langID].VolatileTag) 
                                luminairePart.Files.Add((File)pdfDictionaries[i][langID].Clone());
                        }
                    }
                }
                
                // Pictures use the same remove-then-add rule, matched on the Picture category.
                Dictionary<int, File>[] picDictionaries = { m_LangDepPic1, m_LangDepPic2, m_LangDepPic3, m_LangDepPic4, m_LangDepPic5 };
                for (int i = 0; i < picDictionaries.Length; i++)
                {
                    foreach (int langID in picDictionaries[i].Keys)
                    {
                        if (picDictionaries[i][langID].VolatileTag != null)
                        {
                            for (int j = luminairePart.Files.Count - 1; j >= 0; j--)
                            {
                                File f = luminairePart.Files[j];
                                // Matching needs sub type, category, slot name and language
                                // together, so a PDF1 in another language is kept.
                                if (f != null && f.NodeSubType == (int)NodeSubTypes.AdditionalInfo && f.FileCategory == (int)FileCategories.Picture && // Picture
                                    f.InternalName == picDictionaries[i][langID].InternalName && f.LanguageID == picDictionaries[i][langID].LanguageID)
                                {
                                    luminairePart.Files.RemoveAt(j);
                                }
                            }
                            if ((bool)picDictionaries[i][langID].VolatileTag) 
                                luminairePart.Files.Add((File)picDictionaries[i][langID].Clone());
                        }
                    }
                }
            }
            
            // Texts are handled only with the texts feature. Only LangID 0 entries with
            // DialDefined 1 are removed or written, and only for boxes whose Tag is non-null,
            // meaning the box was edited since the last Init.
            if (m_HasAdditionalTexts) 
            {
                // first delete what is there
                if (luminairePart.LangDepInfos.Count > 0) 
                {
                    // Backwards again, so RemoveAt does not skip the entry that slides into the
                    // current index. Type IDs 12 to 21 pair with txtText1 to txtText10, and the
                    // else-if chain removes at most one entry per index.
                    for (int i = luminairePart.LangDepInfos.Count - 1; i >= 0; i--)
                    {
                        // only for DIAL types that are DIAL defined and in English
                        if (luminairePart.LangDepInfos[i] != null && luminairePart.LangDepInfos[i].LangID == 0 && luminairePart.LangDepInfos[i].DialDefined == 1)
                        {
                            // A box that was not edited keeps its part entry, so texts nobody
                            // touched survive the save.
                            if (luminairePart.LangDepInfos[i].InformationTypeID == 12 && (txtText1.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 13 && (txtText2.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 14 && (txtText3.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 15 && (txtText4.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 16 && (txtText5.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 17 && (txtText6.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 18 && (txtText7.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 19 && (txtText8.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 20 && (txtText9.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                            else if (luminairePart.LangDepInfos[i].InformationTypeID == 21 && (txtText10.Tag != null)) luminairePart.LangDepInfos.RemoveAt(i);
                        }
                    }
                }

                // An edited box with text becomes a new LangID 0, DialDefined 1 entry of its type,
                // holding the trimmed content. An edited box left empty or blank only deletes.
                // Example: txtText3 edited to " Hello " stores "Hello" with type 14.
                if (txtText1.Text.Trim() != string.Empty && (txtText1.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText1.Text.Trim();
                    info.InformationTypeID = 12;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText2 maps to type 13 by the same rule.
                if (txtText2.Text.Trim() != string.Empty && (txtText2.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText2.Text.Trim();
                    info.InformationTypeID = 13;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText3 maps to type 14.
                if (txtText3.Text.Trim() != string.Empty && (txtText3.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText3.Text.Trim();
                    info.InformationTypeID = 14;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText4 maps to type 15.
                if (txtText4.Text.Trim() != string.Empty && (txtText4.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText4.Text.Trim();
                    info.InformationTypeID = 15;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText5 maps to type 16.
                if (txtText5.Text.Trim() != string.Empty && (txtText5.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText5.Text.Trim();
                    info.InformationTypeID = 16;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText6 maps to type 17.
                if (txtText6.Text.Trim() != string.Empty && (txtText6.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText6.Text.Trim();
                    info.InformationTypeID = 17;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText7 maps to type 18.
                if (txtText7.Text.Trim() != string.Empty && (txtText7.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText7.Text.Trim();
                    info.InformationTypeID = 18;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText8 maps to type 19.
                if (txtText8.Text.Trim() != string.Empty && (txtText8.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText8.Text.Trim();
                    info.InformationTypeID = 19;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText9 maps to type 20.
                if (txtText9.Text.Trim() != string.Empty && (txtText9.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText9.Text.Trim();
                    info.InformationTypeID = 20;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
                // txtText10 maps to type 21, the last in the range that the removal loop checks.
                if (txtText10.Text.Trim() != string.Empty && (txtText10.Tag != null))
                {
                    LanguageDependentInformation info = new LanguageDependentInformation();
                    info.DialDefined = 1;
                    info.Content = txtText10.Text.Trim();
                    info.InformationTypeID = 21;
                    info.LangID = 0; // english
                    luminairePart.LangDepInfos.Add(info);
                }
            }

        }

        /// <summary>
        /// Writes the panel's state into a group's ContentList. First it removes every
        /// AdditionalInfo PDF and picture file, and every LangID 0, DialDefined 1 text of types 12
        /// to 21, whatever the slot or Tag state. It then runs Save on a blank Article and appends
        /// each text and file Save produced as a NumberedObject, texts before files.
        /// </summary>
        public void SaveToGroup(Group group)
        {
            // first delete what is there
            #region first delete what is there

            if (group.ContentList.Count > 0)
            {
                // A backwards loop, so removals do not shift entries not yet visited.
                for (int i = group.ContentList.Count - 1; i >= 0; i--)
                {
                    File f = null;
                    LanguageDependentInformation l = null;

                    // Content that is not a File leaves f null and falls through to the text
                    // check.
                    if (group.ContentList[i].Content is File) f = (File)group.ContentList[i].Content;

                    // Unlike Save, this removes the file whatever its slot name or language.
                    if (f != null && f.NodeSubType == (int)NodeSubTypes.AdditionalInfo && f.FileCategory == (int)FileCategories.PDF) // Delete all files of this type, it will be written fresh afterwards
                    {
                        group.ContentList.RemoveAt(i);
                    }
                    else if (f != null && f.NodeSubType == (int)NodeSubTypes.AdditionalInfo && f.FileCategory == (int)FileCategories.Picture) // Pictures
                    {
                        group.ContentList.RemoveAt(i);
                    }
                    else if (group.ContentList[i].Content is LanguageDependentInformation) l = (LanguageDependentInformation)group.ContentList[i].Content;
                    // l is set only when the entry was not removed as a file, so no index is
                    // removed twice in one pass.
                    if (l != null && l.LangID == 0) 
                    {
                        if (l.InformationTypeID == 12 || l.InformationTypeID == 13 || l.InformationTypeID == 14 || l.InformationTypeID == 15 ||
                         l.InformationTypeID == 16 || l.InformationTypeID == 17 || l.InformationTypeID == 18 || l.InformationTypeID == 19 ||
                         l.InformationTypeID == 20 || l.InformationTypeID == 21)
                        {
                            // Texts of other languages, other types or with DialDefined not 1 stay
                            // in the group.
                            if (l.DialDefined == 1) group.ContentList.RemoveAt(i); // new language dependent Infos will be written from the luminaire object
                        }
                    }
                }
            }
            #endregion

            // now we can write the new data
            Article art = new Article();
            art.Files.Clear();
            art.LangDepInfos.Clear();
            // Only what Save would add to a part ends up in the blank article, and the files and
            // texts features still gate each half.
            Save(art);
            NumberedObject no;
            foreach (LanguageDependentInformation l in art.LangDepInfos)
            {
                // Each result is wrapped in its own NumberedObject with SortNo 0; no order among
                // the appended items is set here.
                no = new NumberedObject();
                no.Content = l;
                no.SortNo = 0;
                group.ContentList.Add(no);
            }
            foreach (File f in art.Files) 
            {
                no = new NumberedObject();
                no.Content = f;
                no.SortNo = 0;
                group.ContentList.Add(no);
            }
        }

        /// <summary>
        /// Clears PDF slot 1 for the selected language. The entry is replaced by a blank File
        /// carrying only InternalName, LanguageID and VolatileTag false, which is exactly what Save
        /// needs to find and remove the part's file without adding one. The indexer also adds the
        /// key if it was missing.
        /// </summary>
        private void btnDeletePDF1_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPDF1[langID] = new File();
            m_LangDepPDF1[langID].InternalName = "PDF1";
            m_LangDepPDF1[langID].LanguageID = langID;
            m_LangDepPDF1[langID].VolatileTag = false;
            txtPDF1.Text = string.Empty;
            // Clearing the combo runs its handler, which returns at once for -1.
            cmbPDF1.SelectedIndex = -1;
        }

        /// <summary>
        /// Slot 2 clear, same blank-entry scheme with InternalName "PDF2".
        /// </summary>
        private void btnDeletePDF2_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPDF2[langID] = new File();
            m_LangDepPDF2[langID].InternalName = "PDF2";
            m_LangDepPDF2[langID].LanguageID = langID;
            m_LangDepPDF2[langID].VolatileTag = false;
            txtPDF2.Text = string.Empty;
            cmbPDF2.SelectedIndex = -1;
        }

        /// <summary>
        /// Slot 3 clear, same blank-entry scheme with InternalName "PDF3".
        /// </summary>
        private void btnDeletePDF3_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPDF3[langID] = new File();
            m_LangDepPDF3[langID].InternalName = "PDF3";
            m_LangDepPDF3[langID].LanguageID = langID;
            m_LangDepPDF3[langID].VolatileTag = false;
            txtPDF3.Text = string.Empty;
            cmbPDF3.SelectedIndex = -1;
        }

        /// <summary>
        /// Slot 4 clear, same blank-entry scheme with InternalName "PDF4".
        /// </summary>
        private void btnDeletePDF4_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPDF4[langID] = new File();
            m_LangDepPDF4[langID].InternalName = "PDF4";
            m_LangDepPDF4[langID].LanguageID = langID;
            m_LangDepPDF4[langID].VolatileTag = false;
            txtPDF4.Text = string.Empty;
            cmbPDF4.SelectedIndex = -1;
        }

        /// <summary>
        /// Slot 5 clear, same blank-entry scheme with InternalName "PDF5".
        /// </summary>
        private void btnDeletePDF5_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPDF5[langID] = new File();
            m_LangDepPDF5[langID].InternalName = "PDF5";
            m_LangDepPDF5[langID].LanguageID = langID;
            m_LangDepPDF5[langID].VolatileTag = false;
            txtPDF5.Text = string.Empty;
            cmbPDF5.SelectedIndex = -1;
        }

        /// <summary>
        /// Shows the PDF slots for the newly selected language. Boxes first get the marker, then
        /// the stored FileName wherever the language has an entry. It also runs when the Load
        /// handler binds the combo, since there is no Loading guard. Picture slots are not
        /// affected; they follow cmbLanguagePic.
        /// </summary>
        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            // clear all
            cmbPDF1.SelectedIndex = -1;
            // The combo handlers return at once for -1, so these resets fetch nothing.
            cmbPDF2.SelectedIndex = -1;
            cmbPDF3.SelectedIndex = -1;
            cmbPDF4.SelectedIndex = -1;
            cmbPDF5.SelectedIndex = -1;

            txtPDF1.Text = m_UnchangedIndicator;
            txtPDF2.Text = m_UnchangedIndicator;
            txtPDF3.Text = m_UnchangedIndicator;
            txtPDF4.Text = m_UnchangedIndicator;
            txtPDF5.Text = m_UnchangedIndicator;

            // A key present for this language overrides the marker with its stored name.
            if (m_LangDepPDF1.ContainsKey(langID)) txtPDF1.Text = m_LangDepPDF1[langID].FileName;
            if (m_LangDepPDF2.ContainsKey(langID)) txtPDF2.Text = m_LangDepPDF2[langID].FileName;
            if (m_LangDepPDF3.ContainsKey(langID)) txtPDF3.Text = m_LangDepPDF3[langID].FileName;
            if (m_LangDepPDF4.ContainsKey(langID)) txtPDF4.Text = m_LangDepPDF4[langID].FileName;
            if (m_LangDepPDF5.ContainsKey(langID)) txtPDF5.Text = m_LangDepPDF5[langID].FileName;
            
        }

        /// <summary>
        /// Shared TextChanged handler of all ten text boxes. Outside Loading it sets the box's Tag
        /// to true, the flag Save and SaveToGroup use to decide that the text must be rewritten.
        /// Programmatic writes under Loading, as in Init and loading, leave Tag alone.
        /// </summary>
        private void Text_TextChanged(object sender, EventArgs e)
        {
            if (!Loading)
            {
                ((TextBox)sender).Tag = true;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
            }
        }

        /// <summary>
        /// Open-button handler for picture slot 1; the designer wires btnOpenPic1 to it. It reads
        /// the file and stores it under the language of cmbLanguagePic, shows it as a thumbnail,
        /// then hands the entry to Helper.ResizeImageToSave with the session limits. Any failure,
        /// including a file that cannot be decoded as an image, shows a warning and marks the slot
        /// false.
        /// </summary>
        private void button10_Click(object sender, EventArgs e)
        {
            if (openPictureDialog.ShowDialog() == DialogResult.OK)
            {
                // Pictures chosen by dialog use the picture tab's own language selector.
                int langID = ((Item)cmbLanguagePic.SelectedItem).Key;
                try
                {
                    Changed = true;
                    if (m_DataChanged != null) m_DataChanged(this, e);
                    txtPic1.Text = Path.GetFileName(openPictureDialog.FileName);
                    // Reached only inside the try, so a failure before this point leaves no new
                    // entry in the dictionary.
                    if (!m_LangDepPic1.ContainsKey(langID))
                    {
                        m_LangDepPic1.Add(langID, new File());
                        m_LangDepPic1[langID].ID = -1;
                    }
                    m_LangDepPic1[langID].VolatileTag = true;
                    m_LangDepPic1[langID].BinaryContent = Helper.File2Bytes(openPictureDialog.FileName);
                    m_LangDepPic1[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic1[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic1[langID].FileName = Path.GetFileName(openPictureDialog.FileName);
                    m_LangDepPic1[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic1[langID].LanguageID = langID;
                    m_LangDepPic1[langID].InternalName = "Pic1";
                    // The thumbnail is decoded from a second read of the file, so it shows the
                    // picture as imported, before the resize call.
                    pic1.Image = Helper.Bytes2Image(Helper.File2Bytes(openPictureDialog.FileName));
                    
                    // Both limits are session options stored as long. Any other boxed type makes
                    // the unboxing cast throw, which lands in the catch below.
                    long maxSize = (long)ToolSettingsAccess.GetSessionOption("MaximumPictureSize");
                    long minQuality = (long)ToolSettingsAccess.GetSessionOption("MinimumPictureQuality");
                    Helper.ResizeImageToSave(maxSize, minQuality, true, m_LangDepPic1[langID]);
                    // The box is refreshed from the entry after the resize call, so it shows
                    // whatever FileName the entry holds at that point.
                    txtPic1.Text = m_LangDepPic1[langID].FileName;
                }
                catch
                {
                    // Failure marks the slot false so Save removes the part's picture in this
                    // language, and it clears the box and thumbnail before warning the user.
                    m_LangDepPic1[langID].VolatileTag = false;
                    txtPic1.Text = string.Empty;
                    pic1.Image = null;
                    MessageBox.Show(Structure.Resource1.UnableToImportPictureText, Structure.Resource1.UnableToImportPictureCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void tabPictures_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Picking a stored picture for slot 1: the same steps as the PDF combos, plus a thumbnail
        /// decoded from the fetched bytes. The key is the language selected in cmbLanguage.
        /// </summary>
        private void cmbPic1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The -1 set by Init, deletes and language switches ends here.
            if (cmbPic1.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPic1.Text = ((Item)cmbPic1.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                try
                {
                    if (!m_LangDepPic1.ContainsKey(langID))
                    {
                        m_LangDepPic1.Add(langID, new File());
                        m_LangDepPic1[langID].ID = -1;
                    }
                    // The connection is open only around the content lookup by the ID in the
                    // item's Tag.
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPic1.SelectedItem).Tag;
                    m_LangDepPic1[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPic1[langID].VolatileTag = true;
                    m_LangDepPic1[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic1[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic1[langID].FileName = ((Item)cmbPic1.SelectedItem).Value;
                    m_LangDepPic1[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic1[langID].LanguageID = langID;
                    m_LangDepPic1[langID].InternalName = "Pic1";
                    // If decoding throws, the catch marks the slot false even though the bytes
                    // were fetched.
                    pic1.Image = Helper.Bytes2Image(m_LangDepPic1[langID].BinaryContent);
                }
                catch
                {
                    m_LangDepPic1[langID].VolatileTag = false;
                    txtPic1.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 2 version of the picture combo handler, storing InternalName "Pic2" and refreshing
        /// pic2.
        /// </summary>
        private void cmbPic2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPic2.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPic2.Text = ((Item)cmbPic2.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                try
                {
                    if (!m_LangDepPic2.ContainsKey(langID))
                    {
                        m_LangDepPic2.Add(langID, new File());
                        m_LangDepPic2[langID].ID = -1;
                    }
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPic2.SelectedItem).Tag;
                    m_LangDepPic2[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPic2[langID].VolatileTag = true;
                    m_LangDepPic2[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic2[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic2[langID].FileName = ((Item)cmbPic2.SelectedItem).Value;
                    m_LangDepPic2[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic2[langID].LanguageID = langID;
                    m_LangDepPic2[langID].InternalName = "Pic2";
                    pic2.Image = Helper.Bytes2Image(m_LangDepPic2[langID].BinaryContent);
                }
                catch
                {
                    m_LangDepPic2[langID].VolatileTag = false;
                    txtPic2.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 3 version of the picture combo handler, storing InternalName "Pic3" and refreshing
        /// pic3.
        /// </summary>
        private void cmbPic3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPic3.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPic3.Text = ((Item)cmbPic3.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                try
                {
                    if (!m_LangDepPic3.ContainsKey(langID))
                    {
                        m_LangDepPic3.Add(langID, new File());
                        m_LangDepPic3[langID].ID = -1;
                    }
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPic3.SelectedItem).Tag;
                    m_LangDepPic3[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPic3[langID].VolatileTag = true;
                    m_LangDepPic3[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic3[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic3[langID].FileName = ((Item)cmbPic3.SelectedItem).Value;
                    m_LangDepPic3[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic3[langID].LanguageID = langID;
                    m_LangDepPic3[langID].InternalName = "Pic3";
                    pic3.Image = Helper.Bytes2Image(m_LangDepPic3[langID].BinaryContent);
                }
                catch
                {
                    m_LangDepPic3[langID].VolatileTag = false;
                    txtPic3.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 4 version of the picture combo handler, storing InternalName "Pic4" and refreshing
        /// pic4.
        /// </summary>
        private void cmbPic4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPic4.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPic4.Text = ((Item)cmbPic4.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                try
                {
                    if (!m_LangDepPic4.ContainsKey(langID))
                    {
                        m_LangDepPic4.Add(langID, new File());
                        m_LangDepPic4[langID].ID = -1;
                    }
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPic4.SelectedItem).Tag;
                    m_LangDepPic4[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPic4[langID].VolatileTag = true;
                    m_LangDepPic4[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic4[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic4[langID].FileName = ((Item)cmbPic4.SelectedItem).Value;
                    m_LangDepPic4[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic4[langID].LanguageID = langID;
                    m_LangDepPic4[langID].InternalName = "Pic4";
                    pic4.Image = Helper.Bytes2Image(m_LangDepPic4[langID].BinaryContent);
                }
                catch
                {
                    m_LangDepPic4[langID].VolatileTag = false;
                    txtPic4.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Slot 5 version of the picture combo handler, storing InternalName "Pic5" and refreshing
        /// pic5.
        /// </summary>
        private void cmbPic5_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPic5.SelectedIndex < 0) return;
            if (!Loading)
            {
                int langID = ((Item)cmbLanguage.SelectedItem).Key;
                txtPic5.Text = ((Item)cmbPic5.SelectedItem).Value;
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                try
                {
                    if (!m_LangDepPic5.ContainsKey(langID))
                    {
                        m_LangDepPic5.Add(langID, new File());
                        m_LangDepPic5[langID].ID = -1;
                    }
                    DB.OpenDBConnection();
                    int fileID = (int)((Item)cmbPic5.SelectedItem).Tag;
                    m_LangDepPic5[langID].BinaryContent = DB.GetFileContentUsingFileCache(fileID, false);
                    DB.CloseDBConnection();
                    m_LangDepPic5[langID].VolatileTag = true;
                    m_LangDepPic5[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic5[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic5[langID].FileName = ((Item)cmbPic5.SelectedItem).Value;
                    m_LangDepPic5[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic5[langID].LanguageID = langID;
                    m_LangDepPic5[langID].InternalName = "Pic5";
                    pic5.Image = Helper.Bytes2Image(m_LangDepPic5[langID].BinaryContent);
                }
                catch
                {
                    m_LangDepPic5[langID].VolatileTag = false;
                    txtPic5.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Picture slot 2 import from disk. It follows slot 1's open handler: store under
        /// cmbLanguagePic, thumbnail, resize with the session limits, warning on failure.
        /// </summary>
        private void btnOpenPic2_Click(object sender, EventArgs e)
        {
            if (openPictureDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguagePic.SelectedItem).Key;
                try
                {
                    Changed = true;
                    if (m_DataChanged != null) m_DataChanged(this, e);
                    txtPic2.Text = Path.GetFileName(openPictureDialog.FileName);
                    if (!m_LangDepPic2.ContainsKey(langID))
                    {
                        m_LangDepPic2.Add(langID, new File());
                        m_LangDepPic2[langID].ID = -1;
                    }
                    m_LangDepPic2[langID].VolatileTag = true;
                    m_LangDepPic2[langID].BinaryContent = Helper.File2Bytes(openPictureDialog.FileName);
                    m_LangDepPic2[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic2[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic2[langID].FileName = Path.GetFileName(openPictureDialog.FileName);
                    m_LangDepPic2[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic2[langID].LanguageID = langID;
                    m_LangDepPic2[langID].InternalName = "Pic2";
                    pic2.Image = Helper.Bytes2Image(Helper.File2Bytes(openPictureDialog.FileName));
                    long maxSize = (long)ToolSettingsAccess.GetSessionOption("MaximumPictureSize");
                    long minQuality = (long)ToolSettingsAccess.GetSessionOption("MinimumPictureQuality");
                    Helper.ResizeImageToSave(maxSize, minQuality, true, m_LangDepPic2[langID]);
                    txtPic2.Text = m_LangDepPic2[langID].FileName;
                }
                catch
                {
                    m_LangDepPic2[langID].VolatileTag = false;
                    txtPic2.Text = string.Empty;
                    pic2.Image = null;
                    MessageBox.Show(Structure.Resource1.UnableToImportPictureText, Structure.Resource1.UnableToImportPictureCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Picture slot 3 import from disk, same steps with InternalName "Pic3".
        /// </summary>
        private void btnOpenPic3_Click(object sender, EventArgs e)
        {
            if (openPictureDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguagePic.SelectedItem).Key;
                try
                {
                    Changed = true;
                    if (m_DataChanged != null) m_DataChanged(this, e);
                    txtPic3.Text = Path.GetFileName(openPictureDialog.FileName);
                    if (!m_LangDepPic3.ContainsKey(langID))
                    {
                        m_LangDepPic3.Add(langID, new File());
                        m_LangDepPic3[langID].ID = -1;
                    }
                    m_LangDepPic3[langID].VolatileTag = true;
                    m_LangDepPic3[langID].BinaryContent = Helper.File2Bytes(openPictureDialog.FileName);
                    m_LangDepPic3[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic3[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic3[langID].FileName = Path.GetFileName(openPictureDialog.FileName);
                    m_LangDepPic3[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic3[langID].LanguageID = langID;
                    m_LangDepPic3[langID].InternalName = "Pic3";
                    pic3.Image = Helper.Bytes2Image(Helper.File2Bytes(openPictureDialog.FileName));
                    long maxSize = (long)ToolSettingsAccess.GetSessionOption("MaximumPictureSize");
                    long minQuality = (long)ToolSettingsAccess.GetSessionOption("MinimumPictureQuality");
                    Helper.ResizeImageToSave(maxSize, minQuality, true, m_LangDepPic3[langID]);
                    txtPic3.Text = m_LangDepPic3[langID].FileName;
                }
                catch
                {
                    m_LangDepPic3[langID].VolatileTag = false;
                    txtPic3.Text = string.Empty;
                    pic3.Image = null;
                    MessageBox.Show(Structure.Resource1.UnableToImportPictureText, Structure.Resource1.UnableToImportPictureCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Picture slot 4 import from disk, same steps with InternalName "Pic4".
        /// </summary>
        private void btnOpenPic4_Click(object sender, EventArgs e)
        {
            if (openPictureDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguagePic.SelectedItem).Key;
                try
                {
                    Changed = true;
                    if (m_DataChanged != null) m_DataChanged(this, e);
                    txtPic4.Text = Path.GetFileName(openPictureDialog.FileName);
                    if (!m_LangDepPic4.ContainsKey(langID))
                    {
                        m_LangDepPic4.Add(langID, new File());
                        m_LangDepPic4[langID].ID = -1;
                    }
                    m_LangDepPic4[langID].VolatileTag = true;
                    m_LangDepPic4[langID].BinaryContent = Helper.File2Bytes(openPictureDialog.FileName);
                    m_LangDepPic4[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic4[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic4[langID].FileName = Path.GetFileName(openPictureDialog.FileName);
                    m_LangDepPic4[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic4[langID].LanguageID = langID;
                    m_LangDepPic4[langID].InternalName = "Pic4";
                    pic4.Image = Helper.Bytes2Image(Helper.File2Bytes(openPictureDialog.FileName));
                    long maxSize = (long)ToolSettingsAccess.GetSessionOption("MaximumPictureSize");
                    long minQuality = (long)ToolSettingsAccess.GetSessionOption("MinimumPictureQuality");
                    Helper.ResizeImageToSave(maxSize, minQuality, true, m_LangDepPic4[langID]);
                    txtPic4.Text = m_LangDepPic4[langID].FileName;
                }
                catch
                {
                    m_LangDepPic4[langID].VolatileTag = false;
                    txtPic4.Text = string.Empty;
                    pic4.Image = null;
                    MessageBox.Show(Structure.Resource1.UnableToImportPictureText, Structure.Resource1.UnableToImportPictureCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Picture slot 5 import from disk, same steps with InternalName "Pic5".
        /// </summary>
        private void btnOpenPic5_Click(object sender, EventArgs e)
        {
            if (openPictureDialog.ShowDialog() == DialogResult.OK)
            {
                int langID = ((Item)cmbLanguagePic.SelectedItem).Key;
                try
                {
                    Changed = true;
                    if (m_DataChanged != null) m_DataChanged(this, e);
                    txtPic5.Text = Path.GetFileName(openPictureDialog.FileName);
                    if (!m_LangDepPic5.ContainsKey(langID))
                    {
                        m_LangDepPic5.Add(langID, new File());
                        m_LangDepPic5[langID].ID = -1;
                    }
                    m_LangDepPic5[langID].VolatileTag = true;
                    m_LangDepPic5[langID].BinaryContent = Helper.File2Bytes(openPictureDialog.FileName);
                    m_LangDepPic5[langID].NodeType = (int)NodeTypes.File;
                    m_LangDepPic5[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                    m_LangDepPic5[langID].FileName = Path.GetFileName(openPictureDialog.FileName);
                    m_LangDepPic5[langID].FileCategory = (int)FileCategories.Picture;
                    m_LangDepPic5[langID].LanguageID = langID;
                    m_LangDepPic5[langID].InternalName = "Pic5";
                    pic5.Image = Helper.Bytes2Image(Helper.File2Bytes(openPictureDialog.FileName));
                    long maxSize = (long)ToolSettingsAccess.GetSessionOption("MaximumPictureSize");
                    long minQuality = (long)ToolSettingsAccess.GetSessionOption("MinimumPictureQuality");
                    Helper.ResizeImageToSave(maxSize, minQuality, true, m_LangDepPic5[langID]);
                    txtPic5.Text = m_LangDepPic5[langID].FileName;
                }
                catch
                {
                    m_LangDepPic5[langID].VolatileTag = false;
                    txtPic5.Text = string.Empty;
                    pic5.Image = null;
                    MessageBox.Show(Structure.Resource1.UnableToImportPictureText, Structure.Resource1.UnableToImportPictureCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Clears picture slot 1. A blank entry with VolatileTag false lets Save remove the part's
        /// Pic1 in the key language, and the box, combo selection and thumbnail are emptied. The
        /// key is the language selected in cmbLanguage.
        /// </summary>
        private void btnDeletePic1_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPic1[langID] = new File();
            m_LangDepPic1[langID].InternalName = "Pic1";
            m_LangDepPic1[langID].LanguageID = langID;
            m_LangDepPic1[langID].VolatileTag = false;
            txtPic1.Text = string.Empty;
            cmbPic1.SelectedIndex = -1;
            pic1.Image = null;
        }

        /// <summary>
        /// Slot 2 clear, same blank-entry scheme with InternalName "Pic2".
        /// </summary>
        private void btnDeletePic2_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPic2[langID] = new File();
            m_LangDepPic2[langID].InternalName = "Pic2";
            m_LangDepPic2[langID].LanguageID = langID;
            m_LangDepPic2[langID].VolatileTag = false;
            txtPic2.Text = string.Empty;
            cmbPic2.SelectedIndex = -1;
            pic2.Image = null;
        }

        /// <summary>
        /// Slot 3 clear, same blank-entry scheme with InternalName "Pic3".
        /// </summary>
        private void btnDeletePic3_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPic3[langID] = new File();
            m_LangDepPic3[langID].InternalName = "Pic3";
            m_LangDepPic3[langID].LanguageID = langID;
            m_LangDepPic3[langID].VolatileTag = false;
            txtPic3.Text = string.Empty;
            cmbPic3.SelectedIndex = -1;
            pic3.Image = null;
        }

        /// <summary>
        /// Slot 4 clear, same blank-entry scheme with InternalName "Pic4".
        /// </summary>
        private void btnDeletePic4_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPic4[langID] = new File();
            m_LangDepPic4[langID].InternalName = "Pic4";
            m_LangDepPic4[langID].LanguageID = langID;
            m_LangDepPic4[langID].VolatileTag = false;
            txtPic4.Text = string.Empty;
            cmbPic4.SelectedIndex = -1;
            pic4.Image = null;
        }

        /// <summary>
        /// Slot 5 clear, same blank-entry scheme with InternalName "Pic5".
        /// </summary>
        private void btnDeletePic5_Click(object sender, EventArgs e)
        {
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            m_LangDepPic5[langID] = new File();
            m_LangDepPic5[langID].InternalName = "Pic5";
            m_LangDepPic5[langID].LanguageID = langID;
            m_LangDepPic5[langID].VolatileTag = false;
            txtPic5.Text = string.Empty;
            cmbPic5.SelectedIndex = -1;
            pic5.Image = null;
        }

        /// <summary>
        /// Shows the picture slots for the newly selected picture language. Everything is cleared
        /// first, then each slot with an entry for this language gets its FileName and a thumbnail
        /// decoded from its bytes. Like the PDF language handler, it also runs when the Load
        /// handler binds the combo.
        /// </summary>
        private void cmbLanguagePic_SelectedIndexChanged(object sender, EventArgs e)
        {
            int langID = ((Item)cmbLanguagePic.SelectedItem).Key;
            // clear all
            cmbPic1.SelectedIndex = -1;
            // The picture combo handlers return at once for -1, so nothing is fetched.
            cmbPic2.SelectedIndex = -1;
            cmbPic3.SelectedIndex = -1;
            cmbPic4.SelectedIndex = -1;
            cmbPic5.SelectedIndex = -1;
            txtPic1.Text = m_UnchangedIndicator;
            txtPic2.Text = m_UnchangedIndicator;
            txtPic3.Text = m_UnchangedIndicator;
            txtPic4.Text = m_UnchangedIndicator;
            txtPic5.Text = m_UnchangedIndicator;
            pic1.Image = null;
            pic2.Image = null;
            pic3.Image = null;
            pic4.Image = null;
            pic5.Image = null;

            if (m_LangDepPic1.ContainsKey(langID)) 
            {
                txtPic1.Text = m_LangDepPic1[langID].FileName;
                pic1.Image = Helper.Bytes2Image(m_LangDepPic1[langID].BinaryContent);
            }
            if (m_LangDepPic2.ContainsKey(langID)) 
            { 
                txtPic2.Text = m_LangDepPic2[langID].FileName;
                pic2.Image = Helper.Bytes2Image(m_LangDepPic2[langID].BinaryContent);
            }
            if (m_LangDepPic3.ContainsKey(langID)) 
            { 
                txtPic3.Text = m_LangDepPic3[langID].FileName;
                pic3.Image = Helper.Bytes2Image(m_LangDepPic3[langID].BinaryContent);
            }
            if (m_LangDepPic4.ContainsKey(langID)) 
            { 
                txtPic4.Text = m_LangDepPic4[langID].FileName;
                pic4.Image = Helper.Bytes2Image(m_LangDepPic4[langID].BinaryContent);
            }
            if (m_LangDepPic5.ContainsKey(langID)) 
            { 
                txtPic5.Text = m_LangDepPic5[langID].FileName;
                pic5.Image = Helper.Bytes2Image(m_LangDepPic5[langID].BinaryContent);
            }
        }

        /// <summary>
        /// Index into the pages that still exist. The constructors may have removed the PDF and
        /// picture pages or the texts page, so index 0 is not always the PDF tab.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return tabInformation.SelectedIndex; }
            set { tabInformation.SelectedIndex = value; }
        }

        /// <summary>
        /// Opens the thumbnail's current Image in OriginalImageView. After a disk import that image
        /// is the one decoded before the resize call.
        /// </summary>
        private void pic1_Click(object sender, EventArgs e)
        {
            OriginalImageView.ShowDialog(pic1.Image);
        }

        /// <summary>
        /// Same viewer for picture slot 2.
        /// </summary>
        private void pic2_Click(object sender, EventArgs e)
        {
            OriginalImageView.ShowDialog(pic2.Image);
        }

        /// <summary>
        /// Same viewer for picture slot 3.
        /// </summary>
        private void pic3_Click(object sender, EventArgs e)
        {
            OriginalImageView.ShowDialog(pic3.Image);
        }

        /// <summary>
        /// Same viewer for picture slot 4.
        /// </summary>
        private void pic4_Click(object sender, EventArgs e)
        {
            OriginalImageView.ShowDialog(pic4.Image);
        }

        /// <summary>
        /// Same viewer for picture slot 5.
        /// </summary>
        private void pic5_Click(object sender, EventArgs e)
        {
            OriginalImageView.ShowDialog(pic5.Image);
        }

        #endregion

        #region Drag And Drop


        /// <summary>
        /// DragEnter for all five PDF boxes, since the designer wires each of them here. File drops
        /// are accepted and anything else is refused.
        /// </summary>
        private void txtPDF2_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// DragDrop for all five PDF boxes. Only the first dropped file is used. The sender picks
        /// the slot dictionary, and its control name gives InternalName, so "txtPDF4" becomes
        /// "PDF4". The file is stored for the cmbLanguage language with category PDF and
        /// VolatileTag true.
        /// </summary>
        private void txtPDF2_DragDrop(object sender, DragEventArgs e)
        {
            string sFile = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];

            Dictionary<int, File> currDict = null;
            if (sender == txtPDF1) currDict = m_LangDepPDF1;
            if (sender == txtPDF2) currDict = m_LangDepPDF2;
            if (sender == txtPDF3) currDict = m_LangDepPDF3;
            if (sender == txtPDF4) currDict = m_LangDepPDF4;
            if (sender == txtPDF5) currDict = m_LangDepPDF5;
            
            int langID = ((Item)cmbLanguage.SelectedItem).Key;
            // DataChanged is raised before the file is read.
            Changed = true;
            if (m_DataChanged != null) m_DataChanged(this, e);
            ((TextBox)sender).Text = Path.GetFileName(sFile);
            try
            {
                // A new entry gets ID -1, as in the other handlers.
                if (!currDict.ContainsKey(langID))
                {
                    currDict.Add(langID, new File());
                    currDict[langID].ID = -1;
                }
                currDict[langID].BinaryContent = Helper.File2Bytes(sFile);
                currDict[langID].NodeType = (int)NodeTypes.File;
                currDict[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                currDict[langID].FileName = Path.GetFileName(sFile);
                currDict[langID].FileCategory = (int)FileCategories.PDF;
                currDict[langID].LanguageID = langID;
                // The slot name comes from the control name, so renaming a box in the designer
                // changes the InternalName that Save matches on.
                currDict[langID].InternalName = ((TextBox)sender).Name.Replace("txt", string.Empty); 
                // The tag is set last, so a read failure in File2Bytes leaves the entry's tag as
                // it was and only the shown name is cleared.
                currDict[langID].VolatileTag = true;
            }
            catch
            {
                ((TextBox)sender).Text = string.Empty;
            }
        }

        /// <summary>
        /// DragEnter for all five picture boxes, with the same accept rule as for PDFs.
        /// </summary>
        private void txtPic1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// DragDrop for all five picture boxes. The first dropped file is decoded before anything
        /// is stored, so a file that is not an image fails early. The language comes from
        /// cmbLanguagePic. On success the entry is filled as in the open-button path and resized
        /// with the session limits.
        /// </summary>
        private void txtPic1_DragDrop(object sender, DragEventArgs e)
        {
            string sFile = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];
            int langID = ((Item)cmbLanguagePic.SelectedItem).Key;
            Dictionary<int, File> currDict = null;
            try
            {
                // The decoded image goes straight into the sender's thumbnail; the sender also
                // selects the dictionary.
                Image img = Helper.Bytes2Image(Helper.File2Bytes(sFile));
                if (sender == txtPic1) { pic1.Image = img; currDict = m_LangDepPic1; }
                if (sender == txtPic2) { pic2.Image = img; currDict = m_LangDepPic2; }
                if (sender == txtPic3) { pic3.Image = img; currDict = m_LangDepPic3; }
                if (sender == txtPic4) { pic4.Image = img; currDict = m_LangDepPic4; }
                if (sender == txtPic5) { pic5.Image = img; currDict = m_LangDepPic5; }
                Changed = true;
                if (m_DataChanged != null) m_DataChanged(this, e);
                ((TextBox)sender).Text = Path.GetFileName(sFile);
                // A null currDict, from a sender that is none of the five boxes, throws here and
                // ends in the catch.
                if (!currDict.ContainsKey(langID))
                {
                    currDict.Add(langID, new File());
                    currDict[langID].ID = -1;
                }

                currDict[langID].BinaryContent = Helper.File2Bytes(sFile);
                currDict[langID].NodeType = (int)NodeTypes.File;
                currDict[langID].NodeSubType = (int)NodeSubTypes.AdditionalInfo;
                currDict[langID].FileName = Path.GetFileName(sFile);
                currDict[langID].FileCategory = (int)FileCategories.Picture;
                currDict[langID].LanguageID = langID;
                // InternalName is derived from the control name, as for PDFs, so "txtPic2" becomes
                // "Pic2".
                currDict[langID].InternalName = ((TextBox)sender).Name.Replace("txt", string.Empty);
                currDict[langID].VolatileTag = true;

                // The same two session limits as the open buttons; a non-long value makes the cast
                // throw into the catch.
                long maxSize = (long)ToolSettingsAccess.GetSessionOption("MaximumPictureSize");
                long minQuality = (long)ToolSettingsAccess.GetSessionOption("MinimumPictureQuality");
                Helper.ResizeImageToSave(maxSize, minQuality, true, currDict[langID]);
                ((TextBox)sender).Text = currDict[langID].FileName;
            }
            catch
            {
                // On failure the whole entry for this language is removed, not marked false, so
                // Save leaves the part's picture for that slot and language as it is.
                if (currDict != null && currDict.ContainsKey(langID)) currDict.Remove(langID);
                ((TextBox)sender).Text = string.Empty;
                if (sender == txtPic1) pic1.Image = null;
                if (sender == txtPic2) pic2.Image = null;
                if (sender == txtPic3) pic3.Image = null;
                if (sender == txtPic4) pic4.Image = null;
                if (sender == txtPic5) pic5.Image = null;
                MessageBox.Show(Structure.Resource1.UnableToImportPictureText, Structure.Resource1.UnableToImportPictureCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// DragEnter for the text boxes; the effect is whatever Structure.Helper.HandleDragEnter
        /// returns.
        /// </summary>
        private void txtText1_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = Structure.Helper.HandleDragEnter(sender, e);
        }

        /// <summary>
        /// Puts the text from Helper.HandleDragDrop into the box. The resulting TextChanged marks
        /// the box as edited unless Loading is set.
        /// </summary>
        private void txtText1_DragDrop(object sender, DragEventArgs e)
        {
            if (sender is TextBox)
                ((TextBox)sender).Text = (string)Structure.Helper.HandleDragDrop(sender, e);
        }
        #endregion Drag And Drop

        #region Windows Designer

        /// <summary>
        /// Container for designer components, disposed together with the panel.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the PDF, picture and text pages. The constructors remove the pages the license
        /// does not cover.
        /// </summary>
        private System.Windows.Forms.TabControl tabInformation;
        private System.Windows.Forms.TabPage tabPDFs;
        private System.Windows.Forms.Label labelPDF1;
        private System.Windows.Forms.ComboBox cmbPDF1;
        private System.Windows.Forms.Button btnOpenPDF1;
        private System.Windows.Forms.TextBox txtPDF1;
        private System.Windows.Forms.ComboBox cmbPDF5;
        private System.Windows.Forms.Button btnOpenPDF5;
        private System.Windows.Forms.TextBox txtPDF5;
        private System.Windows.Forms.Label labelPDF5;
        private System.Windows.Forms.ComboBox cmbPDF4;
        private System.Windows.Forms.Button btnOpenPDF4;
        private System.Windows.Forms.TextBox txtPDF4;
        private System.Windows.Forms.Label labelPDF4;
        private System.Windows.Forms.ComboBox cmbPDF3;
        private System.Windows.Forms.Button btnOpenPDF3;
        private System.Windows.Forms.TextBox txtPDF3;
        private System.Windows.Forms.Label labelPDF3;
        private System.Windows.Forms.ComboBox cmbPDF2;
        private System.Windows.Forms.Button btnOpenPDF2;
        private System.Windows.Forms.TextBox txtPDF2;
        private System.Windows.Forms.Label labelPDF2;
        private System.Windows.Forms.TabPage tabTexts;
        private System.Windows.Forms.OpenFileDialog openPDFDialog;
        private System.Windows.Forms.Button btnDeletePDF1;
        private System.Windows.Forms.Button btnDeletePDF5;
        private System.Windows.Forms.Button btnDeletePDF4;
        private System.Windows.Forms.Button btnDeletePDF3;
        private System.Windows.Forms.Button btnDeletePDF2;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.TextBox txtText10;
        private System.Windows.Forms.Label labelText10;
        private System.Windows.Forms.TextBox txtText9;
        private System.Windows.Forms.Label labelText9;
        private System.Windows.Forms.TextBox txtText8;
        private System.Windows.Forms.Label labelText8;
        private System.Windows.Forms.TextBox txtText7;
        private System.Windows.Forms.Label labelText7;
        private System.Windows.Forms.TextBox txtText6;
        private System.Windows.Forms.Label labelText6;
        private System.Windows.Forms.TextBox txtText5;
        private System.Windows.Forms.Label labelText5;
        private System.Windows.Forms.TextBox txtText4;
        private System.Windows.Forms.Label labelText4;
        private System.Windows.Forms.TextBox txtText3;
        private System.Windows.Forms.Label labelText3;
        private System.Windows.Forms.TextBox txtText2;
        private System.Windows.Forms.Label labelText2;
        private System.Windows.Forms.TextBox txtText1;
        private System.Windows.Forms.Label labelText1;
        private System.Windows.Forms.TabPage tabPictures;
        private System.Windows.Forms.Label labelLanguagePic;
        private System.Windows.Forms.ComboBox cmbLanguagePic;
        private System.Windows.Forms.Button btnDeletePic5;
        private System.Windows.Forms.Button btnDeletePic4;
        private System.Windows.Forms.Button btnDeletePic3;
        private System.Windows.Forms.Button btnDeletePic2;
        private System.Windows.Forms.Button btnDeletePic1;
        private System.Windows.Forms.ComboBox cmbPic5;
        private System.Windows.Forms.Button btnOpenPic5;
        private System.Windows.Forms.TextBox txtPic5;
        private System.Windows.Forms.Label labelPic5;
        private System.Windows.Forms.ComboBox cmbPic4;
        private System.Windows.Forms.Button btnOpenPic4;
        private System.Windows.Forms.TextBox txtPic4;
        private System.Windows.Forms.Label labelPic4;
        private System.Windows.Forms.ComboBox cmbPic3;
        private System.Windows.Forms.Button btnOpenPic3;
        private System.Windows.Forms.TextBox txtPic3;
        private System.Windows.Forms.Label labelPic3;
        private System.Windows.Forms.ComboBox cmbPic2;
        private System.Windows.Forms.Button btnOpenPic2;
        private System.Windows.Forms.TextBox txtPic2;
        private System.Windows.Forms.Label labelPic2;
        private System.Windows.Forms.ComboBox cmbPic1;
        private System.Windows.Forms.Button btnOpenPic1;
        private System.Windows.Forms.TextBox txtPic1;
        private System.Windows.Forms.Label labelPic1;
        private System.Windows.Forms.OpenFileDialog openPictureDialog;
        private System.Windows.Forms.PictureBox pic5;
        private System.Windows.Forms.PictureBox pic4;
        private System.Windows.Forms.PictureBox pic3;
        private System.Windows.Forms.PictureBox pic2;
        private System.Windows.Forms.PictureBox pic1;
        private System.Windows.Forms.ComboBox cmbLanguage;

        /// <summary>
        /// Disposes the designer components before the base class releases the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Wiring worth knowing: all PDF boxes use the txtPDF2 drag
        /// handlers, and all picture boxes use the txtPic1 ones. btnOpenPic1 calls button10_Click,
        /// and every text box uses Text_TextChanged and the txtText1 drag handlers. The file boxes
        /// are read-only with AllowDrop, so their text changes only through combos, open buttons,
        /// delete buttons, drops or code.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabInformation = new System.Windows.Forms.TabControl();
            this.tabPDFs = new System.Windows.Forms.TabPage();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.btnDeletePDF5 = new System.Windows.Forms.Button();
            this.btnDeletePDF4 = new System.Windows.Forms.Button();
            this.btnDeletePDF3 = new System.Windows.Forms.Button();
            this.btnDeletePDF2 = new System.Windows.Forms.Button();
            this.btnDeletePDF1 = new System.Windows.Forms.Button();
            this.cmbPDF5 = new System.Windows.Forms.ComboBox();
            this.btnOpenPDF5 = new System.Windows.Forms.Button();
            this.txtPDF5 = new System.Windows.Forms.TextBox();
            this.labelPDF5 = new System.Windows.Forms.Label();
            this.cmbPDF4 = new System.Windows.Forms.ComboBox();
            this.btnOpenPDF4 = new System.Windows.Forms.Button();
            this.txtPDF4 = new System.Windows.Forms.TextBox();
            this.labelPDF4 = new System.Windows.Forms.Label();
            this.cmbPDF3 = new System.Windows.Forms.ComboBox();
            this.btnOpenPDF3 = new System.Windows.Forms.Button();
            this.txtPDF3 = new System.Windows.Forms.TextBox();
            this.labelPDF3 = new System.Windows.Forms.Label();
            this.cmbPDF2 = new System.Windows.Forms.ComboBox();
            this.btnOpenPDF2 = new System.Windows.Forms.Button();
            this.txtPDF2 = new System.Windows.Forms.TextBox();
            this.labelPDF2 = new System.Windows.Forms.Label();
            this.cmbPDF1 = new System.Windows.Forms.ComboBox();
            this.btnOpenPDF1 = new System.Windows.Forms.Button();
            this.txtPDF1 = new System.Windows.Forms.TextBox();
            this.labelPDF1 = new System.Windows.Forms.Label();
            this.tabPictures = new System.Windows.Forms.TabPage();
            this.pic5 = new System.Windows.Forms.PictureBox();
            this.pic4 = new System.Windows.Forms.PictureBox();
            this.pic3 = new System.Windows.Forms.PictureBox();
            this.pic2 = new System.Windows.Forms.PictureBox();
            this.pic1 = new System.Windows.Forms.PictureBox();
            this.labelLanguagePic = new System.Windows.Forms.Label();
            this.cmbLanguagePic = new System.Windows.Forms.ComboBox();
            this.btnDeletePic5 = new System.Windows.Forms.Button();
            this.btnDeletePic4 = new System.Windows.Forms.Button();
            this.btnDeletePic3 = new System.Windows.Forms.Button();
            this.btnDeletePic2 = new System.Windows.Forms.Button();
            this.btnDeletePic1 = new System.Windows.Forms.Button();
            this.cmbPic5 = new System.Windows.Forms.ComboBox();
            this.btnOpenPic5 = new System.Windows.Forms.Button();
            this.txtPic5 = new System.Windows.Forms.TextBox();
            this.labelPic5 = new System.Windows.Forms.Label();
            this.cmbPic4 = new System.Windows.Forms.ComboBox();
            this.btnOpenPic4 = new System.Windows.Forms.Button();
            this.txtPic4 = new System.Windows.Forms.TextBox();
            this.labelPic4 = new System.Windows.Forms.Label();
            this.cmbPic3 = new System.Windows.Forms.ComboBox();
            this.btnOpenPic3 = new System.Windows.Forms.Button();
            this.txtPic3 = new System.Windows.Forms.TextBox();
            this.labelPic3 = new System.Windows.Forms.Label();
            this.cmbPic2 = new System.Windows.Forms.ComboBox();
            this.btnOpenPic2 = new System.Windows.Forms.Button();
            this.txtPic2 = new System.Windows.Forms.TextBox();
            this.labelPic2 = new System.Windows.Forms.Label();
            this.cmbPic1 = new System.Windows.Forms.ComboBox();
            this.btnOpenPic1 = new System.Windows.Forms.Button();
            this.txtPic1 = new System.Windows.Forms.TextBox();
            this.labelPic1 = new System.Windows.Forms.Label();
            this.tabTexts = new System.Windows.Forms.TabPage();
            this.txtText10 = new System.Windows.Forms.TextBox();
            this.labelText10 = new System.Windows.Forms.Label();
            this.txtText9 = new System.Windows.Forms.TextBox();
            this.labelText9 = new System.Windows.Forms.Label();
            this.txtText8 = new System.Windows.Forms.TextBox();
            this.labelText8 = new System.Windows.Forms.Label();
            this.txtText7 = new System.Windows.Forms.TextBox();
            this.labelText7 = new System.Windows.Forms.Label();
            this.txtText6 = new System.Windows.Forms.TextBox();
            this.labelText6 = new System.Windows.Forms.Label();
            this.txtText5 = new System.Windows.Forms.TextBox();
            this.labelText5 = new System.Windows.Forms.Label();
            this.txtText4 = new System.Windows.Forms.TextBox();
            this.labelText4 = new System.Windows.Forms.Label();
            this.txtText3 = new System.Windows.Forms.TextBox();
            this.labelText3 = new System.Windows.Forms.Label();
            this.txtText2 = new System.Windows.Forms.TextBox();
            this.labelText2 = new System.Windows.Forms.Label();
            this.txtText1 = new System.Windows.Forms.TextBox();
            this.labelText1 = new System.Windows.Forms.Label();
            this.openPDFDialog = new System.Windows.Forms.OpenFileDialog();
            this.openPictureDialog = new System.Windows.Forms.OpenFileDialog();
            this.tabInformation.SuspendLayout();
            this.tabPDFs.SuspendLayout();
            this.tabPictures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).BeginInit();
            this.tabTexts.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabInformation
            // 
            this.tabInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabInformation.Controls.Add(this.tabPDFs);
            this.tabInformation.Controls.Add(this.tabPictures);
            this.tabInformation.Controls.Add(this.tabTexts);
            this.tabInformation.Location = new System.Drawing.Point(3, 3);
            this.tabInformation.Name = "tabInformation";
            this.tabInformation.SelectedIndex = 0;
            this.tabInformation.Size = new System.Drawing.Size(404, 446);
            this.tabInformation.TabIndex = 0;
            // 
            // tabPDFs
            // 
            this.tabPDFs.Controls.Add(this.labelLanguage);
            this.tabPDFs.Controls.Add(this.cmbLanguage);
            this.tabPDFs.Controls.Add(this.btnDeletePDF5);
            this.tabPDFs.Controls.Add(this.btnDeletePDF4);
            this.tabPDFs.Controls.Add(this.btnDeletePDF3);
            this.tabPDFs.Controls.Add(this.btnDeletePDF2);
            this.tabPDFs.Controls.Add(this.btnDeletePDF1);
            this.tabPDFs.Controls.Add(this.cmbPDF5);
            this.tabPDFs.Controls.Add(this.btnOpenPDF5);
            this.tabPDFs.Controls.Add(this.txtPDF5);
            this.tabPDFs.Controls.Add(this.labelPDF5);
            this.tabPDFs.Controls.Add(this.cmbPDF4);
            this.tabPDFs.Controls.Add(this.btnOpenPDF4);
            this.tabPDFs.Controls.Add(this.txtPDF4);
            this.tabPDFs.Controls.Add(this.labelPDF4);
            this.tabPDFs.Controls.Add(this.cmbPDF3);
            this.tabPDFs.Controls.Add(this.btnOpenPDF3);
            this.tabPDFs.Controls.Add(this.txtPDF3);
            this.tabPDFs.Controls.Add(this.labelPDF3);
            this.tabPDFs.Controls.Add(this.cmbPDF2);
            this.tabPDFs.Controls.Add(this.btnOpenPDF2);
            this.tabPDFs.Controls.Add(this.txtPDF2);
            this.tabPDFs.Controls.Add(this.labelPDF2);
            this.tabPDFs.Controls.Add(this.cmbPDF1);
            this.tabPDFs.Controls.Add(this.btnOpenPDF1);
            this.tabPDFs.Controls.Add(this.txtPDF1);
            this.tabPDFs.Controls.Add(this.labelPDF1);
            this.tabPDFs.Location = new System.Drawing.Point(4, 22);
            this.tabPDFs.Name = "tabPDFs";
            this.tabPDFs.Padding = new System.Windows.Forms.Padding(3);
            this.tabPDFs.Size = new System.Drawing.Size(396, 420);
            this.tabPDFs.TabIndex = 0;
            this.tabPDFs.Text = "PDFs";
            this.tabPDFs.UseVisualStyleBackColor = true;
            // 
            // labelLanguage
            // 
            this.labelLanguage.AutoSize = true;
            this.labelLanguage.Location = new System.Drawing.Point(248, 3);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new System.Drawing.Size(58, 13);
            this.labelLanguage.TabIndex = 26;
            this.labelLanguage.Text = "Language:";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Location = new System.Drawing.Point(251, 19);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(141, 21);
            this.cmbLanguage.TabIndex = 25;
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // btnDeletePDF5
            // 
            this.btnDeletePDF5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePDF5.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePDF5.Location = new System.Drawing.Point(223, 364);
            this.btnDeletePDF5.Name = "btnDeletePDF5";
            this.btnDeletePDF5.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePDF5.TabIndex = 24;
            this.btnDeletePDF5.Text = "X";
            this.btnDeletePDF5.UseVisualStyleBackColor = true;
            this.btnDeletePDF5.Click += new System.EventHandler(this.btnDeletePDF5_Click);
            // 
            // btnDeletePDF4
            // 
            this.btnDeletePDF4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePDF4.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePDF4.Location = new System.Drawing.Point(223, 287);
            this.btnDeletePDF4.Name = "btnDeletePDF4";
            this.btnDeletePDF4.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePDF4.TabIndex = 23;
            this.btnDeletePDF4.Text = "X";
            this.btnDeletePDF4.UseVisualStyleBackColor = true;
            this.btnDeletePDF4.Click += new System.EventHandler(this.btnDeletePDF4_Click);
            // 
            // btnDeletePDF3
            // 
            this.btnDeletePDF3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePDF3.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePDF3.Location = new System.Drawing.Point(223, 210);
            this.btnDeletePDF3.Name = "btnDeletePDF3";
            this.btnDeletePDF3.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePDF3.TabIndex = 22;
            this.btnDeletePDF3.Text = "X";
            this.btnDeletePDF3.UseVisualStyleBackColor = true;
            this.btnDeletePDF3.Click += new System.EventHandler(this.btnDeletePDF3_Click);
            // 
            // btnDeletePDF2
            // 
            this.btnDeletePDF2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePDF2.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePDF2.Location = new System.Drawing.Point(223, 134);
            this.btnDeletePDF2.Name = "btnDeletePDF2";
            this.btnDeletePDF2.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePDF2.TabIndex = 21;
            this.btnDeletePDF2.Text = "X";
            this.btnDeletePDF2.UseVisualStyleBackColor = true;
            this.btnDeletePDF2.Click += new System.EventHandler(this.btnDeletePDF2_Click);
            // 
            // btnDeletePDF1
            // 
            this.btnDeletePDF1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePDF1.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePDF1.Location = new System.Drawing.Point(223, 58);
            this.btnDeletePDF1.Name = "btnDeletePDF1";
            this.btnDeletePDF1.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePDF1.TabIndex = 20;
            this.btnDeletePDF1.Text = "X";
            this.btnDeletePDF1.UseVisualStyleBackColor = true;
            this.btnDeletePDF1.Click += new System.EventHandler(this.btnDeletePDF1_Click);
            // 
            // cmbPDF5
            // 
            this.cmbPDF5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPDF5.FormattingEnabled = true;
            this.cmbPDF5.Location = new System.Drawing.Point(9, 393);
            this.cmbPDF5.Name = "cmbPDF5";
            this.cmbPDF5.Size = new System.Drawing.Size(234, 21);
            this.cmbPDF5.TabIndex = 19;
            this.cmbPDF5.SelectedIndexChanged += new System.EventHandler(this.cmbPDF5_SelectedIndexChanged);
            // 
            // btnOpenPDF5
            // 
            this.btnOpenPDF5.Location = new System.Drawing.Point(190, 364);
            this.btnOpenPDF5.Name = "btnOpenPDF5";
            this.btnOpenPDF5.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPDF5.TabIndex = 18;
            this.btnOpenPDF5.Text = "...";
            this.btnOpenPDF5.UseVisualStyleBackColor = true;
            this.btnOpenPDF5.Click += new System.EventHandler(this.btnOpenPDF5_Click);
            // 
            // txtPDF5
            // 
            this.txtPDF5.AllowDrop = true;
            this.txtPDF5.Location = new System.Drawing.Point(9, 366);
            this.txtPDF5.Name = "txtPDF5";
            this.txtPDF5.ReadOnly = true;
            this.txtPDF5.Size = new System.Drawing.Size(175, 20);
            this.txtPDF5.TabIndex = 17;
            this.txtPDF5.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragDrop);
            this.txtPDF5.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragEnter);
            // 
            // labelPDF5
            // 
            this.labelPDF5.AutoSize = true;
            this.labelPDF5.Location = new System.Drawing.Point(6, 350);
            this.labelPDF5.Name = "labelPDF5";
            this.labelPDF5.Size = new System.Drawing.Size(37, 13);
            this.labelPDF5.TabIndex = 16;
            this.labelPDF5.Text = "PDF5:";
            // 
            // cmbPDF4
            // 
            this.cmbPDF4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPDF4.FormattingEnabled = true;
            this.cmbPDF4.Location = new System.Drawing.Point(9, 316);
            this.cmbPDF4.Name = "cmbPDF4";
            this.cmbPDF4.Size = new System.Drawing.Size(234, 21);
            this.cmbPDF4.TabIndex = 15;
            this.cmbPDF4.SelectedIndexChanged += new System.EventHandler(this.cmbPDF4_SelectedIndexChanged);
            // 
            // btnOpenPDF4
            // 
            this.btnOpenPDF4.Location = new System.Drawing.Point(190, 287);
            this.btnOpenPDF4.Name = "btnOpenPDF4";
            this.btnOpenPDF4.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPDF4.TabIndex = 14;
            this.btnOpenPDF4.Text = "...";
            this.btnOpenPDF4.UseVisualStyleBackColor = true;
            this.btnOpenPDF4.Click += new System.EventHandler(this.btnOpenPDF4_Click);
            // 
            // txtPDF4
            // 
            this.txtPDF4.AllowDrop = true;
            this.txtPDF4.Location = new System.Drawing.Point(9, 289);
            this.txtPDF4.Name = "txtPDF4";
            this.txtPDF4.ReadOnly = true;
            this.txtPDF4.Size = new System.Drawing.Size(175, 20);
            this.txtPDF4.TabIndex = 13;
            this.txtPDF4.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragDrop);
            this.txtPDF4.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragEnter);
            // 
            // labelPDF4
            // 
            this.labelPDF4.AutoSize = true;
            this.labelPDF4.Location = new System.Drawing.Point(6, 273);
            this.labelPDF4.Name = "labelPDF4";
            this.labelPDF4.Size = new System.Drawing.Size(37, 13);
            this.labelPDF4.TabIndex = 12;
            this.labelPDF4.Text = "PDF4:";
            // 
            // cmbPDF3
            // 
            this.cmbPDF3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPDF3.FormattingEnabled = true;
            this.cmbPDF3.Location = new System.Drawing.Point(9, 239);
            this.cmbPDF3.Name = "cmbPDF3";
            this.cmbPDF3.Size = new System.Drawing.Size(234, 21);
            this.cmbPDF3.TabIndex = 11;
            this.cmbPDF3.SelectedIndexChanged += new System.EventHandler(this.cmbPDF3_SelectedIndexChanged);
            // 
            // btnOpenPDF3
            // 
            this.btnOpenPDF3.Location = new System.Drawing.Point(190, 210);
            this.btnOpenPDF3.Name = "btnOpenPDF3";
            this.btnOpenPDF3.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPDF3.TabIndex = 10;
            this.btnOpenPDF3.Text = "...";
            this.btnOpenPDF3.UseVisualStyleBackColor = true;
            this.btnOpenPDF3.Click += new System.EventHandler(this.btnOpenPDF3_Click);
            // 
            // txtPDF3
            // 
            this.txtPDF3.AllowDrop = true;
            this.txtPDF3.Location = new System.Drawing.Point(9, 212);
            this.txtPDF3.Name = "txtPDF3";
            this.txtPDF3.ReadOnly = true;
            this.txtPDF3.Size = new System.Drawing.Size(175, 20);
            this.txtPDF3.TabIndex = 9;
            this.txtPDF3.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragDrop);
            this.txtPDF3.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragEnter);
            // 
            // labelPDF3
            // 
            this.labelPDF3.AutoSize = true;
            this.labelPDF3.Location = new System.Drawing.Point(6, 196);
            this.labelPDF3.Name = "labelPDF3";
            this.labelPDF3.Size = new System.Drawing.Size(37, 13);
            this.labelPDF3.TabIndex = 8;
            this.labelPDF3.Text = "PDF3:";
            // 
            // cmbPDF2
            // 
            this.cmbPDF2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPDF2.FormattingEnabled = true;
            this.cmbPDF2.Location = new System.Drawing.Point(9, 163);
            this.cmbPDF2.Name = "cmbPDF2";
            this.cmbPDF2.Size = new System.Drawing.Size(234, 21);
            this.cmbPDF2.TabIndex = 7;
            this.cmbPDF2.SelectedIndexChanged += new System.EventHandler(this.cmbPDF2_SelectedIndexChanged);
            // 
            // btnOpenPDF2
            // 
            this.btnOpenPDF2.Location = new System.Drawing.Point(190, 134);
            this.btnOpenPDF2.Name = "btnOpenPDF2";
            this.btnOpenPDF2.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPDF2.TabIndex = 6;
            this.btnOpenPDF2.Text = "...";
            this.btnOpenPDF2.UseVisualStyleBackColor = true;
            this.btnOpenPDF2.Click += new System.EventHandler(this.btnOpenPDF2_Click);
            // 
            // txtPDF2
            // 
            this.txtPDF2.AllowDrop = true;
            this.txtPDF2.Location = new System.Drawing.Point(9, 136);
            this.txtPDF2.Name = "txtPDF2";
            this.txtPDF2.ReadOnly = true;
            this.txtPDF2.Size = new System.Drawing.Size(175, 20);
            this.txtPDF2.TabIndex = 5;
            this.txtPDF2.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragDrop);
            this.txtPDF2.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragEnter);
            // 
            // labelPDF2
            // 
            this.labelPDF2.AutoSize = true;
            this.labelPDF2.Location = new System.Drawing.Point(6, 120);
            this.labelPDF2.Name = "labelPDF2";
            this.labelPDF2.Size = new System.Drawing.Size(37, 13);
            this.labelPDF2.TabIndex = 4;
            this.labelPDF2.Text = "PDF2:";
            // 
            // cmbPDF1
            // 
            this.cmbPDF1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPDF1.FormattingEnabled = true;
            this.cmbPDF1.Location = new System.Drawing.Point(9, 86);
            this.cmbPDF1.Name = "cmbPDF1";
            this.cmbPDF1.Size = new System.Drawing.Size(234, 21);
            this.cmbPDF1.TabIndex = 3;
            this.cmbPDF1.SelectedIndexChanged += new System.EventHandler(this.cmbPDF1_SelectedIndexChanged);
            // 
            // btnOpenPDF1
            // 
            this.btnOpenPDF1.Location = new System.Drawing.Point(190, 58);
            this.btnOpenPDF1.Name = "btnOpenPDF1";
            this.btnOpenPDF1.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPDF1.TabIndex = 2;
            this.btnOpenPDF1.Text = "...";
            this.btnOpenPDF1.UseVisualStyleBackColor = true;
            this.btnOpenPDF1.Click += new System.EventHandler(this.btnOpenPDF1_Click);
            // 
            // txtPDF1
            // 
            this.txtPDF1.AllowDrop = true;
            this.txtPDF1.Location = new System.Drawing.Point(9, 60);
            this.txtPDF1.Name = "txtPDF1";
            this.txtPDF1.ReadOnly = true;
            this.txtPDF1.Size = new System.Drawing.Size(175, 20);
            this.txtPDF1.TabIndex = 1;
            this.txtPDF1.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragDrop);
            this.txtPDF1.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPDF2_DragEnter);
            // 
            // labelPDF1
            // 
            this.labelPDF1.AutoSize = true;
            this.labelPDF1.Location = new System.Drawing.Point(6, 43);
            this.labelPDF1.Name = "labelPDF1";
            this.labelPDF1.Size = new System.Drawing.Size(37, 13);
            this.labelPDF1.TabIndex = 0;
            this.labelPDF1.Text = "PDF1:";
            // 
            // tabPictures
            // 
            this.tabPictures.Controls.Add(this.pic5);
            this.tabPictures.Controls.Add(this.pic4);
            this.tabPictures.Controls.Add(this.pic3);
            this.tabPictures.Controls.Add(this.pic2);
            this.tabPictures.Controls.Add(this.pic1);
            this.tabPictures.Controls.Add(this.labelLanguagePic);
            this.tabPictures.Controls.Add(this.cmbLanguagePic);
            this.tabPictures.Controls.Add(this.btnDeletePic5);
            this.tabPictures.Controls.Add(this.btnDeletePic4);
            this.tabPictures.Controls.Add(this.btnDeletePic3);
            this.tabPictures.Controls.Add(this.btnDeletePic2);
            this.tabPictures.Controls.Add(this.btnDeletePic1);
            this.tabPictures.Controls.Add(this.cmbPic5);
            this.tabPictures.Controls.Add(this.btnOpenPic5);
            this.tabPictures.Controls.Add(this.txtPic5);
            this.tabPictures.Controls.Add(this.labelPic5);
            this.tabPictures.Controls.Add(this.cmbPic4);
            this.tabPictures.Controls.Add(this.btnOpenPic4);
            this.tabPictures.Controls.Add(this.txtPic4);
            this.tabPictures.Controls.Add(this.labelPic4);
            this.tabPictures.Controls.Add(this.cmbPic3);
            this.tabPictures.Controls.Add(this.btnOpenPic3);
            this.tabPictures.Controls.Add(this.txtPic3);
            this.tabPictures.Controls.Add(this.labelPic3);
            this.tabPictures.Controls.Add(this.cmbPic2);
            this.tabPictures.Controls.Add(this.btnOpenPic2);
            this.tabPictures.Controls.Add(this.txtPic2);
            this.tabPictures.Controls.Add(this.labelPic2);
            this.tabPictures.Controls.Add(this.cmbPic1);
            this.tabPictures.Controls.Add(this.btnOpenPic1);
            this.tabPictures.Controls.Add(this.txtPic1);
            this.tabPictures.Controls.Add(this.labelPic1);
            this.tabPictures.Location = new System.Drawing.Point(4, 22);
            this.tabPictures.Name = "tabPictures";
            this.tabPictures.Padding = new System.Windows.Forms.Padding(3);
            this.tabPictures.Size = new System.Drawing.Size(396, 420);
            this.tabPictures.TabIndex = 2;
            this.tabPictures.Text = "Pictures";
            this.tabPictures.UseVisualStyleBackColor = true;
            this.tabPictures.Click += new System.EventHandler(this.tabPictures_Click);
            // 
            // pic5
            // 
            this.pic5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic5.Location = new System.Drawing.Point(251, 351);
            this.pic5.Name = "pic5";
            this.pic5.Size = new System.Drawing.Size(64, 64);
            this.pic5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic5.TabIndex = 36;
            this.pic5.TabStop = false;
            this.pic5.Click += new System.EventHandler(this.pic5_Click);
            // 
            // pic4
            // 
            this.pic4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic4.Location = new System.Drawing.Point(251, 274);
            this.pic4.Name = "pic4";
            this.pic4.Size = new System.Drawing.Size(64, 64);
            this.pic4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic4.TabIndex = 35;
            this.pic4.TabStop = false;
            this.pic4.Click += new System.EventHandler(this.pic4_Click);
            // 
            // pic3
            // 
            this.pic3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic3.Location = new System.Drawing.Point(251, 198);
            this.pic3.Name = "pic3";
            this.pic3.Size = new System.Drawing.Size(64, 64);
            this.pic3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic3.TabIndex = 34;
            this.pic3.TabStop = false;
            this.pic3.Click += new System.EventHandler(this.pic3_Click);
            // 
            // pic2
            // 
            this.pic2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic2.Location = new System.Drawing.Point(251, 121);
            this.pic2.Name = "pic2";
            this.pic2.Size = new System.Drawing.Size(64, 64);
            this.pic2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic2.TabIndex = 33;
            this.pic2.TabStop = false;
            this.pic2.Click += new System.EventHandler(this.pic2_Click);
            // 
            // pic1
            // 
            this.pic1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic1.Location = new System.Drawing.Point(251, 44);
            this.pic1.Name = "pic1";
            this.pic1.Size = new System.Drawing.Size(64, 64);
            this.pic1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic1.TabIndex = 32;
            this.pic1.TabStop = false;
            this.pic1.Click += new System.EventHandler(this.pic1_Click);
            // 
            // labelLanguagePic
            // 
            this.labelLanguagePic.AutoSize = true;
            this.labelLanguagePic.Location = new System.Drawing.Point(248, 3);
            this.labelLanguagePic.Name = "labelLanguagePic";
            this.labelLanguagePic.Size = new System.Drawing.Size(58, 13);
            this.labelLanguagePic.TabIndex = 26;
            this.labelLanguagePic.Text = "Language:";
            // 
            // cmbLanguagePic
            // 
            this.cmbLanguagePic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguagePic.FormattingEnabled = true;
            this.cmbLanguagePic.Location = new System.Drawing.Point(251, 19);
            this.cmbLanguagePic.Name = "cmbLanguagePic";
            this.cmbLanguagePic.Size = new System.Drawing.Size(141, 21);
            this.cmbLanguagePic.TabIndex = 25;
            this.cmbLanguagePic.SelectedIndexChanged += new System.EventHandler(this.cmbLanguagePic_SelectedIndexChanged);
            // 
            // btnDeletePic5
            // 
            this.btnDeletePic5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePic5.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePic5.Location = new System.Drawing.Point(223, 364);
            this.btnDeletePic5.Name = "btnDeletePic5";
            this.btnDeletePic5.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePic5.TabIndex = 24;
            this.btnDeletePic5.Text = "X";
            this.btnDeletePic5.UseVisualStyleBackColor = true;
            this.btnDeletePic5.Click += new System.EventHandler(this.btnDeletePic5_Click);
            // 
            // btnDeletePic4
            // 
            this.btnDeletePic4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePic4.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePic4.Location = new System.Drawing.Point(223, 287);
            this.btnDeletePic4.Name = "btnDeletePic4";
            this.btnDeletePic4.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePic4.TabIndex = 23;
            this.btnDeletePic4.Text = "X";
            this.btnDeletePic4.UseVisualStyleBackColor = true;
            this.btnDeletePic4.Click += new System.EventHandler(this.btnDeletePic4_Click);
            // 
            // btnDeletePic3
            // 
            this.btnDeletePic3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePic3.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePic3.Location = new System.Drawing.Point(223, 210);
            this.btnDeletePic3.Name = "btnDeletePic3";
            this.btnDeletePic3.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePic3.TabIndex = 22;
            this.btnDeletePic3.Text = "X";
            this.btnDeletePic3.UseVisualStyleBackColor = true;
            this.btnDeletePic3.Click += new System.EventHandler(this.btnDeletePic3_Click);
            // 
            // btnDeletePic2
            // 
            this.btnDeletePic2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePic2.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePic2.Location = new System.Drawing.Point(223, 134);
            this.btnDeletePic2.Name = "btnDeletePic2";
            this.btnDeletePic2.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePic2.TabIndex = 21;
            this.btnDeletePic2.Text = "X";
            this.btnDeletePic2.UseVisualStyleBackColor = true;
            this.btnDeletePic2.Click += new System.EventHandler(this.btnDeletePic2_Click);
            // 
            // btnDeletePic1
            // 
            this.btnDeletePic1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeletePic1.ForeColor = System.Drawing.Color.Red;
            this.btnDeletePic1.Location = new System.Drawing.Point(223, 58);
            this.btnDeletePic1.Name = "btnDeletePic1";
            this.btnDeletePic1.Size = new System.Drawing.Size(20, 23);
            this.btnDeletePic1.TabIndex = 20;
            this.btnDeletePic1.Text = "X";
            this.btnDeletePic1.UseVisualStyleBackColor = true;
            this.btnDeletePic1.Click += new System.EventHandler(this.btnDeletePic1_Click);
            // 
            // cmbPic5
            // 
            this.cmbPic5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPic5.FormattingEnabled = true;
            this.cmbPic5.Location = new System.Drawing.Point(9, 393);
            this.cmbPic5.Name = "cmbPic5";
            this.cmbPic5.Size = new System.Drawing.Size(234, 21);
            this.cmbPic5.TabIndex = 19;
            this.cmbPic5.SelectedIndexChanged += new System.EventHandler(this.cmbPic5_SelectedIndexChanged);
            // 
            // btnOpenPic5
            // 
            this.btnOpenPic5.Location = new System.Drawing.Point(190, 364);
            this.btnOpenPic5.Name = "btnOpenPic5";
            this.btnOpenPic5.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPic5.TabIndex = 18;
            this.btnOpenPic5.Text = "...";
            this.btnOpenPic5.UseVisualStyleBackColor = true;
            this.btnOpenPic5.Click += new System.EventHandler(this.btnOpenPic5_Click);
            // 
            // txtPic5
            // 
            this.txtPic5.AllowDrop = true;
            this.txtPic5.Location = new System.Drawing.Point(9, 366);
            this.txtPic5.Name = "txtPic5";
            this.txtPic5.ReadOnly = true;
            this.txtPic5.Size = new System.Drawing.Size(175, 20);
            this.txtPic5.TabIndex = 17;
            this.txtPic5.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragDrop);
            this.txtPic5.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragEnter);
            // 
            // labelPic5
            // 
            this.labelPic5.AutoSize = true;
            this.labelPic5.Location = new System.Drawing.Point(6, 350);
            this.labelPic5.Name = "labelPic5";
            this.labelPic5.Size = new System.Drawing.Size(52, 13);
            this.labelPic5.TabIndex = 16;
            this.labelPic5.Text = "Picture 5:";
            // 
            // cmbPic4
            // 
            this.cmbPic4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPic4.FormattingEnabled = true;
            this.cmbPic4.Location = new System.Drawing.Point(9, 316);
            this.cmbPic4.Name = "cmbPic4";
            this.cmbPic4.Size = new System.Drawing.Size(234, 21);
            this.cmbPic4.TabIndex = 15;
            this.cmbPic4.SelectedIndexChanged += new System.EventHandler(this.cmbPic4_SelectedIndexChanged);
            // 
            // btnOpenPic4
            // 
            this.btnOpenPic4.Location = new System.Drawing.Point(190, 287);
            this.btnOpenPic4.Name = "btnOpenPic4";
            this.btnOpenPic4.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPic4.TabIndex = 14;
            this.btnOpenPic4.Text = "...";
            this.btnOpenPic4.UseVisualStyleBackColor = true;
            this.btnOpenPic4.Click += new System.EventHandler(this.btnOpenPic4_Click);
            // 
            // txtPic4
            // 
            this.txtPic4.AllowDrop = true;
            this.txtPic4.Location = new System.Drawing.Point(9, 289);
            this.txtPic4.Name = "txtPic4";
            this.txtPic4.ReadOnly = true;
            this.txtPic4.Size = new System.Drawing.Size(175, 20);
            this.txtPic4.TabIndex = 13;
            this.txtPic4.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragDrop);
            this.txtPic4.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragEnter);
            // 
            // labelPic4
            // 
            this.labelPic4.AutoSize = true;
            this.labelPic4.Location = new System.Drawing.Point(6, 273);
            this.labelPic4.Name = "labelPic4";
            this.labelPic4.Size = new System.Drawing.Size(52, 13);
            this.labelPic4.TabIndex = 12;
            this.labelPic4.Text = "Picture 4:";
            // 
            // cmbPic3
            // 
            this.cmbPic3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPic3.FormattingEnabled = true;
            this.cmbPic3.Location = new System.Drawing.Point(9, 239);
            this.cmbPic3.Name = "cmbPic3";
            this.cmbPic3.Size = new System.Drawing.Size(234, 21);
            this.cmbPic3.TabIndex = 11;
            this.cmbPic3.SelectedIndexChanged += new System.EventHandler(this.cmbPic3_SelectedIndexChanged);
            // 
            // btnOpenPic3
            // 
            this.btnOpenPic3.Location = new System.Drawing.Point(190, 210);
            this.btnOpenPic3.Name = "btnOpenPic3";
            this.btnOpenPic3.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPic3.TabIndex = 10;
            this.btnOpenPic3.Text = "...";
            this.btnOpenPic3.UseVisualStyleBackColor = true;
            this.btnOpenPic3.Click += new System.EventHandler(this.btnOpenPic3_Click);
            // 
            // txtPic3
            // 
            this.txtPic3.AllowDrop = true;
            this.txtPic3.Location = new System.Drawing.Point(9, 212);
            this.txtPic3.Name = "txtPic3";
            this.txtPic3.ReadOnly = true;
            this.txtPic3.Size = new System.Drawing.Size(175, 20);
            this.txtPic3.TabIndex = 9;
            this.txtPic3.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragDrop);
            this.txtPic3.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragEnter);
            // 
            // labelPic3
            // 
            this.labelPic3.AutoSize = true;
            this.labelPic3.Location = new System.Drawing.Point(6, 196);
            this.labelPic3.Name = "labelPic3";
            this.labelPic3.Size = new System.Drawing.Size(52, 13);
            this.labelPic3.TabIndex = 8;
            this.labelPic3.Text = "Picture 3:";
            // 
            // cmbPic2
            // 
            this.cmbPic2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPic2.FormattingEnabled = true;
            this.cmbPic2.Location = new System.Drawing.Point(9, 163);
            this.cmbPic2.Name = "cmbPic2";
            this.cmbPic2.Size = new System.Drawing.Size(234, 21);
            this.cmbPic2.TabIndex = 7;
            this.cmbPic2.SelectedIndexChanged += new System.EventHandler(this.cmbPic2_SelectedIndexChanged);
            // 
            // btnOpenPic2
            // 
            this.btnOpenPic2.Location = new System.Drawing.Point(190, 134);
            this.btnOpenPic2.Name = "btnOpenPic2";
            this.btnOpenPic2.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPic2.TabIndex = 6;
            this.btnOpenPic2.Text = "...";
            this.btnOpenPic2.UseVisualStyleBackColor = true;
            this.btnOpenPic2.Click += new System.EventHandler(this.btnOpenPic2_Click);
            // 
            // txtPic2
            // 
            this.txtPic2.AllowDrop = true;
            this.txtPic2.Location = new System.Drawing.Point(9, 136);
            this.txtPic2.Name = "txtPic2";
            this.txtPic2.ReadOnly = true;
            this.txtPic2.Size = new System.Drawing.Size(175, 20);
            this.txtPic2.TabIndex = 5;
            this.txtPic2.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragDrop);
            this.txtPic2.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragEnter);
            // 
            // labelPic2
            // 
            this.labelPic2.AutoSize = true;
            this.labelPic2.Location = new System.Drawing.Point(6, 120);
            this.labelPic2.Name = "labelPic2";
            this.labelPic2.Size = new System.Drawing.Size(52, 13);
            this.labelPic2.TabIndex = 4;
            this.labelPic2.Text = "Picture 2:";
            // 
            // cmbPic1
            // 
            this.cmbPic1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPic1.FormattingEnabled = true;
            this.cmbPic1.Location = new System.Drawing.Point(9, 86);
            this.cmbPic1.Name = "cmbPic1";
            this.cmbPic1.Size = new System.Drawing.Size(234, 21);
            this.cmbPic1.TabIndex = 3;
            this.cmbPic1.SelectedIndexChanged += new System.EventHandler(this.cmbPic1_SelectedIndexChanged);
            // 
            // btnOpenPic1
            // 
            this.btnOpenPic1.Location = new System.Drawing.Point(190, 58);
            this.btnOpenPic1.Name = "btnOpenPic1";
            this.btnOpenPic1.Size = new System.Drawing.Size(27, 23);
            this.btnOpenPic1.TabIndex = 2;
            this.btnOpenPic1.Text = "...";
            this.btnOpenPic1.UseVisualStyleBackColor = true;
            this.btnOpenPic1.Click += new System.EventHandler(this.button10_Click);
            // 
            // txtPic1
            // 
            this.txtPic1.AllowDrop = true;
            this.txtPic1.Location = new System.Drawing.Point(9, 60);
            this.txtPic1.Name = "txtPic1";
            this.txtPic1.ReadOnly = true;
            this.txtPic1.Size = new System.Drawing.Size(175, 20);
            this.txtPic1.TabIndex = 1;
            this.txtPic1.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragDrop);
            this.txtPic1.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPic1_DragEnter);
            // 
            // labelPic1
            // 
            this.labelPic1.AutoSize = true;
            this.labelPic1.Location = new System.Drawing.Point(6, 44);
            this.labelPic1.Name = "labelPic1";
            this.labelPic1.Size = new System.Drawing.Size(52, 13);
            this.labelPic1.TabIndex = 0;
            this.labelPic1.Text = "Picture 1:";
            // 
            // tabTexts
            // 
            this.tabTexts.Controls.Add(this.txtText10);
            this.tabTexts.Controls.Add(this.labelText10);
            this.tabTexts.Controls.Add(this.txtText9);
            this.tabTexts.Controls.Add(this.labelText9);
            this.tabTexts.Controls.Add(this.txtText8);
            this.tabTexts.Controls.Add(this.labelText8);
            this.tabTexts.Controls.Add(this.txtText7);
            this.tabTexts.Controls.Add(this.labelText7);
            this.tabTexts.Controls.Add(this.txtText6);
            this.tabTexts.Controls.Add(this.labelText6);
            this.tabTexts.Controls.Add(this.txtText5);
            this.tabTexts.Controls.Add(this.labelText5);
            this.tabTexts.Controls.Add(this.txtText4);
            this.tabTexts.Controls.Add(this.labelText4);
            this.tabTexts.Controls.Add(this.txtText3);
            this.tabTexts.Controls.Add(this.labelText3);
            this.tabTexts.Controls.Add(this.txtText2);
            this.tabTexts.Controls.Add(this.labelText2);
            this.tabTexts.Controls.Add(this.txtText1);
            this.tabTexts.Controls.Add(this.labelText1);
            this.tabTexts.Location = new System.Drawing.Point(4, 22);
            this.tabTexts.Name = "tabTexts";
            this.tabTexts.Padding = new System.Windows.Forms.Padding(3);
            this.tabTexts.Size = new System.Drawing.Size(396, 420);
            this.tabTexts.TabIndex = 1;
            this.tabTexts.Text = "Texts";
            this.tabTexts.UseVisualStyleBackColor = true;
            // 
            // txtText10
            // 
            this.txtText10.AllowDrop = true;
            this.txtText10.Location = new System.Drawing.Point(9, 394);
            this.txtText10.Name = "txtText10";
            this.txtText10.Size = new System.Drawing.Size(381, 20);
            this.txtText10.TabIndex = 30;
            this.txtText10.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText10.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText10.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText10
            // 
            this.labelText10.AutoSize = true;
            this.labelText10.Location = new System.Drawing.Point(6, 378);
            this.labelText10.Name = "labelText10";
            this.labelText10.Size = new System.Drawing.Size(43, 13);
            this.labelText10.TabIndex = 29;
            this.labelText10.Text = "Text10:";
            // 
            // txtText9
            // 
            this.txtText9.AllowDrop = true;
            this.txtText9.Location = new System.Drawing.Point(9, 355);
            this.txtText9.Name = "txtText9";
            this.txtText9.Size = new System.Drawing.Size(381, 20);
            this.txtText9.TabIndex = 19;
            this.txtText9.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText9.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText9.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText9
            // 
            this.labelText9.AutoSize = true;
            this.labelText9.Location = new System.Drawing.Point(6, 339);
            this.labelText9.Name = "labelText9";
            this.labelText9.Size = new System.Drawing.Size(37, 13);
            this.labelText9.TabIndex = 18;
            this.labelText9.Text = "Text9:";
            // 
            // txtText8
            // 
            this.txtText8.AllowDrop = true;
            this.txtText8.Location = new System.Drawing.Point(9, 316);
            this.txtText8.Name = "txtText8";
            this.txtText8.Size = new System.Drawing.Size(381, 20);
            this.txtText8.TabIndex = 17;
            this.txtText8.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText8.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText8.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText8
            // 
            this.labelText8.AutoSize = true;
            this.labelText8.Location = new System.Drawing.Point(6, 300);
            this.labelText8.Name = "labelText8";
            this.labelText8.Size = new System.Drawing.Size(37, 13);
            this.labelText8.TabIndex = 16;
            this.labelText8.Text = "Text8:";
            // 
            // txtText7
            // 
            this.txtText7.AllowDrop = true;
            this.txtText7.Location = new System.Drawing.Point(9, 277);
            this.txtText7.Name = "txtText7";
            this.txtText7.Size = new System.Drawing.Size(381, 20);
            this.txtText7.TabIndex = 15;
            this.txtText7.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText7.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText7.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText7
            // 
            this.labelText7.AutoSize = true;
            this.labelText7.Location = new System.Drawing.Point(6, 261);
            this.labelText7.Name = "labelText7";
            this.labelText7.Size = new System.Drawing.Size(37, 13);
            this.labelText7.TabIndex = 14;
            this.labelText7.Text = "Text7:";
            // 
            // txtText6
            // 
            this.txtText6.AllowDrop = true;
            this.txtText6.Location = new System.Drawing.Point(9, 238);
            this.txtText6.Name = "txtText6";
            this.txtText6.Size = new System.Drawing.Size(381, 20);
            this.txtText6.TabIndex = 13;
            this.txtText6.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText6.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText6.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText6
            // 
            this.labelText6.AutoSize = true;
            this.labelText6.Location = new System.Drawing.Point(6, 222);
            this.labelText6.Name = "labelText6";
            this.labelText6.Size = new System.Drawing.Size(37, 13);
            this.labelText6.TabIndex = 12;
            this.labelText6.Text = "Text6:";
            // 
            // txtText5
            // 
            this.txtText5.AllowDrop = true;
            this.txtText5.Location = new System.Drawing.Point(9, 199);
            this.txtText5.Name = "txtText5";
            this.txtText5.Size = new System.Drawing.Size(381, 20);
            this.txtText5.TabIndex = 11;
            this.txtText5.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText5.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText5.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText5
            // 
            this.labelText5.AutoSize = true;
            this.labelText5.Location = new System.Drawing.Point(6, 183);
            this.labelText5.Name = "labelText5";
            this.labelText5.Size = new System.Drawing.Size(37, 13);
            this.labelText5.TabIndex = 10;
            this.labelText5.Text = "Text5:";
            // 
            // txtText4
            // 
            this.txtText4.AllowDrop = true;
            this.txtText4.Location = new System.Drawing.Point(9, 160);
            this.txtText4.Name = "txtText4";
            this.txtText4.Size = new System.Drawing.Size(381, 20);
            this.txtText4.TabIndex = 9;
            this.txtText4.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText4.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText4.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText4
            // 
            this.labelText4.AutoSize = true;
            this.labelText4.Location = new System.Drawing.Point(6, 144);
            this.labelText4.Name = "labelText4";
            this.labelText4.Size = new System.Drawing.Size(37, 13);
            this.labelText4.TabIndex = 8;
            this.labelText4.Text = "Text4:";
            // 
            // txtText3
            // 
            this.txtText3.AllowDrop = true;
            this.txtText3.Location = new System.Drawing.Point(9, 121);
            this.txtText3.Name = "txtText3";
            this.txtText3.Size = new System.Drawing.Size(381, 20);
            this.txtText3.TabIndex = 7;
            this.txtText3.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText3.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText3.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText3
            // 
            this.labelText3.AutoSize = true;
            this.labelText3.Location = new System.Drawing.Point(6, 105);
            this.labelText3.Name = "labelText3";
            this.labelText3.Size = new System.Drawing.Size(37, 13);
            this.labelText3.TabIndex = 6;
            this.labelText3.Text = "Text3:";
            // 
            // txtText2
            // 
            this.txtText2.AllowDrop = true;
            this.txtText2.Location = new System.Drawing.Point(9, 82);
            this.txtText2.Name = "txtText2";
            this.txtText2.Size = new System.Drawing.Size(381, 20);
            this.txtText2.TabIndex = 5;
            this.txtText2.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText2.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText2.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText2
            // 
            this.labelText2.AutoSize = true;
            this.labelText2.Location = new System.Drawing.Point(6, 66);
            this.labelText2.Name = "labelText2";
            this.labelText2.Size = new System.Drawing.Size(37, 13);
            this.labelText2.TabIndex = 4;
            this.labelText2.Text = "Text2:";
            // 
            // txtText1
            // 
            this.txtText1.AllowDrop = true;
            this.txtText1.Location = new System.Drawing.Point(9, 43);
            this.txtText1.Name = "txtText1";
            this.txtText1.Size = new System.Drawing.Size(381, 20);
            this.txtText1.TabIndex = 3;
            this.txtText1.TextChanged += new System.EventHandler(this.Text_TextChanged);
            this.txtText1.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtText1_DragDrop);
            this.txtText1.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtText1_DragEnter);
            // 
            // labelText1
            // 
            this.labelText1.AutoSize = true;
            this.labelText1.Location = new System.Drawing.Point(6, 27);
            this.labelText1.Name = "labelText1";
            this.labelText1.Size = new System.Drawing.Size(37, 13);
            this.labelText1.TabIndex = 2;
            this.labelText1.Text = "Text1:";
            // 
            // openPDFDialog
            // 
            this.openPDFDialog.Filter = "PDF-Files|*.pdf";
            // 
            // openPictureDialog
            // 
            this.openPictureDialog.Filter = "Picture-Files|*.jpg;*.jpeg;*.bmp;*.png;*.gif;*.tif;*.wmf;*.emf|All files|*.*";
            // 
            // AddInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.tabInformation);
            this.Name = "AddInfoPanel";
            this.Size = new System.Drawing.Size(413, 452);
            this.Load += new System.EventHandler(this.AddInfoPanel_Load);
            this.tabInformation.ResumeLayout(false);
            this.tabPDFs.ResumeLayout(false);
            this.tabPDFs.PerformLayout();
            this.tabPictures.ResumeLayout(false);
            this.tabPictures.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).EndInit();
            this.tabTexts.ResumeLayout(false);
            this.tabTexts.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
