/*
 * Writes, revises, deletes, copies and reads RA records in SQLite through one static connection
 * and one static transaction shared by every method here. updateRA, deleteRA and copyRA begin a
 * ReadCommitted transaction when none is live, while reviseRA only writes into one already open.
 * updateRA, reviseRA and deleteRA guard the RAs row with its LastModified value to detect
 * concurrent changes. Every write method records an audit-trail entry, rolls back on failure and
 * reports a RecordUpdateStateType value instead of throwing. A pending collective transaction or a
 * false doCommit defers the commit to the caller. readRAs and getRAAttachedFile fall back to ENG
 * for unknown languages and pick text through the Languages DisplayLang mapping.
 */
using static RAM.RAMTypes;
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;


namespace RAM
{
    public partial class DBHandler
    {
        /// <summary>
        /// Every statement in this file runs on this connection, and each method opens it on demand
        /// when its State is not Open.
        /// </summary>
        static SQLiteConnection conn = null;

        /// <summary>
        /// A null value, or one whose Connection is null, counts as finished, so the next write
        /// that needs a transaction begins a fresh one. Commit and rollback always go through
        /// commitTransaction and rollbackTransaction.
        /// </summary>
        static SQLiteTransaction transaction = null;

        /// <summary>
        /// While true, write methods leave the shared transaction open instead of committing, so
        /// several writes can be committed together by whoever set the flag. Rollback on failure
        /// still happens regardless of this flag.
        /// </summary>
        static bool collectiveTransactionOpen = false;


        //RA 
        public static RecordUpdateStateType updateRA(RAType ra, out Int32 lastModified)
        {
            // Saves the RAs row, then the RADetails row for ra.LangCode, in two phases under the
            // shared transaction. lastModified is set before any database work, so callers receive
            // a value even on a failure result and should adopt it only after Successful.
            lastModified = EpochNow();
            try
            {
                if (conn.State != System.Data.ConnectionState.Open) { conn.Open(); };
                RAType r = getRA(ra.Id, ra.LangCode);

                // A date equal to Globals.MinDate is written as SQL NULL, and any other date as a
                // quoted yyyy-MM-dd literal. readRAs decodes exactly this form, so the two must
                // change together.
                string sRevisionDate = "null";
                if (ra.RevisionDate != Globals.MinDate)
                {
                    sRevisionDate = "'" + ra.RevisionDate.Date.ToString("yyyy-MM-dd") + "'";
                };
                string sNextRevisionDate = "null";
                if (ra.NextRevisionDate != Globals.MinDate)
                {
                    sNextRevisionDate = "'" + ra.NextRevisionDate.Date.ToString("yyyy-MM-dd") + "'";
                };

                // Joins a transaction left open by an earlier call, such as one in a collective
                // transaction, instead of starting a second one.
                if (transaction == null || transaction.Connection == null)
                {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                };

                // Optimistic concurrency: the WHERE matches only while the stored LastModified
                // equals the value the caller loaded. Example: the caller loaded 1000 and another
                // save since stored 1005, so zero rows are affected and UpdatedByOtherUser is
                // returned after rollback. A deleted row gives the same result.
                if ((sqlCommand("UPDATE RAs" +
                    "    SET SectionId = " + ra.SectionId.ToString() +
                    ",  RevisionNum = " + ra.RevisionNum.ToString() +
                    ",  RevisionDate = " + sRevisionDate +
                    ",  NextRevisionDate = " + sNextRevisionDate +
                    ",  TaskId = " + ra.TaskId.ToString() +
                    ",  ShiftId = " + ra.ShiftId.ToString() +
                    ",  NumOfEmployees = " + ra.NumOfEmployees.ToString() +
                    ",  LastModified = " + lastModified.ToString() +
                    " WHERE Id = " + ra.Id.ToString() +
                    "   AND LastModified = " + ra.LastModified.ToString(), conn).ExecuteNonQuery() == 0))
                {
                    // Rolling back discards everything in the shared transaction, including writes
                    // queued by earlier calls during a collective transaction.
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    };

                    return RecordUpdateStateType.UpdatedByOtherUser;
                };
            }
            catch (Exception ex)
            {
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                };

