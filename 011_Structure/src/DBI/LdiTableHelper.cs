/*
 * Checks and fills gaps in language-dependent tables, where rows with LanguageID 0 form the
 * reference set, and imports search-criterion translations from semicolon-separated text lines.
 * Each database method notes whether the DBA connection was already open, opens it if needed, and
 * in a finally block closes it only if it opened it, so a connection the caller already holds
 * stays open through nested calls. The file and text importers pass each line to
 * UpdateSearchCriterionFromTextLine, which parses the fields and hands them to
 * UpdateSearchCriterion to add or replace one translation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;

using Dial.Data.OleDatabases;

namespace Structure
{
    public static class LdiTableHelper
    {
        public enum LanguageDependentTable { LanguageDependentInformation, SearchTable };

        /// <summary>
        /// Runs selectString once per language, binding the id to LangIdToCheck:, and collects
        /// every language whose first result row has an IdCount above zero; the query must return
        /// such a row. For example, languages {1, 2} with counts 0 and 5 return 1, with the list
        /// holding only 2.
        /// </summary>
        private static int GetIncompleteLanguages(string selectString, IEnumerable<int> languageIds, DBA databaseAccess, out List<int> incompleteLanguages)
        {
            bool databaseWasOpen = databaseAccess.State == ConnectionState.Open;
            incompleteLanguages = new List<int>();

            try
            {
                if (!databaseWasOpen && databaseAccess.State != ConnectionState.Open)
                    databaseAccess.OpenDBConnection();

                foreach (int curLang in languageIds)
                {
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> sqlParameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    sqlParameterCollection.Add(new OleDatabaseCommandParameter("LangIdToCheck:", OleDbType.Integer, curLang));


                    using (DataTable dataTable = databaseAccess.ExecuteDBQuery(selectString, sqlParameterCollection, false))
                        if (Convert.ToInt32(dataTable.Rows[0]["IdCount"]) > 0)
                            incompleteLanguages.Add(curLang);
                }

                return incompleteLanguages.Count;
            }
            finally
            {
                // Only a connection opened by this method is closed here.
                if (!databaseWasOpen && databaseAccess.State != ConnectionState.Closed)
                    databaseAccess.CloseDBConnection();
            }
        }

        /// <summary>
        /// For each language, copies every LanguageID 0 row whose ID has no row at all in that
        /// language, keeping ID, DialDefined, SortNo, type and content. It returns the total
        /// inserted, so a second run over the same languages inserts nothing.
        /// </summary>
        public static int FillLanguageDependentInfos(List<int> languageIds, DBA databaseAccess)
        {
            bool databaseWasOpen = databaseAccess.State == ConnectionState.Open;

            try
            {
                if (!databaseWasOpen && databaseAccess.State != ConnectionState.Open)
                    databaseAccess.OpenDBConnection();

                int updatedRows = 0;
                foreach (int curLang in languageIds)
                {
                    const string insertCommand = @"INSERT INTO LanguageDependentInfo (ID, LanguageID, DialDefined, SortNo, LanguageDependentInfoTypeID, Content) SELECT LanguageDependentInfo.ID, [MissingLanguageID1:] AS LanguageID, LanguageDependentInfo.DialDefined, LanguageDependentInfo.SortNo, LanguageDependentInfo.LanguageDependentInfoTypeID, LanguageDependentInfo.[Content] FROM LanguageDependentInfo WHERE LanguageDependentInfo.LanguageID=0 AND ID NOT IN (SELECT DISTINCT LanguageDependentInfo.ID FROM LanguageDependentInfo WHERE LanguageDependentInfo.LanguageID=[MissingLanguageID2:]);";

                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> sqlParameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    // Both placeholders get the same id: one sets LanguageID on the copies, the
                    // other finds IDs already present in that language.
                    sqlParameterCollection.Add(new OleDatabaseCommandParameter("MissingLanguageID1:", OleDbType.Integer, curLang));
                    sqlParameterCollection.Add(new OleDatabaseCommandParameter("MissingLanguageID2:", OleDbType.Integer, curLang));

                    int curResult = databaseAccess.ExecuteDBNonQuery(insertCommand, sqlParameterCollection, false);
                    // A negative result is added as zero so it cannot lower the total.
                    updatedRows += curResult > 0 ? curResult : 0;
                }

                return updatedRows;
            }
            finally
            {
                if (!databaseWasOpen && databaseAccess.State != ConnectionState.Closed)
                    databaseAccess.CloseDBConnection();
            }
        }

        /// <summary>
        /// Picks the count query for the table and delegates to it. Any enum value outside the two
        /// cases throws ArgumentException.
        /// </summary>
        public static int GetIncompleteLanguages(LanguageDependentTable languageDependentTable, List<int> languageIds, DBA databaseAccess, out List<int> incompleteLanguages)
        {
            string selectCommand;

            switch (languageDependentTable)
            {
                case LanguageDependentTable.LanguageDependentInformation:
                    selectCommand = "SELECT COUNT(ID) AS IdCount FROM LanguageDependentInfo WHERE LanguageID=0 AND ID NOT IN (SELECT ID FROM LanguageDependentInfo WHERE LanguageID=[LangIdToCheck:])";
                    break;
                case LanguageDependentTable.SearchTable:
                    selectCommand = "SELECT COUNT(ArticleNodeID) AS IdCount FROM SearchTable WHERE LanguageID=0 AND ID NOT IN (SELECT ID FROM SearchTable WHERE LanguageID=[LangIdToCheck:])";
                    break;
                default:
                    throw new ArgumentException();
            }

            return GetIncompleteLanguages(selectCommand, languageIds, databaseAccess, out incompleteLanguages);

        }

        /// <summary>
        /// Adds or replaces the languageId entry in the name LDI of the criterion found by name and
        /// default-language value. It stores the LDI via UpdateLanguageDependentInfo, falling back
        /// to SaveLanguageDependentInformation only if that returns false. It returns false for a
        /// negative id or when both calls fail, and true, without changes, when no criterion is
        /// found.
        /// </summary>
        private static bool UpdateSearchCriterion(DBA database, string dcName, string dcValueDefault, string dcValueTranslation, int languageId)
        {
            if (languageId < 0)
                return false;

            bool databaseWasOpen = database.State == ConnectionState.Open;
            if (!databaseWasOpen)
                database.OpenDBConnection();

            try
            {
                DesignCategory dc;
                if (database.GetSearchCriterion(dcName, dcValueDefault, (int)Language.Default.LanguageID, false, out dc))
                {
                    LanguageDependentInformation ldi = dc.GetNameLDI();
                    if (ldi.Translations.ContainsKey(languageId))
                        ldi.Translations[languageId] = dcValueTranslation;
                    else
                        ldi.Translations.Add(languageId, dcValueTranslation);
                    ldi.SaveTranslations = true;

                    if (!database.UpdateLanguageDependentInfo(ldi, false) && !database.SaveLanguageDependentInformation(ldi))
                        return false;
                }

                return true;
            }
            finally
            {
                if (!databaseWasOpen && database.State != ConnectionState.Closed)
                    database.CloseDBConnection();
            }
        }

        /// <summary>
        /// Needs four fields, name;default value;language id;translation, so "Color;Red;2;Rot" sets
        /// language 2 of Color/Red to "Rot". Any fields after the fourth are ignored.
        /// </summary>
        private static bool UpdateSearchCriterionFromTextLine(DBA database, string textLine)
        {
            // Empty fields are dropped and the rest shift left, so "Color;;Red;2;Rot" parses like
            // the line above.
            string[] splitResult = textLine.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (splitResult.Length < 4)
                return false;

            int languageId;
            string dcName = splitResult[0].Trim();
            string dcValueEn = splitResult[1].Trim();
            string dcValueTranslation = splitResult[3].Trim();
            if (string.IsNullOrEmpty(dcValueTranslation))
                return false;

            // A non-numeric id field returns false before the database is touched.
            return int.TryParse(splitResult[2], out languageId) && UpdateSearchCriterion(database, dcName, dcValueEn, dcValueTranslation, languageId);
        }

        /// <summary>
        /// Opens the connection once so the per-line updates reuse it. It returns how many lines
        /// gave a true result.
        /// </summary>
        public static int UpdateSearchCriteriaFromFile(string templateFilePath, DBA database, Encoding encoding)
        {
            bool databaseWasOpen = database.State == ConnectionState.Open;
            int totalUpdatedSearchcriteria = 0;

            if (!databaseWasOpen)
                database.OpenDBConnection();

            try
            {
                using (StreamReader sr = new StreamReader(templateFilePath, encoding))
                {
                    string inputLine;
                    while ((inputLine = sr.ReadLine()) != null)
                    {
                        if (UpdateSearchCriterionFromTextLine(database, inputLine))
                            totalUpdatedSearchcriteria++;
                    }
                }
            }
            finally
            {
                if (!databaseWasOpen && database.State != ConnectionState.Closed)
                    database.CloseDBConnection();
            }

            return totalUpdatedSearchcriteria;
        }

        public static int UpdateSearchCriteriaFromFile(string templateFilePath, DBA database)
        {
            Encoding encoding = Encoding.Default;
            return UpdateSearchCriteriaFromFile(templateFilePath, database, encoding);
        }

        /// <summary>
        /// Does not open the connection itself, so each line opens and closes it unless the caller
        /// holds it open.
        /// </summary>
        public static int UpdateSearchCriteriaFromText(string textBlock, DBA database)
        {
            int totalUpdatedSearchcriteria = 0;
            // Each character of Environment.NewLine is a separator, so a CR LF break leaves an
            // empty entry, which fails the field check and is not counted.
            string[] textLines = textBlock.Split(Environment.NewLine.ToCharArray());

            foreach (string inputLine in textLines)
            {
                if (UpdateSearchCriterionFromTextLine(database, inputLine))
                    totalUpdatedSearchcriteria++;
            }

            return totalUpdatedSearchcriteria;
        }
    }
}
