/*
 * Holds one failure, read-only, tied to an article, a language, a search category and a product
 * part. With it go the exception that caused it, a message meant for users and an internal
 * identifier. The constructor fixes every value. InternalIdentifier has a private setter, and
 * nothing else in the class writes to it.
 */
using System;
// Usings

namespace SearchTableWorks
{
    public class EntryError
    {
        /// <summary>
        /// Arguments are stored as given; a null exception or null messages are accepted without
        /// checks.
        /// </summary>
        public EntryError(int articleId, int languageId, SearchCategories category, ProductParts productPart, Exception ex, string userMessage, string internalIdentifier)
        {
            this.m_ArticleId = articleId;
            this.m_LanguageId = languageId;
            m_Category = category;
            m_ProductPart = productPart;
            this.m_Exception = ex;
            m_UserMessage = userMessage;
            InternalIdentifier = internalIdentifier;
        }

        #region Fields

        private readonly int m_ArticleId;
        private readonly SearchCategories m_Category;
        private readonly ProductParts m_ProductPart;
        private readonly Exception m_Exception;
        private readonly string m_UserMessage;
        private readonly int m_LanguageId;

        #endregion // Fields

        #region Properties

        public SearchCategories Category
        {
            get { return m_Category; }
        }

        public ProductParts ProductPart
        {
            get { return m_ProductPart; }
        }

        public Exception Exception
        {
            get { return m_Exception; }
        }

        public string UserMessage
        {
            get { return m_UserMessage; }
        }

        public int LanguageId
        {
            get { return m_LanguageId; }
        }

        public int ArticleId
        {
            get { return m_ArticleId; }
        }

        public string InternalIdentifier { get; private set; }

        #endregion // Properties
    }
}