                // Failures are classified by message text: a message containing "duplicate values"
                // becomes RecordAlreadyExists, and anything else becomes Unsuccessful. The
                // exception is not rethrown.
                if (ex.Message.Contains("duplicate values"))
                {
                    return RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RecordUpdateStateType.Unsuccessful;
                };
            };

            // This phase starts only after the RAs update succeeded. A failure here rolls back the
            // shared transaction, which undoes the first phase as well.
            try
            {
                // The SET list holds text columns only, so the FileName and File attachment
                // columns of an existing row survive a save. This row's LastModified gets its own
                // EpochNow reading, not the value returned through lastModified.
                SQLiteCommand detailCommand = sqlCommand("UPDATE RADetails" +
                        "    SET PreparedBy = @PreparedBy" +
                        ",  ApprovedBy = @ApprovedBy" +
                        ",  Responsibility = @Responsibility" +
                        ", TaskDescription = @TaskDescription" +
                        ",  MechanicalElectrical = @MechanicalElectrical" +
                        ",  WorkplaceDescription = @WorkplaceDescription" +
                        ",  Floors = @Floors" +
                        ",  Lighting = @Lighting" +
                        ",  Heating = @Heating" +
                        ",  WorkingEquipment = @WorkingEquipment" +
                        ",  ElectricalWorkingEquipment = @ElectricalWorkingEquipment" +
                        ",  ChemicalAgents = @ChemicalAgents" +
                        ",  BiologicalAgents = @BiologicalAgents" +
                        ",  PhysicalFactors = @PhysicalFactors" +
                        ",  ErgonomicalFactors = @ErgonomicalFactors" +
                        ",  SanitaryFacilities = @SanitaryFacilities" +
                        ",  FirstAidEquipment = @FirstAidEquipment" +
                        ",  LastModified = " + DBHandler.EpochNow().ToString() +
                        " WHERE RAId = " + ra.Id.ToString() +
                        "   AND LangCode = @LangCode", conn);
                // The same parameter names serve both this update and the fallback insert. Here
                // @LangCode limits the update to the one language row.
                addRADetailParameters(detailCommand, ra);
                // Zero rows means no RADetails row exists yet for this RAId and language, so one
                // is inserted from the same values. The insert fills both FileName columns with a
                // fixed literal and leaves the File columns out of its column list.
                if ((detailCommand.ExecuteNonQuery() == 0))
                {
                    //No rows updated, let's try to insert the row then
                    SQLiteCommand insertCommand = sqlCommand("INSERT INTO RADetails " +
                        "(RAId, " +
                        "LangCode, " +
                        "PreparedBy," +
                        "ApprovedBy," +
                        "Responsibility, " +
                        "TaskDescription," +
                        "TaskDescriptionFileName," +
                        "MechanicalElectrical, " +
                        "MechanicalElectricalFileName, " +
                        "WorkplaceDescription, " +
                        "Floors, " +
                        "Lighting, " +
                        "Heating, " +
                        "WorkingEquipment, " +
                        "ElectricalWorkingEquipment," +
                        "ChemicalAgents," +
                        "BiologicalAgents, " +
                        "PhysicalFactors, " +
                        "ErgonomicalFactors," +
                        "SanitaryFacilities," +
                        "FirstAidEquipment, " +
                        "LastModified) " +
                        "VALUES (" + ra.Id.ToString() + ", " +
                        "@LangCode, " +
                        "@PreparedBy, " +
                        "@ApprovedBy, " +
                        "@Responsibility, " +
                        "@TaskDescription, " +
                        "\"\", " +
                        "@MechanicalElectrical, " +
                        "\"\", " +
                        "@WorkplaceDescription, " +
                        "@Floors, " +
                        "@Lighting, " +
                        "@Heating, " +
                        "@WorkingEquipment, " +
                        "@ElectricalWorkingEquipment, " +
                        "@ChemicalAgents, " +
                        "@BiologicalAgents, " +
                        "@PhysicalFactors, " +
                        "@ErgonomicalFactors, " +
                        "@SanitaryFacilities, " +
                        "@FirstAidEquipment, " +
                        DBHandler.EpochNow().ToString() + ")", conn);
                    addRADetailParameters(insertCommand, ra);
                    // An insert that affects no rows rolls back both phases and is reported as
                    // RecordAlreadyExists.
                    if ((insertCommand.ExecuteNonQuery() == 0))
                    {
                        if (transaction != null && transaction.Connection != null)
                        {
                            rollbackTransaction();
                        };

                        return RecordUpdateStateType.RecordAlreadyExists;
                    };
                };

                // Section and task names are looked up in ra.LangCode for the audit text, and
                // double quotes in them are doubled before insertAuditTrail receives the string.
                StructureNodeType n = getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                TaskType t = getTask(ra.LangCode, ra.TaskId);
                DBHandler.insertAuditTrail("Update RA for Section " + n.Name.Replace("\"", "\"\"") + " and Task " + t.Name.Replace("\"", "\"\""));

                // updateRA takes no doCommit argument, so outside a collective transaction it
                // commits the RAs row, the details row and the audit entry together here.
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                {
                    commitTransaction();
                };
                return RecordUpdateStateType.Successful;
            }
            catch (Exception ex)
            {
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                };
                if (ex.Message.Contains("duplicate values"))
                {
                    return RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RecordUpdateStateType.Unsuccessful;
                };
            };
        }

        /// <summary>
        /// Binds the 18 named parameters shared by updateRA's RADetails update and insert. Call it
        /// once per command after the SQL text is built. Its names must match the placeholders in
        /// both statements, so a column added to either statement needs a matching entry here.
        /// </summary>
        private static void addRADetailParameters(SQLiteCommand command, RAType ra)
        {
            command.Parameters.AddWithValue("@LangCode", ra.LangCode);
            command.Parameters.AddWithValue("@PreparedBy", ra.PreparedBy);
            command.Parameters.AddWithValue("@ApprovedBy", ra.ApprovedBy);
            command.Parameters.AddWithValue("@Responsibility", ra.Responsibility);
            command.Parameters.AddWithValue("@TaskDescription", ra.TaskDescription);
            command.Parameters.AddWithValue("@MechanicalElectrical", ra.MechanicalElectrical);
            command.Parameters.AddWithValue("@WorkplaceDescription", ra.WorkplaceDescription);
            command.Parameters.AddWithValue("@Floors", ra.Floors);
            command.Parameters.AddWithValue("@Lighting", ra.Lighting);
            command.Parameters.AddWithValue("@Heating", ra.Heating);
            command.Parameters.AddWithValue("@WorkingEquipment", ra.WorkingEquipment);
            command.Parameters.AddWithValue("@ElectricalWorkingEquipment", ra.ElectricalWorkingEquipment);
            command.Parameters.AddWithValue("@ChemicalAgents", ra.ChemicalAgents);
            command.Parameters.AddWithValue("@BiologicalAgents", ra.BiologicalAgents);
            command.Parameters.AddWithValue("@PhysicalFactors", ra.PhysicalFactors);
            command.Parameters.AddWithValue("@ErgonomicalFactors", ra.ErgonomicalFactors);
            command.Parameters.AddWithValue("@SanitaryFacilities", ra.SanitaryFacilities);
            command.Parameters.AddWithValue("@FirstAidEquipment", ra.FirstAidEquipment);
        }

        /// <summary>
        /// Records a new revision by incrementing RevisionNum on the RAs row, guarded by the
        /// caller's LastModified. It never begins a transaction itself. It commits the shared one
        /// only when doCommit is true and no collective transaction is open. LastModified is left
        /// unchanged, so the caller's ra stays valid for a following updateRA, which then reuses
        /// any transaction left open here.
        /// </summary>
        public static RecordUpdateStateType reviseRA(RAType ra, bool doCommit)
        {
            // An Id of zero or less returns Successful without touching the database or writing an
            // audit entry.
            if (ra.Id > 0)
            {
                try
                {
                    if (conn.State != System.Data.ConnectionState.Open) { conn.Open(); };

                    // The counter is advanced in SQL from the stored value rather than from
                    // ra.RevisionNum. Zero rows means the row changed or disappeared since it was
                    // loaded.
                    if ((sqlCommand("UPDATE RAs" +
                        "    SET RevisionNum = RevisionNum + 1" +
                        " WHERE Id = " + ra.Id.ToString() +
                        "   AND LastModified = " + ra.LastModified.ToString(), conn).ExecuteNonQuery() == 0))
                    {
                        if (transaction != null && transaction.Connection != null)
                        {
                            rollbackTransaction();
                        };

                        return RecordUpdateStateType.UpdatedByOtherUser;
                    };

                    StructureNodeType n = getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                    TaskType t = getTask(ra.LangCode, ra.TaskId);
                    // The audit text predicts the new number from the in-memory value, so
                    // RevisionNum 3 is logged as revision 4. The date uses the current culture's
                    // short date pattern.
                    DBHandler.insertAuditTrail("Create revision " + (ra.RevisionNum + 1).ToString() + " " + ra.RevisionDate.Date.ToShortDateString() + " for RA (Section " + n.Name.Replace("\"", "\"\"") + " and Task " + t.Name.Replace("\"", "\"\"") + ")");

                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null && doCommit)
                    {
                        commitTransaction();
                    };
                    return RecordUpdateStateType.Successful;
                }
                catch (Exception ex)
                {
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    };
                    if (ex.Message.Contains("duplicate values"))
                    {
                        return RecordUpdateStateType.RecordAlreadyExists;
                    }
                    else
                    {
                        return RecordUpdateStateType.Unsuccessful;
                    };
                };
            }
            else
            {
                return RecordUpdateStateType.Successful;
            }
        }

        /// <summary>
        /// Removes an RA and every row keyed to it inside one transaction, so a conflict on the
        /// final RAs delete also undoes the child deletions. Committing follows the same doCommit
        /// and collective-transaction rule as reviseRA. Any exception rolls back and returns
        /// Unsuccessful, without the duplicate-values check the other methods make.
        /// </summary>
        public static RecordUpdateStateType deleteRA(RAType ra, bool doCommit)
        {
            try
            {
                if (conn.State != System.Data.ConnectionState.Open) { conn.Open(); };

                if (transaction == null || transaction.Connection == null)
                {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                };

                // Child tables are cleared before the parent RAs row, and RAHazardMeasureLangs
                // before RAHazardMeasures, RAHazardFactors and RAHazards. Their affected-row
                // counts are ignored, so an RA with no rows in some child table deletes normally.
                sqlCommand("DELETE FROM RARevisions" +
                    "  WHERE RAId = " + ra.Id.ToString(), conn).ExecuteNonQuery();
                sqlCommand("DELETE FROM RARiskEvaluations" +
                    "  WHERE RAId = " + ra.Id.ToString(), conn).ExecuteNonQuery();
                sqlCommand("DELETE FROM RAHazardMeasureLangs" +
                    "  WHERE RAId = " + ra.Id.ToString(), conn).ExecuteNonQuery();
                sqlCommand("DELETE FROM RAHazardMeasures" +
                    "  WHERE RAId = " + ra.Id.ToString(), conn).ExecuteNonQuery();
                sqlCommand("DELETE FROM RAHazardFactors" +
                    "  WHERE RAId = " + ra.Id.ToString(), conn).ExecuteNonQuery();
                sqlCommand("DELETE FROM RAHazards" +
                    "  WHERE RAId = " + ra.Id.ToString(), conn).ExecuteNonQuery();
                sqlCommand("DELETE FROM RADetails" +
                    "  WHERE RAId = " + ra.Id.ToString(), conn).ExecuteNonQuery();

                // Only this final delete carries the LastModified check. When it matches nothing,
                // the rollback restores every child row removed above.
                if ((sqlCommand("DELETE FROM RAs" +
                    "  WHERE Id = " + ra.Id.ToString() +
                    "   AND LastModified = " + ra.LastModified.ToString(), conn).ExecuteNonQuery() == 0))
                {
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    };

                    return RecordUpdateStateType.UpdatedByOtherUser;
                };
                // Section and task come from the ra argument, because the RAs row is already
                // deleted at this point.
                StructureNodeType n = getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                TaskType t = getTask(ra.LangCode, ra.TaskId);
                DBHandler.insertAuditTrail("Delete RA for Section " + n.Name.Replace("\"", "\"\"") + " and Task " + t.Name.Replace("\"", "\"\""));

                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null && doCommit)
                {
                    commitTransaction();
                };

                return RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                };

                return RecordUpdateStateType.Unsuccessful;
            };
        }

        /// <summary>
        /// Duplicates RA raId into destSectionId under a new Id. The copy includes its RADetails
        /// rows in every language plus its hazard, factor, measure, measure-text and
        /// risk-evaluation rows. RARevisions rows are not copied, and RevisionNum restarts at 0.
        /// </summary>
        public static RecordUpdateStateType copyRA(Int32 raId, string lang, Int32 destSectionId, bool doCommit)
        {
            try
            {
                if (conn.State != System.Data.ConnectionState.Open) { conn.Open(); };
                // The source is loaded in lang only for its TaskId, SectionId and LangCode, which
                // feed the duplicate check and the audit text. The SQL below copies by raId and
                // r.Id.
                RAType r = getRA(raId, lang);
                if (r == null)
                {
                    return RecordUpdateStateType.Unsuccessful;
                };
                // Any RA returned for destSectionId and the source TaskId stops the copy with
                // RecordAlreadyExists.
                if (getRA(-1, lang, destSectionId, r.TaskId) != null)
                {
                    return RecordUpdateStateType.RecordAlreadyExists;
                };

                // The transaction begins only after both early returns, so those exits leave the
                // shared transaction untouched.
                if (transaction == null || transaction.Connection == null)
                {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                };

                // first make a copy of the RA record
                checkInsertLanguage(lang);

                Int32 newRAId = 0;
                // INSERT ... SELECT copies the remaining columns straight from the source row. It
                // replaces SectionId with destSectionId, RevisionNum with 0 and LastModified with
                // the current time.
                SQLiteCommand command = sqlCommand("INSERT INTO RAs (SectionId, RevisionNum, RevisionDate, NextRevisionDate," +
                        " TaskId, ShiftId, NumOfEmployees, LastModified)" +
                        " SELECT " + destSectionId.ToString() + ", 0, RevisionDate, NextRevisionDate," +
                        " TaskId, ShiftId, NumOfEmployees, " + EpochNow().ToString() +
                        "  FROM RAs" +
                        "  WHERE Id = " + raId.ToString(), conn);
                // Exactly one inserted row is expected. The new Id is then read from
                // SQLITE_SEQUENCE, where SQLite keeps the largest rowid handed out for an
                // AUTOINCREMENT table, and the command object is reused with new text. Every child
                // copy that follows writes newRAId as RAId and copies all languages, attachment
                // blobs and PendingChanges. Each copy stamps its own EpochNow reading, so
                // timestamps can differ across the copied tables.
                if (command.ExecuteNonQuery() == 1)
                {
                    command.CommandText = "SELECT seq FROM SQLITE_SEQUENCE WHERE name='RAs';";
                    newRAId = Convert.ToInt32(command.ExecuteScalar());
                }
                else
                {
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    };

                    return RecordUpdateStateType.Unsuccessful;
                };

                // Copy the RADetails record
                sqlCommand("INSERT INTO RADetails " +
                    "(RAId, LangCode, PreparedBy, ApprovedBy, Responsibility," +
                    " TaskDescription, TaskDescriptionFileName, TaskDescriptionFile," +
                    " MechanicalElectrical, MechanicalElectricalFileName, MechanicalElectricalFile, WorkplaceDescription, Floors," +
                    " Lighting, Heating, WorkingEquipment," +
                    " ElectricalWorkingEquipment, ChemicalAgents, BiologicalAgents, PhysicalFactors," +
                    " ErgonomicalFactors, SanitaryFacilities, FirstAidEquipment, LastModified, PendingChanges)" +
                    " SELECT " + newRAId.ToString() + ", LangCode, PreparedBy, ApprovedBy, Responsibility," +
                    " TaskDescription, TaskDescriptionFileName, TaskDescriptionFile," +
                    " MechanicalElectrical, MechanicalElectricalFileName, MechanicalElectricalFile, WorkplaceDescription, Floors," +
                    " Lighting, Heating, WorkingEquipment," +
                    " ElectricalWorkingEquipment, ChemicalAgents, BiologicalAgents, PhysicalFactors," +
                    " ErgonomicalFactors, SanitaryFacilities, FirstAidEquipment, " +
                    EpochNow().ToString() +
                    ", PendingChanges" +
                    " FROM RADetails" +
                    " WHERE RAId = " + r.Id.ToString(), conn).ExecuteNonQuery();

                // Copy the RAHazards record
                sqlCommand("INSERT INTO RAHazards" +
                    " (RAId, HazardId, LastModified)" +
                    " SELECT " + newRAId.ToString() + ", HazardId, " +
                    EpochNow().ToString() +
                    "  FROM RAHazards" +
                    "  WHERE RAHazards.RAId = " + r.Id.ToString(), conn).ExecuteNonQuery();

                // Copy the RAHazardsFactors record
                sqlCommand("INSERT INTO RAHazardFactors" +
                    " (RAId, HazardId, FactorId, LastModified)" +
                    " SELECT " + newRAId.ToString() + ", HazardId, FactorId, " +
                    EpochNow().ToString() +
                    "  FROM RAHazardFactors" +
                    "  WHERE RAId = " + r.Id.ToString(), conn).ExecuteNonQuery();

                // Copy the RAHazardsMeasure record
                sqlCommand("INSERT INTO RAHazardMeasures" +
                    " (RAId, HazardId, MeasureId, Implemented, DueDate, ResponsibleId, LastModified)" +
                    " SELECT " + newRAId.ToString() + ", HazardId, MeasureId, Implemented, DueDate, ResponsibleId, " +
                    EpochNow().ToString() +
                    "  FROM RAHazardMeasures" +
                    "  WHERE RAId = " + r.Id.ToString(), conn).ExecuteNonQuery();

                // Copy the RAHazardsMeasureLang record
                sqlCommand("INSERT INTO RAHazardMeasureLangs" +
                    " (RAId, LangCode, HazardId, MeasureId, LinkedFileName, LinkedFile, Comments, LastModified)" +
                    " SELECT " + newRAId.ToString() + ", LangCode, HazardId, MeasureId, LinkedFileName, LinkedFile, Comments, " +
                    EpochNow().ToString() +
                    "  FROM RAHazardMeasureLangs" +
                    "  WHERE RAId = " + r.Id.ToString(), conn).ExecuteNonQuery();

                // Copy the RAHazardsRiskEvaluation record
                sqlCommand("INSERT INTO RARiskEvaluations" +
                    " (RAId, HazardId, PositionId, Severity, Likelihood, Exposure," +
                    " RAObjSeverity, RAObjLikelihood, RAObjExposure, LastModified)" +
                    " SELECT " + newRAId.ToString() + ", HazardId, PositionId, Severity, Likelihood, Exposure," +
                    " RAObjSeverity, RAObjLikelihood, RAObjExposure, " +
                    EpochNow().ToString() +
                    "  FROM RARiskEvaluations" +
                    "  WHERE RAId = " + r.Id.ToString(), conn).ExecuteNonQuery();

                // These lookups run only after every copy statement. An exception from them or
                // from the audit insert still rolls back the whole copy through the catch below.
                StructureNodeType sourceSection = getCompanyNodeByNodeId(r.SectionId, r.LangCode);
                TaskType sourceTask = getTask(r.LangCode, r.TaskId);
                StructureNodeType destSection = getCompanyNodeByNodeId(destSectionId, r.LangCode);
                DBHandler.insertAuditTrail("Copy RA (Section " + sourceSection.Name.Replace("\"", "\"\"") + ", Task " + sourceTask.Name.Replace("\"", "\"\"") + ") to " + destSection.Name.Replace("\"", "\"\""));

                // Commit follows the same doCommit and collective-transaction rule as reviseRA and
                // deleteRA.
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null && doCommit)
                {
                    commitTransaction();
                };
                return RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                };
                return RecordUpdateStateType.Unsuccessful;
            };
        }

        /// <summary>
        /// Loads every RA matching the optional extraWhere, ordered by task name, with its text in
        /// lang. extraWhere is appended verbatim after WHERE on the joined query, so it may use the
        /// r1 (RAs) and r2 (task name) aliases. Each result row triggers two more queries, one for
        /// PendingChanges and one through getTextByLang.
        /// </summary>
        public static Collection<RAType> readRAs(string lang, string extraWhere = "")
        {
            Collection<RAType> items = new Collection<RAType>();
            if (conn.State != System.Data.ConnectionState.Open) { conn.Open(); };

            // An unknown language falls back to ENG before it is bound as @lang in every query
            // below.
            if (!(LanguageExistsInFile(lang)))
            {
                lang = "ENG";
            };

            // The r2 subquery picks one name per TaskId among Tasks rows whose language has
            // DisplayLang equal to @lang. An exact-language name is kept as is, while others get a
            // leading space, which sorts below letters, so MAX prefers the exact name. Example:
            // "Welding" (exact) and " Soldadura" give "Welding". If only the second exists, the
            // space-prefixed name is used and sorts first. The INNER JOIN drops RAs whose task has
            // no such name.
            string sql = "SELECT r1.Id, SectionId, RevisionNum, RevisionDate, NextRevisionDate, " +
                "       r1.TaskId, r1.ShiftId, r1.NumOfEmployees, r1.LastModified, r2.TaskName" +
                "    FROM RAs AS r1 INNER JOIN" +
                "        (SELECT Tasks.TaskId, MAX(CASE WHEN LangCode=@lang THEN Tasks.Name ELSE \" \" || Tasks.Name END) AS TaskName" +
                "           FROM Tasks INNER JOIN Languages ON Tasks.LangCode = Languages.Code" +
                "          WHERE Languages.DisplayLang = @lang" +
                "          GROUP BY Tasks.TaskId) AS r2 ON r1.TaskId = r2.TaskId ";
            if (extraWhere != "")
            {
                sql += " WHERE " + extraWhere;
            };
            sql += " ORDER BY r2.TaskName";
            SQLiteCommand command = sqlCommand(sql, conn);
            command.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // PendingChanges is matched on the exact LangCode, unlike the DisplayLang mapping
                // used for task names. It stays empty when the row is missing or the value is
                // NULL, and the command joins the shared transaction when one is live.
                Int32 raId = Convert.ToInt32(reader[0]);
                string sPendingChanges = "";
                sql = "SELECT r1.PendingChanges" +
                    "  FROM RADetails AS r1" +
                    "  WHERE r1.RAId = " + raId.ToString() +
                    " AND r1.LangCode = @lang";
                command = sqlCommand(sql, conn);
                command.Parameters.AddWithValue("@lang", lang);
                if (transaction != null && transaction.Connection != null)
                {
                    command.Transaction = transaction;
                };
                SQLiteDataReader pendingChangesReader = command.ExecuteReader();
                if (pendingChangesReader.Read())
                {
                    if (pendingChangesReader[0] != System.DBNull.Value)
                    {
                        sPendingChanges = Convert.ToString(pendingChangesReader[0]);
                    }
                };
                pendingChangesReader.Close();
                // This reverses the date encoding in updateRA. ParseExact throws on a stored value
                // not in yyyy-MM-dd form.
                DateTime revDate = Globals.MinDate;
                if (reader[3] != System.DBNull.Value)
                {
                    revDate = DateTime.ParseExact(reader[3].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                };
                DateTime nextRevDate = Globals.MinDate;
                if (reader[4] != System.DBNull.Value)
                {
                    nextRevDate = DateTime.ParseExact(reader[4].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                };

                // The constructor calls below read textFields by position, from 0 for PreparedBy
                // to 18 for FirstAidEquipment, in the order of this array. Adding or reordering a
                // column means changing both places.
                string[] textFields = DBHandler.getTextByLang(lang, "RADetails", new string[] {
                    "PreparedBy"
                    , "ApprovedBy"
                    , "Responsibility"
                    , "TaskDescription"
                    , "TaskDescriptionFileName"
                    , "MechanicalElectrical"
                    , "MechanicalElectricalFileName"
                    , "WorkplaceDescription"
                    , "Floors"
                    , "Lighting"
                    , "Heating"
                    , "WorkingEquipment"
                    , "ElectricalWorkingEquipment"
                    , "ChemicalAgents"
                    , "BiologicalAgents"
                    , "PhysicalFactors"
                    , "ErgonomicalFactors"
                    , "SanitaryFacilities"
                    , "FirstAidEquipment"
                }, "RADetails.RAId = " + raId.ToString());

                // A null result still yields an RA, with every text field empty. In both branches
                // reader[5] is TaskId, 6 ShiftId, 7 NumOfEmployees and 8 LastModified, matching
                // the SELECT list.
                if (textFields != null)
                {
                    items.Add(new RAType(Convert.ToInt32(reader[0]), Convert.ToInt32(reader[1]), Convert.ToInt32(reader[2]),
                        revDate, nextRevDate,
                        textFields[0], //prepared by
                        textFields[1], //approved by
                        Convert.ToInt32(reader[5]),
                        textFields[2], //responsibility
                        Convert.ToInt32(reader[6]), Convert.ToInt32(reader[7]),
                        textFields[3], //taskdesc
                        textFields[4], //taskdescFile
                        textFields[5], //mechelec
                        textFields[6], //mechelecFile
                        textFields[7], //workplacedesc
                        textFields[8],  //floors
                        textFields[9],  //lighting
                        textFields[10],  //heating
                        textFields[11],  //workingequipment
                        textFields[12],  //electricalworkingequipment
                        textFields[13],  //chemicalagents
                        textFields[14],  //biologicalagents
                        textFields[15],  //physicalfactors
                        textFields[16],  //ergonomicalfactors
                        textFields[17],  //sanitaryfacilities
                        textFields[18],  //firstaidequipment
                        Convert.ToInt32(reader[8]), lang, null, null, sPendingChanges));
                }
                else
                {
                    items.Add(new RAType(Convert.ToInt32(reader[0]), Convert.ToInt32(reader[1]), Convert.ToInt32(reader[2]),
                        revDate, nextRevDate,
                        "", //prepared by
                        "", //approved by
                        Convert.ToInt32(reader[5]),
                        "", //responsibility
                        Convert.ToInt32(reader[6]), Convert.ToInt32(reader[7]),
                        "", //taskdesc
                        "", //taskdescriptionfile
                        "", //mechelec
                        "", //mechelecFile
                        "", //workplacedesc
                        "",  //floors
                        "",  //lighting
                        "",  //heating
                        "",  //workingequipment
                        "",  //electricalworkingequipment
                        "",  //chemicalagents
                        "",  //biologicalagents
                        "",  //physicalfactors
                        "",  //ergonomicalfactors
                        "",  //sanitaryfacilities
                        "",  //firstaidequipment
                        Convert.ToInt32(reader[8]), lang, null, null, sPendingChanges));
                };
            };
            reader.Close();
            return items;

        }

        /// <summary>
        /// Returns the attachment held in the column pair field + "FileName" and field + "File" of
        /// an RA's RADetails row. It gives null when not connected, when no row matches or when the
        /// blob is NULL. field is concatenated into the SQL, so it must be a column prefix such as
        /// TaskDescription, which forms TaskDescriptionFileName and TaskDescriptionFile.
        /// </summary>
        public static AttachedFileType getRAAttachedFile(Int32 raId, string lang, string field)
        {
            AttachedFileType i = null;
            if (!isConnectedToDB())
            {
                return i;
            };
            if (conn.State != System.Data.ConnectionState.Open) { conn.Open(); };

            if (!(LanguageExistsInFile(lang)))
            {
                lang = "ENG";
            };

            // Among detail rows whose language maps to DisplayLang @lang, the exact language sorts
            // first through the -1 key and the others follow by DisplayOrder. Only the first row
            // is read, so the exact-language row wins when it exists.
            SQLiteCommand detailComm = sqlCommand("SELECT RADetails.Id, " + field + "FileName" +
                    "   FROM RADetails INNER JOIN Languages ON RADetails.LangCode=Languages.Code" +
                    "  WHERE RAId = " + raId.ToString() +
                    "   AND Languages.DisplayLang = @lang" +
                    "  ORDER BY CASE WHEN Languages.Code=@lang THEN -1 ELSE Languages.DisplayOrder END ", conn);
            detailComm.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader detailReader = detailComm.ExecuteReader();
            if (detailReader.Read())
            {
                // The blob is fetched by the chosen row's Id in a second query. detailReader stays
                // open meanwhile to supply the file name from column 1.
                string id = Convert.ToInt32(detailReader["Id"]).ToString();
                Object file = sqlCommand("SELECT " + field + "File" +
                    "   FROM RADetails" +
                    "  WHERE Id = " + id, conn).ExecuteScalar();
                // A missing or NULL blob leaves the result null, even when a file name is stored.
                if ((file != null) && file.GetType() != typeof(System.DBNull))
                {
                    byte[] f = (byte[])file;
                    i = new AttachedFileType(detailReader[1].ToString(), f);
                }
            };
            detailReader.Close();
            return i;
        }
    }
}
