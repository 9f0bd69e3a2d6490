using static RAM.RAMTypes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;

namespace RAM
{
    public partial class DBHandler
    {
        // Hazards
        public static RecordUpdateStateType deleteHazard(HazardType hazard)
        {
            // noFactorsMeasuresExist starts true and is cleared only when a row of the same
            // HazardId exists in another language, so it is true exactly when the row being
            // deleted is the hazard's last language; the usage check and the factor and measure
            // deletes apply only then.
            bool noFactorsMeasuresExist = true;
            try
            {
                // The connection is opened on demand here, as in every method below, so no call
                // order is required to get a usable connection.
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                // A transaction with a null Connection is treated as finished and a new one is
                // begun at ReadCommitted; a live one is reused rather than replaced.
                if (transaction == null || transaction.Connection == null)
                {
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }
                // Any single row of this hazard in a language other than hazard.LangCode is
                // enough; the id is concatenated as an integer while the language code goes
                // through a parameter.
                SQLiteCommand selectCommand = sqlCommand("SELECT 1" +
                                                         "   FROM Hazards" +
                                                         "  WHERE HazardId = " + hazard.HazardId.ToString() +
                                                         "   AND LangCode <> @LangCode",
                                                         conn);
                selectCommand.Parameters.AddWithValue("@LangCode", hazard.LangCode);
                SQLiteDataReader sqlite_datareader = selectCommand.ExecuteReader();
                // E.g. deleting the "ENG" row of hazard 7 while hazard 7 still has a row in
                // another language clears the flag, so factors and measures stay and hazardIsUsed
                // is not consulted, since the hazard itself still exists.
                if (sqlite_datareader.Read())
                {
                    noFactorsMeasuresExist = false;
                }
                sqlite_datareader.Close();

                // A used hazard returns CannotDelete here before any row has been deleted.
                if (noFactorsMeasuresExist && hazardIsUsed(hazard.HazardId))
                {
                    return RecordUpdateStateType.CannotDelete;
                }
                else if (noFactorsMeasuresExist) // Delete factors & measures first
                {
                    // These deletes match on HazardId only, so they remove every factor and
                    // measure row of the hazard in all languages.
                    sqlCommand("DELETE FROM HazardFactors" +
                               " WHERE HazardId = " + hazard.HazardId.ToString(),
                               conn).ExecuteNonQuery();
                    sqlCommand("DELETE FROM HazardMeasures" +
                               " WHERE HazardId = " + hazard.HazardId.ToString(),
                               conn).ExecuteNonQuery();
                }
                // Matching LastModified as well as the key makes the delete affect zero rows if
                // the row was updated after the caller read it, because each update writes a new
                // stamp.
                SQLiteCommand deleteCommand = sqlCommand("DELETE FROM Hazards" +
                                                         " WHERE HazardId = " + hazard.HazardId.ToString() +
                                                         "   AND LangCode = @LangCode" +
                                                         "    AND LastModified = " + hazard.LastModified.ToString(),
                                                         conn);
                deleteCommand.Parameters.AddWithValue("@LangCode", hazard.LangCode);
                // Zero rows means the record was changed or already deleted by someone else.
                // The open transaction, including any factor and measure deletes above, is
                // rolled back before returning.
                if (deleteCommand.ExecuteNonQuery() == 0)
                {
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    }
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }
                // Double quotes in the name are doubled before it goes into the audit text; the
                // audit entry is written before the commit step below.
                insertAuditTrail("Delete Hazard: " + hazard.Name.Replace("\"", "\"\""));

                // With collectiveTransactionOpen set the commit is skipped and the transaction
                // stays open, so several calls can be committed together later.
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                {
                    commitTransaction();
                }
                return RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                // The rollback runs whether or not collectiveTransactionOpen is set, and the
                // caller only receives Unsuccessful, without the exception.
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Returns the largest HazardId over all language rows of Hazards, or 0 when the table is
        /// empty; errors are not caught here.
        /// </summary>
        public static int getMaxHazardId()
        {
            int hazardId = 0;
            if (conn.State != System.Data.ConnectionState.Open)
            {
                conn.Open();
            }
            SQLiteDataReader sqlite_datareader = sqlCommand("SELECT MAX(HazardId)" +
                                                            "   FROM Hazards",
                                                            conn).ExecuteReader();
            // MAX over an empty table still yields one row holding NULL, so Read() succeeds and it
            // is the IsDBNull test that keeps the result at 0.
            if (sqlite_datareader.Read() && !sqlite_datareader.IsDBNull(0))
            {
                hazardId = Convert.ToInt32(sqlite_datareader[0]);
            }
            sqlite_datareader.Close();
            return hazardId;
        }

        /// <summary>
        /// Returns every stored factor row of one hazard, one entry per factor and language, each
        /// with its own LangCode and LastModified, so entries can be passed straight to
        /// updateHazardFactor or deleteHazardFactor. A hazardId of 0 or less returns an empty
        /// collection without querying.
        /// </summary>
        public static Collection<HazardFactorType> readAllHazardFactors(int hazardId, string extraWhere = "")
        {
            Collection<HazardFactorType> hazardFactors = new Collection<HazardFactorType>();
            if (hazardId > 0)
            { 
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                // extraWhere is appended verbatim after AND, so it must be a complete condition
                // over HazardFactors columns, e.g. "FactorId = 3" yields "... WHERE HazardId = 5
                // AND FactorId = 3 ORDER BY FactorId".
                string sqlstr = "SELECT FactorId, LangCode, Name, LastModified" +
                                "   FROM HazardFactors" +
                                "  WHERE HazardId = " + hazardId.ToString();
                if (extraWhere != "")
                {
                    sqlstr += " AND " + extraWhere;
                }
                sqlstr += " ORDER BY FactorId";
                SQLiteDataReader sqlite_datareader = sqlCommand(sqlstr, conn).ExecuteReader();
                while (sqlite_datareader.Read())
                {
                    // Rows whose Name is NULL are left out of the result.
                    if (sqlite_datareader[2] != DBNull.Value)
                    {
                        hazardFactors.Add(new HazardFactorType(hazardId, Convert.ToInt32(sqlite_datareader[0]), sqlite_datareader[1].ToString(), sqlite_datareader[2].ToString(), Convert.ToInt32(sqlite_datareader[3])));
                    }
                }
                sqlite_datareader.Close();
            }
            return hazardFactors;
        }

        /// <summary>
        /// Merges the factors of all hazards into one entry per (HazardId, FactorId) pair for
        /// display in lang; entries carry lang as their code and a LastModified of 0, since they do
        /// not stand for one stored row.
        /// </summary>
        public static Collection<HazardFactorType> readAllHazardFactors(string lang, string extraWhere = "")
        {
            Collection<HazardFactorType> hazardFactors = new Collection<HazardFactorType>();
            if (conn.State != System.Data.ConnectionState.Open)
            {
                conn.Open();
            }
            // An unknown language falls back to "ENG" before the query, so returned entries then
            // carry "ENG" as their code.
            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            // Within each pair MAX picks one name: rows in lang keep their plain name, rows in
            // other languages get Languages.DisplayOrder leading spaces, at most the 15 of the
            // literal. A name starting above the space character compares higher than any
            // space-prefixed one, so the lang name wins when present, and otherwise the name with
            // fewest spaces, the lowest DisplayOrder. E.g. "Noise" beats " Ruido" (order 1), which
            // beats "  Bruit" (order 2).
            string sqlstr = "SELECT HazardFactors.HazardId, HazardFactors.FactorId, MAX(CASE WHEN LangCode=@Lang THEN HazardFactors.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || HazardFactors.Name END) " +
                            "  FROM HazardFactors INNER JOIN Languages ON HazardFactors.LangCode = Languages.Code" +
                            " WHERE Languages.DisplayLang = @Lang ";
            if (extraWhere != "")
            {
                sqlstr += " AND " + extraWhere;
            }
            // ORDER BY 1, 3 sorts by HazardId and then by the chosen name with its space prefix
            // still on, so fallback-language names sort ahead of names in lang within a hazard.
            sqlstr += " GROUP BY HazardFactors.HazardId, HazardFactors.FactorId " +
                      " ORDER BY 1, 3";
            SQLiteCommand command = sqlCommand(sqlstr, conn);
            // One parameter value drives both the CASE test and the Languages.DisplayLang filter,
            // so only language rows listed in Languages under this display language take part.
            command.Parameters.AddWithValue("@Lang", lang);
            SQLiteDataReader sqlite_datareader = command.ExecuteReader();
            while (sqlite_datareader.Read())
            {
                if (sqlite_datareader[2] != DBNull.Value)
                {
                    // Trim removes the fallback prefix, along with any other leading or trailing
                    // whitespace of the name.
                    hazardFactors.Add(new HazardFactorType(Convert.ToInt32(sqlite_datareader[0]), Convert.ToInt32(sqlite_datareader[1]), lang, sqlite_datareader[2].ToString().Trim(), 0));
                }
            }
            sqlite_datareader.Close();
            return hazardFactors;
        }

        /// <summary>
        /// Same merge as readAllHazardFactors(string, string), returned as name by key
        /// "HazardId|FactorId", e.g. hazard 5, factor 2 gives "5|2". GROUP BY yields each pair
        /// once, so Add never meets a duplicate key.
        /// </summary>
        public static Dictionary<string, string> readAllHazardFactorsDic(string lang, string extraWhere = "")
        {
            Dictionary<string, string> hazardFactors = new Dictionary<string, string>();
            if (conn.State != System.Data.ConnectionState.Open)
            {
                conn.Open();
            }
            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            string sqlstr = "SELECT HazardFactors.HazardId, HazardFactors.FactorId, MAX(CASE WHEN LangCode=@Lang THEN HazardFactors.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || HazardFactors.Name END) " +
                            "  FROM HazardFactors INNER JOIN Languages ON HazardFactors.LangCode = Languages.Code" +
                            " WHERE Languages.DisplayLang = @Lang ";
            if (extraWhere != "")
            {
                sqlstr += " AND " + extraWhere;
            }
            sqlstr += " GROUP BY HazardFactors.HazardId, HazardFactors.FactorId " +
                      " ORDER BY 1, 3";
            SQLiteCommand command = sqlCommand(sqlstr, conn);
            command.Parameters.AddWithValue("@Lang", lang);
            SQLiteDataReader sqlite_datareader = command.ExecuteReader();
            while (sqlite_datareader.Read())
            {
                if (sqlite_datareader[2] != DBNull.Value)
                {
                    hazardFactors.Add(sqlite_datareader[0].ToString() + "|" + sqlite_datareader[1].ToString(), sqlite_datareader[2].ToString().Trim());
                }
            }
            sqlite_datareader.Close();
            return hazardFactors;
        }

        /// <summary>
        /// Merges one hazard's factors per FactorId for lang with the same space-prefix choice; a
        /// hazardId of 0 or less returns an empty collection without querying.
        /// </summary>
        public static Collection<HazardFactorType> readHazardFactors(int hazardId, string lang, string extraWhere = "")
        {
            Collection<HazardFactorType> hazardFactors = new Collection<HazardFactorType>();
            if (hazardId > 0)
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                if (!LanguageExistsInFile(lang))
                {
                    lang = "ENG";
                }
                string sqlstr = "SELECT HazardFactors.FactorId, MAX(CASE WHEN LangCode=@Lang THEN HazardFactors.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || HazardFactors.Name END) " +
                                "  FROM HazardFactors INNER JOIN Languages ON HazardFactors.LangCode = Languages.Code" +
                                " WHERE Languages.DisplayLang = @Lang " +
                                "   AND HazardFactors.HazardId = " + hazardId.ToString();
                if (extraWhere != "")
                {
                    sqlstr += " AND " + extraWhere;
                }
                // ORDER BY 2 sorts by the chosen name before trimming, so factors shown through a
                // fallback language come first.
                sqlstr += " GROUP BY HazardFactors.FactorId " +
                          " ORDER BY 2";
                SQLiteCommand command = sqlCommand(sqlstr, conn);
                command.Parameters.AddWithValue("@Lang", lang);
                SQLiteDataReader sqlite_datareader = command.ExecuteReader();
                while (sqlite_datareader.Read())
                {
                    if (sqlite_datareader[1] != DBNull.Value)
                    {
                        hazardFactors.Add(new HazardFactorType(hazardId, Convert.ToInt32(sqlite_datareader[0]), lang, sqlite_datareader[1].ToString().Trim(), 0));
                    }
                }
                sqlite_datareader.Close();
            }
            return hazardFactors;
        }

