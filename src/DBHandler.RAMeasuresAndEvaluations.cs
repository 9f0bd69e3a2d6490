/*
 * Reads and writes the measures and risk evaluations attached to a risk assessment's hazards,
 * using the shared static connection conn and the shared transaction field. A measure is stored as
 * a language-neutral row in RAHazardMeasures plus one row per language in RAHazardMeasureLangs.
 * The measure writers change the neutral row first and the language row second inside one
 * transaction, and commit it only when no collective transaction is open. Updates and deletes of
 * neutral rows match the caller's LastModified stamp, so a zero row count means
 * UpdatedByOtherUser. Each successful write records an audit entry naming the assessment's section
 * and task.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Collections.ObjectModel;
using System.IO.Compression;
using RAM;
using static RAM.RAMTypes;

namespace RAM
{
    public partial class DBHandler
    {
        /// <summary>
        /// Inserts the neutral measure row and then the row for measure.LangCode, returning
        /// Successful only if both inserts write a row. Both inserts share one transaction, begun
        /// here if none is live, so a failure in the second step also undoes the first. On success
        /// the caller's measure carries the new LastModified stamp.
        /// </summary>
        public static RecordUpdateStateType insertRAHazardMeasure(ref RAHazardMeasureType measure)
        {
            int edit;

            // One stamp is used for both rows and written back to the caller, so later updates and
            // deletes can match on it.
            edit = EpochNow();
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                String dateDue = "null";
                // A DueDate equal to Globals.MinDate means no date and is stored as SQL null;
                // otherwise only the day part is written, as a quoted yyyy-MM-dd string, so any
                // time of day is dropped.
                if (measure.DueDate != Globals.MinDate)
                    dateDue = "\"" + measure.DueDate.Date.ToString("yyyy-MM-dd") + "\"";

                // Reuses a transaction already opened by the caller or by an earlier call; one
                // whose Connection is null has been committed or rolled back, so a new one is
                // begun.
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                SQLiteCommand command = sqlCommand("INSERT INTO RAHazardMeasures (RAId, HazardId, MeasureId, Implemented, DueDate, ResponsibleId, LastModified) " +
                                        "VALUES (" + measure.RAId + ", " + measure.HazardId + ", " + measure.MeasureId + ", " + (measure.Implemented ? '1' : '0') + ", "
                                                    + dateDue + ", " + measure.ResponsibleId + ", " + edit + ")", conn);
                // Zero rows inserted means nothing was written, so the transaction is rolled back
                // and no language row is attempted.
                if (command.ExecuteNonQuery() == 0)
                {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.Unsuccessful;
                }
                else
                {
                    // Set before the language row is written, because the ref parameter is how the
                    // caller learns the stamp that later updates and deletes must match.
                    measure.LastModified = edit;
                }
            }
            catch (Exception e)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                // An error whose message contains "duplicate values" is reported as
                // RecordAlreadyExists; any other error is Unsuccessful.
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;

                return RecordUpdateStateType.Unsuccessful;
            }

            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                checkInsertLanguage(measure.LangCode);

                // The Deadline column is listed and filled only for the Custom2 product
                // customization. Text is wrapped in double quotes with embedded double quotes
                // doubled, so a comment He said "ok" is sent as "He said ""ok""".
                SQLiteCommand command = sqlCommand("INSERT INTO RAHazardMeasureLangs (RAId, LangCode, HazardId, MeasureId, LinkedFileName, Comments, LastModified" +
                                            (Globals.productCustomization == ProductCustomizationType.Custom2 ? ", Deadline" : "") + ") " +
                                        "VALUES (" + measure.RAId.ToString() + ", \"" + measure.LangCode.Replace("\"", "\"\"") + "\", " + measure.HazardId.ToString() + ", " + measure.MeasureId.ToString() + "," +
                                        "        \"" + measure.LinkedFileName.Replace("\"", "\"\"") + "\", \"" + measure.Comments.Replace("\"", "\"\"") + "\", " + edit.ToString() +
                                            (Globals.productCustomization == ProductCustomizationType.Custom2 ? ", \"" + measure.Deadline.Replace("\"", "\"\"") + "\"" : "") + ")", conn);
                // Exactly one row must be written for the whole insert to count as Successful.
                if (command.ExecuteNonQuery() == 1)
                {
                    // The assessment is read in ENG only to get its section, task and language;
                    // the names used in the audit text are then read in the assessment's own
                    // language.
                    RAType ra = getRA(measure.RAId, "ENG");
                    StructureNodeType comp = DBHandler.getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                    TaskType task = DBHandler.getTask(ra.LangCode, ra.TaskId);
                    insertAuditTrail("Insert Measure for RA (Section " + comp.Name.Replace("\"", "\"\"") + ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                    // Commits only when no collective transaction is open; inside a collective
                    // transaction the rows stay pending until it is ended elsewhere.
                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                        commitTransaction();
                    return RecordUpdateStateType.Successful;
                }
                else
                {
                    // The neutral row from the first step is still pending, so the rollback
                    // removes it too.
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception e)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;

                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Moves a measure row to newMeasure and rewrites its fields, matching the old key plus the
        /// caller's LastModified; passing newMeasure equal to hazardMeasure.MeasureId keeps the
        /// same measure. The language row for hazardMeasure.LangCode is then updated, or inserted
        /// if missing, in the same transaction.
        /// </summary>
        public static RecordUpdateStateType updateRAHazardMeasure(ref RAHazardMeasureType hazardMeasure, int newMeasure)
        {
            int edit = EpochNow();
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                String dateDue = "null";
                // Quoted with single quotes as a SQL date string; MinDate again means no due date
                // and becomes null.
                if (hazardMeasure.DueDate != Globals.MinDate)
                    dateDue = "'" + hazardMeasure.DueDate.Date.ToString("yyyy-MM-dd") + "'";

                String responsibleId = "null";
                // -1 marks no responsible person and is stored as null.
                if (hazardMeasure.ResponsibleId != -1)
                    responsibleId = hazardMeasure.ResponsibleId.ToString();

                // The WHERE includes the LastModified the caller last read. Example: the caller
                // read stamp 1000, another user has since saved it as 1005, so nothing matches,
                // the transaction is rolled back and UpdatedByOtherUser is returned.
                SQLiteCommand command = sqlCommand("UPDATE RAHazardMeasures" +
                                                    "    SET MeasureId = " + newMeasure.ToString() +
                                                    "     , Implemented = " + (hazardMeasure.Implemented ? '1' : '0') +
                                                    "     , DueDate = " + dateDue +
                                                    "     , ResponsibleId = " + responsibleId +
                                                    "     , LastModified = " + edit +
                                                    " WHERE RAId = " + hazardMeasure.RAId.ToString() +
                                                    "   AND HazardId = " + hazardMeasure.HazardId.ToString() +
                                                    "   AND MeasureId = " + hazardMeasure.MeasureId.ToString() +
                                                    "   AND LastModified = " + hazardMeasure.LastModified, conn);
                if (command.ExecuteNonQuery() == 0)
                {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }
                else
                {
                    // Only the stamp is written back; hazardMeasure.MeasureId keeps the old id,
                    // which the language step below needs to find its row.
                    hazardMeasure.LastModified = edit;
                }
            }
            catch (Exception e)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;

                return RecordUpdateStateType.Unsuccessful;
            }

            try
            {
                checkInsertLanguage(hazardMeasure.LangCode);

                // Finds the language row by the old MeasureId and moves it to newMeasure together
                // with the neutral row; language rows are not checked against LastModified.
                SQLiteCommand command = sqlCommand("UPDATE RAHazardMeasureLangs" +
                                                    "    SET MeasureId = " + newMeasure.ToString() +
                                                    "     , LinkedFileName = \"" + hazardMeasure.LinkedFileName.Replace("\"", "\"\"") + "\"" +
                                                    "     , Comments = \"" + hazardMeasure.Comments.Replace("\"", "\"\"") + "\"" +
                                                    "     , LastModified = " + edit.ToString() + 
                                                        (Globals.productCustomization == ProductCustomizationType.Custom2 ? "    , Deadline = \"" + hazardMeasure.Deadline.Replace("\"", "\"\"") + "\"" : "") +
                                                    " WHERE RAId = " + hazardMeasure.RAId.ToString() +
                                                    "   AND HazardId = " + hazardMeasure.HazardId.ToString() +
                                                    "   AND MeasureId = " + hazardMeasure.MeasureId.ToString() +
                                                    "   AND LangCode = \"" + hazardMeasure.LangCode.Replace("\"", "\"\"") + "\"", conn);
                // No language row exists yet for this language, for example a measure first
                // written in ENG and now edited in another language, so a new row is inserted
                // under newMeasure instead.
                if (command.ExecuteNonQuery() == 0)
                {
                    command = sqlCommand("INSERT INTO RAHazardMeasureLangs (RAId, LangCode, HazardId, MeasureId, LinkedFileName, Comments, LastModified" +
                                            (Globals.productCustomization == ProductCustomizationType.Custom2 ? ", Deadline" : "") + ") " +
                                        "VALUES (" + hazardMeasure.RAId.ToString() + ", \"" + hazardMeasure.LangCode.Replace("\"", "\"\"") + "\", " + hazardMeasure.HazardId.ToString() + ", " + newMeasure.ToString() + "," +
                                        "        \"" + hazardMeasure.LinkedFileName.Replace("\"", "\"\"") + "\", \"" + hazardMeasure.Comments.Replace("\"", "\"\"") + "\", " + edit.ToString() +
                                            (Globals.productCustomization == ProductCustomizationType.Custom2 ? ", \"" + hazardMeasure.Deadline.Replace("\"", "\"\"") + "\"" : "") + ")", conn);
                    // If even the insert writes nothing, the whole update, including the neutral
                    // row, is rolled back.
                    if (command.ExecuteNonQuery() == 0)
                    {
                        if (transaction != null && transaction.Connection != null)
                            rollbackTransaction();
                        return RecordUpdateStateType.UpdatedByOtherUser;
                    }

                }
                // Reached after either the language update or the fallback insert succeeded.
                RAType ra = getRA(hazardMeasure.RAId, "ENG");
                StructureNodeType comp = DBHandler.getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                TaskType task = DBHandler.getTask(ra.LangCode, ra.TaskId);
                insertAuditTrail("Update Measure for RA (Section " + comp.Name.Replace("\"", "\"\"") + ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    commitTransaction();
                return RecordUpdateStateType.Successful;
            }
            catch (Exception e)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;

                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Deletes every language row of the measure and then the neutral row guarded by the
        /// caller's LastModified, both inside one transaction.
        /// </summary>
        public static RecordUpdateStateType deleteRAHazardMeasure(RAHazardMeasureType measure)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                // Language rows are removed first and at least one must exist; zero rows means the
                // measure is treated as missing and Unsuccessful is returned.
                SQLiteCommand command = sqlCommand("DELETE FROM RAHazardMeasureLangs " +
                                                    " WHERE RAId = " + measure.RAId +
                                                    "   AND HazardId = " + measure.HazardId +
                                                    "   AND MeasureId = " + measure.MeasureId, conn);
                if (command.ExecuteNonQuery() == 0)
                {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.Unsuccessful;
                }

                command = sqlCommand("DELETE FROM RAHazardMeasures " +
                                    " WHERE RAId = " + measure.RAId +
                                    "   AND HazardId = " + measure.HazardId +
                                    "   AND MeasureId = " + measure.MeasureId +
                                    "   AND LastModified = " + measure.LastModified, conn);
                // A stamp mismatch here also rolls back the language rows deleted above, so
                // nothing is removed and UpdatedByOtherUser is returned.
                if (command.ExecuteNonQuery() == 0)
                {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }

                RAType ra = getRA(measure.RAId, "ENG");
                StructureNodeType comp = DBHandler.getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                TaskType task = DBHandler.getTask(ra.LangCode, ra.TaskId);
                insertAuditTrail("Delete Measure from RA (Section " + comp.Name.Replace("\"", "\"\"") + ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    commitTransaction();
                return RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                // Any error rolls back and returns Unsuccessful; unlike the other writers, this
                // method gives duplicate-value errors no separate result.
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Returns the file attached to a measure as its name plus bytes, or null when there is no
        /// database connection, no matching language row, or no stored file.
        /// </summary>
        public static AttachedFileType getRAHazardMeasureLinkedFile(int raId, int hazardId, int measureId, String lang)
        {
            AttachedFileType answer = null;

            if (!isConnectedToDB())
              return answer;
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            // A language not present in the file falls back to ENG.
            if (!LanguageExistsInFile(lang))
                lang = "ENG";

            // Considers rows whose Languages.DisplayLang equals lang, sorting the row written in
            // lang itself first (key -1) and the rest by Languages.DisplayOrder; only the first
            // row is used. Example: with no row in lang, ENG at DisplayOrder 1 and FRA at 2, the
            // ENG row wins.
            SQLiteDataReader reader = DBHandler.sqlCommand("SELECT RAHazardMeasureLangs.Id, LinkedFileName" +
                                                            "   FROM RAHazardMeasureLangs INNER JOIN Languages ON RAHazardMeasureLangs.LangCode=Languages.Code" +
                                                            "  WHERE RAId = " + raId.ToString() +
                                                            "   AND HazardId = " + hazardId.ToString() +
                                                            "   AND MeasureId = " + measureId.ToString() +
                                                            "   AND Languages.DisplayLang = \"" + lang.Replace("\"", "\"\"") + "\"" +
                                                            "  ORDER BY CASE WHEN Languages.Code=\"" + lang.Replace("\"", "\"\"") + "\" THEN -1 ELSE Languages.DisplayOrder END", conn).ExecuteReader();
            if (reader.Read())
            {
                // The blob is fetched by the chosen row's Id in a separate query, while the open
                // reader still supplies the file name from column 1.
                object obj = DBHandler.sqlCommand("SELECT LinkedFile" +
                                                   "   FROM RAHazardMeasureLangs" +
                                                   "  WHERE Id = " + Convert.ToInt32(reader["Id"]).ToString(), conn).ExecuteScalar();
                // A SQL null blob comes back as DBNull and is treated as no file, leaving answer
                // null.
                if (obj != null && obj.GetType() != typeof(DBNull))
                {
                    byte[] resultArray = (byte[])obj;
                    answer = new AttachedFileType(reader[1].ToString(), resultArray);
                }
            }
            reader.Close();
            return answer;
        }

        /// <summary>
        /// Stores a file name and the file bytes on one language row of a measure, inserting that
        /// language row if it does not exist yet. The neutral row and its LastModified are not
        /// checked.
        /// </summary>
        public static RecordUpdateStateType updateRAHazardMeasureLinkedFile(RAHazardMeasureType meas)
        {
            int edit = EpochNow();
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                // The file bytes are bound as the @file parameter rather than written into the SQL
                // text; the name is quoted like other text.
                SQLiteCommand command = sqlCommand("UPDATE RAHazardMeasureLangs" +
                                                     "    SET LinkedFileName = \"" + meas.LinkedFileName.Replace("\"", "\"\"") + "\"" +
                                                     "     , LinkedFile = @file " +
                                                     " WHERE RAId = " + meas.RAId.ToString() +
                                                     "   AND HazardId = " + meas.HazardId.ToString() +
                                                     "   AND MeasureId = " + meas.MeasureId.ToString() +
                                                     "   AND LangCode = \"" + meas.LangCode.Replace("\"", "\"\"") + "\"", conn);
                command.Prepare();
                // The parameter is added only when there are bytes to store.
                if (meas.LinkedFile != null)
                    command.Parameters.Add("@file", DbType.Binary).Value = meas.LinkedFile;

                // No language row for meas.LangCode, so a new one is inserted carrying the name,
                // file, comments and, for Custom2, the deadline.
                if (command.ExecuteNonQuery() == 0)
                {
                    command = sqlCommand("INSERT INTO RAHazardMeasureLangs (RAId, LangCode, HazardId, MeasureId, LinkedFileName, LinkedFile, Comments, LastModified" +
                                            (Globals.productCustomization == ProductCustomizationType.Custom2 ? ", Deadline" : "") + ") " +
                                            "VALUES (" + meas.RAId.ToString() + ", \"" + meas.LangCode.Replace("\"", "\"\"") + "\", " + meas.HazardId.ToString() + ", " + meas.MeasureId.ToString() + "," +
                                            "        \"" + meas.LinkedFileName.Replace("\"", "\"\"") + "\", ?, \"" + meas.Comments.Replace("\"", "\"\"") + "\", " + edit.ToString() +
                                                (Globals.productCustomization == ProductCustomizationType.Custom2 ? ", \"" + meas.Deadline.Replace("\"", "\"\"") + "\"" : "") + ")", conn);
                    if (meas.LinkedFile != null)
                        command.Parameters.Add("@file", DbType.Binary).Value = meas.LinkedFile;
                    if (command.ExecuteNonQuery() == 0)
                    {
                        if (transaction != null && transaction.Connection != null)
                            rollbackTransaction();
                        return RecordUpdateStateType.Unsuccessful;
                    }
                }

                RAType ra = getRA(meas.RAId, "ENG");
                StructureNodeType comp = DBHandler.getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                TaskType task = DBHandler.getTask(ra.LangCode, ra.TaskId);
                // Runs only after the update or the fallback insert wrote a row.
                insertAuditTrail("Link file to Measure in RA (Section " + comp.Name.Replace("\"", "\"\"") + ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    commitTransaction();
                return RecordUpdateStateType.Successful;
            }
            catch (Exception e)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;

                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Detaches the file from one language row by setting the name to an empty string and the
        /// blob to null; the row itself stays.
        /// </summary>
        public static RecordUpdateStateType deleteRAHazardMeasureLinkedFile(int raId, int hazardId, int measureId, String lang)
        {
            int edit = EpochNow();
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                SQLiteCommand command = sqlCommand("UPDATE RAHazardMeasureLangs" +
                                                    "    SET LinkedFileName = \"\"" +
                                                    "      , LinkedFile = null " +
                                                    " WHERE RAId = " + raId.ToString() +
                                                    "   AND HazardId = " + hazardId.ToString() +
                                                    "   AND MeasureId = " + measureId.ToString() +
                                                    "   AND LangCode = \"" + lang.Replace("\"", "\"\"") + "\"", conn);
                // Zero rows means no language row exists for that measure and language; the
                // transaction is rolled back and Unsuccessful returned.
                if (command.ExecuteNonQuery() == 0)
                {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.Unsuccessful;
                }

                RAType ra = getRA(raId, "ENG");
                StructureNodeType comp = DBHandler.getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                TaskType task = DBHandler.getTask(ra.LangCode, ra.TaskId);
                insertAuditTrail("Remove Linked file from Measure in RA (Section " + comp.Name.Replace("\"", "\"\"") + ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    commitTransaction();
                return RecordUpdateStateType.Successful;
            }
            catch (Exception e)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;

                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Lists the evaluations of one hazard in one assessment, one per position, with the
        /// position's display name and the six rating values.
        /// </summary>
        public static Collection<RARiskEvaluationType> readRARiskEvaluations(int raId, int hazardId, String lang, String extraWhere = "")
        {
            Collection<RARiskEvaluationType> list = new Collection<RARiskEvaluationType>();

            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            if (!LanguageExistsInFile(lang))
                lang = "ENG";

            String safeLang = lang.Replace("\"", "\"\"");
            // Subquery r2 gives one name per position: the name in lang as it is, names from other
            // displayed languages prefixed with a space. MAX then prefers the unprefixed name
            // because a space sorts below printable characters, so Welder beats " Schweisser". The
            // prefix is stripped again by TRIM in the ORDER BY and by Trim when reading.
            String sql = "SELECT r1.Id, r1.RAId, r1.HazardId, r1.PositionId, " +
                    " r2.Name, r1.Severity, r1.Likelihood, r1.Exposure, r1.RAObjSeverity, r1.RAObjLikelihood, r1.RAObjExposure, " +
                    " r1.LastModified " +
                    " FROM RARiskEvaluations AS r1 INNER JOIN " +
                    " (SELECT Positions.PositionId, MAX(CASE WHEN LangCode=\"" + safeLang + "\" THEN Positions.Name ELSE \" \" || Positions.Name END) AS Name " +
                    " FROM Positions INNER JOIN Languages ON Positions.LangCode = Languages.Code " +
                    " WHERE Languages.DisplayLang = \"" + safeLang + "\" " +
                    " GROUP BY Positions.PositionId) AS r2 ON r1.PositionId = r2.PositionId " +
                    " WHERE r1.RAId = " + raId.ToString() +
                    "   AND r1.HazardId = " + hazardId.ToString();
            // extraWhere is an optional SQL condition added with AND and may refer to the aliases
            // r1 and r2.
            if (extraWhere != "")
                sql += " AND " + extraWhere;
            sql += " ORDER BY TRIM(r2.Name)";

            SQLiteDataReader reader = DBHandler.sqlCommand(sql, conn).ExecuteReader();
            // Exposure and the three RAObj values come back as -1 when null; Severity, Likelihood
            // and LastModified are read without a null check, so Convert.ToInt32 throws if one of
            // them is null.
            while (reader.Read())
            {
                //Id, RAId, HazardId, PositionId, Name, Severity, Likelihood, Exposure, RAObjSeverity, RAObjLikelihood, RAObjExposure, LastModifed
                list.Add(new RARiskEvaluationType(Convert.ToInt32(reader[0]), Convert.ToInt32(reader[1]), Convert.ToInt32(reader[2]), Convert.ToInt32(reader[3]), reader[4].ToString().Trim(),
                                                  Convert.ToInt32(reader[5]), Convert.ToInt32(reader[6]), reader[7] != DBNull.Value ? Convert.ToInt32(reader[7]) : -1,
                                                  reader[8] != DBNull.Value ? Convert.ToInt32(reader[8]) : -1, reader[9] != DBNull.Value ? Convert.ToInt32(reader[9]) : -1,
                                                  reader[10] != DBNull.Value ? Convert.ToInt32(reader[10]) : -1, Convert.ToInt32(reader[11])));
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// Lists the distinct hazard and position pairs that have evaluations in one assessment,
        /// with both names resolved for lang, sorted by position name and then hazard name.
        /// </summary>
        public static Collection<RARiskEvaluationPositionType> readRARiskEvaluationPositions(int raId, String lang, String extraWhere = "")
        {
            Collection<RARiskEvaluationPositionType> list = new Collection<RARiskEvaluationPositionType>();

            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            if (!LanguageExistsInFile(lang))
                lang = "ENG";

            String safeLang = lang.Replace("\"", "\"\"");
            // Hazard names in r3 follow the same space-prefix and MAX rule as position names in
            // r2, so each id gets one name, preferring lang; DISTINCT keeps one output row per
            // pair.
            String sql = "SELECT DISTINCT r1.HazardId, r3.Name, r1.PositionId, r2.Name " +
                    " FROM RARiskEvaluations AS r1 INNER JOIN " +
                    " (SELECT Positions.PositionId, MAX(CASE WHEN LangCode=\"" + safeLang + "\" THEN Positions.Name ELSE \" \" || Positions.Name END) AS Name " +
                    " FROM Positions INNER JOIN Languages ON Positions.LangCode = Languages.Code " +
                    " WHERE Languages.DisplayLang = \"" + safeLang + "\" " +
                    " GROUP BY Positions.PositionId) AS r2 ON r1.PositionId = r2.PositionId " +
                    " INNER JOIN (SELECT Hazards.HazardId, MAX(CASE WHEN LangCode=\"" + safeLang + "\" THEN Hazards.Name ELSE \" \" || Hazards.Name END) AS Name " +
                    " FROM Hazards INNER JOIN Languages ON Hazards.LangCode = Languages.Code " +
                    " WHERE Languages.DisplayLang = \"" + safeLang + "\" " +
                    " GROUP BY Hazards.HazardId) AS r3 ON r1.HazardId = r3.HazardId " +
                    " WHERE r1.RAId = " + raId.ToString();
            // The optional extra condition may refer to r1, r2 and r3.
            if (extraWhere != "")
                sql += " AND " + extraWhere;
            sql += " ORDER BY TRIM(r2.Name), TRIM(r3.Name)";

            SQLiteDataReader reader = DBHandler.sqlCommand(sql, conn).ExecuteReader();
            while (reader.Read())
            {
                //HazardId, HazardName, PositionId, PositionName
                list.Add(new RARiskEvaluationPositionType(Convert.ToInt32(reader[0]), reader[1].ToString().Trim(), Convert.ToInt32(reader[2]), reader[3].ToString().Trim()));
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// Inserts one evaluation and, on success, writes the new stamp back to eval and records an
        /// audit entry. It does not itself begin, commit or roll back the shared transaction.
        /// </summary>
        public static RecordUpdateStateType insertRARiskEvaluation(ref RARiskEvaluationType eval)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                int edit = EpochNow();

                // -1 in Exposure or any RAObj field is written as null, the reverse of the mapping
                // in readRARiskEvaluations; Severity and Likelihood are written as numbers as they
                // stand.
                if (sqlCommand("INSERT INTO RARiskEvaluations (RAId, HazardId, PositionId, Severity, Likelihood, Exposure, RAObjSeverity, RAObjLikelihood, RAObjExposure, LastModified)" +
                        " VALUES (" + eval.RAId.ToString() + ", " + eval.HazardId + ", " + eval.PositionId.ToString() + ", " + eval.Severity + ", " + eval.Likelihood + ", " +
                        (eval.Exposure != -1 ? eval.Exposure.ToString() : "null") + ", " + (eval.RAObjSeverity != -1 ? eval.RAObjSeverity.ToString() : "null") + ", " +
                        (eval.RAObjLikelihood != -1 ? eval.RAObjLikelihood.ToString() : "null") + ", " + (eval.RAObjExposure != -1 ? eval.RAObjExposure.ToString() : "null") + ", " + edit + ")", conn).ExecuteNonQuery() == 1)
                {
                    eval.LastModified = edit;

                    RAType ra = getRA(eval.RAId, "ENG");
                    StructureNodeType comp = DBHandler.getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                    TaskType task = DBHandler.getTask(ra.LangCode, ra.TaskId);
                    insertAuditTrail("Insert Evaluation for RA (Section " + comp.Name.Replace("\"", "\"\"") + ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                    return RecordUpdateStateType.Successful;
                }
                else
                {
                    return RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception e)
            {
                // As with the measure writers, a "duplicate values" message maps to
                // RecordAlreadyExists and any other error to Unsuccessful.
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;

                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Rewrites an evaluation and may move it to newPosition; the row is found by assessment,
        /// hazard, the old PositionId and the caller's LastModified, without touching the shared
        /// transaction.
        /// </summary>
        public static RecordUpdateStateType updateRARiskEvaluation(ref RARiskEvaluationType eval, int newPosition)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                int edit = EpochNow();

                // Zero rows means the key or the stamp no longer matches, reported as
                // UpdatedByOtherUser; eval keeps its old stamp in that case.
                if (sqlCommand("UPDATE RARiskEvaluations" +
                        "    SET PositionId = " + newPosition.ToString() +
                        "     , Severity = " + eval.Severity.ToString() +
                        "     , Likelihood = " + eval.Likelihood.ToString() +
                        "     , Exposure = " + (eval.Exposure != -1 ? eval.Exposure.ToString() : "null") +
                        "     , RAObjSeverity = " + (eval.RAObjSeverity != -1 ? eval.RAObjSeverity.ToString() : "null") +
                        "     , RAObjLikelihood = " + (eval.RAObjLikelihood != -1 ? eval.RAObjLikelihood.ToString() : "null") +
                        "     , RAObjExposure = " + (eval.RAObjExposure != -1 ? eval.RAObjExposure.ToString() : "null") +
                        "     , LastModified = " + edit +
                        " WHERE RAId = " + eval.RAId.ToString() +
                        "   AND HazardId = " + eval.HazardId.ToString() +
                        "   AND PositionId = " + eval.PositionId.ToString() +
                        "   AND LastModified = " + eval.LastModified, conn).ExecuteNonQuery() == 0)
                {
                    return RecordUpdateStateType.UpdatedByOtherUser;
                }
                else
                {
                    // Only LastModified is updated on the caller's copy; eval.PositionId still
                    // holds the old position.
                    eval.LastModified = edit;

                    RAType ra = getRA(eval.RAId, "ENG");
                    StructureNodeType comp = DBHandler.getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                    TaskType task = DBHandler.getTask(ra.LangCode, ra.TaskId);
                    insertAuditTrail("Update Evaluation for RA (Section " + comp.Name.Replace("\"", "\"\"") + ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                    return RecordUpdateStateType.Successful;
                }
            }
            catch (Exception e)
            {
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;

                return RecordUpdateStateType.Unsuccessful;
            }
        }
    }
}
