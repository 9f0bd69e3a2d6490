/*
 * Reads and writes languages, shifts, tasks and measure categories through the shared SQLite
 * connection `conn`, opening it on demand and closing every data reader before returning. Shifts
 * and tasks keep one row per id and language code, so the readers pick the name in the requested
 * language and otherwise fall back to a name from another display language. Inserts first make
 * sure the language row exists through checkInsertLanguage and run in the shared `transaction`,
 * which they commit themselves unless `collectiveTransactionOpen` is set. Updates and deletes
 * match on LastModified to detect concurrent edits, successful writes are logged with
 * insertAuditTrail, and failure details are left in `lastErrorMessage`.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Data.SQLite;

namespace RAM
{
    public partial class DBHandler
    {
// // Languages
        public static RAMTypes.RecordUpdateStateType deleteLanguage_deprecated(string lang)
        {
            // A language may only be removed when no data row uses it. The method runs one query
            // that probes every language-bearing table, fills `lastErrorMessage` from the first
            // row found and returns CannotDelete, and otherwise deletes the language and audits
            // it.
            try
            {
                //make sure we're connected
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }

                // Each UNION branch returns a pair of a readable table label and a short
                // description of one row that uses the language. For example, with lang "FRA" and
                // a French shift called Nuit, one branch yields ("Shifts", "Shift: Nuit"). Three
                // of the table names come from Globals, so those branches follow whatever tables
                // the settings point to. The RA branches join through Tasks and
                // CompanyStructureNames on the same language code, so they only report RA rows
                // whose task and section are named in that language.
                SQLiteCommand cmd = sqlCommand("SELECT \"Company Data\", \"Title: \" || Title " + // Company Data table having column "Title"
                                                     " FROM CompanyData " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Company Structure\", \"Node: \" || Name " + // Company Structure table having column "Name"
                                                     " FROM CompanyStructureNames " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Users\", \"User Name: \" || UserName " + // Application Users table having column "UserName"
                                                     " FROM ApplicationUserNames " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Shifts\", \"Shift: \" || Name " + // Shifts table having column "Name"
                                                     " FROM Shifts " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Tasks\", \"Task: \" || Name " + // Tasks table having column "Name"
                                                     " FROM Tasks " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Measure Categories\", \"Category: \" || Name " + // Categories table having column "Name"
                                                     " FROM MeasureCategories " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Positions\", \"Position: \" || Name " + // Positions table having column "Name"
                                                     " FROM Positions " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Hazards\", \"Hazard: \" || Name " + // Hazards table having column "Name"
                                                     " FROM Hazards " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Hazard Factors\", \"Factor: \" || Name " + // Hazard Factors table having column "Name"
                                                     " FROM HazardFactors " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Hazard Measures\", \"Measure: \" || Name " + // Hazard Measures table having column "Name"
                                                     " FROM HazardMeasures " +
                                                     " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Severities\", \"Assessment: \" || Assessment " + // Severities table having column "Assessment"
                                                     " FROM " + Globals.severitiesTable + " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Likelihood\", \"Assessment: \" || Assessment " + // Likelihood table having column "Assessment"
                                                     " FROM " + Globals.likelihoodTable + " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"Risk Rating\", \"Risk Level: \" || RiskLevel " + // Risk Rating table having column "RiskLevel"
                                                     " FROM " + Globals.riskratingTable + " WHERE LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"RAs\", \"Section: \" || CompanyStructureNames.Name + \" Task: \" || Tasks.Name " +
                                                     " FROM ( (RAs INNER JOIN RADetails ON RAs.Id = RADetails.RAId) " +
                                                     "        INNER JOIN Tasks ON RAs.TaskId = Tasks.TaskId AND RADetails.LangCode = Tasks.LangCode) " +
                                                     "       INNER JOIN CompanyStructureNames ON RAs.SectionId = CompanyStructureNames.NodeId AND RADetails.LangCode = CompanyStructureNames.LangCode " +
                                                     " WHERE RADetails.LangCode = @lang LIMIT 1 " +
                                                     " UNION SELECT \"RA Hazard Measures\", \"Section: \" || CompanyStructureNames.Name + \" Task: \" || Tasks.Name + \" Hazard: \" || Hazards.Name + \" Measure: \" || HazardMeasures.Name " +
                                                     " FROM ( ( ( (RAs INNER JOIN Tasks ON RAs.TaskId = Tasks.TaskId) " +
                                                     "             INNER JOIN CompanyStructureNames ON RAs.SectionId = CompanyStructureNames.NodeId AND Tasks.LangCode = CompanyStructureNames.LangCode) " +
                                                     "           INNER JOIN RAHazardMeasureLangs ON RAs.Id = RAHazardMeasureLangs.RAId AND Tasks.LangCode = RAHazardMeasureLangs.LangCode) " +
                                                     "         INNER JOIN Hazards ON Hazards.HazardId = RAHazardMeasureLangs.HazardId AND Hazards.LangCode = RAHazardMeasureLangs.LangCode) " +
                                                     "       INNER JOIN HazardMeasures ON HazardMeasures.HazardId = RAHazardMeasureLangs.HazardId AND HazardMeasures.MeasureId = RAHazardMeasureLangs.MeasureId AND HazardMeasures.LangCode = RAHazardMeasureLangs.LangCode " +
                                                     " WHERE Tasks.LangCode = @lang LIMIT 1 ", conn);
                // The single named parameter is bound once and is reused by every branch of the
                // UNION.
                cmd.Parameters.AddWithValue("@lang", lang);
                SQLiteDataReader reader = cmd.ExecuteReader();
                // Any row at all means the language is in use. The two columns become the table
                // label and the row description in the message.
                if (reader.Read())
                {
                    lastErrorMessage = string.Format("Cannot delete language {0} because it is used in {1} ({2}).", lang, reader[0].ToString(), reader[1].ToString());
                    // The reader is closed before the early return so the shared connection can
                    // run the next command.
                    reader.Close();
                    return RAMTypes.RecordUpdateStateType.CannotDelete;
                }
                reader.Close();

                // If no dependencies then delete from Languages table
                cmd = sqlCommand("DELETE FROM Languages " +
                           " WHERE Code = @lang OR DisplayLang = @lang", conn);
                // The DELETE removes every Languages row whose Code or DisplayLang is this
                // language. That covers the language's own entries and the entries that list other
                // languages for display under it.
                cmd.Parameters.AddWithValue("@lang", lang);
                cmd.ExecuteNonQuery();

                // Double quotes in the text are doubled before it goes into the audit trail,
                // matching the other audit calls in this file.
                insertAuditTrail("Delete Language: " + lang.Replace("\"", "\"\""));

                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                // Any exception lands here, including a failed conn.Open, and the caller gets
                // Unsuccessful with a generic message instead of the exception text.
                lastErrorMessage = String.Format("Language {0} cannot be deleted", lang);
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }
        /// <summary>
        /// Does a linear, case-sensitive scan of Globals.AllFileLangs, stopping at the first
        /// language whose Code matches. It returns false when that list is empty. The readers below
        /// use it to decide whether to fall back to "ENG".
        /// </summary>
        public static bool LanguageExistsInFile(string langCode)
        {
			bool tmpbool = false;
			foreach (RAMTypes.LanguageType tmpLang in Globals.AllFileLangs)
			{
				if (tmpLang.Code == langCode)
				{
					tmpbool = true;
					break;
				}
			}
			return tmpbool;
        }
		/// <summary>
		/// If the code is not yet among the file's languages, this copies the first matching entry
		/// from Globals.AllLangs into the file with insertLanguage. Nothing is inserted when the
		/// code is in neither list. The method returns Successful in every case and ignores the
		/// result of insertLanguage.
		/// </summary>
		public static RAMTypes.RecordUpdateStateType checkInsertLanguage(String langCode)
		{
			if (!LanguageExistsInFile(langCode))
			{
				foreach (var l in Globals.AllLangs)
				{
					if (l.Code == langCode)
					{
						insertLanguage(l.Code, l.Name, l.DisplayOrder, false);
						break;
					}
				}
			}
			return RAMTypes.RecordUpdateStateType.Successful;
		}
// Shifts
        public static Collection<RAMTypes.ShiftType> readAllShifts(string extraWhere = "")
        {
            // Returns every language row of every shift, so a shift id appears once per language.
            // Each item keeps its real LangCode and LastModified, which updateShift and
            // deleteShift need.
            Collection<RAMTypes.ShiftType> returnShifts = new Collection<RAMTypes.ShiftType>();
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }

            string sql = "SELECT ShiftId, LangCode, Name, LastModified " +
                         "  FROM Shifts ";
            if (extraWhere != "")
            {
                // extraWhere is inserted into the SQL as raw text, so it must be a complete
                // condition written against the Shifts columns.
                sql += " WHERE " + extraWhere;
            }
            sql += " ORDER BY ShiftId";

            SQLiteDataReader reader = sqlCommand(sql, conn).ExecuteReader();
            while (reader.Read())
            {
                // The columns are read by position, in the order of the SELECT list: id, language,
                // name, LastModified.
                returnShifts.Add(new RAMTypes.ShiftType(Convert.ToInt32(reader[0]), reader[1].ToString(), reader[2].ToString(), Convert.ToInt32(reader[3])));
            }
            reader.Close();
            return returnShifts;
        }
        public static Collection<RAMTypes.ShiftType> readShifts(String lang, string extraWhere = "")
        {
            // Returns one entry per shift id, named in the requested language where possible and
            // otherwise in another display language of that language.
            Collection<RAMTypes.ShiftType> returnShifts = new Collection<RAMTypes.ShiftType>();
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }

            if (!LanguageExistsInFile(lang))
            {
                // An unknown language code falls back to "ENG", so the query always runs against a
                // language listed in the file.
                lang = "ENG";
            }
            // Only languages whose Languages row has DisplayLang = @lang take part, so the
            // requested language's own names appear only if Languages holds a row with Code and
            // DisplayLang both equal to it. A name in the requested language is left as it is,
            // while a name in any other language gets DisplayOrder leading spaces (at most 15, the
            // length of the literal). MAX then keeps the greatest string. A space sorts below
            // letters and digits, so for names that start with one of these, an unprefixed name
            // beats any prefixed one, and among fallbacks the one with the fewest spaces wins. For
            // example, "Nuit" beats "  Night".
            string sql = "SELECT Shifts.ShiftId, MAX(CASE WHEN LangCode=@lang THEN Shifts.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || Shifts.Name END) " +
                         " FROM Shifts INNER JOIN Languages ON Shifts.LangCode = Languages.Code " +
                         " WHERE Languages.DisplayLang = @lang ";
            if (extraWhere != "")
            {
                // Extra conditions are joined with AND after the DisplayLang filter, and they
                // apply before grouping.
                sql += " AND " + extraWhere;
            }
            // GROUP BY gives each ShiftId a single row. ORDER BY 2 sorts on the chosen name while
            // it still carries its spaces, so fallback names sort ahead of names in the requested
            // language.
            sql += " GROUP BY Shifts.ShiftId " +
                   " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Trim strips the fallback prefix. Each item is tagged with the requested
                // language, even when the name came from another one, and gets LastModified 0. An
                // update or delete with such an item would only match a stored row whose
                // LastModified is 0.
                returnShifts.Add(new RAMTypes.ShiftType(Convert.ToInt32(reader[0]), lang, reader[1].ToString().Trim(), 0));
            }
            reader.Close();
            return returnShifts;
        }
        public static Dictionary<int, string> readShiftsDic(String lang, string extraWhere = "")
        {
            // Runs the same query as readShifts but returns an id-to-name map. GROUP BY keeps the
            // ids unique, so Dictionary.Add does not hit a duplicate key.
            Dictionary<int, string> returnShifts = new Dictionary<int, string>();
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }

            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            string sql = "SELECT Shifts.ShiftId, MAX(CASE WHEN LangCode=@lang THEN Shifts.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || Shifts.Name END) " +
                         " FROM Shifts INNER JOIN Languages ON Shifts.LangCode = Languages.Code " +
                         " WHERE Languages.DisplayLang = @lang ";
            if (extraWhere != "")
            {
                sql += " AND " + extraWhere;
            }
            sql += " GROUP BY Shifts.ShiftId " +
                   " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                returnShifts.Add(Convert.ToInt32(reader[0]), reader[1].ToString().Trim());
            }
            reader.Close();
            return returnShifts;
        }
        public static RAMTypes.ShiftType getShift(String lang, int shiftId, string extraWhere = "")
        {
            // A negative id skips the database and returns null. Null is also returned when no row
            // matches.
            RAMTypes.ShiftType shift = null;
            if (shiftId >= 0)
            {
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }
                if (!LanguageExistsInFile(lang))
                {
                    lang = "ENG";
                }
                // The first UNION branch is the exact-language row, tagged DisplayOrder -1. The
                // second branch lists the shift in each display language together with its real
                // DisplayOrder. ORDER BY DisplayOrder therefore puts the exact match first and,
                // when there is none, the display language with the lowest order. For example, if
                // shift 5 exists only in ENG with DisplayOrder 1 under FRA, asking for FRA returns
                // the ENG row.
                string sql = "SELECT Shifts.ShiftId, Shifts.LangCode, Shifts.Name, Shifts.LastModified, -1 AS DisplayOrder " +
                            "  FROM Shifts " +
                            " WHERE ShiftId = " + shiftId.ToString() +
                            "   AND LangCode = @lang" +
                            " UNION SELECT Shifts.ShiftId, Shifts.LangCode, Shifts.Name, Shifts.LastModified, DisplayOrder " +
                            "  FROM Shifts INNER JOIN Languages ON Shifts.LangCode = Languages.Code " +
                            " WHERE ShiftId = " + shiftId.ToString() +
                            "   AND Languages.DisplayLang = @lang ";
                if (extraWhere != "")
                {
                    // The extra condition follows the second branch's WHERE, so it filters only
                    // that branch and leaves the exact-language row unfiltered.
                    sql += " AND " + extraWhere;
                }
                // Sorting on ShiftId as well gives a fixed order between rows that share the same
                // DisplayOrder.
                sql += " ORDER BY DisplayOrder, Shifts.ShiftId";
                SQLiteCommand cmd = sqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                SQLiteDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    // Unlike readShifts, the result keeps the row's real LangCode and
                    // LastModified, so it can be passed to updateShift or deleteShift.
                    shift = new RAMTypes.ShiftType(Convert.ToInt32(reader[0]), reader[1].ToString(), reader[2].ToString(), Convert.ToInt32(reader[3]));
                }
                reader.Close();
            }
            return shift;
        }
        public static RAMTypes.RecordUpdateStateType insertShift(int shiftId, String lang, String name, out int lastModified)
        {
            // The timestamp is taken before the try, so the out value is set even when the insert
            // fails. It is the same value written to LastModified.
            lastModified = EpochNow();
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }

                // A missing transaction, or one whose Connection is null, counts as finished, so a
                // new ReadCommitted transaction is started on the shared field.
                if (transaction == null || transaction.Connection == null)
                {// No transaction open to do this so start a new one
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                }

				// The language row is added inside the same transaction before the shift row that
				// uses its code.
				checkInsertLanguage(lang);

                // The id and timestamp go into the SQL as integer text, while the language and
                // name are bound as parameters.
                SQLiteCommand cmd = sqlCommand("INSERT INTO Shifts (ShiftId, LangCode, Name, LastModified) " +
                               "VALUES (" + shiftId.ToString() + ", @lang, @name, " + lastModified.ToString() + ")", conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                cmd.Parameters.AddWithValue("@name", name);
                // Exactly one affected row counts as success.
                if (cmd.ExecuteNonQuery() == 1)
                {
                    insertAuditTrail("Insert Shift: " + name.Replace("\"", "\"\""));

                    // When a collective transaction is open, the commit is left to whoever opened
                    // it, and this insert stays pending inside it.
                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    {// No collective transaction so close this one
                        commitTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
                else
                {
                    // The shared transaction is rolled back here whether or not
                    // `collectiveTransactionOpen` is set.
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex)
            {
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                // A duplicate key is recognised only by the text "duplicate values" in the
                // exception message. Any other failure returns Unsuccessful.
                if (ex.Message.Contains("duplicate values"))
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }
        public static RAMTypes.RecordUpdateStateType updateShift(RAMTypes.ShiftType shift, out int lastModified)
        {
            // The new timestamp is returned through the out parameter so the caller can store it
            // on its copy of the record for the next update.
            lastModified = EpochNow();
            try
            {
                //make sure we're connected
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }
                // LastModified acts as an optimistic lock. The row is changed only if it still
                // carries the value the caller read. For example, if the caller read 100 and
                // another user has since saved 150, no row matches.
                SQLiteCommand cmd = sqlCommand("UPDATE Shifts " +
                               "   SET Name = @name " +
                               "     , LastModified = " + lastModified.ToString() + " " +
                               "WHERE ShiftId = " + shift.ShiftId.ToString() + " " +
                               "  AND LangCode = @lang " +
                               "  AND LastModified = " + shift.LastModified.ToString(), conn);
                cmd.Parameters.AddWithValue("@name", shift.Name);
                cmd.Parameters.AddWithValue("@lang", shift.LangCode);
                // Zero rows also results when the row was deleted or the LangCode no longer
                // exists. Both cases are reported as UpdatedByOtherUser. This method starts no
                // transaction of its own.
                if (cmd.ExecuteNonQuery() == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }
                else
                {
                    insertAuditTrail("Update Shift: " + shift.Name.Replace("\"", "\"\""));
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
            }
            catch (Exception ex)
            {
                // The duplicate check works the same way as in insertShift. There is no rollback
                // here because this method opens no transaction.
                if (ex.Message.Contains("duplicate values"))
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }
        public static bool shiftIsUsed(int shiftId)
        {
            // Returns true when any RA row references the shift, and sets `lastErrorMessage` to
            // app message "32".
            bool rc = false;
            try
            {
                //make sure we're connected
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }
                //Now check dependency - do not allow delete if this shift is being used in an RA record
                SQLiteDataReader reader = sqlCommand("SELECT ShiftId " +
                                                     "  FROM RAs " +
                                                     " WHERE ShiftId = " + shiftId.ToString(), conn).ExecuteReader();
                if (reader.Read())
                {
                    lastErrorMessage = Utils.AppMessage("32");
                    rc = true;
                }
                reader.Close();
                return rc;
            }
            catch (Exception)
            {
                // If the check itself fails, the method reports the shift as in use with message
                // "4", so callers refuse the delete instead of going ahead.
                lastErrorMessage = Utils.AppMessage("4");
                return true;
            }
        }
        public static RAMTypes.RecordUpdateStateType deleteShift(RAMTypes.ShiftType shift)
        {
            // Starts as true and becomes false when the shift also exists in another language. In
            // that case only one translation is removed, and the RA dependency check is skipped.
            bool useOtherLanguage = true;
            try
            {
                //make sure we're connected
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }
                //Check if deleting a specific language
                SQLiteCommand cmd = sqlCommand("SELECT ShiftId " +
                                                     "  FROM Shifts " +
                                                     " WHERE ShiftId = " + shift.ShiftId.ToString() +
                                                     " AND LangCode <> @lang", conn);
                cmd.Parameters.AddWithValue("@lang", shift.LangCode);
                SQLiteDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    useOtherLanguage = false;
                }
                reader.Close();
                //Now check dependencies - do not allow delete if this shift is being used in an RA
                if ((useOtherLanguage) && (shiftIsUsed(shift.ShiftId)))
                {
                    return RAMTypes.RecordUpdateStateType.CannotDelete;
                }

                // Deletes just this language row, and only if LastModified still matches, the same
                // optimistic lock as updateShift.
                cmd = sqlCommand("DELETE FROM Shifts " +
                               " WHERE ShiftId = " + shift.ShiftId.ToString() +
                               "   AND LangCode = @lang" +
                               "   AND LastModified = " + shift.LastModified.ToString(), conn);
                cmd.Parameters.AddWithValue("@lang", shift.LangCode);
                if (cmd.ExecuteNonQuery() == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }
                else
                {
                    insertAuditTrail("Delete Shift: " + shift.Name.Replace("\"", "\"\""));
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
            }
            catch (Exception)
            {
                // An exception returns Unsuccessful without setting `lastErrorMessage` here.
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }
        public static int getMaxShiftId()
        {
            // Returns 0 when Shifts is empty, because MAX then yields NULL, which the IsDBNull
            // check skips.
            int maxShiftId = 0;
            //make sure we're connected
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }
            SQLiteDataReader reader = sqlCommand("SELECT MAX(ShiftId) " +
                                                 "  FROM Shifts", conn).ExecuteReader();
            if (reader.Read())
            {
                if (!reader.IsDBNull(0))
                {
                    maxShiftId = Convert.ToInt32(reader[0]);
                }
            }
            reader.Close();
            return maxShiftId;
        }
// Tasks
        public static Collection<RAMTypes.TaskType> readAllTasks(string extraWhere = "")
        {
            // Works like readAllShifts: every language row of every task, with real LangCode and
            // LastModified, and extraWhere used as a raw WHERE condition.
            Collection<RAMTypes.TaskType> returnTasks = new Collection<RAMTypes.TaskType>();
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }

            string sql = "SELECT TaskId, LangCode, Name, LastModified " +
                         "  FROM Tasks ";
            if (extraWhere != "")
            {
                sql += " WHERE " + extraWhere;
            }
            sql += " ORDER BY TaskId";

            SQLiteDataReader reader = sqlCommand(sql, conn).ExecuteReader();
            while (reader.Read())
            {
                returnTasks.Add(new RAMTypes.TaskType(Convert.ToInt32(reader[0]), reader[1].ToString(), reader[2].ToString(), Convert.ToInt32(reader[3])));
            }
            reader.Close();
            return returnTasks;
        }
        public static Collection<RAMTypes.TaskType> readTasks(String lang, string extraWhere = "")
        {
            // Uses the same name selection as readShifts: the requested language first, then the
            // space-prefixed fallback with the lowest DisplayOrder, trimmed, tagged with the
            // requested language and given LastModified 0.
            Collection<RAMTypes.TaskType> returnTasks = new Collection<RAMTypes.TaskType>();
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }

            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            string sql = "SELECT Tasks.TaskId, MAX(CASE WHEN LangCode=@lang THEN Tasks.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || Tasks.Name END) " +
                         " FROM Tasks INNER JOIN Languages ON Tasks.LangCode = Languages.Code " +
                         " WHERE Languages.DisplayLang = @lang ";
            if (extraWhere != "")
            {
                sql += " AND " + extraWhere;
            }
            sql += " GROUP BY Tasks.TaskId " +
                   " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Groups whose MAX name is NULL are skipped instead of being added with an empty
                // name.
                if (reader[1] != System.DBNull.Value)
                {
                    returnTasks.Add(new RAMTypes.TaskType(Convert.ToInt32(reader[0]), lang, reader[1].ToString().Trim(), 0));
                }
            }
            reader.Close();
            return returnTasks;
        }
        public static Dictionary<int, string> readTasksDic(String lang, string extraWhere = "")
        {
            // Returns the readTasks result as an id-to-name map, also skipping NULL names. GROUP
            // BY keeps the keys unique.
            Dictionary<int, string> returnTasks = new Dictionary<int, string>();
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }

            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            string sql = "SELECT Tasks.TaskId, MAX(CASE WHEN LangCode=@lang THEN Tasks.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || Tasks.Name END) " +
                         " FROM Tasks INNER JOIN Languages ON Tasks.LangCode = Languages.Code " +
                         " WHERE Languages.DisplayLang = @lang ";
            if (extraWhere != "")
            {
                sql += " AND " + extraWhere;
            }
            sql += " GROUP BY Tasks.TaskId " +
                   " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                if (reader[1] != System.DBNull.Value)
                {
                    returnTasks.Add(Convert.ToInt32(reader[0]), reader[1].ToString().Trim());
                }
            }
            reader.Close();
            return returnTasks;
        }
        public static RAMTypes.TaskType getTask(String lang, int taskId, string extraWhere = "")
        {
            // Uses the same two-branch lookup as getShift: the exact-language row with
            // DisplayOrder -1 first, then the display language with the lowest order. A negative
            // id returns null.
            RAMTypes.TaskType task = null;
            if (taskId >= 0)
            {
                //make sure we're connected
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }

                if (!LanguageExistsInFile(lang))
                {
                    lang = "ENG";
                }
                string sql = "SELECT Tasks.TaskId, Tasks.LangCode, Tasks.Name, Tasks.LastModified, -1 AS DisplayOrder " +
                             "  FROM Tasks " +
                             " WHERE TaskId = " + taskId.ToString() +
                             "   AND LangCode = @lang" +
                             " UNION SELECT Tasks.TaskId, Tasks.LangCode, Tasks.Name, Tasks.LastModified, DisplayOrder " +
                             "  FROM Tasks INNER JOIN Languages ON Tasks.LangCode = Languages.Code " +
                             " WHERE TaskId = " + taskId.ToString() +
                             "   AND Languages.DisplayLang = @lang ";
                if (extraWhere != "")
                {
                    // As in getShift, the extra condition attaches to the second UNION branch
                    // only.
                    sql += " AND " + extraWhere;
                }
                sql += " ORDER BY DisplayOrder, Tasks.TaskId";
                SQLiteCommand cmd = sqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                SQLiteDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    // A NULL name on the best row leaves the result null, just as when no row
                    // matches.
                    if (reader[2] != System.DBNull.Value)
                    {
                        task = new RAMTypes.TaskType(Convert.ToInt32(reader[0]), reader[1].ToString(), reader[2].ToString(), Convert.ToInt32(reader[3]));
                    }
                }
                reader.Close();
            }
            return task;
        }
        public static RAMTypes.RecordUpdateStateType insertTask(int taskId, String lang, String name, out int lastModified)
        {
            // Follows the same steps as insertShift: timestamp first, then join or start the
            // shared transaction, make sure the language exists, insert, audit, and commit unless
            // a collective transaction is open.
            lastModified = EpochNow();
            try
            {
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }

                if (transaction == null || transaction.Connection == null)
                {// No transaction open to do this so start a new one
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                }

				checkInsertLanguage(lang);

                SQLiteCommand cmd = sqlCommand("INSERT INTO Tasks (TaskId, LangCode, Name, LastModified) " +
							   "VALUES (" + taskId.ToString() + ", @lang, @name, " + lastModified.ToString() + ")", conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                cmd.Parameters.AddWithValue("@name", name);
                // Exactly one inserted row is success. Otherwise the shared transaction is rolled
                // back and Unsuccessful is returned.
                if (cmd.ExecuteNonQuery() == 1)
                {
                    insertAuditTrail("Insert Task: " + name.Replace("\"", "\"\""));

                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    {// No collective transaction so close this one
                        commitTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
                else
                {
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex)
            {
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                // A duplicate is detected from the exception message text and returned as
                // RecordAlreadyExists.
                if (ex.Message.Contains("duplicate values"))
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }
        public static RAMTypes.RecordUpdateStateType updateTask(RAMTypes.TaskType task, out int lastModified)
        {
            // Uses the same optimistic lock as updateShift. The new timestamp goes out to the
            // caller, and zero matched rows means the row changed, was deleted, or has no row in
            // that language.
            lastModified = EpochNow();
            try
            {
                //make sure we're connected
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }

                SQLiteCommand cmd = sqlCommand("UPDATE Tasks " +
                               "   SET Name = @name " +
                               "     , LastModified = " + lastModified.ToString() + " " +
                               "WHERE TaskId = " + task.TaskId.ToString() + " " +
                               "  AND LangCode = @lang " +
                               "  AND LastModified = " + task.LastModified.ToString(), conn);
                cmd.Parameters.AddWithValue("@name", task.Name);
                cmd.Parameters.AddWithValue("@lang", task.LangCode);
                if (cmd.ExecuteNonQuery() == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }
                else
                {
                    insertAuditTrail("Update Task: " + task.Name.Replace("\"", "\"\""));
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("duplicate values"))
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }
        public static bool taskIsUsed(int taskId)
        {
            // Returns true when any RA row references the task, with app message "27". If the
            // query fails it also returns true, with message "4", so deletes are refused.
            bool rc = false;
            try
            {
                //make sure we're connected
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }
                //Now check dependency - do not allow delete if this task is being used in an RA record
                SQLiteDataReader reader = sqlCommand("SELECT TaskId " +
                                                     "  FROM RAs " +
                                                     " WHERE TaskId = " + taskId.ToString(), conn).ExecuteReader();
                if (reader.Read())
                {
                    lastErrorMessage = Utils.AppMessage("27");
                    rc = true;
                }
                reader.Close();
                return rc;
            }
            catch (Exception)
            {
                lastErrorMessage = Utils.AppMessage("4");
                return true;
            }
        }
        public static RAMTypes.RecordUpdateStateType deleteTask(RAMTypes.TaskType task)
        {
            // Same approach as deleteShift: when the task still exists in another language, only
            // this translation is removed and the RA check is skipped.
            bool useOtherLanguage = true;
            try
            {
                //make sure we're connected
                if (conn.State != System.Data.ConnectionState.Open)
                { conn.Open(); }
                //Check if deleting a specific language
                SQLiteCommand cmd = sqlCommand("SELECT TaskId " +
                                                     "  FROM Tasks " +
                                                     " WHERE TaskId = " + task.TaskId.ToString() +
                                                     " AND LangCode <> @lang", conn);
                cmd.Parameters.AddWithValue("@lang", task.LangCode);
                SQLiteDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    useOtherLanguage = false;
                }
                reader.Close();
                //Now check dependencies - do not allow delete if this task is being used in an RA
                if ((useOtherLanguage) && (taskIsUsed(task.TaskId)))
                {
                    return RAMTypes.RecordUpdateStateType.CannotDelete;
                }

                // The delete is guarded by LastModified, so a stale copy affects no rows and gets
                // UpdatedByOtherUser.
                cmd = sqlCommand("DELETE FROM Tasks " +
                               " WHERE TaskId = " + task.TaskId.ToString() +
                               "   AND LangCode = @lang" +
                               "   AND LastModified = " + task.LastModified.ToString(), conn);
                cmd.Parameters.AddWithValue("@lang", task.LangCode);
                if (cmd.ExecuteNonQuery() == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }
                else
                {
                    insertAuditTrail("Delete Task: " + task.Name.Replace("\"", "\"\""));
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
            }
            catch (Exception)
            {
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }
        public static int getMaxTaskId()
        {
            // Returns 0 for an empty Tasks table, because MAX returns NULL there.
            int maxTaskId = 0;
            //make sure we're connected
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }
            SQLiteDataReader reader = sqlCommand("SELECT MAX(TaskId) " +
                                                 "  FROM Tasks", conn).ExecuteReader();
            if (reader.Read())
            {
                if (!reader.IsDBNull(0))
                {
                    maxTaskId = Convert.ToInt32(reader[0]);
                }
            }
            reader.Close();
            return maxTaskId;
        }

////// Measure category
		public static Collection<RAMTypes.MeasureCategoryType> readAllMeasureCategories(string lang = "", string extraWhere = "")
		{
            // Returns the raw category rows with their real LangCode and LastModified, ordered by
            // CategoryId.
            Collection<RAMTypes.MeasureCategoryType> returnCategories = new Collection<RAMTypes.MeasureCategoryType>();
            if (conn.State != System.Data.ConnectionState.Open)
            { conn.Open(); }

            string sql = "SELECT CategoryId, LangCode, Name, LastModified " +
                         "  FROM MeasureCategories ";
			// The WHERE clause is built from whichever filters are given. For example, lang "FRA"
			// with extraWhere "CategoryId > 2" gives WHERE LangCode = @lang AND CategoryId > 2,
			// and with neither filter set every row is returned.
			string whereclause = "";
			if (lang != "")
				whereclause += " WHERE LangCode = @lang ";
			if (extraWhere != "")
				whereclause += (whereclause == "" ? " WHERE " : " AND ") + extraWhere;

            SQLiteCommand cmd = sqlCommand(sql + whereclause +" ORDER BY CategoryId", conn);
            // The parameter is bound only when the clause contains @lang, which happens only when
            // a language was passed.
            if (lang != "")
                cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // The values are read by position in the order of the SELECT list, with CategoryId
                // and LastModified converted to int.
                returnCategories.Add(new RAMTypes.MeasureCategoryType(Convert.ToInt32(reader[0]), reader[1].ToString(), reader[2].ToString(), Convert.ToInt32(reader[3])));
            }
            reader.Close();
            return returnCategories;
		}
    }
}