        /// <summary>
        /// Adds one language row of a factor; the caller chooses FactorId, so the same id with a
        /// new lang adds a translation while a new factor needs an id not yet used for the hazard.
        /// </summary>
        public static RecordUpdateStateType insertHazardFactor(int hazardId, int hazardFactorId, string lang, string name, out int lastModified)
        {
            // lastModified is assigned before the try, so the out value is set on every return
            // path, but it matches a stored row only when Successful is returned.
            lastModified = EpochNow();
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                if (transaction == null || transaction.Connection == null)
                {
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }
                checkInsertLanguage(lang);
                SQLiteCommand command = sqlCommand("INSERT INTO HazardFactors (HazardId, FactorId, LangCode, Name, LastModified)" +
                                                   " VALUES (" + hazardId.ToString() +
                                                   ", " + hazardFactorId.ToString() +
                                                   ", @LangCode" +
                                                   ", @Name" +
                                                   ", " + lastModified.ToString() +
                                                   ")",
                                                   conn);
                command.Parameters.AddWithValue("@LangCode", lang);
                command.Parameters.AddWithValue("@Name", name);
                // Exactly one affected row counts as success; any other count calls
                // rollbackTransaction and returns Unsuccessful.
                if (command.ExecuteNonQuery() == 1)
                {
                    insertAuditTrail("Insert Factor: " + name.Replace("\"", "\"\""));

                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    {
                        commitTransaction();
                    }
                    return RecordUpdateStateType.Successful;
                }
                else
                {
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    }
                    return RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex)
            {
                // As in deleteHazard, the rollback runs even when collectiveTransactionOpen is
                // set.
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                // A duplicate key is recognised only by the exception text containing "duplicate
                // values"; every other failure maps to Unsuccessful.
                if (ex.Message.Contains("duplicate values"))
                {
                    return RecordUpdateStateType.RecordAlreadyExists;
                }
                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Renames one language row, guarded by the LastModified the caller read; on success the
        /// new stamp returned in lastModified must replace the caller's copy, otherwise the next
        /// update or delete of this row matches nothing and reports UpdatedByOtherUser.
        /// </summary>
        public static RecordUpdateStateType updateHazardFactor(HazardFactorType hazardFactor, out int lastModified)
        {
            lastModified = EpochNow();
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                // Name and LangCode are parameters, while the ids and both stamps are concatenated
                // integers.
                SQLiteCommand command = sqlCommand("UPDATE HazardFactors" +
                                                   "   SET Name = @Name" +
                                                   "     , LastModified = " + lastModified.ToString() +
                                                   " WHERE HazardId = " + hazardFactor.HazardId.ToString() +
                                                   "   AND FactorId = " + hazardFactor.FactorId.ToString() +
                                                   "   AND LangCode = @LangCode" +
                                                   "    AND LastModified = " + hazardFactor.LastModified.ToString(),
                                                   conn);
                command.Parameters.AddWithValue("@Name", hazardFactor.Name);
                command.Parameters.AddWithValue("@LangCode", hazardFactor.LangCode);
                // Zero rows means no row has this key and stamp, e.g. another update already moved
                // LastModified on; nothing is changed and no audit entry is written.
                if (command.ExecuteNonQuery() == 0)
                {
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }
                insertAuditTrail("Update Factor: " + hazardFactor.Name.Replace("\"", "\"\""));

                return RecordUpdateStateType.Successful;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("duplicate values"))
                {
                    return RecordUpdateStateType.RecordAlreadyExists;
                }
                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Reports whether any RAHazardFactors row references this hazard and factor, leaving
        /// message "47" in lastErrorMessage when one does.
        /// </summary>
        public static bool hazardFactorIsUsed(int hazardId, int factorId)
        {
            bool isUsed = false;
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                SQLiteDataReader sqlite_datareader = sqlCommand("Select FactorId" +
                                                                "  from RAHazardFactors" +
                                                                " where HazardId = " + hazardId.ToString() + 
                                                                  " and FactorId = " + factorId.ToString(),
                                                                conn).ExecuteReader();
                if (sqlite_datareader.Read())
                {
                    lastErrorMessage = Utils.AppMessage("47");
                    isUsed = true;
                }
                sqlite_datareader.Close();
                return isUsed;
            }
            catch (Exception)
            {
                // A failed lookup counts as used and leaves message "4", so deleteHazardFactor
                // returns CannotDelete after a lookup error instead of deleting.
                lastErrorMessage = Utils.AppMessage("4");
                return true;
            }
        }

