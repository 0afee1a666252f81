/*
 * Compares the schema of a template OLE DB database with a second database and, when asked, adds
 * the tables and columns the second one lacks. Compare first tests both paths through Connect,
 * which leaves both connections closed, and then runs CheckTables. Each Check method opens both
 * connections, reads schema lists through the Get helpers and closes the connections again in its
 * finally block. CheckTables calls CheckFields for each table it finds and CreateTable for each
 * missing one, and CheckFields calls CreateField. Every step ORs CompareResult flags into its
 * return value and writes colored lines to Log; creation failures pass their exception text back
 * through _lastErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Text;
using Dial.Data.OleDatabases;

namespace DBStructureComparer
{
    /// <summary>
    /// Holds one connection for each side. The expected order is: call Compare, then SaveLog if
    /// needed, then Dispose, which closes whichever connections were created.
    /// </summary>
    public class DBStructureCompare : IDisposable
    {
        /// <summary>
        /// Selects which of the two connections Connect or a Get helper works on.
        /// </summary>
        public enum DBSpecifier
        {
            Template,
            DBToCheck
        }

        /// <summary>
        /// Null until Connect succeeds for the template side; afterwards it is reopened and closed
        /// by each Check method and helper.
        /// </summary>
        private OleDatabaseConnection _conTemplate;
        private OleDatabaseConnection _conToCheck;
        /// <summary>
        /// Message of the exception from the most recent failed CreateTable or CreateField call.
        /// The Fail branches log it right after that call returns, before another creation can
        /// overwrite it.
        /// </summary>
        private string _lastErrorMsg = string.Empty;

        /// <summary>
        /// Replaced with a fresh Log at the start of every Compare, so a saved log covers a single
        /// run.
        /// </summary>
        public Log Log { get; private set; }

        /// <summary>
        /// Result flags build up by bitwise OR, starting from zero. addMissingItems is passed to
        /// CheckTables as createMissing, and field checking is always requested.
        /// </summary>
        public CompareResult Compare(string pathTemplate, string passTemplate, string pathToCheck, string passToCheck, bool addMissingItems)
        {
            this.Log = new Log();
            CompareResult result = 0x00000000;
            StringBuilder sb_log = new StringBuilder();
            sb_log.AppendLine("Involved pathes:");
            sb_log.Append("Template DB: ");
            sb_log.Append(pathTemplate);
            // Connect only checks that the file exists and opens; both connections are closed
            // again by the time it returns.
            if (this.Connect(DBSpecifier.Template, pathTemplate, passTemplate))
                sb_log.AppendLine(" - connection possible");
            else
            {
                sb_log.AppendLine(" - connection failed");
                // A failed connection shows a message box and returns ErrorDuringConnection alone,
                // with neither Success nor Fail. This happens before the collected path text is
                // added to Log.
                System.Windows.Forms.MessageBox.Show("Template connection failed");
                return CompareResult.ErrorDuringConnection;
            }
                sb_log.Append("DB to check: ");
            sb_log.Append(pathToCheck);
            if (this.Connect(DBSpecifier.DBToCheck, pathToCheck, passToCheck))
                sb_log.AppendLine(" - connection possible");
            else
            {
                sb_log.AppendLine(" - connection failed");
                System.Windows.Forms.MessageBox.Show("Connection failed");
                return CompareResult.ErrorDuringConnection;
            }

            // The path summary is logged only after both connections have been tested.
            this.Log.AddPlain(sb_log.ToString());

            //Check tables
            result |= this.CheckTables(addMissingItems,true);

            // Identical is added only when neither a table difference nor a field difference was
            // flagged and the numeric flag value stays below 524288. For example, a result of zero
            // (every table found with all its fields) passes all three tests and ends as Identical
            // plus Success.
            if ((result & CompareResult.DifferentFields)!=CompareResult.DifferentFields
                && (result & CompareResult.DifferentTables)!=CompareResult.DifferentTables
                && ((int)(UInt64)result < 524288))
                result |= CompareResult.Identical;
            
            // Every run that reaches this point gets exactly one of Fail or Success, decided by
            // the same 524288 threshold used above.
            if ((int)(UInt64)result >= 524288)
                result |= CompareResult.Fail;
            else
                result |= CompareResult.Success;
            
            return result;
        }

        /// <summary>
        /// The extension test is an exact, case-sensitive match on ".rtf", so "log.RTF" is saved as
        /// plain text. On success, path returns the name actually written, which can carry a
        /// running number when overwrite is false.
        /// </summary>
        public bool SaveLog(ref string path, bool overwrite)
        {
            if (System.IO.Path.GetExtension(path) == ".rtf")
                return this.Log.SaveToRtfFile(ref path, overwrite);
            else
                return this.Log.SaveToTextFile(ref path, overwrite);
        }

        /// <summary>
        /// Matches query names from the Procedures schema of both databases. When createMissing is
        /// set, each name missing from the checked database is passed to CreateQuery, and the
        /// outcome is mapped to a creation flag. Any exception becomes ErrorDuringQueryCompare, and
        /// both connections are closed on exit.
        /// </summary>
        private CompareResult CheckQueries(bool createMissing)
        {
            CompareResult result = 0x00000000;
            try
            {
                this.Log.AddParagraph("Check Queries...");

                this._conTemplate.Open();
                this._conToCheck.Open();

                List<string> tempQueries = this.GetAllQueries(DBSpecifier.Template);
                List<string> checkQueries = this.GetAllQueries(DBSpecifier.DBToCheck);

                this.Log.AddPlain("    Number of Queries in Template DB: " + tempQueries.Count);
                this.Log.AddPlain("    Number of Queries in DB to check: " + checkQueries.Count);

                foreach (var q in tempQueries)
                {
                    result |= CompareResult.DifferentQueries;
                    if (checkQueries.Contains(q))
                    {
                        result |= CompareResult.Identical;
                        this.Log.Add("Query: " + q + " Found!", false);
                    }
                    else
                    {
                        this.Log.Add("Query: " + q + " NOT FOUND!",true);
                        if (createMissing)
                        {
                            NonQueryResult nRes = this.CreateQuery(q);
                            switch (nRes)
                            {
                                case NonQueryResult.NoAction:
                                    result |= CompareResult.NoActionDuringQueryCreation;
                                    this.Log.Add("Query not created: " + q, Color.DarkRed);
                                    break;
                                case NonQueryResult.Success:
                                    result |= CompareResult.CreatedQueries;
                                    this.Log.Add("Query created: " + q, false);
                                    break;
                                case NonQueryResult.Fail:
                                    result |= CompareResult.ErrorDuringQueryCreation;
                                    this.Log.Add("Error during creation of query: " + q, true);
                                    this.Log.Add("Message: " + this._lastErrorMsg, true);
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
                result |= CompareResult.ErrorDuringQueryCompare;
            }
            finally
            {
                this._conTemplate.Close();
                this._conToCheck.Close();   
            }
            return result;
        }

        /// <summary>
        /// Starts from NoAction, which CheckQueries logs as "Query not created".
        /// </summary>
        private NonQueryResult CreateQuery(string templateQuery)
        {
            // Stores the entry state so the finally block can hand the connection back as it was
            // found: closed, or closed and reopened.
            bool wasOpen=this._conToCheck.State == ConnectionState.Open;
            NonQueryResult nRes = NonQueryResult.NoAction;
            try
            {
                
            }
            finally
            {
                this._conToCheck.Close();
                if (wasOpen)
                    this._conToCheck.Open();
            }
            return nRes;
        }

        /// <summary>
        /// Same flow as CheckQueries, but it works on foreign-key relations. A missing relation
        /// sets DifferentRelations before creation is attempted.
        /// </summary>
        private CompareResult CheckRelations(bool createMissing)
        {
            CompareResult result = 0x00000000;
            try
            {
                this.Log.AddParagraph("Check Relations...");

                this._conTemplate.Open();
                this._conToCheck.Open();

                // Relations are compared as the strings built by GetAllRelations, so a match needs
                // identical table and column names at both ends.
                List<string> tempRelations = this.GetAllRelations(DBSpecifier.Template);
                List<string> checkRelations = this.GetAllRelations(DBSpecifier.DBToCheck);

                this.Log.AddPlain("    Number of Relations in Template DB: " + tempRelations.Count);
                this.Log.AddPlain("    Number of Relations in DB to check: " + checkRelations.Count);

                foreach (var r in tempRelations)
                {
                    if (checkRelations.Contains(r))
                    {
                        result |= CompareResult.Identical;
                        this.Log.Add("Relation: " + r + " Found!", false);
                    }
                    else
                    {
                        result |= CompareResult.DifferentRelations;
                        this.Log.Add("Relation: " + r + " NOT FOUND!",true);
                        if (createMissing)
                        {
                            NonQueryResult nRes = this.CreateRelation(r);
                            switch (nRes)
                            {
                                case NonQueryResult.NoAction:
                                    result |= CompareResult.NoActionDuringRelationCreation;
                                    this.Log.Add("Relation not created: " + r, Color.DarkRed);
                                    break;
                                case NonQueryResult.Success:
                                    result |= CompareResult.CreatedRelations;
                                    this.Log.Add("Relation created: " + r, false);
                                    break;
                                case NonQueryResult.Fail:
                                    result |= CompareResult.ErrorDuringRelationCreation;
                                    this.Log.Add("Error during creation of relation: " + r, true);
                                    this.Log.Add("Message: " + this._lastErrorMsg, true);
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
                result |= CompareResult.ErrorDuringRelationCompare;
            }
            finally
            {
                this._conTemplate.Close();
                this._conToCheck.Close();
            }
            return result;
        }

        private NonQueryResult CreateRelation(string templateRelation)
        {
            bool wasOpen=this._conToCheck.State == ConnectionState.Open;
            NonQueryResult nRes = NonQueryResult.NoAction;
            try
            {
                
            }
            finally
            {
                this._conToCheck.Close();
                if (wasOpen)
                    this._conToCheck.Open();
            }
            return nRes;
        }

        /// <summary>
        /// Compares table lists and, for each template table, either checks its fields or reports
        /// it missing and optionally creates it. Tables that exist only in the checked database are
        /// not examined.
        /// </summary>
        private CompareResult CheckTables(bool createMissing, bool checkFields)
        {
            CompareResult result = 0x00000000;
            try
            {
                this.Log.AddParagraph("Check Tables...");

                this._conTemplate.Open();
                this._conToCheck.Open();

                // Both table lists are read once, up front. The loop below then works from memory
                // while CheckFields and CreateTable open and close connections underneath it.
                List<ComparerTable> tempTables = this.GetAllTables(DBSpecifier.Template);
                List<ComparerTable> checkTables = this.GetAllTables(DBSpecifier.DBToCheck);

                this.Log.AddPlain("Number of Tables in Template DB: " + tempTables.Count);
                this.Log.AddPlain("Number of Tables in DB to check: " + checkTables.Count);

                foreach (var t in tempTables)
                {
                    this.Log.AddSubParagraphBegin("Checking Table "+t);
                    // List.Contains uses ComparerTable's equality, so that type decides what
                    // counts as the same table.
                    if (checkTables.Contains(t))
                    {
                        this.Log.Add("Table: "+t+" Found!", false);
                        if (checkFields)
                        {
                            // CheckFields closes both connections in its finally block, so later
                            // iterations run with them closed. The helpers called afterwards open
                            // what they need themselves.
                            result |= this.CheckFields(t.Name, createMissing);   
                        }
                    }
                    else
                    {
                        result |= CompareResult.DifferentTables;
                        this.Log.Add("Table: " + t + " NOT FOUND!",true);
                        //Add the table with all fields required
                        if (createMissing)
                        {
                            // Creation reads the column list of the template table through
                            // GetAllFieldsOfTable.
                            NonQueryResult nRes = this.CreateTable(t.Name);
                            switch (nRes)
                            {
                                case NonQueryResult.NoAction:
                                    result |= CompareResult.NoActionDuringTableCreation;
                                    this.Log.Add("Table not created: " + t, Color.DarkRed);
                                    break;
                                case NonQueryResult.Success:
                                    result |= CompareResult.CreatedTables;
                                    this.Log.Add("Table created: " + t, false);
                                    break;
                                case NonQueryResult.Fail:
                                    result |= CompareResult.ErrorDuringTableCreation;
                                    this.Log.Add("Error during creation of table: " + t, true);
                                    this.Log.Add("Message: " + this._lastErrorMsg, true);
                                    break;
                            }
                        }
                    }
                    this.Log.AddSubParagraphEnd("Checking Table " + t);
                }
            }
            catch
            {
                // An exception stops the whole loop, so tables after the failing one go unchecked.
                // Only ErrorDuringTableCompare records that this happened.
                result |= CompareResult.ErrorDuringTableCompare;
            }
            finally
            {
                this._conTemplate.Close();
                this._conToCheck.Close();
            }
            return result;
        }

        /// <summary>
        /// Builds and runs a CREATE TABLE statement on the checked database from the template's
        /// columns. It returns Success, Fail with _lastErrorMsg set, or NoAction if the connection
        /// could not be opened.
        /// </summary>
        private NonQueryResult CreateTable(string tableName)
        {
            bool wasOpen=this._conToCheck.State == ConnectionState.Open;
            NonQueryResult nRes = NonQueryResult.NoAction;
            try
            {
                if (!wasOpen)
                    this._conToCheck.Open();
                if (this._conToCheck.State == ConnectionState.Open)
                {
                    List<ComparerField> templateFields = this.GetAllFieldsOfTable(tableName,DBSpecifier.Template);
                    // For template columns Id INT and Name VARCHAR(255) in table T, the statement
                    // becomes "CREATE TABLE [T] ( Id INT, Name VARCHAR(255) );".
                    StringBuilder createQuery = new StringBuilder("CREATE TABLE [");
                    createQuery.Append(tableName);
                    createQuery.Append("] ( ");
                    // A comma follows every column except the last. With two columns counter is 1:
                    // j=0 passes 0<1 and adds a comma, while j=1 fails 1<1. With no columns
                    // counter is -1 and the parentheses stay empty.
                    var counter = templateFields.Count-1;
                    var j = 0;
                    foreach (var f in templateFields)
                    {
                        createQuery.Append(f.Name);
                        createQuery.Append(" ");
                        createQuery.Append(f.DataType);
                        if (j++ < counter)
                            createQuery.Append(", ");
                    }
                    createQuery.Append(" );");
                    // Runs on the check connection, which was opened above if it was closed.
                    using (OleDatabaseCommand cmd = new OleDatabaseCommand(this._conToCheck.Reference, createQuery.ToString()))
                    {
                        cmd.Execute();
                    }
                    nRes = NonQueryResult.Success;
                }
            }
            catch(Exception e)
            {
                this._lastErrorMsg = e.Message;
                nRes = NonQueryResult.Fail;
            }
            finally
            {
                // Closing the connection, then reopening it only if it was open on entry, restores
                // the state the caller had.
                this._conToCheck.Close();
                if (wasOpen)
                    this._conToCheck.Open();
            }
            return nRes;
        }

        /// <summary>
        /// Compares the columns of one table in both databases. Each template column missing from
        /// the checked table sets DifferentFields and, if createMissing is set, goes to
        /// CreateField. Any exception becomes ErrorDuringFieldCompare.
        /// </summary>
        private CompareResult CheckFields(string tableName, bool createMissing)
        {
            CompareResult result = 0x00000000;
            try
            {
                this._conTemplate.Open();
                this._conToCheck.Open();

                // A template field counts as found only when ComparerField's equality locates it
                // in the checked list. Extra columns in the checked table are not reported.
                List<ComparerField> tempFields = this.GetAllFieldsOfTable(tableName, DBSpecifier.Template);
                List<ComparerField> checkFields = this.GetAllFieldsOfTable(tableName, DBSpecifier.DBToCheck);
                
                this.Log.Add("  Number of fields in template Db, table "+tableName+": " + tempFields.Count);
                this.Log.Add("  Number of fields in Db to check, table " + tableName + ": " + checkFields.Count);

                foreach (var t in tempFields)
                {
                    if (checkFields.Contains(t))
                    {
                        this.Log.Add("  Field: "+t.Name+" ["+t.DataType + "] Found!", false);
                    }
                    else
                    {
                        result |= CompareResult.DifferentFields;
                        this.Log.Add("  Field: " + t.Name + " [" + t.DataType + "] NOT FOUND!",true);
                        if (createMissing)
                        {
                            // singleAction is true, so CreateField closes the check connection
                            // after each field and reopens it only if it was open on entry.
                            NonQueryResult nRes = this.CreateField(tableName, t, true);

                            switch (nRes)
                            {
                                case NonQueryResult.NoAction:
                                    result |= CompareResult.NoActionDuringFieldCreation;
                                    this.Log.Add("  Field not created: " + t.Name + " [" + t.DataType + "]", Color.DarkRed);
                                    break;
                                case NonQueryResult.Success:
                                    result |= CompareResult.CreatedFields;
                                    this.Log.Add("  Field created: " + t.Name + " [" + t.DataType + "]", false);
                                    break;
                                case NonQueryResult.Fail:
                                    this.Log.Add("  Error during field creation of: "+t.Name+" [" + t.DataType + "]",true);
                                    this.Log.Add("  Message: "+this._lastErrorMsg, true);
                                    result |= CompareResult.ErrorDuringFieldCreation;
                                    break;
                                // Changed means ADD threw and ALTER COLUMN succeeded, so an
                                // existing column was redefined. It is counted under CreatedFields
                                // and logged in dark green.
                                case NonQueryResult.Changed:
                                    result |= CompareResult.CreatedFields;
                                    this.Log.Add("  Field datatype changed: " + t.Name + " [" + t.DataType + "]", Color.DarkGreen);
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
                result |= CompareResult.ErrorDuringFieldCompare;
            }
            finally
            {
                this._conTemplate.Close();
                this._conToCheck.Close();
            }
            return result;
        }

        /// <summary>
        /// Tries ALTER TABLE ADD first and falls back to ALTER COLUMN. When the template column has
        /// a default, it then fills NULL values with that default. It returns Success, Changed,
        /// Fail or NoAction.
        /// </summary>
        private NonQueryResult CreateField(string tableName, ComparerField fieldInTemplate, bool singleAction)
        {
            bool wasOpen = this._conToCheck.State == ConnectionState.Open;
            NonQueryResult nRes = NonQueryResult.NoAction;
            // Convert.ToString turns null and DBNull into an empty string. A column with no schema
            // default therefore gets no DEFAULT clause and no UPDATE pass.
            bool hasDefault = Convert.ToString(fieldInTemplate.Default) != String.Empty;

            try
            {
                if (!wasOpen)
                    this._conToCheck.Open();
                if (this._conToCheck.State == ConnectionState.Open)
                {
                    //Try to add the field
                    try
                    {
                        // For column Qty of type INT with default 0 in table Orders, this builds
                        // "ALTER TABLE [Orders] ADD Qty INT DEFAULT 0".
                        StringBuilder addColumn = new StringBuilder("ALTER TABLE [");
                        addColumn.Append(tableName);
                        addColumn.Append("] ADD ");
                        addColumn.Append(fieldInTemplate.Name);
                        addColumn.Append(" ");
                        addColumn.Append(fieldInTemplate.DataType);
                        if (hasDefault)
                        {
                            addColumn.Append(" DEFAULT ");
                            addColumn.Append(fieldInTemplate.Default);
                        }

                        using (var cmd = new OleDatabaseCommand(this._conToCheck.Reference, addColumn.ToString()))
                        {
                            cmd.Execute();
                        }
                        nRes = NonQueryResult.Success;
                    }
                    catch
                    {
                        //Change the column instead
                        StringBuilder modifyColumn = new StringBuilder("ALTER TABLE [");
                        // This fallback runs whenever ADD throws, for any reason. If ALTER COLUMN
                        // throws as well, the outer catch turns the result into Fail.
                        modifyColumn.Append(tableName);
                        modifyColumn.Append("] ALTER COLUMN ");
                        modifyColumn.Append(fieldInTemplate.Name);
                        modifyColumn.Append(" ");
                        modifyColumn.Append(fieldInTemplate.DataType);
                        if (hasDefault)
                        {
                            modifyColumn.Append(" SET DEFAULT ");
                            modifyColumn.Append(fieldInTemplate.Default);
                        }
                        using (var cmd = new OleDatabaseCommand(this._conToCheck.Reference, modifyColumn.ToString()))
                        {
                            cmd.Execute();
                        }
                        nRes = NonQueryResult.Changed;
                    }
                    //Give the column the default value where it is missing.
                    if (!hasDefault)
                        return nRes;
                    // Continuing the Qty example, this builds "UPDATE [Orders] SET Qty= 0 WHERE
                    // Qty IS NULL", filling the rows that hold NULL in that column.
                    StringBuilder restoreColumn = new StringBuilder("UPDATE [");
                    restoreColumn.Append(tableName);
                    restoreColumn.Append("] SET ");
                    restoreColumn.Append(fieldInTemplate.Name);
                    restoreColumn.Append("= ");
                    restoreColumn.Append(fieldInTemplate.Default);
                    restoreColumn.Append(" WHERE ");
                    restoreColumn.Append(fieldInTemplate.Name);
                    restoreColumn.Append(" IS NULL");
                    using (var cmd = new OleDatabaseCommand(this._conToCheck.Reference, restoreColumn.ToString()))
                    {
                        cmd.Execute();
                    }
                }
            }
            catch(Exception e)
            {
                // An UPDATE failure after a successful ADD or ALTER also ends up here, replacing
                // Success or Changed with Fail.
                this._lastErrorMsg = e.Message;
                nRes = NonQueryResult.Fail;
            }
            finally
            {
                // With singleAction false, the connection stays open or closed as the statements
                // left it.
                if (singleAction)
                {
                    this._conToCheck.Close();
                    if (wasOpen)
                        this._conToCheck.Open();
                }
            }
            return nRes;
        }

        /// <summary>
        /// Returns the names of the user tables in the chosen database, wrapped as ComparerTable.
        /// </summary>
        private List<ComparerTable> GetAllTables(DBSpecifier db)
        {
            var con = db == DBSpecifier.Template ? this._conTemplate : this._conToCheck;
            // If the connection was already open, the helper uses it and leaves it open. Otherwise
            // it opens the connection and closes it again after reading.
            bool wasOpen = con.State == ConnectionState.Open;
            if (!wasOpen)
                con.Open();


            List<ComparerTable> result = new List<ComparerTable>();
            if (wasOpen || con.State == ConnectionState.Open)
            {
                // The fourth restriction, "TABLE", limits the OLE DB Tables schema to rows of
                // table type TABLE, so views and system tables are not returned.
                DataTable tableSchemaRows = con.Reference.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                foreach (DataRow row in tableSchemaRows.Rows)
                {
                    result.Add(new ComparerTable(row["TABLE_NAME"].ToString()));
                }
                tableSchemaRows.Dispose();
            }

            if (!wasOpen)
                con.Close();
            return result;
        }

        /// <summary>
        /// Reads the column schema of one table and turns each row into a ComparerField holding its
        /// name, a DDL-style type name, its ordinal position, a primary-key flag and its default.
        /// The list is sorted before it is returned.
        /// </summary>
        private List<ComparerField> GetAllFieldsOfTable(string tableName, DBSpecifier db)
        {
            var con = db == DBSpecifier.Template ? this._conTemplate : this._conToCheck;
            bool wasOpen = con.State == ConnectionState.Open;
            if (!wasOpen)
                con.Open();

            List<ComparerField> result = new List<ComparerField>();
            if (wasOpen || con.State == ConnectionState.Open)
            {
                // The third restriction filters both schema rowsets to tableName.
                DataTable fieldSchemaRows = con.Reference.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, tableName });
                DataTable keySChemaRows = con.Reference.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[] { null, null, tableName });
                foreach (DataRow row in fieldSchemaRows.Rows)
                {
                    // The OleDbType enum name is used as the type name. Only four names are
                    // remapped, so Integer becomes INT while an unmapped type such as Currency
                    // keeps its enum name.
                    string dataType = ((OleDbType)row["DATA_TYPE"]).ToString();
                    switch (dataType.ToLower())
                    {
                        case "boolean": dataType = "BIT";break;
                        // A WChar column with a maximum length of "0" becomes MEMO. Any other
                        // length becomes VARCHAR(255), whatever its actual value.
                        case "wchar": if (row["CHARACTER_MAXIMUM_LENGTH"].ToString() == "0") dataType = "MEMO"; else dataType = "VARCHAR(255)"; break;
                        case "integer": dataType = "INT"; break;
                        case "double": dataType = "DOUBLE"; break;
                    }
                    string colName = row["COLUMN_NAME"].ToString();
                    bool isPrimary = false;
                    try
                    {
                        // Single quotes are doubled for the DataTable filter, so O'Brien becomes
                        // 'O''Brien'. The column counts as primary only when exactly one key row
                        // matches, and any filter exception leaves it false.
                        isPrimary = keySChemaRows.Select("COLUMN_NAME = '" + colName.Replace("'", "''") + "'").Length == 1;
                    }
                    catch
                    {
                        ;
                    }
                    var def = (dataType == "wchar")? string.Format("\"{0}\"",row["COLUMN_DEFAULT"].ToString().Replace("\"","'")) :row["COLUMN_DEFAULT"];
                    // The ?? only replaces a true null. A missing default read from a DataRow
                    // arrives as DBNull and is kept as it is.
                    def = def ?? String.Empty;
                    // Convert.ToInt32 throws if ORDINAL_POSITION cannot be converted; the
                    // exception reaches the calling Check method's catch.
                    result.Add(new ComparerField(colName, dataType, Convert.ToInt32(row["ORDINAL_POSITION"]), isPrimary,def));
                }
                fieldSchemaRows.Dispose();
            }

            if (!wasOpen)
                con.Close();
            // Ordered by ComparerField's own comparison.
            result.Sort();
            return result;
        }

        /// <summary>
        /// Returns every PROCEDURE_NAME from the OLE DB Procedures schema of the chosen database,
        /// using the same open-if-closed pattern as GetAllTables.
        /// </summary>
        private List<string> GetAllQueries(DBSpecifier db)
        {
            var con = db == DBSpecifier.Template ? this._conTemplate : this._conToCheck;
            bool wasOpen = con.State == ConnectionState.Open;
            if (!wasOpen)
                con.Open();

            List<string> result = new List<string>();
            if (wasOpen || con.State == ConnectionState.Open)
            {
                // All three restrictions are null, so nothing is filtered.
                DataTable dt = con.Reference.GetOleDbSchemaTable(OleDbSchemaGuid.Procedures, new object[] { null, null, null });
                foreach (DataRow row in dt.Rows)
                {
                    result.Add(row["PROCEDURE_NAME"].ToString());
                }
                dt.Dispose();
            }

            if (!wasOpen)
                con.Close();
            return result;
        }

        /// <summary>
        /// Describes each foreign key as a single string so relations can be matched by plain
        /// string equality.
        /// </summary>
        private List<string> GetAllRelations(DBSpecifier db)
        {
            var con = db == DBSpecifier.Template ? this._conTemplate : this._conToCheck;
            bool wasOpen = con.State == ConnectionState.Open;
            if (!wasOpen)
                con.Open();

            List<string> result = new List<string>();
            if (wasOpen || con.State == ConnectionState.Open)
            {
                DataTable fk = con.Reference.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, new object[] { null, null, null });
                foreach (DataRow f in fk.Rows)
                {
                    // A key from Customers.Id to Orders.CustomerId becomes
                    // "Customers.Id->Orders.CustomerId". A key spanning several columns yields one
                    // string per column row.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(f["PK_TABLE_NAME"].ToString());
                    sb.Append(".");
                    sb.Append(f["PK_COLUMN_NAME"].ToString());
                    sb.Append("->");
                    sb.Append(f["FK_TABLE_NAME"].ToString());
                    sb.Append(".");
                    sb.Append(f["FK_COLUMN_NAME"].ToString());

                    result.Add(sb.ToString());
                }
                fk.Dispose();
            }

            if (!wasOpen)
                con.Close();
            return result;
        }

        /// <summary>
        /// Creates the connection object for the chosen side and proves it can be opened. Returns
        /// false if the file is missing or opening throws; the exception itself is dropped.
        /// </summary>
        private bool Connect(DBSpecifier db, string path, string passwd)
        {
            var result = false;
            // A missing file returns false without assigning either connection field.
            if (File.Exists(path))
            {
                try
                {
                    switch (db)
                    {
                        case DBSpecifier.Template:
                            this._conTemplate = new OleDatabaseConnection(path, passwd);
                            this._conTemplate.Open();
                            result = true;
                            break;
                        case DBSpecifier.DBToCheck:
                            this._conToCheck = new OleDatabaseConnection(path, passwd);
                            this._conToCheck.Open();
                            result = true;
                            break;
                    }
                }
                catch
                {
                }
                finally
                {
                    // Both connections are closed, not only the one just created, so Compare
                    // continues with every connection closed.
                    if (this._conToCheck!=null)
                        this._conToCheck.Close();
                    if (this._conTemplate!=null)
                        this._conTemplate.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Only closes the connections; connections that were never created are skipped.
        /// </summary>
        public void Dispose()
        {
            if (this._conTemplate != null)
                this._conTemplate.Close();
            if (this._conToCheck != null)
                this._conToCheck.Close();
        }
    }
}
