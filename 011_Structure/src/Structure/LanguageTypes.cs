namespace Structure
{
    /// <summary>
    /// Languages the DBA reads language dependent informations in
    /// </summary>
    public enum LanguageTypes : int
    {
        /// <summary>
        /// The catalogue's own (default) language, id 0
        /// </summary>
        Local = 0,
    }
}