        /// <summary>
        /// Deletes one language row of a factor, without beginning or ending a transaction; any
        /// exception becomes Unsuccessful.
        /// </summary>
        public static RecordUpdateStateType deleteHazardFactor(HazardFactorType hazardFactor)
        {
            bool noLanguagesExist = true;
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }

                SQLiteCommand selectCommand = sqlCommand("SELECT 1" +
                                                         "   FROM HazardFactors" +
                                                         "  WHERE HazardId = " + hazardFactor.HazardId.ToString() +
                                                         "   AND FactorId = " + hazardFactor.FactorId.ToString() +
                                                         "   AND LangCode <> @LangCode",
                                                         conn);
                selectCommand.Parameters.AddWithValue("@LangCode", hazardFactor.LangCode);
                SQLiteDataReader sqlite_datareader = selectCommand.ExecuteReader();
                if (sqlite_datareader.Read())
                {
                    noLanguagesExist = false;
                }
                sqlite_datareader.Close();

                // E.g. deleting a translation while another language row of the factor remains
                // skips hazardFactorIsUsed; deleting the last row of a factor referenced in
                // RAHazardFactors returns CannotDelete.
                if (noLanguagesExist && hazardFactorIsUsed(hazardFactor.HazardId, hazardFactor.FactorId))
                {
                    return RecordUpdateStateType.CannotDelete;
                }

