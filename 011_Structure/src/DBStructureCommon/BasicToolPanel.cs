using System.Windows.Forms;

namespace DBStructureCommon
{
    /// <summary>
    /// Base of the tool's editor panels: a user control that knows whether it is loading its
    /// content and whether the user changed it since.
    /// </summary>
    public class BasicToolPanel : UserControl
    {
        private bool m_Loading = false;
        private bool m_Changed = false;

        /// <summary>
        /// Gets or sets whether the panel is filling its controls (changes are then not the user's)
        /// </summary>
        public bool Loading
        {
            get { return m_Loading; }
            set { m_Loading = value; }
        }

        /// <summary>
        /// Gets or sets whether the content was changed by the user
        /// </summary>
        public bool Changed
        {
            get { return m_Changed; }
            set { m_Changed = value; }
        }
    }
}
