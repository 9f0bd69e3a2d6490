/*
 * Manages one shared SQLite connection for the application. connectToDB opens it from a file path
 * and checks it with a read from Languages, and CreateDB writes a new file's first rows; most
 * other methods read or write through that connection. Every command comes from sqlCommand, which
 * attaches the shared transaction whenever one is live, so statements join whatever transaction is
 * open. Most writers open the connection if needed, start a ReadCommitted transaction when asked,
 * and commit or roll back only outside a collective block begun by beginCollectiveTransaction.
 * Localised names come through getTextByLang, and company data carries a LastModified epoch stamp
 * that detects concurrent saves.
 */
using static RAM.RAMTypes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RAM
{
    public partial class DBHandler
    {
        /// <summary>
        /// Full connection string: the shared prefix plus the absolute database path, followed by a
        /// semicolon. It is rebuilt each time connectToDB or CreateDB runs.
        /// </summary>
        public static string connectionString;
        //---------------------- Cache dictionaries used internally
        private static Dictionary<int, string> monTasks;
        /// <summary>
        /// Static caches keyed by id or code, shared by every caller of the class for the life of
        /// the process.
        /// </summary>
        private static Dictionary<int, string> monShifts;
        private static Dictionary<int, string> monCompanyNodes;
        private static Dictionary<int, string> monHazards;
        private static Dictionary<string, string> monMeasures;
        private static Dictionary<int, string> monCategories;
        private static Dictionary<int, string> monResponsibles;
        private static Dictionary<string, string> monFactors;
        private static Dictionary<int, string> monPositions;
        private static Dictionary<string, string> monRiskResults;
        private static Collection<RiskRatingType> monRiskRating;
        //--- Dictionary that stores the details of each RA record
        private static Dictionary<int, RADetailsType> monRADetails;
        private static Dictionary<int, string> monRAGenRiskLevel;
        private static Dictionary<string, string> monRALang;
        //---------------------------------------------------------------------
        private static int EpochNow()
        {
            // Whole seconds since the Unix epoch in UTC; the int cast truncates, so 90.9 seconds
            // gives 90. updateCompanyData stores this value as LastModified and later compares it.
            TimeSpan t = (DateTime.UtcNow - new DateTime(1970, 1, 1));
            return (int)t.TotalSeconds;
        }
        //-------------------------------------------------------------------
        public static string getLastErrorMessage()
        {
            // An empty stored message is replaced by the application message for key "4", so
            // callers always get text to show.
            if (DBHandler.lastErrorMessage == "") return Utils.AppMessage("4");
            else return DBHandler.lastErrorMessage;
        }
        //-------------------------------------------------------------------
        public static bool connectToDB(string dbFileName)
        {
            // A relative name is resolved against the process's current directory, so the
            // connection string always holds an absolute path.
            string dbFullName = System.IO.Path.GetFullPath(dbFileName);
            connectionString = connectString + dbFullName + ";";
            conn = new SQLiteConnection(connectionString, true); // Create the connection object with connection string  
            if (conn.State != ConnectionState.Open) conn.Open(); //open connection 
            // The SQL here quotes its text values with double quotes; this SQLite build takes them only when asked.
            conn.SetConfigurationOption(SQLiteConfigDbOpsEnum.SQLITE_DBCONFIG_DQS_DML, true);
            // A successful open does not prove the file holds this application's schema, so a read
            // from Languages is the real test. If that read throws, the method returns false and
            // the connection stays open.
            try
            {
                SQLiteDataReader r = sqlCommand("SELECT 1   FROM Languages ", conn).ExecuteReader();
                r.Read();
                r.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
        //---------------------------------------------------------------
        public static bool disconnectFromDB()
        {
            try
            {
                // Calling this when conn is already null throws inside the try, and the method
                // returns false. After a close, conn is null, so isConnectedToDB reports false.
                // Any transaction left behind is then closed and dropped.
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                    conn = null;
                    // Dispose of the transaction and close its connection
                    if (transaction != null)
                    {
                        if (transaction.Connection != null) transaction.Connection.Close();
                        transaction.Dispose();
                        transaction = null;
                    }
                }
                return true;
            }
            catch (Exception objException)
            {
                return false;
            }
        }
        //---------------------------------------------------------------
        public static void beginCollectiveTransaction()
        {
            // While the collective flag is set, most writers skip their own commit and rollback,
            // so several calls land in one transaction that only commitTransaction or
            // rollbackTransaction ends. A second call while the flag is set does nothing. A live
            // transaction is reused rather than replaced.
            if (!collectiveTransactionOpen)
            {
                collectiveTransactionOpen = true;
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
            }
        }
        //---------------------------------------------------------------
        public static void commitTransaction()
        {
            // Commits and drops the shared transaction only while it is still attached to a
            // connection. The collective flag is cleared even when there was nothing to commit, so
            // this call also closes a collective block that never opened its own transaction.
            if (transaction != null && transaction.Connection != null)
            {
                transaction.Commit();
                transaction = null;
            }
            collectiveTransactionOpen = false;
        }
        //---------------------------------------------------------------
        public static void rollbackTransaction()
        {
            // Same contract as commitTransaction, but the pending work is discarded.
            if (transaction != null && transaction.Connection != null)
            {
                transaction.Rollback();
                transaction = null;
            }
            collectiveTransactionOpen = false;
        }
        //---------------------------------------------------------------
        public static bool isConnectedToDB()
        {
            // Checks only that a connection object exists, not that it is open. Callers reopen a
            // closed connection themselves before they use it.
            if (conn == null) return false;
            else return true;
        }
        //---------------------------------------------------------------
        private static SQLiteCommand sqlCommand(string sSql, SQLiteConnection conn)
        {
            // Every statement in this class is created here, so a live shared transaction is
            // attached automatically. A transaction whose Connection is null has already been
            // committed or rolled back, and it is ignored.
            if (DBHandler.transaction != null && DBHandler.transaction.Connection != null)
                return new SQLiteCommand(sSql, conn, DBHandler.transaction);
            else
                return new SQLiteCommand(sSql, conn);
        }
        //----------------------------------------------------------------
        public static bool CreateDB(string dbFileName, string currentLang, CompanyDataType companyData)
        {
            // connectToDB must find a Languages table, so the file must already carry the schema.
            // The first rows are then written in a fixed order: company data, a company-level
            // structure node, one language row per entry of Globals.AllLangs, and an administrator
            // user. The first step that does not report success returns false. An exception is
            // shown in a message box and also returns false.
            try
            {
                string dbFullName = System.IO.Path.GetFullPath(dbFileName);
                connectionString = connectString + dbFullName + ";";
                if (connectToDB(dbFileName))
                {
                    if (updateCompanyData(companyData) != RecordUpdateStateType.Successful) return false;
                    //-- Insert an institution node
                    int newNodeId = getMaxNodeId() + 1;
                    int newIdIdx1;
                    if (insertCompanyNode(newNodeId, currentLang, companyData.BrandName, -1,
                                          StructureLevelType.Company, out newIdIdx1) != RecordUpdateStateType.Successful) return false;
                    //-- Insert the language settings
                    int idx = 0;
                    // idx is incremented before use, so the first language is inserted with 1, the
                    // second with 2, and so on.
                    foreach (LanguageType lang in Globals.AllLangs)
                    {
                        idx++;
                        if (insertLanguage(lang.Code, lang.Name, idx, true) != RecordUpdateStateType.Successful) return false;
                    }
                    //-- Insert the Administrator
                    int newIdIdx;
                    if (insertUser(currentLang, "Admin", "<admin-password>", "Administrator", true, true, out newIdIdx) != RecordUpdateStateType.Successful) return false;
                }
                else return false;
                return true;
            }
            catch (Exception objException)
            {
                MessageBox.Show(objException.Message);
                return false;
            }
        }
        //----------------------------------------------------------------
        private static string[] getTextByLang(string lang, string tableName, string[] fieldNames, string whereClause)
        {
            // Returns the requested fields of the best matching row in a per-language text table.
            // Only languages that are visible and whose DisplayLang equals the requested code are
            // considered. A row in that exact language ranks first, and the rest follow by
            // DisplayOrder. If nothing matches, the same query runs again with the first file
            // language's code. If that also finds nothing, the array keeps one null per field.
            // whereClause is pasted into the SQL as written.
            string[] fieldValues = new string[fieldNames.Length];
            //-- Select from the given table and field
            string sSql = "SELECT ";
            // Builds a comma-separated list of qualified columns; for example, table T with fields
            // A and B gives "T.A,T.B".
            for (int i = 0; i < fieldNames.Length; i++)
            {
                sSql += tableName + "." + fieldNames[i];
                if (i < (fieldNames.Length - 1)) sSql += ",";
            }
            sSql += "  FROM " + tableName +
                   " INNER JOIN Languages                              ON " + tableName + ".LangCode = Languages.Code ";
            //-- Go for a record in the given language. If this does not exist, try for the first one
            string extraParam = " WHERE Languages.DisplayLang = @lang  AND Languages.Visible = 1  AND " + whereClause +
                                " ORDER BY CASE WHEN Languages.Code = @lang THEN 0 ELSE 1 END, DisplayOrder ";
            // With lang "ENG", a row whose Languages.Code is "ENG" gets sort key 0 and is read
            // first. Rows in other languages get key 1 and are then ordered by DisplayOrder. Only
            // the first row is used.
            SQLiteCommand sqlCmd = sqlCommand(sSql + extraParam, conn);
            sqlCmd.Parameters.AddWithValue("@lang", lang);
            if (transaction != null && transaction.Connection != null) sqlCmd.Transaction = transaction;
            SQLiteDataReader r = sqlCmd.ExecuteReader();
            if (r.Read())
            {
                for (int i = 0; i < fieldNames.Length; i++)
                    fieldValues[i] = r[i].ToString();
            }
            else
            {
                r.Close();
                // The fallback reuses the same SQL and filter but binds the first file language's
                // code. The DisplayLang and Visible conditions therefore apply to that code
                // instead.
                SQLiteCommand defaultCmd = sqlCommand(sSql + extraParam, conn);
                defaultCmd.Parameters.AddWithValue("@lang", Globals.AllFileLangs[0].Code);
                r = defaultCmd.ExecuteReader();
                if (r.Read())
                {
                    for (int i = 0; i < fieldNames.Length; i++)
                        fieldValues[i] = r[i].ToString();
                }
            }
            r.Close();
            return fieldValues;
        }
        //----------------------------------------------------------------
        public static bool CheckAddTableColumn(string tableName, string columnName, string attributes, string indexName = "",
                                               bool doCommit = true)
        {
            // Makes sure a table and one of its columns exist. A probe SELECT on the table runs
            // first, then one on the column. The first probe that throws decides the repair:
            // CREATE TABLE with only this column, or ALTER TABLE ADD. Returns true when the schema
            // was changed and false when both already existed. The transaction is begun before the
            // probes, so the change joins it.
            try
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                //--------------------------------------------------------------
                //-- Check for table existence
                //--------------------------------------------------------------
                SQLiteDataReader r1 = sqlCommand("SELECT *  FROM " + tableName + " LIMIt 1", conn).ExecuteReader();
                r1.Close();
            }
            catch (Exception objException)
            {
                //--- Table does not exist. Create it
                string sSql = "CREATE TABLE " + tableName + " (" + columnName + " " + attributes + ")";
                // The optional index goes into the same command text as a second statement, so
                // table and index are created together in one ExecuteNonQuery.
                if (indexName != "") sSql += "; CREATE INDEX " + indexName + " ON " + tableName + " (" + columnName + ");";
                sqlCommand(sSql, conn).ExecuteNonQuery();
                // The change is committed only outside a collective block and when doCommit is
                // set; otherwise it waits in the shared transaction for the caller. After a commit
                // the transaction object is detached, so the next helper call begins a new one.
                if (!collectiveTransactionOpen && transaction.Connection != null && doCommit) transaction.Commit();
                return true;
            }
            try
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                SQLiteDataReader r = sqlCommand("SELECT " + columnName + " FROM " + tableName + " LIMIt 1", conn).ExecuteReader();
                r.Close();
            }
            catch (Exception objException)
            {
                // Reached only when the table exists but selecting the column threw, so the column
                // is added in place with the same optional index.
                string sSql = "ALTER TABLE " + tableName + " ADD " + columnName + " " + attributes;
                if (indexName != "") sSql += "; CREATE INDEX " + indexName + " ON " + tableName + " (" + columnName + ");";
                sqlCommand(sSql, conn).ExecuteNonQuery();
                if (!collectiveTransactionOpen && transaction.Connection != null && doCommit) transaction.Commit();
                return true;
            }
            return false;
        }
        //--------------------------------------------------------
        public static void TruncateTable(string tableName, bool doCommit)
        {
            // Deletes every row of the table inside the shared transaction, with the same commit
            // rule as CheckAddTableColumn. Errors are swallowed, so the caller gets no sign of a
            // failure.
            try
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                //--------------------------------------------------------------
                //-- Truncate table
                //--------------------------------------------------------------
                sqlCommand("DELETE FROM " + tableName, conn).ExecuteNonQuery();
                if (!collectiveTransactionOpen && transaction.Connection != null && doCommit) transaction.Commit();
            }
            catch
            {
                // No error should appear
            }
        }
        //----------------------------------------------------------------
        public static void c2SetMeasureCategories()
        {
            // Sets the GRE and ENG names of measure categories 1 to 4 to fixed texts, reusing one
            // command and changing only its CommandText. It then clears the category of every
            // hazard measure that pointed at category 3 or 4. Unlike the other writers, it commits
            // whenever a live transaction exists, whatever the collective flag says. Any error
            // rolls everything back.
            try
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                string sSql = "UPDATE MeasureCategories SET Name = \"Τεχνικά μέτρα\" WHERE CategoryId = 1 AND LangCode = \"GRE\"";
                SQLiteCommand sqlCmd = sqlCommand(sSql, conn);
                sqlCmd.ExecuteNonQuery();
                sSql = "UPDATE MeasureCategories SET Name = \"Technical measures\" WHERE CategoryId = 1 AND LangCode = \"ENG\"";
                sqlCmd.CommandText = sSql;
                sqlCmd.ExecuteNonQuery();
                sSql = "UPDATE MeasureCategories SET Name = \"Οργανωτικά μέτρα\" WHERE CategoryId = 2 AND LangCode = \"GRE\"";
                sqlCmd.CommandText = sSql;
                sqlCmd.ExecuteNonQuery();
                sSql = "UPDATE MeasureCategories SET Name = \"Organizational measures\" WHERE CategoryId = 2 AND LangCode = \"ENG\"";
                sqlCmd.CommandText = sSql;
                sqlCmd.ExecuteNonQuery();
                sSql = "UPDATE MeasureCategories SET Name = \"Υγιεινή - υγειονομικά μέτρα\" WHERE CategoryId = 3 AND LangCode = \"GRE\"";
                sqlCmd.CommandText = sSql;
                sqlCmd.ExecuteNonQuery();
                sSql = "UPDATE MeasureCategories SET Name = \"Hygienic - sanitary measures\" WHERE CategoryId = 3 AND LangCode = \"ENG\"";
                sqlCmd.CommandText = sSql;
                sqlCmd.ExecuteNonQuery();
                sSql = "UPDATE MeasureCategories SET Name = \"Άλλα μέτρα\" WHERE CategoryId = 4 AND LangCode = \"GRE\"";
                sqlCmd.CommandText = sSql;
                sqlCmd.ExecuteNonQuery();
                sSql = "UPDATE MeasureCategories SET Name = \"Other measures\" WHERE CategoryId = 4 AND LangCode = \"ENG\"";
                sqlCmd.CommandText = sSql;
                sqlCmd.ExecuteNonQuery();
                //--------------------------------------------------------------
                sSql = "UPDATE HazardMeasures  SET CategoryId = null WHERE CategoryId IN (3, 4)";
                sqlCmd.CommandText = sSql;
                sqlCmd.ExecuteNonQuery();
                //--------------------------------------------------------------
                if (transaction != null && transaction.Connection != null) transaction.Commit();
            }
            catch (Exception objException)
            {
                if (transaction.Connection != null) transaction.Rollback();
            }
        }
        //----------------------------------------------------------------
        public static void insertAuditTrail(string description)
        {
            try
            {
                // Writes the description with Globals.CurrentUserName and the database's local
                // time. Text longer than 200 characters is cut, so a 250-character message keeps
                // its first 200. The row joins any live shared transaction, so rolling that
                // transaction back also removes the entry. Every exception is swallowed, so a
                // failed audit write does not fail the calling operation.
                if (conn.State != ConnectionState.Open) conn.Open();
                string messageStr = description;
                if (messageStr.Length > 200) messageStr = messageStr.Substring(0, 200);
                string sSql = "INSERT INTO AuditTrail (ActionDateTime, UserName, Description) VALUES " +
                              "(strftime('%Y-%m-%d %H:%M:%S', datetime('now','localtime')), @userName, @description)";
                SQLiteCommand sqlCmd = sqlCommand(sSql, conn);
                sqlCmd.Parameters.AddWithValue("@userName", Globals.CurrentUserName);
                sqlCmd.Parameters.AddWithValue("@description", messageStr);
                sqlCmd.ExecuteNonQuery();
            }
            catch (Exception objException)
            {

            }
        }
        //----------------------------------------------------------------
        public static Collection<AuditTrailType> readAuditTrail(int numRows)
        {
            Collection<AuditTrailType> atRecords = new Collection<AuditTrailType>();
            // A count below 1 returns an empty collection without touching the database.
            if (numRows < 1) return atRecords;
            if (conn.State != ConnectionState.Open) conn.Open();
            //--
            string sSql = "SELECT ActionDateTime, UserName, Description   FROM AuditTrail  " +
                          " ORDER BY ActionDateTime DESC " +
                          " LIMIT " + numRows.ToString();
            // Newest first. ActionDateTime is written as "YYYY-MM-DD HH:MM:SS" text, which sorts
            // in time order as a string.
            SQLiteDataReader r = sqlCommand(sSql, conn).ExecuteReader();
            while (r.Read())
            {
                // GetDateTime parses the stored text back into a DateTime, and the other two
                // columns are read as strings.
                atRecords.Add(new AuditTrailType(r.GetDateTime(0), r[1].ToString(), r[2].ToString()));
            }
            r.Close();
            return atRecords;
        }
        //----------------------------------------------------------------
        public static RecordUpdateStateType clearAuditTrail(bool insertClearAuditRec = true)
        {
            try
            {
                // Deletes every audit row and, by default, writes one entry recording the clear,
                // both in the same transaction. After success that entry is the only row left. The
                // commit happens only outside a collective block.
                if (conn.State != ConnectionState.Open) conn.Open();
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                //-- Delete audit trail records
                sqlCommand("DELETE FROM AuditTrail", conn).ExecuteNonQuery();
                if (insertClearAuditRec) insertAuditTrail("Clear user actions log");
                //--
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null) commitTransaction();
                return RecordUpdateStateType.Successful;
            }
            catch (Exception objException)
            {
                // This rollback does not check the collective flag, and rollbackTransaction clears
                // that flag. A failure here therefore also ends an enclosing collective
                // transaction.
                if (transaction != null && transaction.Connection != null) rollbackTransaction();
                return RecordUpdateStateType.Unsuccessful;
            }
        }
        //-------------------------------------------------------
        public static string getSetting(string id)
        {
            // Returns an empty string when there is no connection object or no row for the id.
            // Callers therefore cannot tell a missing setting from an empty value.
            string val = "";
            if (!isConnectedToDB()) return val;
            if (conn.State != ConnectionState.Open) conn.Open();
            SQLiteCommand sqlCmd = sqlCommand("SELECT SettingValue   FROM Settings  WHERE SettingId = @id", conn);
            sqlCmd.Parameters.AddWithValue("@id", id);
            SQLiteDataReader r = sqlCmd.ExecuteReader();
            if (r.Read())
            {
                val = r["SettingValue"].ToString();
            }
            r.Close();
            return val;
        }
        //-------------------------------------------------------
        public static RecordUpdateStateType insertSetting(string id, string value, bool startTransaction = false)
        {
            try
            {
                // A transaction is started only when startTransaction is set. Otherwise the insert
                // runs in whatever shared transaction is live, or on its own if none is. Commit
                // and rollback happen only for a call that asked for a transaction, and only
                // outside a collective block.
                if (conn.State != ConnectionState.Open) conn.Open();
                if (startTransaction)
                {
                    if (transaction == null || transaction.Connection == null)
                        transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }
                string sSql = " INSERT INTO Settings (SettingId, SettingValue)  VALUES (@id, @value)";
                SQLiteCommand sqlCmd = sqlCommand(sSql, conn);
                sqlCmd.Parameters.AddWithValue("@id", id);
                sqlCmd.Parameters.AddWithValue("@value", value);
                sqlCmd.ExecuteNonQuery();
                // The audit entry goes after the insert, so a failed insert skips it and jumps to
                // the catch.
                insertAuditTrail("Insert setting " + id + " with " + value);
                if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null) commitTransaction();
                return RecordUpdateStateType.Successful;
            }
            catch (Exception objException)
            {
                if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null) rollbackTransaction();
                return RecordUpdateStateType.Unsuccessful;
            }
        }
        //-------------------------------------------------------
        public static RecordUpdateStateType updateSetting(string id, string value, bool startTransaction = false)
        {
            try
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                if (startTransaction)
                {
                    if (transaction == null || transaction.Connection == null)
                        transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }
                string sSql = "UPDATE Settings SET SettingValue = @value WHERE SettingId = @id";
                SQLiteCommand sqlCmd = sqlCommand(sSql, conn);
                sqlCmd.Parameters.AddWithValue("@value", value);
                sqlCmd.Parameters.AddWithValue("@id", id);
                // An update that matches no row falls back to insertSetting with startTransaction
                // false, so the insert joins this call's transaction rather than committing on its
                // own. The result is an upsert. A new row logs both an "Insert setting" and an
                // "Update setting" entry. The return value of insertSetting is not checked.
                if (sqlCmd.ExecuteNonQuery() == 0) insertSetting(id, value, false);
                insertAuditTrail("Update setting " + id + " to " + value);
                if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null) commitTransaction();
                return RecordUpdateStateType.Successful;
            }
            catch (Exception objException)
            {
                if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null) rollbackTransaction();
                return RecordUpdateStateType.Unsuccessful;
            }
        }
        //----------------------------------------------------------------
        public static CompanyDataType readCompanyData(string lang)
        {
            // With no connection object, an empty CompanyDataType is returned and nothing is read.
            CompanyDataType compData = new CompanyDataType();
            if (!isConnectedToDB()) return compData;
            if (conn.State != ConnectionState.Open) conn.Open();
            //-------------------------------------------
            //-- Check if this is a valid language
            //-------------------------------------------
            if (!LanguageExistsInFile(lang)) lang = "ENG";
            //-------------------------------------------
            //-- Read data for the given language. If this does not exist, seek another visible language
            //-------------------------------------------
            string sSql = "SELECT 1 as Sort, 0 as DisplayOrder, CompanyData.LangCode, CompanyData.Title, CompanyData.BrandName, CompanyData.LastModified   FROM CompanyData  WHERE CompanyData.LangCode = @lang" +
                          " UNION SELECT 2, Languages.DisplayOrder, CompanyData.LangCode, CompanyData.Title, CompanyData.BrandName, CompanyData.LastModified   FROM CompanyData INNER JOIN Languages" +
                          "                    ON CompanyData.LangCode = Languages.Code " +
                          " WHERE CompanyData.LangCode <> @lang AND Languages.DisplayLang = @lang" +
                          " AND Languages.Visible = 1" +
                          " ORDER BY 1, 2";
            // The UNION gives the requested language's own row Sort 1. Rows in other visible
            // languages whose DisplayLang matches get Sort 2 and are ordered by DisplayOrder. Only
            // the first row is read, and compData takes that row's LangCode, which can differ from
            // lang.
            SQLiteCommand sqlCmd = sqlCommand(sSql, conn);
            sqlCmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader r = sqlCmd.ExecuteReader();
            if (r.Read())
            {
                compData.LangCode = r["LangCode"].ToString();
                compData.Title = r["Title"].ToString();
                compData.BrandName = r["BrandName"].ToString();
                // The stored stamp is kept so that updateCompanyData can require the row to be
                // unchanged when it saves.
                compData.LastModified = Convert.ToInt32(r["LastModified"]);
            }
            r.Close();
            //-------------------------------------------
            //-- Read image
            //-------------------------------------------
            SQLiteCommand logoCmd = sqlCommand("SELECT logo   FROM CompanyData  WHERE CompanyData.LangCode = @lang", conn);
            // The logo is looked up for the language of the row actually read, not necessarily the
            // one requested.
            logoCmd.Parameters.AddWithValue("@lang", compData.LangCode ?? "");
            object fileContent = logoCmd.ExecuteScalar();
            // DBNull means the Logo column is null, so only a real blob is wrapped in a
            // MemoryStream for the caller.
            if (fileContent != null && fileContent.GetType() != typeof(System.DBNull))
            {
                byte[] imgArray = (byte[])fileContent;
                compData.ImageStream = new MemoryStream(imgArray);
            }
            return compData;
        }
        //-------------------------------------------------------
        public static RecordUpdateStateType updateCompanyData(CompanyDataType compData, bool startTransaction = false)
        {
            try
            {
                // Saves the company row for compData.LangCode. An existing row is updated, guarded
                // by its LastModified stamp. A missing row is inserted after checkInsertLanguage
                // runs for the code. Both paths write the current epoch seconds as the new
                // LastModified. Transaction handling follows the startTransaction and collective
                // rules of the other writers.
                if (conn.State != ConnectionState.Open) conn.Open();
                if (startTransaction)
                {
                    if (transaction == null || transaction.Connection == null)
                        transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }
                //------- Check if a record for the given language exists
                SQLiteCommand countCmd = sqlCommand("SELECT COUNT(*) FROM CompanyData WHERE LangCode = @lang", conn);
                countCmd.Parameters.AddWithValue("@lang", compData.LangCode);
                int nrows = Convert.ToInt32(countCmd.ExecuteScalar());
                string sSql = "";
                if (nrows > 0)
                {
                    sSql = "UPDATE CompanyData SET Title = @title" +
                           ", BrandName = @brandName";
                    // The new stamp is written into the SQL text as a number, not passed as a
                    // parameter.
                    sSql += ", LastModified = " + EpochNow().ToString();
                    if (compData.Logo != null)
                        sSql += ", Logo = @img ";
                    else sSql += ", Logo = null ";
                    // The caller's stamp goes into the WHERE clause. For example, a row read with
                    // LastModified 1000 that another session has since saved with 1050 no longer
                    // matches.
                    sSql += " WHERE LangCode = @lang" +
                            "    AND LastModified = " + compData.LastModified.ToString();
                }
                else
                {
                    // Runs only on the insert path, before a row is added for a language code that
                    // has none yet.
                    checkInsertLanguage(compData.LangCode);
                    sSql = "INSERT INTO CompanyData (LangCode, Title, BrandName, Logo, LastModified) VALUES " +
                                                  "(@lang, @title, @brandName, ";
                    if (compData.Logo != null)
                        sSql += "@img, ";
                    else sSql += "null, ";
                    sSql += EpochNow().ToString() + ")";
                }
                SQLiteCommand cmd = sqlCommand(sSql, conn);
                cmd.Prepare();    // Required to add the binary file
                cmd.Parameters.AddWithValue("@lang", compData.LangCode);
                cmd.Parameters.AddWithValue("@title", compData.Title);
                cmd.Parameters.AddWithValue("@brandName", compData.BrandName);
                if (compData.Logo != null)
                {
                    // The image is copied into a new Bitmap and stored as BMP bytes, whatever its
                    // original format. The using block then disposes the caller's Logo, so
                    // compData.Logo cannot be drawn again after this call.
                    Bitmap b = new Bitmap(compData.Logo);
                    using (compData.Logo)
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            b.Save(ms, ImageFormat.Bmp);
                            cmd.Parameters.Add("@img", DbType.Binary).Value = ms.GetBuffer();
                        }
                    }
                }
                // For an existing row the UPDATE matches only while LastModified still equals the
                // stamp the caller read. Zero affected rows therefore means another session saved
                // the row in between. The audit entry is then skipped, a transaction begun here is
                // rolled back, and the caller is told the record was updated by another user.
                if (cmd.ExecuteNonQuery() == 0)
                {
                    if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null) rollbackTransaction();
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }
                //----------------------------------------------------------------------
                insertAuditTrail("Insert/Update Company Data");
                if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null) commitTransaction();
                return RecordUpdateStateType.Successful;
            }
            catch (Exception objException)
            {
                if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null) rollbackTransaction();
                return RecordUpdateStateType.Unsuccessful;
            }
        }
        //----------------------------------------------------------------
        public static Collection<StructureNodeType> readCompanyStructure(string lang, int parentId = -1)
        {
            Collection<StructureNodeType> compStruct = new Collection<StructureNodeType>();
            try
            {
                // Lists structure nodes: all of them, or only the children of parentId when it is
                // not -1. Lower NodeLevel values come first, then the order is by parent and id.
                // Each node's name comes from a separate getTextByLang query while the outer
                // reader is still open. Any error is swallowed, and the nodes read so far are
                // returned.
                if (conn.State != ConnectionState.Open) conn.Open();
                string sSql = "SELECT Id, ParentId, NodeLevel, LastModified   FROM CompanyStructure ";
                if (parentId != -1) sSql += " WHERE CompanyStructure.ParentId = " + parentId.ToString();
                sSql += " ORDER BY NodeLevel, ParentId, Id";
                SQLiteCommand sqlCmd = sqlCommand(sSql, conn);
                if (transaction != null && transaction.Connection != null) sqlCmd.Transaction = transaction;
                SQLiteDataReader r = sqlCmd.ExecuteReader();
                while (r.Read())
                {
                    int nodeId = Convert.ToInt32(r[0]);
                    string nodeName = "";
                    string[] fieldValues = getTextByLang(lang, "CompanyStructureNames", new string[] { "Name" },
                                                         "CompanyStructureNames.NodeId = " + nodeId.ToString());
                    if (fieldValues != null) nodeName = fieldValues[0];
                    // Columns are read by position: 0 is Id, 1 is ParentId, 2 is NodeLevel cast to
                    // StructureLevelType, and 3 is LastModified.
                    compStruct.Add(new StructureNodeType(Convert.ToInt32(r[0]),
                                                                  lang,
                                                                  nodeName,
                                                                  Convert.ToInt32(r[1]),
                                                                  (StructureLevelType)Convert.ToInt32(r[2]),
                                                                  Convert.ToInt32(r[3])));
                }
                r.Close();
            }
            catch (Exception objException)
            {

            }
            return compStruct;
        }
        public static Dictionary<int, string> readCompanyStructureDic(string lang, int parentId = -1)
        {
            // Runs the same query and name lookup as readCompanyStructure but keeps only
            // id-to-name pairs. A repeated Id would make Add throw, and the catch then returns the
            // pairs gathered up to that point.
            Dictionary<int, string> compStruct = new Dictionary<int, string>();
            try
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                string sSql = "SELECT Id   FROM CompanyStructure ";
                if (parentId != -1) sSql += " WHERE CompanyStructure.ParentId = " + parentId.ToString();
                sSql += " ORDER BY NodeLevel, ParentId, Id";
                SQLiteCommand sqlCmd = sqlCommand(sSql, conn);
                if (transaction != null && transaction.Connection != null) sqlCmd.Transaction = transaction;
                SQLiteDataReader r = sqlCmd.ExecuteReader();
                while (r.Read())
                {
                    int nodeId = Convert.ToInt32(r[0]);
                    string nodeName = "";
                    string[] fieldValues = getTextByLang(lang, "CompanyStructureNames", new string[] { "Name" },
                                                         "CompanyStructureNames.NodeId = " + nodeId.ToString());
                    if (fieldValues != null) nodeName = fieldValues[0];
                    // The name comes from the node's best matching language row and stays empty
                    // only when no row was found.
                    compStruct.Add(Convert.ToInt32(r[0]), nodeName);
                }
                r.Close();
            }
            catch (Exception objException)
            {

            }
            return compStruct;
        }
    }
}
