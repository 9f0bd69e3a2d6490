using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data;
using System.Collections.ObjectModel;
using System.Globalization;

namespace RAM
{
    public partial class DBHandler
    {

        /// <summary> Function to delete a risk evaluation from an RA </summary>
        /// <param name="eval"> Evaluation to be deleted </param>
        /// <returns>           unsuccessful, or external update (concurrent modification), or successful </returns>
        public static RAMTypes.RecordUpdateStateType deleteRARiskEvaluation(RAMTypes.RARiskEvaluationType eval)
        {
            try
            {
                if(conn.State != ConnectionState.Open)
                    conn.Open();
                // Matching LastModified as well as the key acts as an optimistic lock: zero rows
                // deleted means the row changed or vanished since it was read, reported as a
                // concurrent update, not as a failure.
                if (sqlCommand("DELETE FROM RARiskEvaluations " +
                        " WHERE RAId = " + eval.RAId.ToString() +
                        "   AND HazardId = " + eval.HazardId.ToString() +
                        "   AND PositionId = " + eval.PositionId.ToString() +
                        "   AND LastModified = " + eval.LastModified.ToString(), conn).ExecuteNonQuery() == 0)
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                
                // The deletion is already done; these lookups only build the audit text, and an
                // exception here returns Unsuccessful even though the row is gone.
                RAMTypes.RAType ra = getRA(eval.RAId, "ENG");
                RAMTypes.StructureNodeType companyNode = getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                RAMTypes.TaskType task = getTask(ra.LangCode, ra.TaskId);
                // Double quotes in names are doubled so the audit text stays intact inside a
                // double-quoted string.
                DBHandler.insertAuditTrail("Delete Evaluation from RA (Section " + companyNode.Name.Replace("\"", "\"\"") + 
                                                            ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }



        /// <summary> Function to get maximum risk level for an RA </summary>
        /// <param name="raId">     Id of RA to search for </param>
        /// <param name="lang">     Language to search texts for </param>
        /// <returns>               Risk result with maximum result </returns>
        public static RAMTypes.RiskResultType getMaxRiskLevelForRA(Int32 raId, String lang)
        {
            RAMTypes.RiskResultType riskResult = null;
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Rows are sorted by LevelId descending so the first row read carries the highest
            // level; only that row is used.
            String sqlStatement = "SELECT " + Globals.riskratingTable + ".LevelId, " + Globals.riskratingTable + ".RiskLevel, " + Globals.riskratingTable + ".ColorId " +
                                    "  FROM ((RARiskEvaluations INNER JOIN RiskResults" +
                                    "          ON RARiskEvaluations.Severity = RiskResults.Severity AND " +
                                    "             RARiskEvaluations.Likelihood = RiskResults.Likelihood ";
            // With two methodology parameters, rows are matched on Severity and Likelihood alone;
            // otherwise Exposure must match too.
            if (Globals.MethodologyParameters == 2)
                sqlStatement += ")";
            else
                sqlStatement += " AND RARiskEvaluations.Exposure = RiskResults.Exposure) ";
            sqlStatement += "       INNER JOIN " + Globals.riskratingTable + 
                                    "          ON RiskResults.LevelId = " + Globals.riskratingTable + ".LevelId) " +
                                    " WHERE RAId = " + raId.ToString() +
                                    "   AND " + Globals.riskratingTable + ".LangCode = @lang " +
                                    "ORDER BY " + Globals.riskratingTable + ".LevelId DESC";
            SQLiteCommand cmd = sqlCommand(sqlStatement, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            // An RA with no evaluations, or none in the rating table for this language, yields
            // null, not an empty result.
            if (reader.Read())
                riskResult = new RAMTypes.RiskResultType(0, 0, 0, 0, Convert.ToInt32(reader[0]), 0, Convert.ToString(reader[1]), Convert.ToInt32(reader[2]));
            reader.Close();
            return riskResult;
        }



        /// <summary> Function to read list of revisions for an RA </summary>
        /// <param name="raId">     Id of RA to search for </param>
        /// <param name="lang">     Language to search texts for </param>
        /// <returns>               Collection of revisions </returns>
        public static Collection<RAMTypes.RARevisionType> readRevisions(Int32 raId, String lang)
        {
            Collection<RAMTypes.RARevisionType> revisions = new Collection<RAMTypes.RARevisionType>();
            if (!isConnectedToDB())
                return revisions;
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // DISTINCT collapses the one row per language into one entry per revision number and
            // date, so a revision appears once whatever the number of languages.
            SQLiteDataReader reader = sqlCommand("SELECT DISTINCT RevisionNum, RevisionDate " +
                    "  FROM RARevisions " +
                    " WHERE RAId = " + raId.ToString() +
                    " ORDER BY RevisionNum", conn).ExecuteReader();
            while (reader.Read())
            {
                // RevisionDate is stored as text "yyyy-MM-dd"; any other format makes ParseExact
                // throw, and nothing here catches it.
                revisions.Add(new RAMTypes.RARevisionType(0, raId, Convert.ToInt32(reader["RevisionNum"]), 
                    DateTime.ParseExact(reader["RevisionDate"].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                    "", "", null));
            }
            reader.Close();
            return revisions;
        }



        /// <summary> Function to get a specific RA revision </summary>
        /// <param name="raId">         Id of RA to search for </param>
        /// <param name="revisionNum">  Revision number to search for </param>
        /// <param name="lang">         Language to search texts for </param>
        /// <returns>                   Revision found, or null </returns>
        public static RAMTypes.RARevisionType getRevision(Int32 raId, Int32 revisionNum, String lang)
        {
            RAMTypes.RARevisionType revision = null;
            if (!isConnectedToDB())
                return revision;
            if (conn.State != ConnectionState.Open)
                conn.Open();

            // An unknown language falls back to "ENG" so that the @lang branches of the query can
            // still match.
            if(!LanguageExistsInFile(lang))
                lang = "ENG";
            // The first branch returns the revision in the requested language with DisplayOrder
            // -1, so it sorts ahead of every fallback language; the second branch offers other
            // languages in the order the Languages table lists for that display language. Only the
            // first row read is used.
            SQLiteCommand cmd = sqlCommand("SELECT -1 as DisplayOrder, RARevisions.Id, RARevisions.RevisionNum, RARevisions.RevisionDate, RARevisions.LangCode, RARevisions.PDFFileName " +
                    "  FROM RARevisions " +
                    " WHERE RARevisions.RAId = " + raId.ToString() +
                    "   AND RARevisions.RevisionNum = " + revisionNum.ToString() +
                    "   AND RARevisions.LangCode = @lang " +
                    " UNION " +
                    "SELECT Languages.DisplayOrder, RARevisions.Id, RARevisions.RevisionNum, RARevisions.RevisionDate, RARevisions.LangCode, RARevisions.PDFFileName " +
                    "  FROM RARevisions INNER JOIN Languages " +
                    "                   ON RARevisions.LangCode = Languages.Code " +
                    " WHERE RARevisions.RAId = " + raId.ToString() +
                    "   AND RARevisions.RevisionNum = " + revisionNum.ToString() +
                    "   AND RARevisions.LangCode <> @lang " +
                    "   AND Languages.DisplayLang = @lang " + 
                    "ORDER BY RARevisions.RevisionNum, DisplayOrder", conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                revision = new RAMTypes.RARevisionType(Convert.ToInt32(reader["Id"]), raId, Convert.ToInt32(reader["RevisionNum"]),
                    DateTime.ParseExact(reader["RevisionDate"].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                    reader["LangCode"].ToString(), reader["PDFFileName"].ToString(), null);

                // Fetch the PDF separately
                Object pdfObject = sqlCommand("SELECT PDFFile " +
                    "  FROM RARevisions " +
                    " WHERE Id = " + Convert.ToInt32(reader["Id"]).ToString(), conn).ExecuteScalar();
                // A revision without a PDF stores SQL NULL, which comes back as DBNull; PDFFile
                // then stays null.
                if (pdfObject != null && pdfObject.GetType() != typeof(DBNull))
                {
                    Byte[] pdf = (Byte[])pdfObject;
                    revision.PDFFile = pdf;
                }
            }
            reader.Close();
            return revision;
        }



        /// <summary> Procedure to insert a new revision into the database </summary>
        /// <param name="revision">     Revision object to add </param>
        /// <param name="lang">         Language to write revision texts in </param>
        /// <param name="doCommit">     True for a commit after successful execution (also terminates a potential rollback),
        ///                             false for this routine not to take care about transaction </param>
        /// <returns>                   unsuccessful or successful </returns>
        public static RAMTypes.RecordUpdateStateType insertRARevision(RAMTypes.RARevisionType revision, String lang, Boolean doCommit)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                // A transaction is started only if none is active, so this call can join one
                // opened by the caller.
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                checkInsertLanguage(lang);
                RAMTypes.RAType ra = getRA(revision.RAId, lang);
                RAMTypes.StructureNodeType company = getCompanyNodeByNodeId(ra.SectionId, lang);
                // The section's parent is the subsystem and its parent the system; this walks
                // exactly three levels and assumes each exists.
                RAMTypes.StructureNodeType subsystem = getCompanyNodeByNodeId(company.ParentId, lang);
                RAMTypes.StructureNodeType system = getCompanyNodeByNodeId(subsystem.ParentId, lang);
                RAMTypes.TaskType task = getTask(lang, ra.TaskId);
                // Quotes are removed from names because the file name is spliced into a
                // double-quoted SQL literal below. For system "A", subsystem "B", section "C",
                // task "D" and date 5 March 2024 the name is "A - B - C - D (05-03-2024).pdf".
                revision.PDFFileName = system.Name.Replace("\"", "") + " - " +
                                       subsystem.Name.Replace("\"", "") + " - " +
                                       company.Name.Replace("\"", "") + " - " +
                                       task.Name.Replace("\"", "") +
                                       revision.RevisionDate.ToString(" (dd-MM-yyyy)") + ".pdf";


                String sqlStatement = "INSERT INTO RARevisions (RAId, RevisionNum, RevisionDate, LangCode, PDFFileName, PDFFile)" +
                    " VALUES (" + revision.RAId.ToString() + ", " +
                    revision.RevisionNum.ToString() + ", \"" +
                    revision.RevisionDate.Date.ToString("yyyy-MM-dd") + "\", " +
                    "@langCode, \"" + revision.PDFFileName + "\", ";
                // A null PDF is written as SQL null instead of binding a null blob parameter.
                if (revision.PDFFile != null)
                    sqlStatement += "@file) ";
                else
                    sqlStatement += "null) ";

                SQLiteCommand cmd = sqlCommand(sqlStatement, conn);
                cmd.Parameters.AddWithValue("@langCode", revision.LangCode);
                if (revision.PDFFile != null)
                    cmd.Parameters.Add("@file", DbType.Binary).Value = revision.PDFFile;
                if (cmd.ExecuteNonQuery() == 0)
                {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
                DBHandler.insertAuditTrail("Insert revision " + revision.RevisionNum.ToString() + 
                        " for RA (Section " + company.Name.Replace("\"", "\"\"") +
                            ", Task " + task.Name.Replace("\"", "\"\"") +
                            ", " + ra.LangCode.Replace("\"", "\"\"") + ")");
                // Commit happens only when the caller asks for it and no collective transaction is
                // open; otherwise the enclosing code owns the commit.
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null && doCommit)
                    commitTransaction();
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }



        /// <summary> Function to delete an RA revision from database </summary>
        /// <param name="raId">             Id of RA to delete </param>
        /// <param name="revisionNum">      Rev. number of RA to delete (-1 for all revisions) </param>
        /// <returns>                       unsuccessful or successful </returns>
        public static RAMTypes.RecordUpdateStateType deleteRARevision(Int32 raId, Int32 revisionNum)
        {
            try
            {
                if(conn.State != ConnectionState.Open)
                    conn.Open();
                String sqlStatement = "DELETE FROM RARevisions " +
                    " WHERE RAId = " + raId.ToString();
                // A revision number of -1 or lower leaves out the RevisionNum filter and deletes
                // every revision of the RA.
                if(revisionNum > -1)
                    sqlStatement += "   AND RevisionNum = " + revisionNum.ToString();
                // Zero rows deleted counts as a failure and rolls back any active transaction,
                // including one opened by a caller.
                if (sqlCommand(sqlStatement, conn).ExecuteNonQuery() == 0)
                {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
                RAMTypes.RAType ra = getRA(raId, "ENG");
                RAMTypes.StructureNodeType companyNode = getCompanyNodeByNodeId(ra.SectionId, ra.LangCode);
                RAMTypes.TaskType task = getTask(ra.LangCode, ra.TaskId);
                if(revisionNum > -1)
                    DBHandler.insertAuditTrail("Delete revision " + revisionNum.ToString() +
                        " for RA (Section " + companyNode.Name.Replace("\"", "\"\"") +
                            ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                else
                    DBHandler.insertAuditTrail("Delete all revisions for RA (Section " + companyNode.Name.Replace("\"", "\"\"") +
                            ", Task " + task.Name.Replace("\"", "\"\"") + ")");
                // Unlike the insert, there is no doCommit flag; the commit runs whenever no
                // collective transaction is open.
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    commitTransaction();
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }



        /// <summary> Function to read all RA details in a dictionary </summary>
        /// <param name="lang">         Language to return details for </param>
        /// <param name="systemId">     Id of system to return RAs for, or -1 for all systems</param>
        /// <param name="subsystemId">  Id of subsystem to return RAs for, or -1 for all subsystems</param>
        /// <param name="sectionId">    Id of section to return RAs for, or -1 for all sections </param>
        /// <param name="overdue">      true for only overdue RAs, false for all RAs </param>
        /// <returns>                   Dictionary of RA details </returns>
        static Dictionary<Int32, RADetailsType> readRADetails(String lang, int systemId = -1, int subsystemId = -1, int sectionId = -1, Boolean overdue = false)
        {
            Dictionary<Int32, RADetailsType> RADetails = new Dictionary<int, RADetailsType>();
            if (conn.State != ConnectionState.Open)
                conn.Open();
            String sqlStatement = "SELECT RAs.Id, " +
                         " MAX(CASE WHEN LangCode=@lang THEN RADetails.PreparedBy ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || RADetails.PreparedBy END), " +
                         " MAX(CASE WHEN LangCode=@lang THEN RADetails.ApprovedBy ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || RADetails.ApprovedBy END), " +
                         " MAX(CASE WHEN LangCode=@lang THEN RADetails.Responsibility ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || RADetails.Responsibility END) " +
                            "  FROM ( ( ( (RAs INNER JOIN CompanyStructure AS s1 ON s1.Id = RAs.SectionId) " +
                            " INNER JOIN CompanyStructure AS s2 ON s2.Id = s1.ParentId) " +
                            " INNER JOIN RADetails ON RAs.Id = RADetails.RAId) " +
                            " INNER JOIN Languages ON RADetails.LangCode = Languages.Code) ";
            String whereStatement = "";
            // Only the narrowest filter given applies: the section wins over the subsystem, the
            // subsystem over the system.
            if (sectionId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s1.Id = " + sectionId.ToString();
            }
            else if (subsystemId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s2.Id = " + subsystemId.ToString();
            }
            else if (systemId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s2.ParentId = " + systemId.ToString();
            }
            if (overdue)
            {
                // MinDate marks an unset review date, so only real dates earlier than today's
                // local date count as overdue.
                whereStatement += (whereStatement == "" ? " WHERE " : " AND ") + " NextRevisionDate > '" + Globals.MinDate.ToString("yyyy-MM-dd") + "' AND NextRevisionDate < DATE('now','localtime')";
            }
            sqlStatement += whereStatement;
            sqlStatement += " GROUP BY RAs.Id " + 
                " ORDER BY 1, 2";
            SQLiteCommand cmd = sqlCommand(sqlStatement, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // An RA is skipped if any of the three detail fields is null.
                if (reader[1] != DBNull.Value && reader[2] != DBNull.Value && reader[3] != DBNull.Value)
                {
                    RADetailsType newRADetails = new RADetailsType();
                    newRADetails.PreparedBy = reader[1].ToString().Trim();
                    newRADetails.ApprovedBy = reader[2].ToString().Trim();
                    newRADetails.Responsibility = reader[3].ToString().Trim();
                    RADetails.Add(Convert.ToInt32(reader[0]), newRADetails);
                }
            }
            reader.Close();
            return RADetails;
            
        }



        /// <summary> Function to read generic risk levels for all RAs in a dictionary </summary>
        /// <param name="lang">         Language to return details for </param>
        /// <param name="systemId">     Id of system to return RAs for, or -1 for all systems</param>
        /// <param name="subsystemId">  Id of subsystem to return RAs for, or -1 for all subsystems</param>
        /// <param name="sectionId">    Id of section to return RAs for, or -1 for all sections </param>
        /// <param name="overdue">      true for only overdue RAs, false for all RAs </param>
        /// <returns>                   Dictionary of genric risk levels </returns>
        static Dictionary<Int32, String> readRAGenRiskLevel(String lang, int systemId = -1, int subsystemId = -1, int sectionId = -1, Boolean overdue = false)
        {
            Dictionary<Int32, String> RAGenRiskLevel = new Dictionary<int, String>();
            if (conn.State != ConnectionState.Open)
                conn.Open();
            String sqlStatement = "SELECT RAs.Id, " +
                         " MAX(CASE WHEN LangCode=@lang THEN " + Globals.riskratingTable + ".RiskLevel ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || " + Globals.riskratingTable + ".RiskLevel END) " +
                            "  FROM ( ( ( (RAs INNER JOIN CompanyStructure AS s1 ON s1.Id = RAs.SectionId) " +
                            " INNER JOIN CompanyStructure AS s2 ON s2.Id = s1.ParentId) " +
                            " INNER JOIN " + Globals.riskratingTable + " ON RAs.Id * 0 = " + Globals.riskratingTable + ".Id * 0) " +
                            " INNER JOIN Languages ON " + Globals.riskratingTable + ".LangCode = Languages.Code) " +
                            "WHERE LevelId =  (SELECT MAX(RiskResults.LevelId) " +
                            " FROM RARiskEvaluations INNER JOIN RiskResults " +
                            " ON RARiskEvaluations.Severity = RiskResults.Severity AND " +
                            " RARiskEvaluations.Likelihood = RiskResults.Likelihood " +
                            (Globals.MethodologyParameters == 2 ? "" : " AND RARiskEvaluations.Exposure = RiskResults.Exposure ") +
                            " WHERE RAId = RAs.Id)";
            String whereStatement = "";
            // These filters start with AND because the base statement already carries a WHERE
            // clause.
            if (sectionId > -1)
            {
                whereStatement = " AND s1.Id = " + sectionId.ToString();
            }
            else if (subsystemId > -1)
            {
                whereStatement = " AND s2.Id = " + subsystemId.ToString();
            }
            else if (systemId > -1)
            {
                whereStatement = " AND s2.ParentId = " + systemId.ToString();
            }
            if (overdue)
            {
                whereStatement += " AND NextRevisionDate > '" + Globals.MinDate.ToString("yyyy-MM-dd") + "' AND NextRevisionDate < DATE('now', 'localtime')";
            }
            sqlStatement += whereStatement;
            sqlStatement += " GROUP BY RAs.Id " +
                " ORDER BY 1, 2";
            SQLiteCommand cmd = sqlCommand(sqlStatement, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                if (reader[1] != DBNull.Value)
                {
                    RAGenRiskLevel.Add(Convert.ToInt32(reader[0]), reader[1].ToString().Trim());
                }
            }
            reader.Close();
            return RAGenRiskLevel;

        }



        /// <summary> Function to read the risk measure texts for all RAs in a dictionary </summary>
        /// <param name="lang">         Language to return details for </param>
        /// <param name="systemId">     Id of system to return RAs for, or -1 for all systems</param>
        /// <param name="subsystemId">  Id of subsystem to return RAs for, or -1 for all subsystems</param>
        /// <param name="sectionId">    Id of section to return RAs for, or -1 for all sections </param>
        /// <param name="overdue">      true for only overdue RAs, false for all RAs </param>
        /// <returns>                   Dictionary of measure texts, keyed by RA, hazard and measure </returns>
        static Dictionary<String, String> readRAMeasureLang(String lang, int systemId = -1, int subsystemId = -1, int sectionId = -1, Boolean overdue = false)
        {
            Dictionary<String, String> RAMeasureLang = new Dictionary<String, String>();
            if (conn.State != ConnectionState.Open)
                conn.Open();
            String sqlStatement = "SELECT RAs.Id, RAHazardMeasureLangs.HazardId, RAHazardMeasureLangs.MeasureId, " +
                         " MAX(CASE WHEN LangCode=@lang THEN SUBSTR(RAHazardMeasureLangs.Comments, 1, 255) ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || SUBSTR(RAHazardMeasureLangs.Comments, 1, 240) END) " +
                            "  FROM ( ( ( ( (RAs INNER JOIN CompanyStructure AS s1 ON s1.Id = RAs.SectionId) " +
                            " INNER JOIN CompanyStructure AS s2 ON s2.Id = s1.ParentId) " +
                            " INNER JOIN RAHazardMeasures ON RAs.Id = RAHazardMeasures.RAId) " +
                            " INNER JOIN RAHazardMeasureLangs ON RAHazardMeasureLangs.RAId = RAHazardMeasures.RAId " +
                            " AND RAHazardMeasureLangs.HazardId = RAHazardMeasures.HazardId " +
                            " AND RAHazardMeasureLangs.MeasureId = RAHazardMeasures.MeasureId) " +
                            " INNER JOIN Languages ON RAHazardMeasureLangs.LangCode = Languages.Code) ";
            String whereStatement = "";
            if (sectionId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s1.Id = " + sectionId.ToString();
            }
            else if (subsystemId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s2.Id = " + subsystemId.ToString();
            }
            else if (systemId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s2.ParentId = " + systemId.ToString();
            }
            if (overdue)
            {
                whereStatement += (whereStatement == "" ? " WHERE " : " AND ") + " NextRevisionDate > '" + Globals.MinDate.ToString("yyyy-MM-dd") + "' AND NextRevisionDate < DATE('now', 'localtime')";
            }
            sqlStatement += whereStatement;
            sqlStatement += " GROUP BY RAs.Id, RAHazardMeasureLangs.HazardId, RAHazardMeasureLangs.MeasureId " + 
                " ORDER BY 1, 2, 3, 4";
            SQLiteCommand cmd = sqlCommand(sqlStatement, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                String measureLang = "";
                if (reader[3] != DBNull.Value)
                    measureLang = reader[3].ToString().Trim();
                // Keys have the form "raId|hazardId|measureId", e.g. "12|3|7".
                RAMeasureLang.Add(reader[0].ToString() + "|" + reader[1].ToString() + "|" + reader[2].ToString(), measureLang);
            }
            reader.Close();
            return RAMeasureLang;

        }



        /// <summary> Function to fill the data arrays for the getMonitoringRARevisions method </summary>
        /// <param name="systemId">     Id of system to search RAs for, or -1 for all systems</param>
        /// <param name="subsystemId">  Id of subsystem to search RAs for, or -1 for all subsystems</param>
        /// <param name="sectionId">    Id of section to search RAs for, or -1 for all sections </param>
        /// <param name="overdue">      true for only overdue RAs, false for all RAs </param>
        public static void fillDataArrays(int systemId = -1, int subsystemId = -1, int sectionId = -1, Boolean overdue = false)
        {
            // The mon* lookups must be filled here, with the same filters, before
            // readMonitoringRARevisions runs, since it reads them without checking for null.
            monTasks = readTasksDic(Globals.CurrentLanguage, "");
            monShifts = readShiftsDic(Globals.CurrentLanguage, "");
            monCompanyNodes = readCompanyStructureDic(Globals.CurrentLanguage);
            monHazards = readHazardsDic(Globals.CurrentLanguage, "");
            monMeasures = readAllHazardMeasuresDic(Globals.CurrentLanguage, "");
            monFactors = readAllHazardFactorsDic(Globals.CurrentLanguage, "");
            monCategories = readAllMeasureCategoriesDic(Globals.CurrentLanguage, "");
            monResponsibles = readAllMeasureResponsiblesDic(Globals.CurrentLanguage, "");
            monRADetails = readRADetails(Globals.CurrentLanguage, systemId, subsystemId, sectionId, overdue);
            monPositions = readPositionsDic(Globals.CurrentLanguage, "");
            // Risk results are loaded only for the two-parameter methodology.
            if(Globals.MethodologyParameters == 2)
                monRiskResults = readRiskResultsDic(Globals.CurrentLanguage);
            monRiskRating = readRiskRating(Globals.CurrentLanguage);
            // The overdue view shows no risk levels, so they are not loaded then;
            // readMonitoringRARevisions skips them in the same case.
            if(!overdue)
                monRAGenRiskLevel = readRAGenRiskLevel(Globals.CurrentLanguage, systemId, subsystemId, sectionId, overdue);
            monRALang = readRAMeasureLang(Globals.CurrentLanguage, systemId, subsystemId, sectionId, overdue);
        }



        /// <summary> Function to free the data arrays from getMonitoringRARevisions method </summary>
        public static void freeDataArrays()
        {
            monTasks = null;
            monShifts = null;
            monCompanyNodes = null;
            monHazards = null;
            monMeasures = null;
            monRADetails = null;
            monRAGenRiskLevel = null;
            monRALang = null;
            monFactors = null;
            monPositions = null;
            monRiskResults = null;
            monRiskRating = null;
        }



        /// <summary> Function to read the latest RA revision for every (selected) RA </summary>
        /// <param name="lang">             Language to search for RAs </param>
        /// <param name="systemId">         Id of system to search RAs for, or -1 for all systems</param>
        /// <param name="subsystemId">      Id of subsystem to search RAs for, or -1 for all subsystems</param>
        /// <param name="sectionId">        Id of section to search RAs for, or -1 for all sections </param>
        /// <param name="overdue">          true for only overdue RAs, false for all RAs </param>
        /// <returns>                       Collection of RA monitoring types </returns>
        public static Collection<RAMTypes.MonitoringRAType> readMonitoringRARevisions(String lang, int systemId = -1, int subsystemId = -1, int sectionId = -1, Boolean overdue = false)
        {
            Collection<RAMTypes.MonitoringRAType> monitoringRAs = new Collection<RAMTypes.MonitoringRAType>();
            if (!isConnectedToDB())
                return monitoringRAs;
            if (conn.State != ConnectionState.Open)
                conn.Open();

            String sqlStatement = "SELECT RAs.Id, RAs.SectionId, RAs.RevisionNum, RAs.RevisionDate, RAs.NextRevisionDate, " + 
                " RAs.TaskId, RAs.ShiftId, RAs.NumOfEmployees, s2.Id as SubsystemId, s2.ParentId as SystemId " +
                "  FROM ( (RAs INNER JOIN CompanyStructure AS s1 ON s1.Id = RAs.SectionId) " +
                " INNER JOIN CompanyStructure AS s2 ON s2.Id = s1.ParentId)";
            String whereStatement = "";
            if (sectionId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s1.Id = " + sectionId.ToString();
            }
            else if (subsystemId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s2.Id = " + subsystemId.ToString();
            }
            else if (systemId > -1)
            {
                whereStatement = (whereStatement == "" ? " WHERE " : " AND ") + " s2.ParentId = " + systemId.ToString();
            }
            if (overdue)
            {
                whereStatement += (whereStatement == "" ? " WHERE " : " AND ") + " NextRevisionDate > '" + Globals.MinDate.ToString("yyyy-MM-dd") + "' AND NextRevisionDate < DATE('now', 'localtime')";
            }
            sqlStatement += whereStatement;
            int numOfAlerts = 0;
            String avgGenRiskLevel = "";
            int taskId = 0;
            String task = "";
            int shiftId = 0;
            String shift = "";
            int systemId2 = 0;
            String system = "";
            String subsystem = "";
            String section = "";
            String preparedBy = "";
            String approvedBy = "";
            String responsibility = "";
            // Rows come back in no set order, since the statement has no ORDER BY.
            SQLiteDataReader mainReader = sqlCommand(sqlStatement, conn).ExecuteReader();
            while (mainReader.Read())
            {
                // A missing date is reported as MinDate, the same marker the overdue filter
                // excludes.
                DateTime revisionDate = Globals.MinDate;
                if (mainReader["RevisionDate"] != DBNull.Value)
                    revisionDate = DateTime.ParseExact(mainReader["RevisionDate"].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                DateTime nextRevisionDate = Globals.MinDate;
                if (mainReader["NextRevisionDate"] != DBNull.Value)
                    nextRevisionDate = DateTime.ParseExact(mainReader["NextRevisionDate"].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);

                // Partly from arrays, partly from database: see below
                taskId = Convert.ToInt32(mainReader["TaskId"]);
                task = monTasks.ContainsKey(taskId) ? monTasks[taskId] : "";
                shiftId = Convert.ToInt32(mainReader["ShiftId"]);
                shift = monShifts.ContainsKey(shiftId) ? monShifts[shiftId] : "";
                systemId2 = Convert.ToInt32(mainReader["SystemId"]);
                system = monCompanyNodes.ContainsKey(systemId2) ? monCompanyNodes[systemId2] : "";
                // The subsystemId and sectionId parameters are reused for each row's values; the
                // query string is already built, so the filter is unaffected.
                subsystemId = Convert.ToInt32(mainReader["SubsystemId"]);
                subsystem = monCompanyNodes.ContainsKey(subsystemId) ? monCompanyNodes[subsystemId] : "";
                sectionId = Convert.ToInt32(mainReader["SectionId"]);
                section = monCompanyNodes.ContainsKey(sectionId) ? monCompanyNodes[sectionId] : "";
                preparedBy = "";
                approvedBy = "";
                responsibility = "";
                int raId = Convert.ToInt32(mainReader["Id"]);
                RADetailsType raDetails = monRADetails.ContainsKey(raId) ? monRADetails[raId] : new RADetailsType();
                if (raDetails.PreparedBy != null)
                    preparedBy = raDetails.PreparedBy;
                if (raDetails.ApprovedBy != null)
                    approvedBy = raDetails.ApprovedBy;
                if (raDetails.Responsibility != null)
                    responsibility = raDetails.Responsibility;
                numOfAlerts = 0;
                avgGenRiskLevel = "";
                if (!overdue)
                {
                    // Despite the variable name, this holds the RA's highest Severity times
                    // Likelihood product; for severity 4 and likelihood 3 it is 12. It stays 0
                    // when the RA has no evaluations.
                    SQLiteDataReader reader3 = sqlCommand(
                        "SELECT MAX(Severity * Likelihood) AS GenRiskNo FROM RARiskEvaluations " +
                        "WHERE RAId = " + mainReader["Id"].ToString(), conn).ExecuteReader();
                    if (reader3.Read() && reader3["GenRiskNo"] != DBNull.Value)
                    {
                        numOfAlerts = Convert.ToInt32(reader3["GenRiskNo"]);
                    }
                    reader3.Close();
                    raId = Convert.ToInt32(mainReader["Id"]);
                    avgGenRiskLevel = monRAGenRiskLevel.ContainsKey(raId) ? monRAGenRiskLevel[raId] : "";
                } // if(!overdue)
                monitoringRAs.Add(new RAMTypes.MonitoringRAType(Convert.ToInt32(mainReader["Id"]), 
                                    Convert.ToInt32(mainReader["SectionId"]), lang, 
                                    Convert.ToInt32(mainReader["RevisionNum"]), revisionDate, nextRevisionDate,
                                    preparedBy, approvedBy, 
                                    Convert.ToInt32(mainReader["TaskId"]), responsibility, 
                                    Convert.ToInt32(mainReader["ShiftId"]), Convert.ToInt32(mainReader["NumOfEmployees"]),
                                    Convert.ToInt32(mainReader["SystemId"]), system,
                                    Convert.ToInt32(mainReader["SubsystemId"]), subsystem, section, task, shift, numOfAlerts, avgGenRiskLevel));
            }
            mainReader.Close();
            return monitoringRAs;
        }
        

    }
}
