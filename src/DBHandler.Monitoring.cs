/*
 * Reads risk-assessment monitoring data and report tables from the SQLite connection held by
 * DBHandler. The three monitoring readers share one pattern: give up with an empty collection when
 * isConnectedToDB is false, open conn if needed, and run a query that joins RAs to its child table
 * and to CompanyStructure twice. That double join gives every row its section, subsystem and
 * system ids. Each reader adds at most one location filter, then maps rows into typed objects,
 * with display names looked up in the in-memory mon* dictionaries. The two DataTable builders run
 * a query only to obtain the column schema, then fill the rows from other DBHandler readers.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using static RAM.RAMTypes;

namespace RAM
{
  public partial class DBHandler
  {

    #region elektroninis monitoringas

    /// <summary>
    /// Returns one MonitoringHazardMeasureType per RAHazardMeasures row, with names resolved for
    /// the requested language. The location filter works on ids; -1 for an id means no filter at
    /// that level. When overdue is true, only unimplemented measures with a real due date that has
    /// already passed are returned, and no RA language text is looked up.
    /// </summary>
    public static Collection<MonitoringHazardMeasureType> readMonitoringRAHazardMeasures(string lang, int systemId = -1,
      int subsystemId = -1, int sectionId = -1, int implemented = -1, bool overdue = false)
    {
      // The collection is both the result and the early-return value, so a missing database
      // connection gives an empty collection rather than null.
      Collection<MonitoringHazardMeasureType> readMonitoringRAHazardMeasures = new Collection<MonitoringHazardMeasureType>();
      if (!isConnectedToDB())
      {
        return readMonitoringRAHazardMeasures;
      }

      if (conn.State != ConnectionState.Open)
      {
        conn.Open();
      }

      // The inner subquery keeps one HazardMeasures row per hazard/measure pair. Inside MIN, the
      // row for @lang is prefixed with ten spaces, so it sorts before any other language's value
      // and wins. TRIM then removes the padding. If the requested language is missing, the lowest
      // language code or legislation text is used instead. s1 is the RA's section node, s2 its
      // parent (subsystem), and s2.ParentId the system.
      string sql = @"SELECT RAHazardMeasures.Id, RAHazardMeasures.RAId, RAHazardMeasures.HazardId, RAHazardMeasures.MeasureId, 
                    RAHazardMeasures.Implemented, RAHazardMeasures.DueDate, 
                    HazardMeasures.CategoryId, RAHazardMeasures.ResponsibleId, HazardMeasures.Legislation, 
                    RAs.TaskId, s1.Id as SectionId, s2.Id as SubsystemId, s2.ParentId as SystemId 
                    FROM 
                    ( ( ( (RAs INNER JOIN RAHazardMeasures ON RAs.Id = RAHazardMeasures.RAId) 
                    INNER JOIN (SELECT HazardId, MeasureId, MIN(CategoryId) AS CategoryId, 
                    TRIM(MIN(CASE HazardMeasures.LangCode WHEN @lang THEN '          ' || HazardMeasures.LangCode ELSE HazardMeasures.LangCode END)) AS LangCode, 
                    TRIM(MIN(CASE LangCode WHEN @lang THEN '          ' || Legislation ELSE Legislation END)) AS Legislation 
                    FROM HazardMeasures 
                    GROUP BY HazardId, MeasureId) AS HazardMeasures ON HazardMeasures.HazardId = RAHazardMeasures.HazardId 
                    AND HazardMeasures.MeasureId = RAHazardMeasures.MeasureId) 
                    INNER JOIN CompanyStructure AS s1 ON s1.Id = RAs.SectionId) 
                    INNER JOIN CompanyStructure AS s2 ON s2.Id = s1.ParentId)";

      // Only the narrowest given level is applied. For example, sectionId 5 with systemId 2
      // filters on s1.Id = 5 alone and ignores the system id. Since at most one branch runs, where
      // is still empty before the overdue clause.
      string where = "";
      if (sectionId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s1.Id = " + sectionId.ToString();
      }
      else if (subsystemId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s2.Id = " + subsystemId.ToString();
      }
      else if (systemId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s2.ParentId = " + systemId.ToString();
      }
      // Overdue means Implemented = 0 and DueDate strictly between Globals.MinDate and today's
      // local date. The MinDate bound leaves out rows whose due date holds the "no date" value.
      // The comparison works because DueDate is stored as yyyy-MM-dd text, which sorts in date
      // order.
      if (overdue)
      {
        where += (where == "" ? " WHERE " : " AND ") + " Implemented = 0 " +
          " AND DueDate > '" + Globals.MinDate.ToString("yyyy-MM-dd") + "' AND DueDate < DATE('now', 'localtime') ";
      }
      sql += where;

      string raLang, key = "";
      int test;
      int categoryId = -1, responsibleId = -1;

      string task, system, subsystem, section, hazard, measure, category, responsible;
      task = ""; system = ""; subsystem = ""; section = ""; hazard = ""; measure = ""; category = ""; responsible = "";
      DateTime dueDate;

      SQLiteCommand dbCommand = sqlCommand(sql, conn);
      // A null language is bound as an empty string. This prevents the lookup from throwing, but
      // it matches no LangCode, so the MIN fallback picks the values.
      dbCommand.Parameters.AddWithValue("@lang", lang ?? "");
      SQLiteDataReader dr = dbCommand.ExecuteReader();

      while (dr.Read())
      {
        // Rows with a NULL DueDate keep Globals.MinDate, which callers and the overdue filter
        // treat as "no date".
        dueDate = Globals.MinDate;
        if (dr["DueDate"] != DBNull.Value)
        {
          // ParseExact needs exactly yyyy-MM-dd. A stored value in any other form, such as one
          // with a time part, throws and stops the whole read.
          dueDate = DateTime.ParseExact(dr["DueDate"].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        // test is reused as a scratch id for each lookup. Any id missing from its dictionary gives
        // an empty name, not an error.
        test = Convert.ToInt32(dr["TaskId"]);
        task = monTasks.ContainsKey(test) ? monTasks[test] : "";
        test = Convert.ToInt32(dr["SystemId"]);
        system = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["SubsystemId"]);
        subsystem = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["SectionId"]);
        section = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["HazardId"]);
        hazard = monHazards.ContainsKey(test) ? monHazards[test] : "";
        // Measure names are keyed by the composite "HazardId|MeasureId", for example "12|3". A
        // measure id alone would be ambiguous across hazards.
        key = dr["HazardId"].ToString() + "|" + dr["MeasureId"].ToString();
        measure = monMeasures.ContainsKey(key) ? monMeasures[key] : "";

        category = "";
        categoryId = -1;
        // categoryId is reset per row, so a row with no category gets -1 while its name stays
        // empty. The same holds for responsibleId below.
        if (dr["CategoryId"] != DBNull.Value && dr["CategoryId"].ToString() != "")
        {
          // Only the Convert step can throw here, for example on non-numeric text. In that case
          // categoryId stays -1 and category stays empty.
          try
          {
            categoryId = Convert.ToInt32(dr["CategoryId"]);
            category = monCategories.ContainsKey(categoryId) ? monCategories[categoryId] : "";
          }
          catch (Exception)
          {
            category = "";
          }
        }

        responsible = "";
        responsibleId = -1;
        // Same rules as the category block: a missing, empty or unconvertible ResponsibleId leaves
        // responsibleId at -1 and the name empty.
        if (dr["ResponsibleId"] != DBNull.Value && dr["ResponsibleId"].ToString() != "")
        {
          try
          {
            responsibleId = Convert.ToInt32(dr["ResponsibleId"]);
            responsible = monResponsibles.ContainsKey(responsibleId) ? monResponsibles[responsibleId] : "";
          }
          catch (Exception)
          {
            responsible = "";
          }
        }

        raLang = "";
        // The RA language text is keyed by the triple "RAId|HazardId|MeasureId", for example
        // "7|12|3". In overdue mode it is left empty.
        if (!overdue)
        {
          key = dr["RAId"].ToString() + "|" + dr["HazardId"].ToString() + "|" + dr["MeasureId"].ToString();
          raLang = monRALang.ContainsKey(key) ? monRALang[key] : "";
        }

        // Implemented counts as true only when it equals 1; any other stored number maps to false.
        // A NULL Legislation becomes an empty string, and the caller's lang is stored as given.
        readMonitoringRAHazardMeasures.Add(new MonitoringHazardMeasureType(Convert.ToInt32(dr["Id"]),
          Convert.ToInt32(dr["RAId"]), 
          Convert.ToInt32(dr["SectionId"]),
          Convert.ToInt32(dr["HazardId"]), Convert.ToInt32(dr["MeasureId"]),
          measure, Convert.ToInt32(dr["Implemented"]) == 1, dueDate, categoryId, category,
          responsibleId, responsible,
          dr["Legislation"] != DBNull.Value ? dr["Legislation"].ToString() : "",
          raLang, lang, hazard,
          Convert.ToInt32(dr["SystemId"]), system, Convert.ToInt32(dr["SubsystemId"]), subsystem, section,
          Convert.ToInt32(dr["TaskId"]), task)
        );
      }

      dr.Close();

      return readMonitoringRAHazardMeasures;
    }

    /// <summary>
    /// Returns one MonitoringHazardFactorType per RAHazardFactors row. It uses the same connection
    /// handling and the same section → subsystem → system filter precedence as the measure reader,
    /// but has no language parameter in SQL and no overdue mode. lang is only copied into each
    /// result.
    /// </summary>
    public static Collection<MonitoringHazardFactorType> readMonitoringRAHazardFactors(string lang, int systemId = -1,
      int subsystemId = -1, int sectionId = -1)
    {
      Collection<MonitoringHazardFactorType> readMonitoringRAHazardFactors = new Collection<MonitoringHazardFactorType>();
      if (!isConnectedToDB())
      {
        return readMonitoringRAHazardFactors;
      }

      if (conn.State != ConnectionState.Open)
      {
        conn.Open();
      }

      string sql = @"SELECT RAHazardFactors.Id, RAHazardFactors.RAId, RAHazardFactors.HazardId, RAHazardFactors.FactorId, 
                    RAs.TaskId, s1.Id as SectionId, s2.Id as SubsystemId, s2.ParentId as SystemId 
                    FROM 
                    ( ( (RAs INNER JOIN RAHazardFactors ON RAs.Id = RAHazardFactors.RAId) 
                    INNER JOIN CompanyStructure AS s1 ON s1.Id = RAs.SectionId) 
                    INNER JOIN CompanyStructure AS s2 ON s2.Id = s1.ParentId)";

      string where = "";
      if (sectionId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s1.Id = " + sectionId.ToString();
      }
      else if (subsystemId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s2.Id = " + subsystemId.ToString();
      }
      else if (systemId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s2.ParentId = " + systemId.ToString();
      }
      sql += where;

      int test;
      // The starting "|" is never used; key is rebuilt for every row before the factor lookup.
      string key = "|";

      string task, system, subsystem, section, hazard, factor;
      task = ""; system = ""; subsystem = ""; section = ""; hazard = ""; factor = "";

      SQLiteCommand dbCommand = sqlCommand(sql, conn);
      SQLiteDataReader dr = dbCommand.ExecuteReader();

      while (dr.Read())
      {

        test = Convert.ToInt32(dr["TaskId"]);
        task = monTasks.ContainsKey(test) ? monTasks[test] : "";
        test = Convert.ToInt32(dr["SystemId"]);
        system = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["SubsystemId"]);
        subsystem = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["SectionId"]);
        section = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["HazardId"]);
        hazard = monHazards.ContainsKey(test) ? monHazards[test] : "";
        // Factor names are keyed by "HazardId|FactorId", so the same factor id can carry different
        // names under different hazards.
        key = dr["HazardId"].ToString() + "|" + dr["FactorId"].ToString();
        factor = monFactors.ContainsKey(key) ? monFactors[key] : "";

        readMonitoringRAHazardFactors.Add(new MonitoringHazardFactorType(Convert.ToInt32(dr["Id"]),
          Convert.ToInt32(dr["RAId"]),
          Convert.ToInt32(dr["SectionId"]), Convert.ToInt32(dr["HazardId"]), Convert.ToInt32(dr["FactorId"]),
          factor, lang, hazard,
          Convert.ToInt32(dr["SystemId"]), system, Convert.ToInt32(dr["SubsystemId"]), subsystem, section,
          Convert.ToInt32(dr["TaskId"]), task)
        );
      }

      dr.Close();

      return readMonitoringRAHazardFactors;
    }

    /// <summary>
    /// Returns one MonitoringHazardEvaluationType per RARiskEvaluations row. For each row it
    /// computes two risk levels with colours: one from the current Severity/Likelihood/Exposure
    /// values and one from the RAObj* values. How each level is derived depends on
    /// Globals.MethodologyParameters.
    /// </summary>
    public static Collection<MonitoringHazardEvaluationType> readMonitoringRAHazardEvaluations(string lang,
      int systemId = -1, int subsystemId = -1, int sectionId = -1)
    {
      Collection<MonitoringHazardEvaluationType> readMonitoringRAHazardEvaluations = new Collection<MonitoringHazardEvaluationType>();
      if (!isConnectedToDB())
      {
        return readMonitoringRAHazardEvaluations;
      }

      if (conn.State != ConnectionState.Open)
      {
        conn.Open();
      }

      string sql = @"SELECT RARiskEvaluations.Id, RARiskEvaluations.RAId, RARiskEvaluations.HazardId, RARiskEvaluations.PositionId, 
                    RARiskEvaluations.Severity, RARiskEvaluations.Likelihood, RARiskEvaluations.Exposure, 
                    RARiskEvaluations.RAObjSeverity, RARiskEvaluations.RAObjLikelihood, RARiskEvaluations.RAObjExposure, 
                    RAs.TaskId, s1.Id as SectionId, s2.Id as SubsystemId, s2.ParentId as SystemId 
                    FROM 
                    ( ( (RAs INNER JOIN RARiskEvaluations ON RAs.Id = RARiskEvaluations.RAId) 
                    INNER JOIN CompanyStructure AS s1 ON s1.Id = RAs.SectionId) 
                    INNER JOIN CompanyStructure AS s2 ON s2.Id = s1.ParentId)";

      string where = "";
      if (sectionId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s1.Id = " + sectionId.ToString();
      }
      else if (subsystemId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s2.Id = " + subsystemId.ToString();
      }
      else if (systemId > -1)
      {
        where += (where == "" ? " WHERE " : " AND ") + " s2.ParentId = " + systemId.ToString();
      }
      sql += where;

      int test;
      string key = "|";

      string task, system, subsystem, section, hazard, position, riskLevel, raRiskLevel;
      task = ""; system = ""; subsystem = ""; section = ""; hazard = ""; position = ""; riskLevel = ""; raRiskLevel = "";
      // color and raColor stay 0 whenever no level can be derived, so callers get 0 together with
      // an empty level text.
      int color, raColor;

      SQLiteCommand dbCommand = sqlCommand(sql, conn);
      SQLiteDataReader dr = dbCommand.ExecuteReader();

      while (dr.Read())
      {
        test = Convert.ToInt32(dr["TaskId"]);
        task = monTasks.ContainsKey(test) ? monTasks[test] : "";
        test = Convert.ToInt32(dr["SystemId"]);
        system = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["SubsystemId"]);
        subsystem = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["SectionId"]);
        section = monCompanyNodes.ContainsKey(test) ? monCompanyNodes[test] : "";
        test = Convert.ToInt32(dr["HazardId"]);
        hazard = monHazards.ContainsKey(test) ? monHazards[test] : "";
        test = Convert.ToInt32(dr["PositionId"]);
        position = monPositions.ContainsKey(test) ? monPositions[test] : "";

        riskLevel = "";
        color = 0;
        // With MethodologyParameters equal to 2, risk comes from a severity × likelihood matrix
        // and Exposure is ignored. Any other value uses the three-factor product below.
        if (Globals.MethodologyParameters == 2)
        {
          // The null checks never match database NULLs, which arrive as DBNull. It is the
          // ToString() != "" test that skips them, because DBNull converts to an empty string.
          if (dr["Severity"] != null && dr["Severity"].ToString() != "" && dr["Likelihood"] != null && dr["Likelihood"].ToString() != "")
          {
            // Matrix entries are keyed "Severity|Likelihood", for example "3|2". Each stored value
            // has the form level, then "|||", then the colour number. res[1] must be a whole
            // number, or Convert throws.
            key = dr["Severity"].ToString() + "|" + dr["Likelihood"].ToString();
            if (monRiskResults.ContainsKey(key))
            {
              string[] res = monRiskResults[key].Split(new string[] { "|||" }, StringSplitOptions.None);
              riskLevel = res[0];
              color = Convert.ToInt32(res[1]);
            }
          }
        }
        else
        {
          if (dr["Severity"] != null && dr["Severity"].ToString() != "" &&
            dr["Likelihood"] != null && dr["Likelihood"].ToString() != "" &&
            dr["Exposure"] != null && dr["Exposure"].ToString() != "")
          {
            // For example, Severity 3, Likelihood 2 and Exposure 4 give risk 24. The first band
            // whose FromRisk..ToRisk range includes 24, with both ends inclusive, supplies the
            // level and colour. If the bands overlap, list order decides. A product outside every
            // band leaves the level empty and the colour 0.
            int risk = Convert.ToInt32(dr["Severity"]) * Convert.ToInt32(dr["Likelihood"]) * Convert.ToInt32(dr["Exposure"]);
            RiskRatingType riskRating = monRiskRating.FirstOrDefault(r => r.FromRisk <= risk && r.ToRisk >= risk);
            if (riskRating != null)
            {
              riskLevel = riskRating.Level;
              color = riskRating.Color;
            }
          }
        }

        raRiskLevel = "";
        raColor = 0;
        // Repeats the same two methodologies for the RAObj* values, so both results always use one
        // methodology, the same one, for any given row.
        if (Globals.MethodologyParameters == 2)
        {
          if (dr["RAObjSeverity"] != null && dr["RAObjSeverity"].ToString() != "" && dr["RAObjLikelihood"] != null && dr["RAObjLikelihood"].ToString() != "")
          {
            key = dr["RAObjSeverity"].ToString() + "|" + dr["RAObjLikelihood"].ToString();
            if (monRiskResults.ContainsKey(key))
            {
              string[] res = monRiskResults[key].Split(new string[] { "|||" }, StringSplitOptions.None);
              raRiskLevel = res[0];
              raColor = Convert.ToInt32(res[1]);
            }
          }
        }
        else
        {
          if (dr["RAObjSeverity"] != null && dr["RAObjSeverity"].ToString() != "" && dr["RAObjLikelihood"] != null && dr["RAObjLikelihood"].ToString() != "" && dr["RAObjExposure"] != null && dr["RAObjExposure"].ToString() != "")
          {
            int risk = Convert.ToInt32(dr["RAObjSeverity"]) * Convert.ToInt32(dr["RAObjLikelihood"]) * Convert.ToInt32(dr["RAObjExposure"]);
            RiskRatingType riskRating = monRiskRating.FirstOrDefault(r => r.FromRisk <= risk && r.ToRisk >= risk);
            if (riskRating != null)
            {
              raRiskLevel = riskRating.Level;
              raColor = riskRating.Color;
            }
          }
        }

        // NULL scores are passed on as 0. A 0 therefore cannot be told apart from an unset score,
        // but the level fields stay empty for unset ones.
        readMonitoringRAHazardEvaluations.Add(new MonitoringHazardEvaluationType(
          Convert.ToInt32(dr["Id"]),
          Convert.ToInt32(dr["RAId"]),
          Convert.ToInt32(dr["SectionId"]), Convert.ToInt32(dr["HazardId"]), Convert.ToInt32(dr["PositionId"]),
          position,
          dr["Severity"] != DBNull.Value ? Convert.ToInt32(dr["Severity"]) : 0,
          dr["Likelihood"] != DBNull.Value ? Convert.ToInt32(dr["Likelihood"]) : 0,
          dr["Exposure"] != DBNull.Value ? Convert.ToInt32(dr["Exposure"]) : 0,
          riskLevel, color,
          dr["RAObjSeverity"] != DBNull.Value ? Convert.ToInt32(dr["RAObjSeverity"]) : 0,
          dr["RAObjLikelihood"] != DBNull.Value ? Convert.ToInt32(dr["RAObjLikelihood"]) : 0,
          dr["RAObjExposure"] != DBNull.Value ? Convert.ToInt32(dr["RAObjExposure"]) : 0,
          raRiskLevel, raColor,
          lang, hazard,
          Convert.ToInt32(dr["SystemId"]), system, Convert.ToInt32(dr["SubsystemId"]), subsystem, section,
          Convert.ToInt32(dr["TaskId"]), task)
        );
      }

      dr.Close();

      return readMonitoringRAHazardEvaluations;
    }
    #endregion

    /// <summary>
    /// Builds a one-row DataTable describing one RA for the given language. The SQL fixes the
    /// column names and types. The row contents come from readCompanyData, getRA and the
    /// company-node, task and shift getters, not from the query result.
    /// </summary>
    public static DataTable getRADataTable(int raId, string lang)
    {
      DataTable datatable = new DataTable();

      // raId goes straight into the SQL text, while lang is bound as @lang. Because of the inner
      // joins, no row comes back unless the RA has details, task, shift and three levels of
      // structure names in matching languages. That does not matter, since only the schema is
      // kept.
      SQLiteCommand dbCommand = sqlCommand(@"SELECT CompanyData.LangCode AS CLangCode, CompanyData.Title, CompanyData.BrandName, 
CompanyData.LastModified, CompanyData.Logo, 
RAs.Id, RAs.SectionId, RAs.RevisionNum, RAs.RevisionDate, RAs.NextRevisionDate, RAs.TaskId, RAs.ShiftId, RAs.NumOfEmployees, 
RADetails.LangCode AS RLangCode, RADetails.PreparedBy, RADetails.ApprovedBy, 
RADetails.Responsibility, RADetails.TaskDescription, RADetails.MechanicalElectrical, RADetails.WorkplaceDescription, RADetails.Floors, 
RADetails.Lighting, RADetails.Heating, RADetails.WorkingEquipment, 
RADetails.ElectricalWorkingEquipment, RADetails.ChemicalAgents, RADetails.BiologicalAgents, RADetails.PhysicalFactors, 
RADetails.ErgonomicalFactors, RADetails.SanitaryFacilities, 
RADetails.FirstAidEquipment, Tasks.Name AS TaskName, Shifts.Name AS ShiftName, 
s1.Name as SectionName, s2.Name as SubsystemName, s3.Name as SystemName 
FROM 
( ( ( ( ( (RAs INNER JOIN 
RADetails ON RAs.Id = RADetails.RAId) 
INNER JOIN CompanyData ON RADetails.LangCode = CompanyData.LangCode) 
INNER JOIN Tasks ON RAs.TaskId = Tasks.TaskId 
AND RADetails.LangCode = Tasks.LangCode) 
INNER JOIN Shifts ON RAs.ShiftId = Shifts.ShiftId 
AND RADetails.LangCode = Shifts.LangCode) 
INNER JOIN CompanyStructureNames s1 ON s1.NodeId = RAs.SectionId 
AND s1.LangCode = RADetails.LangCode) 
INNER JOIN CompanyStructureNames s2 ON s2.NodeId = s1.ParentId 
AND s2.LangCode = RADetails.LangCode) 
INNER JOIN CompanyStructureNames s3 ON s3.NodeId = s2.ParentId 
AND s3.LangCode = RADetails.LangCode " +
@" WHERE (RAs.Id =" + raId.ToString() + ") AND CompanyData.LangCode = @lang", conn);
      dbCommand.Parameters.AddWithValue("@lang", lang ?? "");
      SQLiteDataReader reader = dbCommand.ExecuteReader();

      // Load builds the columns from the reader's schema. The rows are cleared next, so the table
      // starts empty whatever the query matched.
      datatable.Load(reader);
      datatable.Rows.Clear();

      CompanyDataType cData = readCompanyData(lang);
      RAType raData = getRA(raId, lang);
      // Walks up two parent links from the RA's section to reach the subsystem and then the
      // system. This assumes each node returned here is non-null, because its ParentId is read
      // right away.
      StructureNodeType section = getCompanyNodeByNodeId(raData.SectionId, lang);
      StructureNodeType subsystem = getCompanyNodeByNodeId(section.ParentId, lang);
      StructureNodeType system = getCompanyNodeByNodeId(subsystem.ParentId, lang);
      TaskType tasktype = getTask(raData.LangCode, raData.TaskId);
      // The task name uses the RA's own language, with "ENG" as the second try if no task is
      // found. getShift below follows the same order. If both lookups fail, reading Name later
      // throws.
      if (tasktype == null)
      {
        tasktype = getTask("ENG", raData.TaskId);
      }
      ShiftType shifttype = getShift(raData.LangCode, raData.ShiftId);
      if (shifttype == null)
      {
        shifttype = getShift("ENG", raData.ShiftId);
      }

      DataRow row = datatable.NewRow();
      row["CLangCode"] = cData.LangCode;
      row["Title"] = cData.Title;
      row["BrandName"] = cData.BrandName;
      row["LastModified"] = cData.LastModified;
      row["Logo"] = cData.Logo;

      row["Id"] = raData.Id;
      row["SectionId"] = raData.SectionId;
      row["RevisionNum"] = raData.RevisionNum;
      // Globals.MinDate means "no date". Skipping the assignment leaves the cell as DBNull, so
      // reports show a blank instead of that sentinel.
      if (raData.RevisionDate != Globals.MinDate)
      {
        row["RevisionDate"] = raData.RevisionDate;
      }
      if (raData.NextRevisionDate != Globals.MinDate)
      {
        row["NextRevisionDate"] = raData.NextRevisionDate;
      }
      row["TaskId"] = raData.TaskId;
      row["ShiftId"] = raData.ShiftId;
      row["NumOfEmployees"] = raData.NumOfEmployees;

      // RLangCode holds the RA's own language, which can differ from CLangCode. CLangCode is the
      // company data language chosen by the lang argument.
      row["RLangCode"] = raData.LangCode;
      row["PreparedBy"] = raData.PreparedBy;
      row["ApprovedBy"] = raData.ApprovedBy;
      row["Responsibility"] = raData.Responsibility;
      row["TaskDescription"] = raData.TaskDescription;
      row["MechanicalElectrical"] = raData.MechanicalElectrical;
      row["WorkplaceDescription"] = raData.WorkplaceDescription;
      row["Floors"] = raData.Floors;
      row["Lighting"] = raData.Lighting;
      row["Heating"] = raData.Heating;
      row["WorkingEquipment"] = raData.WorkingEquipment;
      row["ElectricalWorkingEquipment"] = raData.ElectricalWorkingEquipment;
      row["ChemicalAgents"] = raData.ChemicalAgents;
      row["BiologicalAgents"] = raData.BiologicalAgents;
      row["PhysicalFactors"] = raData.PhysicalFactors;
      row["ErgonomicalFactors"] = raData.ErgonomicalFactors;
      row["SanitaryFacilities"] = raData.SanitaryFacilities;
      row["FirstAidEquipment"] = raData.FirstAidEquipment;
      row["TaskName"] = tasktype.Name;
      row["ShiftName"] = shifttype.Name;
      row["SystemName"] = system.Name;
      row["SubsystemName"] = subsystem.Name;
      row["SectionName"] = section.Name;
      datatable.Rows.Add(row);

      return datatable;
    }

    /// <summary>
    /// Builds a DataTable of the hazards linked to one RA. The SQL supplies only the columns; the
    /// rows come from readRAHazards(raId, lang).
    /// </summary>
    public static DataTable getRAHazardsDataTable(int raId, string lang)
    {
      DataTable datatable = new DataTable();

      SQLiteCommand dbCommand = sqlCommand(@"SELECT RAHazards.RAId, Hazards.HazardId, Hazards.LangCode, Hazards.Name 
FROM (Hazards INNER JOIN        RAHazards ON Hazards.HazardId = RAHazards.HazardId) 
WHERE RAHazards.RAId = " + raId.ToString() + " AND LangCode = @lang ORDER BY Hazards.Name ", conn);
      dbCommand.Parameters.AddWithValue("@lang", lang ?? "");
      SQLiteDataReader reader = dbCommand.ExecuteReader();

      // The query's rows, and with them its ORDER BY on Name, are thrown away by the Clear. Row
      // order follows whatever readRAHazards returns.
      datatable.Load(reader);
      datatable.Rows.Clear();

      Collection<RAHazardType> raHazardList = readRAHazards(raId, lang);

      foreach (RAHazardType raHazard in raHazardList)
      {
        DataRow row = datatable.NewRow();
        row["RAId"] = raHazard.RAId;
        row["HazardId"] = raHazard.HazardId;
        // LangCode is always set to an empty string; the language used is visible only through the
        // already resolved HazardName.
        row["LangCode"] = "";
        row["Name"] = raHazard.HazardName;
        datatable.Rows.Add(row);
      }

      return datatable;
    }

  }
}