                // Only the single row matching key, language and stamp is removed; unlike
                // deleteHazard, no dependent rows are deleted here.
                SQLiteCommand deleteCommand = sqlCommand("DELETE FROM HazardFactors" +
                                                         " WHERE HazardId = " + hazardFactor.HazardId.ToString() +
                                                         "   AND FactorId = " + hazardFactor.FactorId.ToString() +
                                                         "   AND LangCode = @LangCode" +
                                                         "    AND LastModified = " + hazardFactor.LastModified.ToString(),
                                                         conn);
                deleteCommand.Parameters.AddWithValue("@LangCode", hazardFactor.LangCode);
                if (deleteCommand.ExecuteNonQuery() == 0)
                {
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }
                insertAuditTrail("Delete Factor: " + hazardFactor.Name.Replace("\"", "\"\""));

                return RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Returns the largest FactorId of one hazard across all its language rows, 0 when it has
        /// none or when hazardId is 0 or less.
        /// </summary>
        public static int getMaxHazardFactorId(int hazardId)
        {
            int hazardFactorId = 0;
            if (hazardId > 0)
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                SQLiteDataReader sqlite_datareader = sqlCommand("SELECT MAX(FactorId)" +
                                                                "  FROM HazardFactors" +
                                                                " WHERE HazardId = " + hazardId.ToString(),
                                                                conn).ExecuteReader();
                if (sqlite_datareader.Read() && !sqlite_datareader.IsDBNull(0))
                {
                    hazardFactorId = Convert.ToInt32(sqlite_datareader[0]);
                }
                sqlite_datareader.Close();
            }
            return hazardFactorId;
        }

