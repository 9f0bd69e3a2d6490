/*
 * Reads and maintains the reference data behind risk assessment: hazard measures and the severity,
 * likelihood, exposure and risk-rating scales, each stored as one row per language. Every method
 * works through the shared static connection `conn` and opens it on demand. Each method reports
 * its outcome as a RecordUpdateStateType. Inserts run inside the shared `transaction` and commit
 * it only when no collective transaction is open. Updates use the stored LastModified stamp to
 * detect concurrent edits. Deletes first refuse values still referenced by risk assessments, and
 * every successful change is written to the audit trail.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows.Forms;


namespace RAM
{
    public partial class DBHandler
    {
        #region Measures

        /// <summary>
        /// Reports whether the hazard/measure pair appears in RAHazardMeasures, meaning a risk
        /// assessment uses it. When a row is found it also sets lastErrorMessage, so a caller that
        /// gets true can show that text without building its own message.
        /// </summary>
        public static bool hazardMeasureIsUsed(int hazardId, int measureId)
        {
            bool measureIsUsed = false;

            try
            {
                // The connection is shared by every method in the class and may have been closed
                // elsewhere, so each entry point reopens it before running SQL.
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // Check if measure exists in RAHazardMeasures
                SQLiteDataReader hmReader = sqlCommand("SELECT MeasureId " +
                        " FROM RAHazardMeasures " +
                        " WHERE HazardId = " + hazardId +
                        " AND MeasureId = " + measureId,
                    conn).ExecuteReader();

                // One row is enough to prove the measure is in use, so only the first Read is
                // checked.
                if (hmReader.Read())
                {
                    lastErrorMessage = RAM.Utils.AppMessage("52");
                    measureIsUsed = true;
                }
                hmReader.Close();
                return measureIsUsed;
            }
            catch (Exception)
            {
                // Any failure, such as a lost connection or a bad table, is reported as "in use".
                // Callers then refuse the delete rather than remove a measure whose use could not
                // be checked.
                lastErrorMessage = RAM.Utils.AppMessage("4");
                return true;
            }
        }

        /// <summary>
        /// Deletes one language row of a hazard measure. The usage check only matters when this is
        /// the last language row for the hazard/measure pair, because other rows keep the measure
        /// alive. The delete also matches the caller's LastModified stamp. A stamp that no longer
        /// matches means someone else changed or removed the row, and the method returns
        /// UpdatedByOtherUser instead of deleting newer data.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType deleteHazardMeasure(RAMTypes.HazardMeasureType hazardMeasure)
        {
            bool deleteMeasure = true;
            try
            {
                // always check connection before issuing command
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // Check to see if only the selected language has been used for measure
                SQLiteCommand langCommand = sqlCommand("SELECT 1 " +
                        "  FROM HazardMeasures " +
                        " WHERE HazardId = " + hazardMeasure.HazardId +
                        "   AND MeasureId = " + hazardMeasure.MeasureId +
                        "   AND LangCode <> @langCode",
                    conn);
                // The language code is bound as a parameter, while the numeric ids are
                // concatenated directly into the SQL text.
                langCommand.Parameters.AddWithValue("@langCode", hazardMeasure.LangCode);
                SQLiteDataReader measureReader = langCommand.ExecuteReader();
                // Any row in another language means the pair survives this delete, so the
                // RAHazardMeasures check is skipped. For example, deleting the FRA row while an
                // ENG row exists removes only the FRA row, even if an assessment uses the measure.
                if (measureReader.Read()) // safeguard is just for selected language is included
                {
                    deleteMeasure = false;
                }
                measureReader.Close();

                // Check if measure exists in RAHazardMeasures
                if (deleteMeasure)
                {
                    if (hazardMeasureIsUsed(hazardMeasure.HazardId, hazardMeasure.MeasureId))
                    {
                        // lastErrorMessage was already set by hazardMeasureIsUsed, which also
                        // returns true if its own query failed.
                        return RAMTypes.RecordUpdateStateType.CannotDelete;
                    }
                }

                // Remove measure from table
                SQLiteCommand deleteCommand = sqlCommand("DELETE FROM HazardMeasures" +
                        " WHERE HazardId = " + hazardMeasure.HazardId +
                        "   AND MeasureId = " + hazardMeasure.MeasureId +
                        "   AND LangCode = @langCode" +
                        "   AND LastModified = " + hazardMeasure.LastModified,
                    conn);
                deleteCommand.Parameters.AddWithValue("@langCode", hazardMeasure.LangCode);
                // Only the exact language row carrying the caller's LastModified value is removed,
                // so at most that one row is affected.
                int recordsAffected = deleteCommand.ExecuteNonQuery();

                // Zero rows means the stamp or row no longer matches what the caller read. That
                // happens when another user edited or deleted it first.
                if (recordsAffected == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                // Double quotes in the name are doubled before being written to the audit trail,
                // in the same way as every other audit entry in this class.
                insertAuditTrail("Delete Measure: " + hazardMeasure.Name.Replace("\"", "\"\""));
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                // Errors are swallowed and reported only as Unsuccessful. lastErrorMessage is left
                // as it was.
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// Returns the highest MeasureId recorded for a hazard, or 0 when there is none, so a
        /// caller can add 1 to get the next id. For example, measures 1, 2 and 5 give 5. This
        /// method has no try/catch, so database errors reach the caller.
        /// </summary>
        public static int getMaxHazardMeasureId(int hazardId)
        {
            int maxId = 0;
            // Ids of zero or below skip the query entirely and yield 0.
            if (hazardId > 0)
            {
                // always check connection before issuing command
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // derive max measure id for specific hazard
                SQLiteDataReader idReader = sqlCommand("SELECT MAX(MeasureId)" +
                         "  FROM HazardMeasures " +
                        " WHERE HazardId = " + hazardId, conn).ExecuteReader();
                // MAX over no rows returns one row holding NULL rather than no row, so both checks
                // are needed before converting. Without the NULL check, Convert.ToInt32 would fail
                // for a hazard with no measures.
                if (idReader.Read() && !idReader.IsDBNull(0))
                {
                    maxId = Convert.ToInt32(idReader[0]);
                }
                idReader.Close();
            }
            return maxId;
        }

        #endregion Measures
        #region Severity

        /// <summary>
        /// Returns one SeverityType per severity value, choosing the best available language row
        /// for each. The query returns every language row whose language is displayed under the
        /// requested language. It puts the requested language first within each severity value and
        /// orders the others by DisplayOrder. The loop then keeps the first complete row per value.
        /// </summary>
        public static Collection<RAMTypes.SeverityType> readSeverities(string lang)
        {
            Collection<RAMTypes.SeverityType> items = new Collection<RAMTypes.SeverityType>();

            // always check connection before issuing command
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            // run through severities and populate collection
            if (!LanguageExistsInFile(lang))
            {
                // Unknown languages fall back to ENG, so the query always runs against a language
                // code.
                lang = "ENG";
            }
            // The CASE gives rows in the requested language the sort key -1, which places them
            // ahead of every DisplayOrder value within the same severity. Rows with equal Severity
            // come out consecutively, and the de-duplicating loop below depends on that.
            SQLiteCommand sCommand = sqlCommand("SELECT" +
                    " s1.Id, s1.LangCode, s1.Severity, s1.Assessment," +
                    " s1.Description, s1.LastModified" +
                    "  FROM " + Globals.severitiesTable + " AS s1" +
                    " INNER JOIN Languages ON s1.LangCode = Languages.Code" +
                    " WHERE Languages.DisplayLang = @lang" +
                    " ORDER BY s1.Severity, CASE WHEN Languages.Code = @lang THEN -1 " +
                    " ELSE Languages.DisplayOrder END ", conn);
            sCommand.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader sReader = sCommand.ExecuteReader();
            // -1 acts as "no severity taken yet". The first row therefore always qualifies,
            // provided no stored severity is -1.
            int severity = -1;
            while (sReader.Read())
            {
                // one severity across multiple languages
                int sevRating = Convert.ToInt32(sReader[2]);
                // Only the first acceptable row for each severity value is kept, and later
                // language rows for the same value are skipped.
                if (severity != sevRating)
                {
                    // A row missing Assessment or Description is passed over without recording the
                    // value. The next language row for the same severity can then be used instead.
                    // Example: severity 3 with a NULL description in the requested language and a
                    // complete row in the next language yields that next row.
                    if (sReader[3] != DBNull.Value && sReader[4] != DBNull.Value)
                    {
                        items.Add(new RAMTypes.SeverityType(Convert.ToInt32(sReader[0]), sReader[1].ToString(), sevRating,
                            sReader[3].ToString(), sReader[4].ToString(), Convert.ToInt32(sReader[5])));
                        severity = sevRating;
                    }
                }
            }
            sReader.Close();

            return items;
        }

        /// <summary>
        /// Adds one language row for a severity value and returns its new Id and LastModified
        /// through out parameters. Both stay 0/now when the insert fails. The language record is
        /// ensured first, inside the same transaction, so a rollback discards both.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType insertSeverity(int severity, string lang, string assessment, string description, out int id, out int lastModified)
        {
            // The stamp is taken once and written into the row. The caller then holds exactly the
            // value that a later update or delete must match.
            lastModified = EpochNow();
            id = 0;

            // run sql command
            try
            {
                // always check connection before issuing command
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // transactions are used to cover updates to multiple tables
                if (transaction == null || transaction.Connection == null)
                {
                    // A transaction is started only when none is held or the held one no longer
                    // has a connection. A transaction already opened by a caller batching several
                    // changes is reused.
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }

                // manage creation of records in languages table
                checkInsertLanguage(lang);

                // insert new severity
                SQLiteCommand sqlComm = sqlCommand("INSERT INTO " + Globals.severitiesTable +
                    " (LangCode, Severity, Assessment, Description, LastModified)" +
                    " VALUES (@lang, " + severity + ", @assessment, @description, " + lastModified + ")", conn);
                sqlComm.Parameters.AddWithValue("@lang", lang);
                sqlComm.Parameters.AddWithValue("@assessment", assessment);
                sqlComm.Parameters.AddWithValue("@description", description);
                // Exactly one affected row counts as success. Any other count is treated as a
                // failed insert and rolled back.
                if (sqlComm.ExecuteNonQuery() == 1)
                {
                    // return unique auto generated Id for record
                    sqlComm.Parameters.Clear();
                    // The command object is reused for a second query without parameters, so the
                    // old bindings are cleared first. SQLITE_SEQUENCE holds the last AUTOINCREMENT
                    // value used for each table, which here is the Id just assigned inside this
                    // transaction.
                    sqlComm.CommandText = "SELECT seq FROM SQLITE_SEQUENCE WHERE name='" + Globals.severitiesTable + "';";
                    id = Convert.ToInt32(sqlComm.ExecuteScalar());

                    insertAuditTrail("Insert Severity: " + assessment.Replace("\"", "\"\""));

                    // Inside a collective transaction the commit is left to whoever opened it, so
                    // several inserts can succeed or fail together.
                    if (!collectiveTransactionOpen)
                    {
                        if (transaction != null && transaction.Connection != null)
                        {
                            commitTransaction();
                        }
                    }
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
                else
                {
                    // This rollback also runs when a collective transaction is open. It then
                    // discards the earlier work in that shared transaction too.
                    if (transaction != null && transaction.Connection != null)
                    {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failure inside checkInsertLanguage, rolls back the
                // shared transaction before the status is chosen.
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                // The error is classified by matching text in the exception message. A message
                // without that phrase becomes Unsuccessful.
                if (ex.Message.Contains("duplicate values")) // unique index failed
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }

        /// <summary>
        /// Rewrites the severity value, assessment and description of one row by Id, using
        /// optimistic concurrency. The row is changed only if its LastModified still equals the
        /// value the caller read. The new stamp comes back through lastModified and should replace
        /// the caller's copy only on Successful. No transaction is opened here.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType updateSeverity(RAMTypes.SeverityType severity, out int lastModified)
        {
            // lastModified is assigned before the try because an out parameter must be set on
            // every path. It therefore holds a fresh stamp even when the update fails.
            lastModified = EpochNow();
            // run sql command
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // update severity in database
                SQLiteCommand updateCommand = sqlCommand("UPDATE " + Globals.severitiesTable +
                        "   SET Severity = " + severity.Severity +
                        "     , Assessment = @assessment" +
                        "     , Description = @description" +
                        "     , LastModified = " + lastModified +
                        " WHERE Id = " + severity.Id +
                        "   AND LastModified = " + severity.LastModified, conn);
                updateCommand.Parameters.AddWithValue("@assessment", severity.Assessment);
                updateCommand.Parameters.AddWithValue("@description", severity.Description);
                // Zero rows means the Id is gone or its LastModified moved on. For example, a row
                // read with stamp 100 and since saved by another user as 150 no longer matches.
                if (updateCommand.ExecuteNonQuery() == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Update Severity: " + severity.Assessment.Replace("\"", "\"\""));
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception ex)
            {
                // Unlike the insert methods, nothing is rolled back here because this method does
                // not touch the shared transaction.
                if (ex.Message.Contains("duplicate values")) // unique index failed
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }

        /// <summary>
        /// Deletes every language row holding this severity value, but only when no risk evaluation
        /// uses it as either its severity or its RAObjSeverity. This delete matches the value
        /// across all languages, not the Id and LastModified of one row.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType deleteSeverity(RAMTypes.SeverityType severity)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // Check if severity exists in Risk
                SQLiteDataReader raReader = sqlCommand("SELECT Severity" +
                        "  FROM RARiskEvaluations" +
                        " WHERE Severity = " + severity.Severity +
                        " OR RAObjSeverity = " + severity.Severity,
                    conn).ExecuteReader();

                // The reader is closed on both branches before leaving, so the connection has no
                // open reader when the DELETE runs.
                if (raReader.Read())
                {
                    raReader.Close();
                    lastErrorMessage = RAM.Utils.AppMessage("57");
                    return RAMTypes.RecordUpdateStateType.CannotDelete;
                }
                raReader.Close();

                // Remove severity from database
                if (sqlCommand("DELETE FROM " + Globals.severitiesTable +
                    " WHERE Severity = " + severity.Severity, conn).ExecuteNonQuery() == 0)
                {
                    // Zero rows means no row with this severity value remained to delete.
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Delete Severity: " + severity.Assessment.Replace("\"", "\"\""));
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }

        #endregion Severity
        #region Likelihood

        /// <summary>
        /// Builds one LikelihoodType per likelihood value, following the same language fallback and
        /// ordering as readSeverities.
        /// </summary>
        public static Collection<RAMTypes.LikelihoodType> readLikelihood(string lang)
        {
            Collection<RAMTypes.LikelihoodType> items = new Collection<RAMTypes.LikelihoodType>();

            // always check connection before issuing command
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            // run through likelihoods and populate collection
            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            SQLiteCommand lCommand = sqlCommand("SELECT" +
                    " l.Id, l.LangCode, l.Likelihood, l.Assessment," +
                    " l.Description, l.LastModified" +
                    "  FROM " + Globals.likelihoodTable + " AS l" +
                    " INNER JOIN Languages ON l.LangCode = Languages.Code" +
                    " WHERE Languages.DisplayLang = @lang" +
                    " ORDER BY l.Likelihood, CASE WHEN Languages.Code = @lang THEN -1 " +
                    " ELSE Languages.DisplayOrder END ", conn);
            lCommand.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader lReader = lCommand.ExecuteReader();
            // -1 is the "nothing taken yet" sentinel, so the first row always starts a new
            // likelihood value.
            int likelihood = -1;
            while (lReader.Read())
            {
                // one Likelihood across multiple languages
                int likValue = Convert.ToInt32(lReader[2]);
                if (likelihood != likValue)
                {
                    // Incomplete rows are skipped without recording the value, so a later language
                    // row for the same likelihood can still supply it.
                    if (lReader[3] != DBNull.Value && lReader[4] != DBNull.Value)
                    {
                        items.Add(new RAMTypes.LikelihoodType(Convert.ToInt32(lReader[0]), lReader[1].ToString(), likValue,
                                lReader[3].ToString(), lReader[4].ToString(), Convert.ToInt32(lReader[5])));
                        likelihood = likValue;
                    }
                }
            }
            lReader.Close();

            return items;
        }

        /// <summary>
        /// Inserts one language row for a likelihood value in the shared transaction. It returns
        /// the new Id and LastModified, and leaves the commit to a caller that has a collective
        /// transaction open.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType insertLikelihood(int likelihood, string lang, string assessment, string description, out int id, out int lastModified)
        {
            lastModified = EpochNow();
            id = 0;

            // run sql command
            try
            {
                // always check connection before issuing command
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // transactions are used to cover updates to multiple tables
                if (transaction == null || transaction.Connection == null)
                {
                    // Reuses a caller's open transaction. Otherwise it starts one that covers both
                    // the language record and the new likelihood row.
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }

                // manage creation of records in languages table
                checkInsertLanguage(lang);

                // insert new likelihood
                SQLiteCommand sqlComm = sqlCommand("INSERT INTO " + Globals.likelihoodTable +
                    " (LangCode, Likelihood, Assessment, Description, LastModified)" +
                    " VALUES (@lang, " + likelihood + ", @assessment, @description, " + lastModified + ")", conn);
                sqlComm.Parameters.AddWithValue("@lang", lang);
                sqlComm.Parameters.AddWithValue("@assessment", assessment);
                sqlComm.Parameters.AddWithValue("@description", description);
                if (sqlComm.ExecuteNonQuery() == 1)
                {
                    // return unique auto generated Id for record
                    sqlComm.Parameters.Clear();
                    // Parameters were cleared because this follow-up query has none. The sequence
                    // value read here is the AUTOINCREMENT Id just assigned to the likelihood
                    // table.
                    sqlComm.CommandText = "SELECT seq FROM SQLITE_SEQUENCE WHERE name='" + Globals.likelihoodTable + "';";
                    id = Convert.ToInt32(sqlComm.ExecuteScalar());

                    insertAuditTrail("Insert Likelihood: " + assessment.Replace("\"", "\"\""));

                    // The commit happens here only for a standalone insert. Batched inserts are
                    // committed by the code that opened the collective transaction.
                    if (!collectiveTransactionOpen)
                    {
                        if (transaction != null && transaction.Connection != null)
                        {
                            commitTransaction();
                        }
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
                // Rolls back before classifying the error, so a duplicate also leaves no language
                // record behind from this call.
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) // unique index failed
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }

        /// <summary>
        /// Updates one likelihood row by Id, using the caller's LastModified as a concurrency
        /// check. The outgoing lastModified is meaningful only when the result is Successful.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType updateLikelihood(RAMTypes.LikelihoodType likelihood, out int lastModified)
        {
            lastModified = EpochNow();
            // run sql command
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // update likelihood in database
                SQLiteCommand updateCommand = sqlCommand("UPDATE " + Globals.likelihoodTable +
                        "   SET Likelihood = " + likelihood.Likelihood +
                        "     , Assessment = @assessment" +
                        "     , Description = @description" +
                        "     , LastModified = " + lastModified +
                        " WHERE Id = " + likelihood.Id +
                        "   AND LastModified = " + likelihood.LastModified, conn);
                updateCommand.Parameters.AddWithValue("@assessment", likelihood.Assessment);
                updateCommand.Parameters.AddWithValue("@description", likelihood.Description);
                // No matching row, because it was deleted or re-stamped by another user, is
                // reported as UpdatedByOtherUser rather than as an error.
                if (updateCommand.ExecuteNonQuery() == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Update Likelihood: " + likelihood.Assessment.Replace("\"", "\"\""));
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("duplicate values")) // unique index failed
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }

        /// <summary>
        /// Removes every language row of a likelihood value unless a risk evaluation uses it in
        /// Likelihood or RAObjLikelihood. The refusal message is built here with string.Format, not
        /// taken from the application message table.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType deleteLikelihood(RAMTypes.LikelihoodType likelihood)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // Check if likelihood exists in Risk
                SQLiteDataReader raReader = sqlCommand("SELECT Likelihood" +
                        "  FROM RARiskEvaluations" +
                        " WHERE Likelihood = " + likelihood.Likelihood +
                        " OR RAObjLikelihood = " + likelihood.Likelihood,
                    conn).ExecuteReader();

                // One referencing evaluation is enough to block the delete, so only the first row
                // is read.
                if (raReader.Read())
                {
                    raReader.Close();
                    lastErrorMessage = string.Format("Cannot delete {0} because it is used in {1}s.", "Likelihood", "RA");
                    return RAMTypes.RecordUpdateStateType.CannotDelete;
                }
                raReader.Close();

                // Remove likelihood from database
                if (sqlCommand("DELETE FROM " + Globals.likelihoodTable +
                        "  WHERE Likelihood = " + likelihood.Likelihood,
                    conn).ExecuteNonQuery() == 0)
                {
                    // Matches on the likelihood value alone, so all language rows for it go at
                    // once. Zero rows means none were left.
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Delete Likelihood: " + likelihood.Assessment.Replace("\"", "\"\""));
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }

        #endregion Likelihood
        #region Exposure

        /// <summary>
        /// Returns one ExposureType per exposure value, preferring the requested language's row and
        /// then other languages by DisplayOrder, with ENG used for unknown languages.
        /// </summary>
        public static Collection<RAMTypes.ExposureType> readExposures(string lang)
        {
            Collection<RAMTypes.ExposureType> items = new Collection<RAMTypes.ExposureType>();

            // always check connection before issuing command
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            // run through exposures and populate collection
            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            SQLiteCommand eCommand = sqlCommand("SELECT" +
                    " s1.Id, s1.LangCode, s1.Exposure, s1.Assessment," +
                    " s1.Description, s1.LastModified" +
                    "  FROM " + Globals.exposuresTable + " AS s1" +
                    " INNER JOIN Languages ON s1.LangCode = Languages.Code" +
                    " WHERE Languages.DisplayLang = @lang" +
                    " ORDER BY s1.Exposure, CASE WHEN Languages.Code = @lang THEN -1 " +
                    " ELSE Languages.DisplayOrder END ", conn);
            eCommand.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader eReader = eCommand.ExecuteReader();
            int expRating = -1;
            while (eReader.Read())
            {
                // Column 2 is converted again on each use here rather than held in a local as in
                // the other read methods. The logic is the same: only the first complete row per
                // exposure value is kept.
                if (expRating != Convert.ToInt32(eReader[2]))
                {
                    // When Assessment or Description is NULL, expRating is left unchanged, so the
                    // next language row for this exposure is still eligible.
                    if (eReader[3] != DBNull.Value && eReader[4] != DBNull.Value)
                    {
                        items.Add(new RAMTypes.ExposureType(Convert.ToInt32(eReader[0]), eReader[1].ToString(), Convert.ToInt32(eReader[2]),
                                eReader[3].ToString(), eReader[4].ToString(), Convert.ToInt32(eReader[5])));
                        expRating = Convert.ToInt32(eReader[2]);
                    }
                }
            }
            eReader.Close();

            return items;
        }

        /// <summary>
        /// Inserts one language row for an exposure value and returns its generated Id and stamp.
        /// It follows the same transaction, audit and commit rules as the other insert methods in
        /// this class.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType insertExposure(int exposure, string lang, string assessment, string description, out int id, out int lastModified)
        {
            lastModified = EpochNow();
            id = 0;

            // run sql command
            try
            {
                // always check connection before issuing command
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // transactions are used to cover updates to multiple tables
                if (transaction == null || transaction.Connection == null)
                {
                    // Either joins the caller's open transaction or starts a new one, so the
                    // language check and the insert commit or roll back together.
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }

                // manage creation of records in languages table
                checkInsertLanguage(lang);

                // insert new exposure
                SQLiteCommand sqlComm = sqlCommand("INSERT INTO " + Globals.exposuresTable +
                    " (LangCode, Exposure, Assessment, Description, LastModified)" +
                    " VALUES (@lang, " + exposure + ", @assessment, @description, " + lastModified + ")", conn);
                sqlComm.Parameters.AddWithValue("@lang", lang);
                sqlComm.Parameters.AddWithValue("@assessment", assessment);
                sqlComm.Parameters.AddWithValue("@description", description);
                if (sqlComm.ExecuteNonQuery() == 1)
                {
                    // return unique auto generated Id for record
                    sqlComm.Parameters.Clear();
                    // Reads the AUTOINCREMENT sequence for the exposures table after clearing the
                    // insert's parameters. The value is the Id just given to the new row.
                    sqlComm.CommandText = "SELECT seq FROM SQLITE_SEQUENCE WHERE name='" + Globals.exposuresTable + "';";
                    id = Convert.ToInt32(sqlComm.ExecuteScalar());

                    insertAuditTrail("Insert Exposure: " + assessment.Replace("\"", "\"\""));

                    // When a collective transaction is open, this insert stays uncommitted until
                    // its owner commits.
                    if (!collectiveTransactionOpen)
                    {
                        if (transaction != null && transaction.Connection != null)
                        {
                            commitTransaction();
                        }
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
                // The rollback runs even inside a collective transaction, which also undoes
                // earlier changes made in it.
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) // unique index failed
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }

        /// <summary>
        /// Rewrites one exposure row by Id only if its LastModified is unchanged since the caller
        /// read it. The new stamp comes back through lastModified.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType updateExposure(RAMTypes.ExposureType exposure, out int lastModified)
        {
            lastModified = EpochNow();
            // run sql command
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // update Exposure in database
                SQLiteCommand updateCommand = sqlCommand("UPDATE " + Globals.exposuresTable +
                        "   SET Exposure = " + exposure.Exposure +
                        "     , Assessment = @assessment" +
                        "     , Description = @description" +
                        "     , LastModified = " + lastModified +
                        " WHERE Id = " + exposure.Id +
                        "   AND LastModified = " + exposure.LastModified, conn);
                updateCommand.Parameters.AddWithValue("@assessment", exposure.Assessment);
                updateCommand.Parameters.AddWithValue("@description", exposure.Description);
                // Zero affected rows means the stamp or Id no longer matches, and this is reported
                // as a concurrent change.
                if (updateCommand.ExecuteNonQuery() == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Update Exposure: " + exposure.Assessment.Replace("\"", "\"\""));
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("duplicate values")) // unique index failed
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }

        /// <summary>
        /// Deletes all language rows for an exposure value unless a risk evaluation references it
        /// in Exposure or RAObjExposure. In that case lastErrorMessage is set and CannotDelete is
        /// returned.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType deleteExposure(RAMTypes.ExposureType exposure)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // Check if exposure exists in Risk
                SQLiteDataReader raReader = sqlCommand("SELECT Exposure" +
                        "  FROM RARiskEvaluations" +
                        " WHERE Exposure = " + exposure.Exposure +
                        " OR RAObjExposure = " + exposure.Exposure,
                    conn).ExecuteReader();
                // The reader is closed on both paths before the method either returns or issues
                // the DELETE.
                if (raReader.Read())
                {
                    raReader.Close();
                    lastErrorMessage = RAM.Utils.AppMessage("59f");
                    return RAMTypes.RecordUpdateStateType.CannotDelete;
                }
                raReader.Close();

                // Remove exposure from database
                if (sqlCommand("DELETE FROM " + Globals.exposuresTable +
                        "  WHERE Exposure = " + exposure.Exposure,
                    conn).ExecuteNonQuery() == 0)
                {
                    // The DELETE matches on the exposure value only. Zero rows means it was
                    // already removed.
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Delete Exposure: " + exposure.Assessment.Replace("\"", "\"\""));
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }

        #endregion Exposure
        #region RiskRating

        /// <summary>
        /// Returns one RiskRatingType per LevelId, preferring the requested language's row and then
        /// other languages by DisplayOrder. Each entry carries the FromRisk–ToRisk range that the
        /// level covers.
        /// </summary>
        public static Collection<RAMTypes.RiskRatingType> readRiskRating(string lang)
        {
            Collection<RAMTypes.RiskRatingType> items = new Collection<RAMTypes.RiskRatingType>();

            // always check connection before issuing command
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            // run through ratings and populate collection
            if (!LanguageExistsInFile(lang))
            {
                lang = "ENG";
            }
            // Ordering by LevelId keeps all language rows of one level together. The requested
            // language sorts first, at -1, within each level.
            SQLiteCommand rCommand = sqlCommand("SELECT r1.Id, r1.LangCode, r1.LevelId, r1.RiskLevel," +
                    " r1.ColorId, r1.Description, r1.LastModified, r1.FromRisk, r1.ToRisk" +
                    "   FROM " + Globals.riskratingTable + " AS r1" +
                    " INNER JOIN Languages ON r1.LangCode = Languages.Code" +
                    "        WHERE Languages.DisplayLang = @lang" +
                    "        ORDER BY r1.LevelId, CASE WHEN Languages.Code = @lang THEN -1 " +
                    " ELSE Languages.DisplayOrder END ", conn);
            rCommand.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader rReader = rCommand.ExecuteReader();
            int levelId = -1;
            while (rReader.Read())
            {
                // one RiskRating across multiple languages
                int levRating = Convert.ToInt32(rReader[2]);
                if (levelId != levRating)
                {
                    // A row needs RiskLevel and Description to be used. ColorId and LastModified
                    // are converted without a NULL check, so they are expected to be present.
                    if (rReader[3] != DBNull.Value && rReader[5] != DBNull.Value)
                    {
                        // The constructor takes Id, LangCode, LevelId, FromRisk, ToRisk,
                        // RiskLevel, ColorId, Description and LastModified, which is not the
                        // column order. A NULL FromRisk or ToRisk becomes 0.
                        items.Add(new RAMTypes.RiskRatingType(Convert.ToInt32(rReader[0]), rReader[1].ToString(),
                                Convert.ToInt32(rReader[2]),
                                rReader[7] != DBNull.Value ? Convert.ToInt32(rReader[7]) : 0,
                                rReader[8] != DBNull.Value ? Convert.ToInt32(rReader[8]) : 0,
                                rReader[3].ToString(), Convert.ToInt32(rReader[4]),
                                rReader[5].ToString(), Convert.ToInt32(rReader[6])));
                        levelId = levRating;
                    }
                }
            }
            rReader.Close();

            return items;
        }

        /// <summary>
        /// Inserts one language row of a risk level, storing its numeric range and colour with its
        /// text. It returns the generated Id and LastModified, and uses the same shared-transaction
        /// rules as the other insert methods.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType insertRiskRating(string lang, int levelId, int fromRisk, int toRisk,
                string level, int color, string description, out int id, out int lastModified)
        {
            lastModified = EpochNow();
            id = 0;

            // run sql command
            try
            {
                // always check connection before issuing command
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // transactions are used to cover updates to multiple tables
                if (transaction == null || transaction.Connection == null)
                {
                    // Joins an open transaction or starts one, so the language record and the
                    // rating row are committed or rolled back together.
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                }

                // manage creation of records in languages table
                checkInsertLanguage(lang);

                // insert new Risk Rating
                SQLiteCommand sqlComm = sqlCommand("INSERT INTO " + Globals.riskratingTable +
                    " (LangCode, LevelId, RiskLevel, ColorId, Description, LastModified, FromRisk, ToRisk)" +
                    " VALUES (@lang, " + levelId + ", @level, " + color + ", @description, "
                    + lastModified + ", " + fromRisk + ", " + toRisk + ")", conn);
                sqlComm.Parameters.AddWithValue("@lang", lang);
                sqlComm.Parameters.AddWithValue("@level", level);
                sqlComm.Parameters.AddWithValue("@description", description);
                // Only a single affected row is success. Anything else rolls back and returns
                // Unsuccessful.
                if (sqlComm.ExecuteNonQuery() == 1)
                {
                    // return unique auto generated Id for record
                    sqlComm.Parameters.Clear();
                    // The sequence value for the risk-rating table is the AUTOINCREMENT Id
                    // assigned by the insert above.
                    sqlComm.CommandText = "SELECT seq FROM SQLITE_SEQUENCE WHERE name='" + Globals.riskratingTable + "';";
                    id = Convert.ToInt32(sqlComm.ExecuteScalar());

                    insertAuditTrail("Insert Risk Rating: " + level.Replace("\"", "\"\""));

                    // The commit is skipped inside a collective transaction so that the caller can
                    // commit a set of levels at once.
                    if (!collectiveTransactionOpen)
                    {
                        if (transaction != null && transaction.Connection != null)
                        {
                            commitTransaction();
                        }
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
                // Every exception rolls back the shared transaction first. The message text then
                // decides between RecordAlreadyExists and Unsuccessful.
                if (transaction != null && transaction.Connection != null)
                {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) // unique index failed
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }

        /// <summary>
        /// Rewrites all fields of one risk-rating row, including its range and colour, by Id. It
        /// succeeds only if the row's LastModified still matches the value held in `rating`. The
        /// fresh stamp returned through lastModified should replace the caller's copy only on
        /// Successful.
        /// </summary>
        public static RAMTypes.RecordUpdateStateType updateRiskRating(RAMTypes.RiskRatingType rating, out int lastModified)
        {
            lastModified = EpochNow();
            // run sql command
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // update RiskRating in database
                SQLiteCommand updateCommand = sqlCommand("UPDATE " + Globals.riskratingTable +
                        "   SET FromRisk = " + rating.FromRisk +
                        "     , ToRisk = " + rating.ToRisk +
                        "     , LevelId = " + rating.LevelId +
                        "     , RiskLevel = @level" +
                        "     , ColorId = " + rating.Color +
                        "     , Description = @description" +
                        "     , LastModified = " + lastModified +
                        " WHERE Id = " + rating.Id +
                        "   AND LastModified = " + rating.LastModified, conn);
                updateCommand.Parameters.AddWithValue("@level", rating.Level);
                updateCommand.Parameters.AddWithValue("@description", rating.Description);
                // Zero rows means another user changed or deleted the row after it was read, so
                // nothing is overwritten.
                if (updateCommand.ExecuteNonQuery() == 0)
                {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Update Risk Rating: " + rating.Level.Replace("\"", "\"\""));
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception ex)
            {
                // No transaction is involved, so the error is only classified. A message
                // mentioning duplicate values gives RecordAlreadyExists.
                if (ex.Message.Contains("duplicate values")) // unique index failed
                {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                else
                {
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
        }

        #endregion RiskRating
    }
}
