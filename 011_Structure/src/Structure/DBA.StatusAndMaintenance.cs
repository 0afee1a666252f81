/*
 * Runs consistency checks, status-filtered article lookups, counts and maintenance deletions
 * against the database through ExecuteDBQuery and ExecuteDBNonQuery, handing each call's
 * transaction flag straight on. The orphan checks read the child IDs from Link for one table and
 * then list the IDs of that table that are missing from them. The status lookups all run one
 * shared joined query and then drop rows in memory by testing bits of the ArticleStatusID column
 * against ArticleStatus flag values. DeleteGroup opens its own transaction around a fixed series
 * of delete calls and rolls it back on any exception, while DeleteFile also removes a FileContent
 * row once no FileName points to it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

using Dial.Data.OleDatabases;
using Dial.Ralneren.LuminaireDataTools;

namespace Structure
{
    /// <summary>
    /// Database Access
    /// </summary>
    public partial class DBA
    {
        #region Functions

        /// <summary>
        /// Consistency check for the link lamp meatfall to the lamps
        /// </summary>
        /// <returns>CheckInfo with the found problems as Message and if there are orphans than the missing lamp MF ids are in AdditionalInfo <see cref="List{T}"/> of <see cref="int"/></returns>
        public CheckInfo CheckLampMFOrphans(bool transaction)
        {
            // A new CheckInfo is returned as it is when the connection is not open; only Result is
            // set to false then, and Message and AdditionalInfo stay unset.
            CheckInfo result = new CheckInfo();

            //only when we have an open db connection we do the check!
            if (m_DBI.State == ConnectionState.Open)
            {
                // Reads every child ID linked from any parent where the child table is LampMF; the
                // [ChildTable:] placeholder has the same name as the parameter added below.
                string query = "SELECT ChildID FROM Link WHERE Link.ChildTableNameID = [ChildTable:];";

                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                // The enum member TableNames.LampMF is cast to its integer value because Link
                // stores the child table as a number.
                OleDatabaseCommandParameter parameter1 = new OleDatabaseCommandParameter("ChildTable", System.Data.OleDb.OleDbType.Integer, (int)TableNames.LampMF);
                parameters.Add(parameter1);
                // The transaction flag is handed straight on to ExecuteDBQuery; this method does
                // not open or close a transaction itself.
                DataTable t = ExecuteDBQuery(query, parameters, transaction);

                int count = t.Rows.Count;

                //Build the ID list
                StringBuilder sb = new StringBuilder("(");
                // Builds a SQL IN list by hand from the integer IDs, for example child IDs 3 and 5
                // give "(3,5,", then the trailing comma is cut and ")" closes it to "(3,5)".
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Every value is passed through Convert.ToInt32, so only digits and a sign
                        // end up inside the query text.
                        sb.Append(Convert.ToInt32(t.Rows[i]["ChildID"]) + ",");
                    }

                    //delete the last ,
                    sb.Remove(sb.Length - 1, 1);

                    sb.Append(")");


                }
                else
                {
                    // With no linked children the list becomes "(-1)" instead of "()", which would
                    // not parse as SQL; every LampMF ID other than -1 then counts as an orphan.
                    sb.Append("-1)");
                }

                //Select the lamp meatfall ids that are not part of the link list!
                query = "SELECT ID FROM LampMF WHERE LampMF.ID NOT IN " + sb;
                // Returns each LampMF ID that is not a child in any Link row of this table type;
                // these are the orphans.
                DataTable t2 = ExecuteDBQuery(query, null, transaction);
                int count2 = t2.Rows.Count;
                List<int> ids = new List<int>();

                // The orphan IDs are gathered as int into a list that is stored in AdditionalInfo
                // in both branches below, so callers get an empty list when all rows are linked.
                if (count2 > 0)
                {
                    for (int i = 0; i < count2; i++)
                    {
                        int ID = Convert.ToInt32(t2.Rows[i]["ID"]);
                        ids.Add(ID);
                    }
                }


                // Zero orphans means the check passes; any orphan sets Result to false and adds
                // the message.
                if (count2 == 0)
                {
                    result.Result = true;
                    result.AdditionalInfo = ids;
                }
                else
                {
                    result.Message = "Not all lamp MF are linked.!";
                    result.Result = false;
                    result.AdditionalInfo = ids;
                }

            }
            else
            {
                result.Result = false;
            }

            return result;



        }

        /// <summary>
        /// Consistency check for the link geometryheightleo to the node
        /// </summary>
        /// <returns>CheckInfo with the found problems as Message and if there are orphans than the missing cleared geometryheightleo ids are in AdditionalInfo <see cref="List{T}"/> of <see cref="int"/></returns>
        public CheckInfo CheckGeoHeightLEOOrphans(bool transaction)
        {
            // Works like CheckLampMFOrphans, but for rows of GeometryHeightLightEmittingObject and
            // the matching child table number in Link.
            CheckInfo result = new CheckInfo();

            //only when we have an open db connection we do the check!
            if (m_DBI.State == ConnectionState.Open)
            {
                string query = "SELECT ChildID FROM Link WHERE Link.ChildTableNameID = [ChildTable:];";

                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter parameter1 = new OleDatabaseCommandParameter("ChildTable", System.Data.OleDb.OleDbType.Integer, (int)TableNames.GeometryHeightLightEmittingObject);
                parameters.Add(parameter1);
                // Collects the child IDs of all Link rows whose child table is
                // GeometryHeightLightEmittingObject, regardless of parent.
                DataTable t = ExecuteDBQuery(query, parameters, transaction);

                int count = t.Rows.Count;

                //Build the ID list
                StringBuilder sb = new StringBuilder("(");
                // Same hand-built IN list as in the LampMF check; for example IDs 8, 9 and 12 give
                // "(8,9,12)".
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        sb.Append(Convert.ToInt32(t.Rows[i]["ChildID"]) + ",");
                    }

                    //delete the last ,
                    sb.Remove(sb.Length - 1, 1);

                    sb.Append(")");


                }
                else
                {
                    // The "(-1)" fallback keeps the NOT IN clause valid when no link exists, so
                    // every row of the table is then reported.
                    sb.Append("-1)");
                }

                //Select the geometry height leo ids that are not part of the link list!
                query = "SELECT ID FROM GeometryHeightLightEmittingObject WHERE ID NOT IN " + sb;
                // The WHERE uses the unqualified ID column, which here refers to
                // GeometryHeightLightEmittingObject since it is the only table in the FROM.
                DataTable t2 = ExecuteDBQuery(query, null, transaction);
                int count2 = t2.Rows.Count;
                List<int> ids = new List<int>();

                if (count2 > 0)
                {
                    for (int i = 0; i < count2; i++)
                    {
                        int ID = Convert.ToInt32(t2.Rows[i]["ID"]);
                        ids.Add(ID);
                    }
                }


                // A passing check still carries an empty list in AdditionalInfo, so callers can
                // read it without a null test.
                if (count2 == 0)
                {
                    result.Result = true;
                    result.AdditionalInfo = ids;
                }
                else
                {
                    result.Message = "Not all geometry height leo entries are linked.!";
                    result.Result = false;
                    result.AdditionalInfo = ids;
                }
            }
            else
            {
                result.Result = false;
            }

            return result;



        }

        /// <summary>
        /// Returns a <see cref="List{T}"/> of <see cref="Item"/> with all lumi ids of articles with article status
        /// </summary>
        /// <param name="articleStatus">the article status to search for</param>
        /// <returns><see cref="List{T}"/> of <see cref="Item"/> with ids of all lumis with article status</returns>
        public List<Item> GetArticlesByStatus(ArticleStatus articleStatus, bool transaction)
        {
            // Unlike the orphan checks, this method does not test the connection state before
            // querying.
            List<Item> luminaires = new List<Item>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter p1 = new OleDatabaseCommandParameter("NodeType", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Article);
            param.Add(p1);
            // The LEFT JOIN keeps article nodes that have no _ArticleStatus row; their status
            // column comes back as DBNull and they are skipped below.
            DataTable dt = this.ExecuteDBQuery("SELECT Node.ID, [_ArticleStatus].ArticleStatusID" +
           @"
            FROM Node LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeType:]", param, transaction);

            foreach (DataRow row in dt.Rows)
            {
                // Keeps a node only if every bit of the requested flag is set in its status; for
                // example a stored status of 7 with a requested flag of 5 gives 7 & 5 = 5, a
                // match, while 6 & 5 = 4 is not.
                if (row[1] != System.DBNull.Value && ((long)Convert.ToUInt64(row[1]) & (int)articleStatus) == (int)articleStatus)
                {
                    // The Item gets the node ID, an empty string and the full stored status as
                    // ulong, not just the requested bits.
                    Item lumiItem = new Item(Convert.ToInt32(row[0]), string.Empty, Convert.ToUInt64(row[1]));
                    luminaires.Add(lumiItem);
                }
            }

            return luminaires;
        }

        /// <summary>
        /// Returns a <see cref="DataTable"/> with essential luminaireinformation for a given articlestatus
        /// </summary>
        /// <param name="articleStatus">the article status to search for</param>
        /// <returns></returns>
        public DataTable GetLuminaireTableByStatus(ArticleStatus articleStatus, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // The three parameters fill the [NodeTypeID:], [LangDepInfoTypeID:] and
            // [LangDepInfoTypeIDNum:] placeholders, limiting rows to article nodes and picking the
            // name and number entries.
            OleDatabaseCommandParameter p1 = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Article);
            OleDatabaseCommandParameter p2 = new OleDatabaseCommandParameter("LangDepInfoTypeID", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
            OleDatabaseCommandParameter p4 = new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Number);
            param.Add(p1);
            param.Add(p2);
            param.Add(p4);

            // The conditions in the WHERE on LanguageDependentInfo and LanguageDependentInfoNum
            // exclude rows where those left-joined columns are NULL, so only nodes with both a
            // matching name and number entry with LanguageID 0 and DialDefined 1 come back; the
            // LEFT JOIN to Link can still give several rows for one node.
            DataTable dt = this.ExecuteDBQuery("SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID" +
            @"
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.DialDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]", param, transaction);

            // Walks the rows from last to first so that RemoveAt(i) does not shift the indexes of
            // rows still to be visited.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                // Column 4 is ArticleStatusID from the SELECT order; rows with no status or
                // without every bit of the requested flag are removed.
                if (dt.Rows[i][4] == DBNull.Value || ((long)Convert.ToUInt64(dt.Rows[i][4]) & (int)articleStatus) != (int)articleStatus)
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns a <see cref="DataTable"/> with essential luminaireinformation for a given articlestatus or using an sql filter
        /// </summary>
        /// <param name="articleStatiIncluded">the article statis to search for</param>
        /// <param name="articleStatiExcluded">the article statis to exclude</param>
        /// <returns></returns>
        public DataTable GetLuminaireTableByStatus(List<ArticleStatus> articleStatiIncluded, List<ArticleStatus> articleStatiExcluded, bool transaction)
        {
            // Same joined query as the single-status overload; only the in-memory filter differs.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter p1 = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Article);
            OleDatabaseCommandParameter p2 = new OleDatabaseCommandParameter("LangDepInfoTypeID", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
            OleDatabaseCommandParameter p4 = new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Number);
            param.Add(p1);
            param.Add(p2);
            param.Add(p4);

            // inc and exc gather the included and excluded flags into single bitmasks; for example
            // Included {1, 2} gives inc = 3 and Excluded {4, 8} gives exc = 12, and empty lists
            // leave them at 0.
            int inc = 0;
            int exc = 0;
            foreach (ArticleStatus statusIncluded in articleStatiIncluded)
            {
                inc |= (int)statusIncluded;
            }
            foreach (ArticleStatus statusExcluded in articleStatiExcluded)
            {
                exc |= (int)statusExcluded;
            }
            DataTable dt = this.ExecuteDBQuery("SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID" +
            @"
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.DialDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]", param, transaction);

            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if ((dt.Rows[i][4] == DBNull.Value && inc != 0) || ((dt.Rows[i][4] != DBNull.Value) && (Convert.ToInt32(dt.Rows[i][4]) & inc) != inc))
                {
                    // A row goes when it has no status while some inclusion is requested, or when
                    // its status lacks any bit of inc; with inc = 3, a status of 7 stays because 7
                    // & 3 = 3, a status of 5 goes because 5 & 3 = 1.
                    dt.Rows.RemoveAt(i);
                }
                else if ((dt.Rows[i][4] != DBNull.Value) && exc != 0 && ((Convert.ToInt32(dt.Rows[i][4]) & exc) == exc))
                {
                    // A remaining row is dropped only if it carries all excluded bits; with exc =
                    // 12, a status of 15 goes (15 & 12 = 12) but a status of 7 stays (7 & 12 = 4),
                    // and exc = 0 never removes anything here.
                    dt.Rows.RemoveAt(i);
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns a <see cref="DataTable"/> with essential luminaireinformation for a given articlestatus list (AND + OR)
        /// </summary>
        /// <param name="articleStatiIncluded">the article statis to search for</param>
        /// <param name="articleStatiExcluded">the article statis to exclude</param>
        /// <returns></returns>
        public DataTable GetLuminaireTableByStatusIncANDExcOR(List<ArticleStatus> articleStatiIncluded, List<ArticleStatus> articleStatiExcluded, bool transaction)
        {
            // Same joined query again; inclusion needs all bits of inc, while exclusion needs just
            // one bit of exc.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter p1 = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Article);
            OleDatabaseCommandParameter p2 = new OleDatabaseCommandParameter("LangDepInfoTypeID", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
            OleDatabaseCommandParameter p4 = new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Number);
            param.Add(p1);
            param.Add(p2);
            param.Add(p4);

            int inc = 0;
            int exc = 0;
            foreach (ArticleStatus statusIncluded in articleStatiIncluded)
            {
                inc |= (int)statusIncluded;
            }
            foreach (ArticleStatus statusExcluded in articleStatiExcluded)
            {
                exc |= (int)statusExcluded;
            }
            DataTable dt = this.ExecuteDBQuery("SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID" +
            @"
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.DialDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]", param, transaction);

            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                // The inclusion test matches the previous overload; with empty included lists inc
                // is 0 and every row with or without a status passes it.
                if ((dt.Rows[i][4] == DBNull.Value && inc != 0) || ((dt.Rows[i][4] != DBNull.Value) && (Convert.ToInt32(dt.Rows[i][4]) & inc) != inc))
                {
                    dt.Rows.RemoveAt(i);
                }
                else if ((dt.Rows[i][4] != DBNull.Value) && ((Convert.ToInt32(dt.Rows[i][4]) & exc) > 0))
                {
                    // Any shared bit excludes the row; with exc = 12, a status of 7 is removed
                    // because 7 & 12 = 4 > 0. With exc = 0 the result is 0, so nothing is removed
                    // here.
                    dt.Rows.RemoveAt(i);
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns a <see cref="DataTable"/> with essential luminaireinformation for a given articlestatus list (OR)
        /// </summary>
        /// <param name="articleStatiIncluded">the article statis to search for</param>
        /// <param name="articleStatiExcluded">the article statis to exclude</param>
        /// <returns></returns>
        public DataTable GetLuminaireTableByStatusOR(List<ArticleStatus> articleStatiIncluded, List<ArticleStatus> articleStatiExcluded, bool transaction)
        {
            // Same joined query; here one matching bit is enough both to include and to exclude a
            // row.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter p1 = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Article);
            OleDatabaseCommandParameter p2 = new OleDatabaseCommandParameter("LangDepInfoTypeID", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
            OleDatabaseCommandParameter p4 = new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Number);
            param.Add(p1);
            param.Add(p2);
            param.Add(p4);

            int inc = 0;
            int exc = 0;
            foreach (ArticleStatus statusIncluded in articleStatiIncluded)
            {
                inc |= (int)statusIncluded;
            }
            foreach (ArticleStatus statusExcluded in articleStatiExcluded)
            {
                exc |= (int)statusExcluded;
            }
            DataTable dt = this.ExecuteDBQuery("SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID" +
            @"
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.DialDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]", param, transaction);


            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                // With inc != 0, a row is removed when it has no status or shares no bit with inc;
                // with inc = 3, a status of 4 goes (4 & 3 = 0) while 2 stays. With inc = 0 no row
                // is removed by this test.
                if ((dt.Rows[i][4] == DBNull.Value && inc != 0) || ((dt.Rows[i][4] != DBNull.Value) && ((Convert.ToInt32(dt.Rows[i][4]) & inc) == 0) && inc != 0))
                {
                    dt.Rows.RemoveAt(i);
                }
                else if ((dt.Rows[i][4] != DBNull.Value) && ((Convert.ToInt32(dt.Rows[i][4]) & exc) > 0))
                {
                    // A row survives inclusion but is still removed if it shares any bit with exc,
                    // so exclusion wins over inclusion when a status has bits of both.
                    dt.Rows.RemoveAt(i);
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns a <see cref="DataTable"/> with essential luminaireinformation without a given articlestatus
        /// </summary>
        /// <param name="articleStatus">the article status to search for</param>
        /// <returns></returns>
        public DataTable GetLuminaireTableWithoutStatus(ArticleStatus articleStatus, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter p1 = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Article);
            OleDatabaseCommandParameter p2 = new OleDatabaseCommandParameter("LangDepInfoTypeID", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Name);
            OleDatabaseCommandParameter p4 = new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", System.Data.OleDb.OleDbType.Integer, (int)LanguageDependentInfoTypes.Number);
            param.Add(p1);
            param.Add(p2);
            param.Add(p4);

            // Same joined query as the other luminaire tables, but ordered by Node.ID.
            DataTable dt = this.ExecuteDBQuery("SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID" +
             @"
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.DialDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.DialDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:] ORDER BY Node.ID", param, transaction);

            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                // The inverse of the single-status filter: rows that carry every bit of the flag
                // are removed, while rows with no status row are kept.
                if (dt.Rows[i][4] != DBNull.Value && ((Convert.ToInt32(dt.Rows[i][4]) & (int)articleStatus) == (int)articleStatus))
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            return dt;
        }

        public int GetNoNodes(bool transaction)
        {
            // A count query normally yields exactly one row, so the -1 below only comes back when
            // the returned table has no rows.
            DataTable dt = this.ExecuteDBQuery("SELECT count(ID) AS NoNodes FROM Node", null, transaction);
            if (dt.Rows.Count > 0)
                return Convert.ToInt32(dt.Rows[0]["NoNodes"]);
            return -1;
        }

        public void RepairAndCompactDatabase()
        {
            //check whether the database exists
            if (System.IO.File.Exists(DBPath))
            {
                // Uses the JRO JetEngine COM class, so this needs the Jet replication objects to
                // be available at run time.
                JRO.JetEngine jetEng = new JRO.JetEngineClass();
                string sourceDBPath = DBPath;
                string backUpDBPath = sourceDBPath;

                // Compacts DBPath into a new file with ".BAK" appended; backUpDBPath holds the
                // same path as sourceDBPath, so for "x.mdb" the output is "x.mdb.BAK".
                jetEng.CompactDatabase("Data Source=" + sourceDBPath,
                    "Data Source=" + backUpDBPath + ".BAK");

                // The original is swapped out only when the compacted copy exists; if
                // CompactDatabase throws, the original file is left as it was.
                if (System.IO.File.Exists(backUpDBPath + ".BAK"))
                {
                    // The source is deleted before the move because File.Move does not overwrite
                    // an existing target.
                    System.IO.File.Delete(sourceDBPath);
                    System.IO.File.Move(backUpDBPath + ".BAK", sourceDBPath);
                }
            }
        }

        public int GetNoNodesByType(NodeTypes nodeType, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter p1 = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)nodeType);
            param.Add(p1);
            // Counts nodes of one node type; the overload below also filters by subtype.
            DataTable data = this.ExecuteDBQuery("SELECT count(ID) AS NoNodes FROM Node WHERE NodeTypeID=[NodeTypeID:]", param, transaction);
            if (data.Rows.Count > 0)
                return Convert.ToInt32(data.Rows[0]["NoNodes"]);
            return -1;
        }

        public int GetNoNodesByType(NodeTypes nodeType, NodeSubTypes nodeSubType, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter p1 = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)nodeType);
            OleDatabaseCommandParameter p2 = new OleDatabaseCommandParameter("NodeSubTypeID", System.Data.OleDb.OleDbType.Integer, (int)nodeSubType);
            param.Add(p1);
            param.Add(p2);
            // Both type and subtype must match; -1 again means the query returned no row.
            DataTable data = this.ExecuteDBQuery("SELECT count(ID) AS NoNodes FROM Node WHERE NodeTypeID=[NodeTypeID:] AND NodeSubTypeID=[NodeSubTypeID:]", param, transaction);
            if (data.Rows.Count > 0)
                return Convert.ToInt32(data.Rows[0]["NoNodes"]);
            return -1;
        }

        /// <summary>
        /// Gets the number of entries of a given table
        /// </summary>
        /// <param name="tableName">table to retrieve the number of entries from</param>
        /// <returns>Number of table entries</returns>
        public int GetNoEntries(string tableName, bool transaction)
        {
            // The table name is concatenated into SQL and can't be a parameter, so it must be
            // letters, digits, underscores or spaces with an optional leading and trailing
            // bracket; "[Node]" passes while "Node.ID" or null returns -1 with no query.
            if (tableName == null || !Regex.IsMatch(tableName, @"^\[?[A-Za-z0-9_ ]+\]?$"))
                return -1;

            string query = "SELECT count(*) AS NoEntries FROM " + tableName;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param = new
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // An empty parameter collection is passed here, unlike the null the counting methods
            // above pass.
            DataTable data = this.ExecuteDBQuery(query, param, transaction);
            if (data.Rows.Count > 0)
                return Convert.ToInt32(data.Rows[0]["NoEntries"]);
            return -1;
        }

        /// <summary>
        /// Deletes a group with all sub elements
        /// </summary>
        /// <param name="nodeID">the root group node id</param>
        /// <returns>True if the database asked could going successful and False otherwise</returns>
        public bool DeleteGroup(int nodeID, bool removeLinks)
        {
            // DeleteGroup manages its own transaction, so every call inside passes true for its
            // transaction argument.
            this.BeginTransaction();
            try
            {
                // The deletions run in this order inside one transaction; if any of them throws,
                // the catch rolls back all earlier steps.
                this.DeleteSubNodes(nodeID, true);
                this.DeleteLinks(nodeID, true);
                this.DeleteAllNodeLinks(nodeID, true);
                this.DeleteAllInfoLinks(nodeID, true);
                this.DeleteAllLangDepInfoLinks(nodeID, true);
                this.DeleteNode(nodeID, true);
                // The literal 3 is passed as it stands together with the node ID and
                // TableNames.Node.
                this.DeleteLink(3, nodeID, TableNames.Node, true);
                // Only when removeLinks is true are the node links removed as well, as the final
                // step before the commit.
                if (removeLinks)
                {
                    this.DeleteNodeLinks(nodeID, true);
                }
                // Reaching EndTransaction means every step finished without an exception, so true
                // is returned.
                this.EndTransaction();
                return true;
            }
            catch
            {
                // Any exception, from any step or from EndTransaction, is swallowed after the
                // rollback and reported only as false.
                this.RollBackTransaction();
                return false;
            }
        }

        public void DeleteFile(int fileNameID, bool withTopLinks, bool transaction)
        {
            // Delete the filecontent if it isnt used any other time...
            // Filecontent becomes zombie when the filename that has a link to it has been deleted.
            int FileContentID = -1;
            // Reads the linked FileContentID first, because the FileName row that holds it is
            // deleted next; if no row is found the ID stays -1.
            string query = "SELECT FileName.FileContentID FROM FileName WHERE FileName.ID=[FileNameID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parameter1 = new OleDatabaseCommandParameter("FileNameID", System.Data.OleDb.OleDbType.Integer, fileNameID);
            parameters.Add(parameter1);
            DataTable dt = ExecuteDBQuery(query, parameters, transaction);
            if (dt.Rows.Count > 0)
            {
                FileContentID = Convert.ToInt32(dt.Rows[0]["FileContentID"]);
            }

            // Delete the filename entry...
            query = "DELETE FileName.* FROM FileName WHERE FileName.ID=[FileNameID:]";
            parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            parameter1 = new OleDatabaseCommandParameter("FileNameID", System.Data.OleDb.OleDbType.Integer, fileNameID);
            parameters.Add(parameter1);

            // The delete result is not checked, so a missing FileName ID goes on without error.
            ExecuteDBNonQuery(query, parameters, transaction);

            // Delete the top links of the file name as well
            if (withTopLinks)
            {
                // With withTopLinks, Link rows whose child is this file name in the FileName table
                // are removed too.
                query = "DELETE FROM Link WHERE ChildID=[ChildID:] AND ChildTableNameID=[TableNameID:]";
                parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                parameter1 = new OleDatabaseCommandParameter("ChildID", System.Data.OleDb.OleDbType.Integer, fileNameID);
                OleDatabaseCommandParameter parameter2 = new OleDatabaseCommandParameter("TableNameID", System.Data.OleDb.OleDbType.Integer, (int)TableNames.FileName);
                parameters.Add(parameter1);
                parameters.Add(parameter2);

                ExecuteDBNonQuery(query, parameters, transaction);
            }

            //Check usage after deletion
            int noUsing = 1;
            // Counts the FileName rows still pointing at the content; the LEFT JOIN gives a count
            // of 0 for a content row no name uses, and an ID of -1 returns no row, so noUsing
            // stays 1 and nothing is deleted.
            query = @"SELECT FileContent.ID, Count(FileName.ID) AS Used FROM FileContent LEFT JOIN FileName ON FileContent.ID = FileName.FileContentID
                GROUP BY FileContent.ID HAVING FileContent.ID=[FileContentID:]";
            parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            parameter1 = new OleDatabaseCommandParameter("FileContentID", System.Data.OleDb.OleDbType.Integer, FileContentID);
            parameters.Add(parameter1);

            dt = ExecuteDBQuery(query, parameters, transaction);
            if (dt.Rows.Count > 0)
            {
                noUsing = Convert.ToInt32(dt.Rows[0]["Used"]);
            }
            // Only content that no file name uses any more is deleted; shared content with a count
            // of 1 or more stays.
            if (noUsing == 0)
            {
                // Delete the filecontent entry...
                query = "DELETE FileContent.* FROM FileContent WHERE FileContent.ID=[FileContentID:]";
                parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                parameter1 = new OleDatabaseCommandParameter("FileContentID", System.Data.OleDb.OleDbType.Integer, FileContentID);
                parameters.Add(parameter1);

                // Exactly one row must be removed; any other count raises a plain Exception, which
                // leaves undoing the earlier deletes of this method to the caller's transaction.
                if (ExecuteDBNonQuery(query, parameters, transaction) != 1)
                {
                    throw new Exception();
                }
            }
        }

        #endregion


    }
}
