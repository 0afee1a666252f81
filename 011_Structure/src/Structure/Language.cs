namespace Structure
{
    /// <summary>
    /// A catalogue language
    /// </summary>
    public class Language
    {
        private readonly int m_LanguageID;
        private static readonly Language m_Default = new Language(0);

        public Language(int languageID)
        {
            m_LanguageID = languageID;
        }

        /// <summary>
        /// Gets the catalogue's default language (id 0), the one every text exists in
        /// </summary>
        public static Language Default
        {
            get { return m_Default; }
        }

        /// <summary>
        /// Gets the id of the language
        /// </summary>
        public int LanguageID
        {
            get { return m_LanguageID; }
        }
    }
}