        /// <summary>
        /// Returns one hazard's raw measure rows, one per measure and language, each with its own
        /// LangCode, LastModified and CategoryId; a hazardId of 0 or less returns an empty
        /// collection without querying.
        /// </summary>
        public static Collection<HazardMeasureType> readAllHazardMeasures(int hazardId, string extraWhere = "")
        {
            Collection<HazardMeasureType> hazardMeasures = new Collection<HazardMeasureType>();
            if (hazardId > 0)
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                string sqlstr = "SELECT MeasureId, LangCode, Name, CategoryId, Legislation, LastModified" +
                                "   FROM HazardMeasures" +
                                "  WHERE HazardId = " + hazardId.ToString();
                if (extraWhere != "")
                {
                    sqlstr += " AND " + extraWhere;
                }
                sqlstr += " ORDER BY MeasureId";
                SQLiteDataReader sqlite_datareader = sqlCommand(sqlstr, conn).ExecuteReader();
                while (sqlite_datareader.Read())
                {
                    // The category name is looked up per row through getTextByLang in
                    // Globals.CurrentLanguage rather than the row's LangCode, so every language
                    // row shows it in the same language; it stays "" when CategoryId is NULL or
                    // the lookup returns null.
                    string categoryName = "";
                    if (sqlite_datareader[3] != DBNull.Value)
                    {
                        string[] mcData = getTextByLang(Globals.CurrentLanguage, "MeasureCategories", new string[] { "Name" }, "MeasureCategories.CategoryId = " + Convert.ToInt32(sqlite_datareader[3]).ToString());
                        if (mcData != null)
                        {
                            categoryName = mcData[0];
                        }
                    }
                    if (sqlite_datareader[2] != DBNull.Value)
                    {
                        // A NULL CategoryId becomes -1 and a NULL Legislation "", so callers never
                        // see DBNull; the category lookup above runs even for rows then skipped
                        // for a NULL Name.
                        hazardMeasures.Add(new HazardMeasureType(hazardId, Convert.ToInt32(sqlite_datareader[0]), sqlite_datareader[1].ToString(), sqlite_datareader[2].ToString(), (sqlite_datareader[3] != DBNull.Value ? Convert.ToInt32(sqlite_datareader[3]) : -1), categoryName, (sqlite_datareader[4] != DBNull.Value ? sqlite_datareader[4].ToString() : ""), Convert.ToInt32(sqlite_datareader[5])));
                    }
                }
                sqlite_datareader.Close();
            }
            return hazardMeasures;
        }

        /// <summary>
        /// Merges measures of all hazards into one entry per (HazardId, MeasureId) pair for lang,
        /// with LastModified 0, using the same space-prefix choice as the factor reads.
        /// </summary>
        public static Collection<HazardMeasureType> readAllHazardMeasures(string lang, string extraWhere = "")
        {
            Collection<HazardMeasureType> hazardMeasures = new Collection<HazardMeasureType>();
            if (conn.State != System.Data.ConnectionState.Open)
            {
                conn.Open();
            }
            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            // Name and Legislation each get their own MAX, and MAX ignores NULL, so when the lang
            // row's Legislation is NULL the legislation can come from another language than the
            // name. CategoryId takes the highest value among the pair's language rows.
            string sqlstr = "SELECT HazardMeasures.HazardId, " +
                            "       HazardMeasures.MeasureId, " +
                            "       MAX(CASE WHEN LangCode=@Lang THEN HazardMeasures.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || HazardMeasures.Name END), " +
                            "       MAX(HazardMeasures.CategoryId), " +
                            "       MAX(CASE WHEN LangCode=@Lang THEN HazardMeasures.Legislation ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || HazardMeasures.Legislation END) " +
                            "  FROM HazardMeasures INNER JOIN Languages ON HazardMeasures.LangCode = Languages.Code" +
                            " WHERE Languages.DisplayLang = @Lang ";
            if (extraWhere != "")
            {
                sqlstr += " AND " + extraWhere;
            }
            // Within each hazard, entries are ordered by the chosen name with its prefix, so
            // fallback-language names come first.
            sqlstr += " GROUP BY HazardMeasures.HazardId, HazardMeasures.MeasureId " +
                      " ORDER BY 1, 3";
            SQLiteCommand command = sqlCommand(sqlstr, conn);
            command.Parameters.AddWithValue("@Lang", lang);
            SQLiteDataReader sqlite_datareader = command.ExecuteReader();
            while (sqlite_datareader.Read())
            {
                string categoryName = "";
                if (sqlite_datareader[3] != DBNull.Value)
                {
                    string[] mcData = getTextByLang(Globals.CurrentLanguage, "MeasureCategories", new string[] { "Name" }, "MeasureCategories.CategoryId = " + Convert.ToInt32(sqlite_datareader[3]).ToString());
                    if (mcData != null)
                    {
                        categoryName = mcData[0];
                    }
                }
                if (sqlite_datareader[2] != DBNull.Value)
                {
                    hazardMeasures.Add(new HazardMeasureType(Convert.ToInt32(sqlite_datareader[0]), Convert.ToInt32(sqlite_datareader[1]), lang, sqlite_datareader[2].ToString().Trim(), (sqlite_datareader[3] != DBNull.Value ? Convert.ToInt32(sqlite_datareader[3]) : -1), categoryName, (sqlite_datareader[4] != DBNull.Value ? sqlite_datareader[4].ToString() : ""), 0));
                }
            }
            sqlite_datareader.Close();
            return hazardMeasures;
        }

        /// <summary>
        /// Same key scheme as readAllHazardFactorsDic, e.g. "5|2" for hazard 5, measure 2, holding
        /// only the chosen name; category and legislation are not read.
        /// </summary>
        public static Dictionary<string, string> readAllHazardMeasuresDic(string lang, string extraWhere = "")
        {
            Dictionary<string, string> hazardMeasures = new Dictionary<string, string>();
            if (conn.State != System.Data.ConnectionState.Open)
            {
                conn.Open();
            }
            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            string sqlstr = "SELECT HazardMeasures.HazardId, " +
                            "       HazardMeasures.MeasureId, " +
                            "       MAX(CASE WHEN LangCode=@Lang THEN HazardMeasures.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || HazardMeasures.Name END) " +
                            "  FROM HazardMeasures INNER JOIN Languages ON HazardMeasures.LangCode = Languages.Code" +
                            " WHERE Languages.DisplayLang = @Lang ";
            if (extraWhere != "")
            {
                sqlstr += " AND " + extraWhere;
            }
            sqlstr += " GROUP BY HazardMeasures.HazardId, HazardMeasures.MeasureId " +
                      " ORDER BY 1, 3";
            SQLiteCommand command = sqlCommand(sqlstr, conn);
            command.Parameters.AddWithValue("@Lang", lang);
            SQLiteDataReader sqlite_datareader = command.ExecuteReader();
            while (sqlite_datareader.Read())
            {
                if (sqlite_datareader[2] != DBNull.Value)
                {
                    hazardMeasures.Add(sqlite_datareader[0].ToString() + "|" + sqlite_datareader[1].ToString(), sqlite_datareader[2].ToString().Trim());
                }
            }
            sqlite_datareader.Close();
            return hazardMeasures;
        }

        /// <summary>
        /// Merges one hazard's measures per MeasureId for lang; without a HazardId column, the
        /// name, category and legislation sit at reader positions 1, 2 and 3.
        /// </summary>
        public static Collection<HazardMeasureType> readHazardMeasures(int hazardId, string lang, string extraWhere = "")
        {
            Collection<HazardMeasureType> hazardMeasures = new Collection<HazardMeasureType>();
            if (hazardId > 0)
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                if (!LanguageExistsInFile(lang))
                {
                    lang = "ENG";
                }
                string sqlstr = "SELECT HazardMeasures.MeasureId, " +
                                "       MAX(CASE WHEN LangCode=@Lang THEN HazardMeasures.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || HazardMeasures.Name END), " +
                                "       MAX(HazardMeasures.CategoryId), " +
                                "       MAX(CASE WHEN LangCode=@Lang THEN HazardMeasures.Legislation ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || HazardMeasures.Legislation END) " +
                                "  FROM HazardMeasures INNER JOIN Languages ON HazardMeasures.LangCode = Languages.Code" +
                                " WHERE Languages.DisplayLang = @Lang " +
                                "   AND HazardMeasures.HazardId = " + hazardId.ToString();
                if (extraWhere != "")
                {
                    sqlstr += " AND " + extraWhere;
                }
                sqlstr += " GROUP BY HazardMeasures.MeasureId " +
                          " ORDER BY 2";
                SQLiteCommand command = sqlCommand(sqlstr, conn);
                command.Parameters.AddWithValue("@Lang", lang);
                SQLiteDataReader sqlite_datareader = command.ExecuteReader();
                while (sqlite_datareader.Read())
                {
                    string categoryName = "";
                    // Besides NULL, a CategoryId stored as empty text is also treated as absent,
                    // giving -1 and an empty category name instead of reaching Convert.ToInt32.
                    if (sqlite_datareader[2] != DBNull.Value && sqlite_datareader[2].ToString() != "")
                    {
                        string[] mcData = getTextByLang(Globals.CurrentLanguage, "MeasureCategories", new string[] { "Name" }, "MeasureCategories.CategoryId = " + Convert.ToInt32(sqlite_datareader[2]).ToString());
                        if (mcData != null)
                        {
                            categoryName = mcData[0];
                        }
                    }
                    if (sqlite_datareader[1] != DBNull.Value)
                    {
                        hazardMeasures.Add(new HazardMeasureType(hazardId, Convert.ToInt32(sqlite_datareader[0]), lang, sqlite_datareader[1].ToString().Trim(), (sqlite_datareader[2] != DBNull.Value && sqlite_datareader[2].ToString() != "" ? Convert.ToInt32(sqlite_datareader[2]) : -1), categoryName, (sqlite_datareader[3] != DBNull.Value ? sqlite_datareader[3].ToString() : ""), 0));
                    }
                }
                sqlite_datareader.Close();
            }
            return hazardMeasures;
        }

        /// <summary>
        /// Adds one language row of a measure; categoryId is written as the given number, with no
        /// mapping of values of 0 or less to NULL as updateHazardMeasure does.
        /// </summary>
        public static RecordUpdateStateType insertHazardMeasure(int hazardId, int hazardMeasureId, string lang, string name, int categoryId, string legislation, out int lastModified)
        {
            lastModified = EpochNow();
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                if (transaction == null || transaction.Connection == null)
                {
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }
                checkInsertLanguage(lang);
                SQLiteCommand command = sqlCommand("INSERT INTO HazardMeasures (HazardId, MeasureId, LangCode, Name, CategoryId, Legislation, LastModified)" +
                                                   " VALUES (" + hazardId.ToString() +
                                                   ", " + hazardMeasureId.ToString() +
                                                   ", @LangCode" +
                                                   ", @Name" +
                                                   ", " + categoryId.ToString() +
                                                   ", @Legislation" +
                                                   ", " + lastModified.ToString() +
                                                   ")",
                                                   conn);
                command.Parameters.AddWithValue("@LangCode", lang);
                command.Parameters.AddWithValue("@Name", name);
                command.Parameters.AddWithValue("@Legislation", legislation);
                // Same outcome rules as insertHazardFactor: one row commits unless a collective
                // transaction is open, any other count or an exception rolls back.
                if (command.ExecuteNonQuery() == 1)
                {
                    insertAuditTrail("Insert Measure: " + name.Replace("\"", "\"\""));

                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    {
                        commitTransaction();
                    }
                    return RecordUpdateStateType.Successful;
                }
                else
                {
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    }
                    return RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex)
            {
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values"))
                {
                    return RecordUpdateStateType.RecordAlreadyExists;
                }
                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Same stamp rule as updateHazardFactor: the returned lastModified must replace the
        /// caller's copy before the row is changed again.
        /// </summary>
        public static RecordUpdateStateType updateHazardMeasure(HazardMeasureType hazardMeasure, out int lastModified)
        {
            lastModified = EpochNow();
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                // A CategoryId of 0 or less is written as NULL, so the -1 that reads return for a
                // NULL category round-trips as NULL.
                SQLiteCommand command = sqlCommand("UPDATE HazardMeasures" +
                                                   "   SET Name = @Name" +
                                                   "     , CategoryId = " + (hazardMeasure.CategoryId > 0 ? hazardMeasure.CategoryId.ToString() : "null") +
                                                   "     , Legislation = @Legislation" +
                                                   "     , LastModified = " + lastModified.ToString() +
                                                   " WHERE HazardId = " + hazardMeasure.HazardId.ToString() +
                                                   "   AND MeasureId = " + hazardMeasure.MeasureId.ToString() +
                                                   "   AND LangCode = @LangCode" +
                                                   "    AND LastModified = " + hazardMeasure.LastModified.ToString(),
                                                   conn);
                command.Parameters.AddWithValue("@Name", hazardMeasure.Name);
                command.Parameters.AddWithValue("@Legislation", hazardMeasure.Legislation);
                command.Parameters.AddWithValue("@LangCode", hazardMeasure.LangCode);
                if (command.ExecuteNonQuery() == 0)
                {
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }
                insertAuditTrail("Update Measure: " + hazardMeasure.Name.Replace("\"", "\"\""));

                return RecordUpdateStateType.Successful;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("duplicate values"))
                {
                    return RecordUpdateStateType.RecordAlreadyExists;
                }
                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Sets CategoryId on a measure's language rows without checking or changing LastModified.
        /// With a LangCode set, only the rows in other languages change and the row in that
        /// language is left as it is; with an empty LangCode every language row changes.
        /// </summary>
        public static RecordUpdateStateType updateHazardMeasureCategory(HazardMeasureType hazardMeasure)
        {
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                string sqlstr = "UPDATE HazardMeasures" +
                                "   SET CategoryId = " + (hazardMeasure.CategoryId > 0 ? hazardMeasure.CategoryId.ToString() : "null") +
                                " WHERE HazardId = " + hazardMeasure.HazardId.ToString() +
                                "   AND MeasureId = " + hazardMeasure.MeasureId.ToString();
                // The filter and its parameter are added under the same test, so the parameter
                // exists only when the SQL names it.
                if (hazardMeasure.LangCode != "")
                {
                    sqlstr += "   AND LangCode != @LangCode ";
                }
                SQLiteCommand command = sqlCommand(sqlstr, conn);
                if (hazardMeasure.LangCode != "")
                {
                    command.Parameters.AddWithValue("@LangCode", hazardMeasure.LangCode);
                }
                // Zero rows reports UpdatedByOtherUser only for an empty LangCode; with a
                // LangCode, zero rows just means no other language row exists, and Successful is
                // returned with the audit entry still written.
                if (command.ExecuteNonQuery() == 0
                    && hazardMeasure.LangCode == "")
                {
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }
                insertAuditTrail("Update Category of Measure: " + hazardMeasure.Name.Replace("\"", "\"\""));

                return RecordUpdateStateType.Successful;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("duplicate values"))
                {
                    return RecordUpdateStateType.RecordAlreadyExists;
                }
                return RecordUpdateStateType.Unsuccessful;
            }
        }
    }
}
