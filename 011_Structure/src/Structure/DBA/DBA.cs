/*
 * Reads and writes rows for information entries, language-dependent text, lamp maintenance
 * factors, spectra, lamp data and parent/child link tables. Each method builds a collection of
 * named parameters whose names match the [Name:] placeholders in its SQL, then hands both to
 * ExecuteDBQuery or ExecuteDBNonQuery along with a transaction flag. The Check methods look for a
 * row identical to an object and return its ID, or -1 if there is none. GetNextFreeID returns one
 * more than the largest stored ID. The Save methods insert the ID already held by the object, so
 * that ID has to be set before saving. Several write methods pass true as the transaction flag
 * themselves instead of taking it from the caller.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;

using Dial.Data.OleDatabases;
using Dial.Ralneren;

namespace Structure
{
    public partial class DBA
    {
        #region "Check if element exists in the DB"

        /// <summary>
        /// Finds an Information row equal to info in type, DialDefined, Content and NumericContent,
        /// and returns its ID, or -1 when none matches. If several rows match, the ID comes from
        /// the first row returned; the query has no ORDER BY, so which one that is depends on the
        /// database.
        /// </summary>
        public int CheckInformationInDB(Information info, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter infoId = new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, info.InformationTypeID);
            OleDatabaseCommandParameter dialDefined = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, info.DialDefined);
            OleDatabaseCommandParameter content = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content);
            OleDatabaseCommandParameter numericContent = new OleDatabaseCommandParameter("NumericContent", OleDbType.Double, info.NumericContent);
            queryValues.Add(infoId);
            queryValues.Add(dialDefined);
            queryValues.Add(content);
            queryValues.Add(numericContent);

            // StrComp with compare mode 0 is a binary comparison, so Content must match exactly,
            // case included. A plain "=" in Access would ignore case. NumericContent is compared
            // with exact equality, so two doubles that differ in the last bit count as different
            // rows.
            DataTable dt = ExecuteDBQuery("SELECT ID FROM Information WHERE InformationTypeID=[InfoTypeID:] AND DialDefined=[DialDefined:] AND StrComp(Content, [Content:], 0)= 0 AND NumericContent = [NumericContent:]", queryValues, transaction);
            if (dt.Rows.Count > 0)
                return Convert.ToInt32(dt.Rows[0]["ID"]);
            // -1 means "not stored yet" to callers. Real IDs start at 1, following GetNextFreeID.
            return -1;
        }
        /// <summary>
        /// Looks up a LampMF row whose three factors equal those of lampMF and returns its ID, or
        /// -1. The ID itself is not part of the match, so an equal set of values stored under
        /// another ID is still found.
        /// </summary>
        public int CheckLampMFInDB(LampMF lampMF, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter burningTime = new OleDatabaseCommandParameter("BurningTime", OleDbType.Double, lampMF.BurningTime);
            OleDatabaseCommandParameter LMF = new OleDatabaseCommandParameter("LMF", OleDbType.Double, lampMF.LumenMaintenanceFactor);
            OleDatabaseCommandParameter survivalFactor = new OleDatabaseCommandParameter("SurvivalFactor", OleDbType.Double, lampMF.SurvivalFactor);
            queryValues.Add(burningTime);
            queryValues.Add(LMF);
            queryValues.Add(survivalFactor);
            // The placeholder [LMF:] is bound to the parameter named "LMF". The column is
            // LumenMaintenanceFactor. If the parameter is renamed, the placeholder must change
            // with it.
            DataTable dt = ExecuteDBQuery("SELECT ID FROM LampMF WHERE BurningTime=[BurningTime:] AND LumenMaintenanceFactor=[LMF:] AND SurvivalFactor = [SurvivalFactor:]", queryValues, transaction);
            if (dt.Rows.Count > 0)
                return Convert.ToInt32(dt.Rows[0]["ID"]);
            return -1;
        }

        /// <summary>
        /// Same lookup pattern as CheckInformationInDB, but without NumericContent and with the
        /// language ID added. A text stored for one language is therefore not found when asking for
        /// another.
        /// </summary>
        public int CheckLanguageDependentInformationInDB(LanguageDependentInformation info, bool transaction)
        {
            // A null Content is replaced by an empty string on the caller's object itself, not
            // just for this query. The object keeps the empty string afterwards and is saved that
            // way later.
            if (info.Content == null)
                info.Content = string.Empty;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter infoId = new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, info.InformationTypeID);
            OleDatabaseCommandParameter dialDefined = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, info.DialDefined);
            OleDatabaseCommandParameter content = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content);
            OleDatabaseCommandParameter langId = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, info.LangID);
            queryValues.Add(infoId);
            queryValues.Add(dialDefined);
            queryValues.Add(content);
            queryValues.Add(langId);

            // The parameter named InfoTypeID fills the LanguageDependentInfoTypeID column. StrComp
            // mode 0 again makes the Content match case-sensitive.
            DataTable dt = ExecuteDBQuery("SELECT ID " +
                "FROM LanguageDependentInfo WHERE LanguageDependentInfoTypeID=[InfoTypeID:] " + 
                "AND DialDefined=[DialDefined:] AND StrComp(Content, [Content:], 0)= 0 " +
                "AND LanguageID=[LangID:]", queryValues, transaction);
            if (dt.Rows.Count > 0)
                return Convert.ToInt32(dt.Rows[0]["ID"]);
            return -1;
        }

        #endregion

        /// <summary>
        /// Returns MAX(ID)+1 over the whole table, or 1 when the table is empty. For example, if
        /// the largest ID is 41, the method returns 42. The table name is placed straight into the
        /// SQL text, so it must be a plain table name.
        /// </summary>
        public int GetNextFreeID(string table, bool transaction)
        {
            int freeID = 1;

            // MAX over an empty table still yields one row, with a NULL value. The DBNull check
            // below turns that case into the default of 1.
            string strSQLMaxID = "SELECT MAX(ID) AS MaxID FROM " + table;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> myParams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            DataTable tempTable = ExecuteDBQuery(strSQLMaxID, myParams, transaction);

            if (tempTable.Rows.Count > 0)
            {
                if (tempTable.Rows[0]["MaxID"] != System.DBNull.Value)
                {
                    int MaxID = Convert.ToInt32(tempTable.Rows[0]["MaxID"]);
                    freeID = MaxID + 1;
                }
            }

            return freeID;
        }
        /// <summary>
        /// Same as the overload above, but takes the maximum of idField instead of ID. This serves
        /// tables whose key column has another name; both names are put into the SQL text as given.
        /// </summary>
        public int GetNextFreeID(string table, string idField, bool transaction)
        {
            int freeID = 1;

            string strSQLMaxID = "SELECT MAX(" + idField + ") AS MaxID FROM " + table;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> myParams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            DataTable tempTable = ExecuteDBQuery(strSQLMaxID, myParams, transaction);

            if (tempTable.Rows.Count > 0)
            {
                if (tempTable.Rows[0]["MaxID"] != System.DBNull.Value)
                {
                    int MaxID = Convert.ToInt32(tempTable.Rows[0]["MaxID"]);
                    freeID = MaxID + 1;
                }
            }

            return freeID;
        }
        /// <summary>
        /// Returns one more than the largest ID among rows with the given DialDefined value only.
        /// For example, if the rows with DialDefined=1 have IDs 3 and 7 and other rows go up to 50,
        /// the result for 1 is 8. It is 1 when no row has that value.
        /// </summary>
        public int GetNextFreeID(string table, int dialDefined, bool transaction)
        {
            int freeID = 1;

            // Only the table name is put into the text. DialDefined is passed as a parameter.
            string strSQLMaxID = "SELECT MAX(ID) AS MaxID FROM " + table + " WHERE DialDefined=[DialDefined:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> myParams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parDialDefined = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, dialDefined);
            myParams.Add(parDialDefined);
            DataTable tempTable = ExecuteDBQuery(strSQLMaxID, myParams, transaction);

            if (tempTable.Rows.Count > 0)
            {
                if (tempTable.Rows[0]["MaxID"] != System.DBNull.Value)
                {
                    int MaxID = Convert.ToInt32(tempTable.Rows[0]["MaxID"]);
                    freeID = MaxID + 1;
                }
            }

            return freeID;
        }

        #region "Save element to DB"

        /// <summary>
        /// Inserts info as a new Information row using info.ID, and always passes true as the
        /// transaction flag. It returns true only when exactly one row was written. Use the
        /// overload with a transaction argument to choose the flag.
        /// </summary>
        public bool SaveInformation(Information info)
        {
            string sql = "INSERT INTO Information" +
                " (ID, Content, NumericContent, InformationTypeID, DialDefined)" +
                " VALUES ([ID:], [Content:], [NumericContent:], [InformationTypeID:], [DialDefined:])";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter ID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, info.ID);
            OleDatabaseCommandParameter content = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content);
            OleDatabaseCommandParameter numericContent = new OleDatabaseCommandParameter("NumericContent", OleDbType.Double, info.NumericContent);
            OleDatabaseCommandParameter infoId = new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, info.InformationTypeID);
            OleDatabaseCommandParameter dialDefined = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, info.DialDefined);
            queryValues.Add(ID);
            queryValues.Add(content);
            queryValues.Add(numericContent);
            queryValues.Add(infoId);
            queryValues.Add(dialDefined);
            if (ExecuteDBNonQuery(sql, queryValues, true) == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Inserts lampMF under its own ID and returns true only if exactly one row was inserted.
        /// Unlike CheckLampMFInDB, the placeholder and parameter for LumenMaintenanceFactor are
        /// named LumenMF here. The transaction flag is fixed to true.
        /// </summary>
        public bool SaveLampMF(LampMF lampMF)
        {
            string sql = "INSERT INTO LampMF" +
                " (ID, BurningTime, LumenMaintenanceFactor, SurvivalFactor)" +
                " VALUES ([ID:], [BurningTime:], [LumenMF:], [SurvivalFactor:])";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter ID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, lampMF.ID);
            OleDatabaseCommandParameter burningTime = new OleDatabaseCommandParameter("BurningTime", OleDbType.Double, lampMF.BurningTime);
            OleDatabaseCommandParameter LMF = new OleDatabaseCommandParameter("LumenMF", OleDbType.Double, lampMF.LumenMaintenanceFactor);
            OleDatabaseCommandParameter survivalFactor = new OleDatabaseCommandParameter("SurvivalFactor", OleDbType.Double, lampMF.SurvivalFactor);
            queryValues.Add(ID);
            queryValues.Add(burningTime);
            queryValues.Add(LMF);
            queryValues.Add(survivalFactor);
            if (ExecuteDBNonQuery(sql, queryValues, true) == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Same insert as SaveInformation(Information), but passes the caller's transaction flag
        /// through to ExecuteDBNonQuery.
        /// </summary>
        public bool SaveInformation(Information info, bool transaction)
        {
            string sql = "INSERT INTO Information" +
                " (ID, Content, NumericContent, InformationTypeID, DialDefined)" +
                " VALUES ([ID:], [Content:], [NumericContent:], [InformationTypeID:], [DialDefined:])";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter ID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, info.ID);
            OleDatabaseCommandParameter content = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content);
            OleDatabaseCommandParameter numericContent = new OleDatabaseCommandParameter("NumericContent", OleDbType.Double, info.NumericContent);
            OleDatabaseCommandParameter infoId = new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, info.InformationTypeID);
            OleDatabaseCommandParameter dialDefined = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, info.DialDefined);
            queryValues.Add(ID);
            queryValues.Add(content);
            queryValues.Add(numericContent);
            queryValues.Add(infoId);
            queryValues.Add(dialDefined);
            if (ExecuteDBNonQuery(sql, queryValues, transaction) == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Inserts the main text under info.ID and info.LangID. Then, if that insert succeeded and
        /// SaveTranslations is set, it inserts one more row per entry in Translations. Each of
        /// those rows uses the same ID, type and DialDefined values, but with the translated text
        /// and the key as language. The flag true is passed to every insert.
        /// </summary>
        public bool SaveLanguageDependentInformation(LanguageDependentInformation info)
        {
            string sql = "INSERT INTO LanguageDependentInfo" +
                " (ID, Content, LanguageDependentInfoTypeID, DialDefined, LanguageID )" +
                " VALUES ([ID:], [Content:], [InformationTypeID:], [DialDefined:], [LangID:])";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, info.ID);
            OleDatabaseCommandParameter content = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content);
            OleDatabaseCommandParameter informationTypeId = new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, info.InformationTypeID);
            OleDatabaseCommandParameter dialDefined = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, info.DialDefined);
            OleDatabaseCommandParameter langID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, info.LangID);
            queryValues.Add(id);
            queryValues.Add(content);
            queryValues.Add(informationTypeId);
            queryValues.Add(dialDefined);
            queryValues.Add(langID);
            // Only this first insert decides the return value. When it fails, no translations are
            // written.
            bool success = (ExecuteDBNonQuery(sql, queryValues, true) == 1);
            if (success && info.SaveTranslations)
            {
                // Each key of Translations is a language ID, and its value is the text stored for
                // that language.
                foreach (int lang in info.Translations.Keys)
                {
                    // A fresh parameter collection is built for each language so that values from
                    // the previous pass are not carried over. The sql string is reused unchanged.
                    queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    id = new OleDatabaseCommandParameter("ID", OleDbType.Integer, info.ID);
                    content= new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Translations[lang]);
                    informationTypeId = new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, info.InformationTypeID);
                    dialDefined = new OleDatabaseCommandParameter("DialDefined", OleDbType.Integer, info.DialDefined);
                    langID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer,lang);
                    queryValues.Add(id);
                    queryValues.Add(content);
                    queryValues.Add(informationTypeId);
                    queryValues.Add(dialDefined);
                    queryValues.Add(langID);
                    // The row count of these inserts is not checked, and they do not affect
                    // success. A translation insert that writes no row still leaves the method
                    // returning true.
                    ExecuteDBNonQuery(sql, queryValues, true);
                }
            }
            return success;
        }
        #endregion

        #region "Spectrum"

        /// <summary>
        /// Inserts spec under spec.ID with the caller's transaction flag and returns false unless
        /// exactly one row was written.
        /// </summary>
        public bool SaveSpectrum(Spectrum spec, bool transaction)
        {
            // [Label] and [Type] have no trailing colon, so they are quoted column names, not
            // parameter placeholders like [Label:] and [Type:].
            string sql = "INSERT INTO Spectrum" +
                " (ID, [Label], Content, [Type])" +
                " VALUES ([SpectrumID:], [Label:], [Content:], [Type:])";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter ID = new OleDatabaseCommandParameter("SpectrumID", OleDbType.Integer, spec.ID);
            OleDatabaseCommandParameter label = new OleDatabaseCommandParameter("Label", OleDbType.VarWChar, spec.Label);
            OleDatabaseCommandParameter content = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, spec.Content);
            OleDatabaseCommandParameter type = new OleDatabaseCommandParameter("Type", OleDbType.Integer, spec.Type);
            queryValues.Add(ID);
            queryValues.Add(label);
            queryValues.Add(content);
            queryValues.Add(type);
            if (ExecuteDBNonQuery(sql, queryValues, transaction) != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the Spectrum row with the given ID. The number of rows removed is not checked,
        /// so an unknown ID deletes nothing and raises no error.
        /// </summary>
        public void DeleteSpectrum(int spectrumID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("SpectrumID", OleDbType.Integer, spectrumID);
            queryValues.Add(param);
            ExecuteDBNonQuery("DELETE FROM Spectrum WHERE ID=[SpectrumID:]", queryValues, transaction);
        }

        #endregion

        #region "Delete Element From DB"

        /// <summary>
        /// Removes every NodeLink row that joins the given parent node to a child whose node type
        /// and subtype both match. The Node rows themselves stay. Finding no matching link is not
        /// an error.
        /// </summary>
        public void DeleteNodeLinkByChildNodeType(int parentNodeID, int childNodeType, int childNodeSubType, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // Access-style delete that joins Node twice, once as parent and once as child. This
            // lets the link rows be filtered by the child's type.
            string sql = @"DELETE NodeLink.*
            FROM (Node AS ParentNode INNER JOIN NodeLink ON ParentNode.ID = NodeLink.ParentID) INNER JOIN Node AS ChildNode ON NodeLink.ChildID = ChildNode.ID
            WHERE ChildNode.NodeTypeID=[NodeTypeID:] AND ChildNode.NodeSubTypeID=[NodeSubTypeID:] AND ParentNode.ID=[ParentNodeID:]";
            // PostgreSQL has no DELETE ... FROM with joins, so the same filter is written with
            // DELETE ... USING and the join conditions move into WHERE. Both versions must use the
            // same placeholder names, since the parameters are shared.
            if (DBMSType == DatabaseTypes.PostgreSQL)
            {
                sql = @"DELETE FROM NodeLink
                USING Node AS ParentNode, Node AS ChildNode
                WHERE ParentNode.ID = NodeLink.ParentID AND NodeLink.ChildID = ChildNode.ID AND
                ChildNode.NodeTypeID=[NodeTypeID:] AND ChildNode.NodeSubTypeID=[NodeSubTypeID:] AND ParentNode.ID=[ParentNodeID:]";
            }
            OleDatabaseCommandParameter NodeType = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, childNodeType);
            OleDatabaseCommandParameter NodeSubType = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, childNodeSubType);
            OleDatabaseCommandParameter pParentNodeID = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID);
            queryValues.Add(NodeType);
            queryValues.Add(NodeSubType);
            queryValues.Add(pParentNodeID);
            ExecuteDBNonQuery(sql, queryValues, transaction);
        }

        /// <summary>
        /// Same as the overload above, but matches on the child node type only, so links to
        /// children of every subtype of that type are removed.
        /// </summary>
        public void DeleteNodeLinkByChildNodeType(int parentNodeID, int childNodeType, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            string sql = @"DELETE NodeLink.*
            FROM (Node AS ParentNode INNER JOIN NodeLink ON ParentNode.ID = NodeLink.ParentID) INNER JOIN Node AS ChildNode ON NodeLink.ChildID = ChildNode.ID
            WHERE ChildNode.NodeTypeID=[NodeTypeID:] AND ParentNode.ID=[ParentNodeID:]";
            if (DBMSType == DatabaseTypes.PostgreSQL)
            {
                sql = @"DELETE FROM NodeLink
                USING Node AS ParentNode, Node AS ChildNode
                WHERE ParentNode.ID = NodeLink.ParentID AND NodeLink.ChildID = ChildNode.ID AND
                ChildNode.NodeTypeID=[NodeTypeID:] AND ParentNode.ID=[ParentNodeID:]";
            }
            OleDatabaseCommandParameter NodeType = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, childNodeType);
            OleDatabaseCommandParameter pParentNodeID = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID);
            queryValues.Add(NodeType);
            queryValues.Add(pParentNodeID);
            ExecuteDBNonQuery(sql, queryValues, transaction);
        }

        /// <summary>
        /// Deletes one link between a parent Node and a child in childTable. It throws if the
        /// parent is not a Node, and throws again if the delete does not affect exactly one row.
        /// </summary>
        public void DeleteLink(int parentID, TableNames parentTable, int childID, TableNames childTable, bool transaction)
        {
            // This check runs before any SQL, so a wrong parent table never reaches the database.
            if (parentTable != TableNames.Node)
                throw new Exception("Invalid parent table.");

            string sql;
            // The enum's integer value identifies the child's table inside the shared Link table.
            // It is used only in the default case.
            int childTableNameID = (int)childTable;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // Information, LanguageDependentInfo and Node children each have their own link table
            // keyed by ParentID and ChildID. Every other child table shares the Link table, where
            // ChildTableNameID is also needed to tell apart IDs from different tables.
            switch (childTable)
            {
                case TableNames.Information:
                    {
                        sql = "DELETE FROM InformationLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        OleDatabaseCommandParameter parParentID = new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID);
                        OleDatabaseCommandParameter parChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID);
                        queryValues.Add(parParentID);
                        queryValues.Add(parChildID);
                        break;
                    }
                case TableNames.LanguageDependentInfo:
                    {
                        sql = "DELETE FROM LanguageDependentInfoLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        OleDatabaseCommandParameter parParentID = new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID);
                        OleDatabaseCommandParameter parChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID);
                        queryValues.Add(parParentID);
                        queryValues.Add(parChildID);
                        break;
                    }
                case TableNames.Node:
                    {
                        sql = "DELETE FROM NodeLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        OleDatabaseCommandParameter parParentID = new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID);
                        OleDatabaseCommandParameter parChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID);
                        queryValues.Add(parParentID);
                        queryValues.Add(parChildID);
                        break;
                    }
                default:
                    {
                        sql = "DELETE FROM Link WHERE ChildTableNameID=[ChildTableNameID:] AND ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        OleDatabaseCommandParameter parChildTableNameID = new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, childTableNameID);
                        OleDatabaseCommandParameter parParentID = new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID);
                        OleDatabaseCommandParameter parChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID);
                        queryValues.Add(parChildTableNameID);
                        queryValues.Add(parParentID);
                        queryValues.Add(parChildID);
                        break;
                    }
            }
            // Both zero rows (the link does not exist) and more than one row (duplicate links) end
            // in an exception with no message. If the caller's flag runs the delete in a
            // transaction, the rows may not yet be committed at that point.
            if (ExecuteDBNonQuery(sql, queryValues, transaction) != 1)
            {
                throw new Exception();
            }
        }

        #endregion

        #region "LampDate Class methods"

        /// <summary>
        /// Inserts lampData as a new LampData row under lampData.ID and returns true only if
        /// exactly one row was written. The transaction flag is always true.
        /// </summary>
        public bool SaveLampData(LampDataObj lampData)
        {
            // The four text columns start as empty strings and take the object's value only when
            // it is not null. A missing manufacturer, ILCOS code, socket or control gear type is
            // therefore stored as "" and not as NULL.
            string Manufacturer = string.Empty;
            string ILCOS = string.Empty;
            string Socket = string.Empty;
            string ControlGearType = string.Empty;

            if (lampData.ControlGearType != null)
                ControlGearType = lampData.ControlGearType;
            if (lampData.SocketType != null)
                Socket = lampData.SocketType;
            if (lampData.Manufacturer != null)
                Manufacturer = lampData.Manufacturer;
            if (lampData.ILCOS != null)
                ILCOS = lampData.ILCOS;

            string sql = "INSERT INTO LampData" +
                " (ID, Load, Flux, ColorIndex, CorrectionFactor, LifeTime, CIELampTypeID, EmergencyBallastLumenFactor, Manufacturer, ILCOS, Voltage, Socket, ControlGearType)" +
                " VALUES ([ID:], [Load:], [Flux:], [ColorIndex:], [CorrectionFactor:], [LifeTime:], [CIELampTypeID:], [EmergencyBallastLumenFactor:], [Manufacturer:], [ILCOS:], [Voltage:], [Socket:], [ControlGearType:])";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryValues = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter ID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, lampData.ID);
            // The Power property is written to the Load column.
            OleDatabaseCommandParameter load = new OleDatabaseCommandParameter("Load", OleDbType.Double, lampData.Power);
            OleDatabaseCommandParameter flux = new OleDatabaseCommandParameter("Flux", OleDbType.Double, lampData.Flux);
            OleDatabaseCommandParameter colorIndex = new OleDatabaseCommandParameter("ColorIndex", OleDbType.Integer, lampData.ColorIndex);
            OleDatabaseCommandParameter correctionFactor = new OleDatabaseCommandParameter("CorrectionFactor", OleDbType.Double, lampData.CorrectionFactor);
            OleDatabaseCommandParameter lifeTime = new OleDatabaseCommandParameter("LifeTime", OleDbType.Double, lampData.LifeTime);
            // CIELampType is written as an integer to CIELampTypeID.
            OleDatabaseCommandParameter CIELampId = new OleDatabaseCommandParameter("CIELampTypeID", OleDbType.Integer, lampData.CIELampType);
            OleDatabaseCommandParameter emergencyBallastLumenFactor = new OleDatabaseCommandParameter("EmergencyBallastLumenFactor", OleDbType.Double, lampData.EmergencyBallastLumenFactor);
            OleDatabaseCommandParameter pManufacturer = new OleDatabaseCommandParameter("Manufacturer", OleDbType.VarWChar, Manufacturer);
            OleDatabaseCommandParameter pILCOS = new OleDatabaseCommandParameter("ILCOS", OleDbType.VarWChar, ILCOS);
            OleDatabaseCommandParameter pVoltage = new OleDatabaseCommandParameter("Voltage", OleDbType.Double, lampData.Voltage);
            OleDatabaseCommandParameter pSocket = new OleDatabaseCommandParameter("Socket", OleDbType.VarWChar, Socket);
            OleDatabaseCommandParameter pControlGearType = new OleDatabaseCommandParameter("ControlGearType", OleDbType.VarWChar, ControlGearType);
            queryValues.Add(ID);
            queryValues.Add(load);
            queryValues.Add(flux);
            queryValues.Add(colorIndex);
            queryValues.Add(correctionFactor);
            queryValues.Add(lifeTime);
            queryValues.Add(CIELampId);
            queryValues.Add(emergencyBallastLumenFactor);
            queryValues.Add(pManufacturer);
            queryValues.Add(pILCOS);
            queryValues.Add(pVoltage);
            queryValues.Add(pSocket);
            queryValues.Add(pControlGearType);
            // Any result other than exactly one affected row is reported as false, not as an
            // exception.
            if (ExecuteDBNonQuery(sql, queryValues, true) != 1)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
