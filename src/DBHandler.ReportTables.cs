/*
 * Builds the DataTables behind risk-assessment reports by running SQLite queries for one
 * assessment id and reading the rows into typed columns. Each public method creates its table
 * schema, builds a SELECT over the class's shared conn, binds @lang and copies the reader's rows
 * across. Names stored in several languages are resolved in SQL, preferring the requested language
 * and otherwise falling back to any other language. Globals.MethodologyParameters switches the
 * risk queries between severity×likelihood lookups in RiskResults and a
 * severity×likelihood×exposure product matched against RiskRating3 ranges. Two private helpers
 * turn scores into ARGB colours from the configured risk lists and default to white.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.Security.AccessControl;
using System.Windows.Forms;


namespace RAM
{
  public partial class DBHandler
  {
    /// <summary>
    /// Runs once, when DBHandler is first used: the resource is passed through Utils.Dec and the
    /// first ten characters are dropped. If this throws, the error surfaces as a
    /// TypeInitializationException on the first use of DBHandler.
    /// </summary>
    static private string               connectString = Utils.Dec(Properties.Resources.ConnectString).Substring(10);
    static private string               lastErrorMessage = "";

    /// <summary>
    /// Returns one row per measure linked to the assessment whose Implemented flag matches the
    /// argument, sorted by the resolved measure name. The Id and LangCode columns are not filled
    /// from the query.
    /// </summary>
    public static DataTable getRAHazardMeasuresDataTable(
      int       raId, 
      string    lang,
      bool      Implemented)
    {
      DataTable table = new DataTable();
      table.Columns.Add("Id",             typeof(int));
      table.Columns.Add("RAId",           typeof(int));
      table.Columns.Add("HazardId",       typeof(int));
      table.Columns.Add("MeasureId",      typeof(int));
      table.Columns.Add("LangCode",       typeof(string)).AllowDBNull = true; ;
      table.Columns.Add("Name",           typeof(string));                                                                            // HazardMeasures
      table.Columns.Add("CategoryId",     typeof(int))   .AllowDBNull = true; ;
      table.Columns.Add("CategoryName",   typeof(string)).AllowDBNull = true; ;
      table.Columns.Add("ResponsibleId",  typeof(int))   .AllowDBNull = true; ;
      table.Columns.Add("ResponsibleName",typeof(string)).AllowDBNull = true; ;
      table.Columns.Add("Legislation",    typeof(string)).AllowDBNull = true; ;
      table.Columns.Add("DueDate",        typeof(DateTime)).AllowDBNull = true; ;
      table.Columns.Add("Comments",       typeof(string)).AllowDBNull = true; ;

      // The inner GROUP BY folds all language rows of a hazard/measure pair into one. MIN over a
      // value padded with ten leading spaces picks the requested language, because a space sorts
      // before the printable characters a name normally starts with, and TRIM then strips the
      // padding. For example, with lang "fr", rows "Helmet" (en) and "Casque" (fr) give "
      // Casque" as the minimum, returned as "Casque". Name and Legislation are resolved
      // separately, and MIN skips NULLs, so a NULL in the requested language falls back to another
      // language. The correlated subqueries instead sort the matching language first and take one
      // row with LIMIT 1.
      SQLiteCommand command = sqlCommand("SELECT RAHazardMeasures.RAId, HazardMeasures.HazardId, HazardMeasures.MeasureId, HazardMeasures.CategoryId, " +
                                           " RAHazardMeasures.ResponsibleId, HazardMeasures.Name, HazardMeasures.Legislation, RAHazardMeasures.DueDate, " +

                                           " (SELECT Name " +
                                           " FROM MeasureCategories " +
                                           " WHERE CategoryId = HazardMeasures.CategoryId " +
                                           " ORDER BY CASE LangCode WHEN @lang THEN 1 ELSE 2 END " +
                                           " LIMIT 1) AS CategoryName, " +

                                           " (SELECT Name " +
                                           " FROM MeasureResponsibles " +
                                           " WHERE ResponsibleId = RAHazardMeasures.ResponsibleId " +
                                           " ORDER BY CASE LangCode WHEN @lang THEN 1 ELSE 2 END " +
                                           " LIMIT 1) AS ResponsibleName, " +

                                           " (SELECT Comments " +
                                           " FROM RAHazardMeasureLangs " +
                                           " WHERE RAId = RAHazardMeasures.RAId " +
                                           " AND HazardId = RAHazardMeasures.HazardId " +
                                           " AND MeasureId = RAHazardMeasures.MeasureId " +
                                           " ORDER BY CASE LangCode WHEN @lang THEN 1 ELSE 2 END " +
                                           " LIMIT 1) AS Comments " +

                                           " FROM " +
                                           " (SELECT HazardId, MeasureId, MIN(CategoryId) AS CategoryId, " +
                                           " TRIM(MIN(CASE LangCode WHEN @lang THEN '          ' || Name ELSE Name END)) AS Name, " +
                                           " TRIM(MIN(CASE LangCode WHEN @lang THEN '          ' || Legislation ELSE Legislation END)) AS Legislation " +

                                           " FROM HazardMeasures " +
                                           " GROUP BY HazardId, MeasureId) AS HazardMeasures " +

                                           " INNER JOIN RAHazardMeasures ON RAHazardMeasures.HazardId = HazardMeasures.HazardId " + 
                                           " AND RAHazardMeasures.MeasureId = HazardMeasures.MeasureId " +
                                           " WHERE RAHazardMeasures.RAId = " + raId.ToString() + 
                                           " AND RAHazardMeasures.Implemented = " + (Implemented ? "1" : "0") + 
                                           " ORDER BY HazardMeasures.Name ", conn);
      // A null language is bound as an empty string, so no row matches it as the preferred
      // language and the fallback rows are used.
      command.Parameters.AddWithValue("@lang", lang ?? "");
      SQLiteDataReader reader = command.ExecuteReader();

      while (reader.Read())
      {
        DataRow row        = table.NewRow();
        row["RAId"]        = reader["RAId"];
        row["HazardId"]    = reader["HazardId"];
        row["MeasureId"]   = reader["MeasureId"];
        row["Name"]        = reader["Name"];
        // CategoryId comes from the reader as an empty string in some rows. An int column cannot
        // store "", so both empty and NULL become DBNull.
        row["CategoryId"]  = reader["CategoryId"] != DBNull.Value && reader["CategoryId"].ToString() != "" ? reader["CategoryId"] : DBNull.Value;
        row["CategoryName"]= reader["CategoryName"];
        row["ResponsibleId"]= reader["ResponsibleId"];
        row["ResponsibleName"]= reader["ResponsibleName"];
        row["Legislation"] = reader["Legislation"];
        row["Comments"]    = reader["Comments"];
        row["DueDate"]     = reader["DueDate"];
        table.Rows.Add(row);
      }
      return table;
    }

    /// <summary>
    /// Lists each hazard of the assessment together with its factors. Because of the LEFT JOIN, a
    /// hazard with no factors still yields one row, with FactorId and Name set to DBNull. Only
    /// RAId, HazardId, HazardName, FactorId and Name are copied.
    /// </summary>
    public static DataTable getRAHazardFactorsDataTable(
      int       raId, 
      string    lang)
    {
      DataTable table = new DataTable();
      table.Columns.Add("Id",               typeof(int));
      table.Columns.Add("RAId",             typeof(int));
      table.Columns.Add("HazardId",         typeof(int));
      table.Columns.Add("HazardName",       typeof(string));                                               
      table.Columns.Add("FactorId",         typeof(int)).AllowDBNull = true; 
      table.Columns.Add("LangCode",         typeof(string)); 
      table.Columns.Add("Name",             typeof(string)).AllowDBNull = true; 
      table.Columns.Add("LastModified",     typeof(int)).AllowDBNull = true; ;

      SQLiteCommand command = sqlCommand(
        "SELECT RAHazards.RAId, RAHazards.HazardId, " + 
        " (SELECT Name " +
        " FROM Hazards " +
        " WHERE HazardId = RAHazards.HazardId " +
        " ORDER BY CASE LangCode WHEN @lang THEN 1 ELSE 2 END " +
        " LIMIT 1) AS HazardName, " + 
        " RAHazardFactors.FactorId, " +
        " (SELECT Name " +
        " FROM HazardFactors " +
        " WHERE HazardId = RAHazardFactors.HazardId " +
        " AND FactorId = RAHazardFactors.FactorId " +
        " ORDER BY CASE LangCode WHEN @lang THEN 1 ELSE 2 END " +
        " LIMIT 1) AS Name " +
        " FROM RAHazards LEFT JOIN RAHazardFactors" +
        " ON RAHazardFactors.RAId = RAHazards.RAId " + 
        " AND RAHazardFactors.HazardId = RAHazards.HazardId " +
        " WHERE RAHazards.RAId = " + raId.ToString(), conn);
      command.Parameters.AddWithValue("@lang", lang ?? "");
      SQLiteDataReader reader = command.ExecuteReader();

      while (reader.Read())
      {
        DataRow row         = table.NewRow();
        row["RAId"]         = reader["RAId"];
        row["HazardId"]     = reader["HazardId"];
        row["HazardName"]   = reader["HazardName"];
        row["FactorId"]     = reader["FactorId"];
        row["Name"]         = reader["Name"];
        table.Rows.Add(row);
      }
      return table;
    }

    /// <summary>
    /// Scans the risk-result list for the current UI language, not the report language, and returns
    /// the Color of the first entry whose severity, likelihood and exposure all match. If none
    /// matches, it returns white as an ARGB int. The list is read again on each call.
    /// </summary>
    private static int getColorFromRiskResults(
      int         severity, 
      int         likelihood,
      int         exposure)
    {
      int color = Color.White.ToArgb();
      foreach(RAMTypes.RiskResultType riskResult in readRiskResults(Globals.CurrentLanguage))
        if (riskResult.Severity == severity && 
            riskResult.Likelihood == likelihood &&
            riskResult.Exposure == exposure)
          return riskResult.Color;

      return color;
    }
    /// <summary>
    /// Finds the first rating band whose FromRisk..ToRisk range contains the score. Both ends are
    /// inclusive, so a score of 10 matches a band of 5–10. Scores of zero or below skip the search
    /// and give white, as does a score that falls in no band.
    /// </summary>
    private static int getColorFromRiskRating(int risk)
    {
      int color = Color.White.ToArgb();
      var riskRating = readRiskRating(Globals.CurrentLanguage);
      if (risk > 0)
      {
        foreach (RAMTypes.RiskRatingType r in riskRating)
        {
          if (risk >= r.FromRisk && risk <= r.ToRisk)
          {
            return r.Color;
          }
        }
      }
      return color;
    }
    /// <summary>
    /// Returns one row per evaluated position of the assessment, sorted by position name. Each row
    /// carries the current and objective scores plus a colour id for each, and LangCode is always
    /// written as "".
    /// </summary>
    public static DataTable getRARiskEvaluationsDataTable(
      int         raId,
      string      lang)
    {
      DataTable table   = new DataTable();
      table.Columns.Add("RAId",               typeof(int));
      table.Columns.Add("HazardId",           typeof(int));
      table.Columns.Add("PositionId",         typeof(int));
      table.Columns.Add("LangCode",           typeof(string)).AllowDBNull = true; ;                                   
      table.Columns.Add("Name",               typeof(string));
      table.Columns.Add("Severity",           typeof(int));
      table.Columns.Add("Likelihood",         typeof(int));
      table.Columns.Add("Exposure",           typeof(int));
      table.Columns.Add("RAObjSeverity",      typeof(int)).AllowDBNull = true; ;
      table.Columns.Add("RAObjLikelihood",    typeof(int)).AllowDBNull = true; ;
      table.Columns.Add("RAObjExposure",      typeof(int)).AllowDBNull = true; ;
      table.Columns.Add("RiskColorId",        typeof(int)).AllowDBNull = true; ;
      table.Columns.Add("RAObjectiveColorId", typeof(int)).AllowDBNull = true; ;

      string sql = "SELECT RARiskEvaluations.RAId, RARiskEvaluations.HazardId, RARiskEvaluations.PositionId, " +
                   " (SELECT Name " +
                   " FROM Positions " +
                   " WHERE PositionId = RARiskEvaluations.PositionId " +
                   " ORDER BY CASE LangCode WHEN @lang THEN 1 ELSE 2 END " +
                   " LIMIT 1) AS Name, " +

                   " RARiskEvaluations.Severity, RARiskEvaluations.Likelihood, RARiskEvaluations.Exposure, " +
                   " RARiskEvaluations.RAObjSeverity, RARiskEvaluations.RAObjLikelihood, RARiskEvaluations.RAObjExposure, ";
      // Methodology 2 rates only severity and likelihood, so exposure plays no part in the colour
      // lookups here. The current-risk joins are INNER joins, and R1.LangCode = @lang sits in
      // WHERE. An evaluation with no matching RiskResults row, or with no rating in the requested
      // language, is therefore left out of the table. The objective colour uses a LEFT JOIN
      // already filtered by language, so a missing match only leaves RAObjectiveColorId NULL.
      if (Globals.MethodologyParameters == 2)
      {
        sql += " R1.ColorId AS RiskColorId, " +
               " R2.ColorId AS RAObjectiveColorId " +
               " FROM (((RARiskEvaluations " +
               " INNER JOIN RiskResults RR1 " +
               " ON RARiskEvaluations.Severity = RR1.Severity " +
               " AND RARiskEvaluations.Likelihood = RR1.Likelihood) " +
               " INNER JOIN RiskRating AS R1 " +
               " ON RR1.LevelId = R1.LevelId) " +
               " LEFT JOIN " +
               " (SELECT RiskResults.Severity, RiskResults.Likelihood, RiskRating.ColorId " +
               " FROM RiskResults INNER JOIN RiskRating ON RiskResults.LevelId = RiskRating.LevelId " +
               " WHERE RiskRating.LangCode = @lang) AS R2 " +
               " ON RARiskEvaluations.RAObjSeverity = R2.Severity " +
               " AND RARiskEvaluations.RAObjLikelihood = R2.Likelihood) " +
               " WHERE RARiskEvaluations.RAId = " + raId.ToString() + " AND R1.LangCode = @lang " +
               " ORDER BY Name ";
      }
      else
      {
        // The product of the three factors is matched against the inclusive RiskRating3 bands. For
        // example, 3×2×4 = 24 takes the ColorId of the first band whose range holds 24. A product
        // that lands in no band, or that involves a NULL objective factor, makes the subquery
        // return NULL.
        sql += " (SELECT ColorId " +
               " FROM RiskRating3 " +
               " WHERE RARiskEvaluations.Severity * RARiskEvaluations.Likelihood * RARiskEvaluations.Exposure " + 
               " BETWEEN RiskRating3.FromRisk AND RiskRating3.ToRisk " +
               " LIMIT 1) AS RiskColorId, " +
               " (SELECT ColorId " +
               " FROM RiskRating3 " +
               " WHERE RARiskEvaluations.RAObjSeverity * RARiskEvaluations.RAObjLikelihood * RARiskEvaluations.RAObjExposure " +
               " BETWEEN RiskRating3.FromRisk AND RiskRating3.ToRisk " +
               " LIMIT 1) AS RAObjectiveColorId " +
               " FROM RARiskEvaluations " +
               " WHERE RARiskEvaluations.RAId = " + raId.ToString() + " ORDER BY Name ";
      }
      SQLiteCommand command = sqlCommand(sql, conn);
      command.Parameters.AddWithValue("@lang", lang ?? "");
      SQLiteDataReader reader = command.ExecuteReader();

      while (reader.Read())
      {
        DataRow row                  = table.NewRow();
        row["RAId"]                  = reader["RAId"];
        row["HazardId"]              = reader["HazardId"];
        row["PositionId"]            = reader["PositionId"];
        row["LangCode"]              = "";
        row["Name"]                  = reader["Name"];
        row["Severity"]              = reader["Severity"];
        row["Likelihood"]            = reader["Likelihood"];
        row["Exposure"]              = reader["Exposure"];
        row["RAObjSeverity"]         = reader["RAObjSeverity"];
        row["RAObjLikelihood"]       = reader["RAObjLikelihood"];
        row["RAObjExposure"]         = reader["RAObjExposure"];
        row["RiskColorId"]           = reader["RiskColorId"];
        row["RAObjectiveColorId"]    = reader["RAObjectiveColorId"];
        table.Rows.Add(row);
      }
      return table;
    }

    private struct RADetailsType
    {
      public string PreparedBy, ApprovedBy, Responsibility;
    }

    /// <summary>
    /// Returns at most one row, holding the LevelId, RiskLevel and ColorId of the highest LevelId
    /// reached by any evaluation of the assessment. An assessment with no matching evaluations
    /// gives an empty table with the columns taken from the reader.
    /// </summary>
    public static DataTable getRATaskGenRiskDataTable(
      int       raId, 
      string    lang)
    {
      DataTable table =  new DataTable();

      // The table name comes from Globals.riskratingTable for SELECT and ORDER BY. The non-2
      // branch below joins RiskRating3 by name, so that branch relies on riskratingTable naming
      // RiskRating3.
      string sql = "SELECT " + Globals.riskratingTable + ".LevelId, " + Globals.riskratingTable + ".RiskLevel, " + Globals.riskratingTable + ".ColorId ";

      if (Globals.MethodologyParameters == 2)
      {
          // As in the evaluations query, only severity and likelihood choose the RiskResults level
          // here.
          sql += "  FROM ((RARiskEvaluations INNER JOIN RiskResults " +
              "              ON RARiskEvaluations.Severity = RiskResults.Severity AND   " +
              "                 RARiskEvaluations.Likelihood = RiskResults.Likelihood)  " +
              "            INNER JOIN " + Globals.riskratingTable + "  " +
              "              ON RiskResults.LevelId = " + Globals.riskratingTable + ".LevelId) ";
      }
      else
      {
          sql += "  FROM RARiskEvaluations INNER JOIN RiskRating3              " +
              "              ON RARiskEvaluations.Severity * RARiskEvaluations.Likelihood * RARiskEvaluations.Exposure  " +
              "              BETWEEN RiskRating3.FromRisk AND RiskRating3.ToRisk ";
      }
      
      // The rating table holds one row per language for each level. Sorting on LevelId DESC first
      // keeps the highest level. Within that level, the row in the requested language gets a
      // leading space, so it sorts ahead of the other languages and LIMIT 1 keeps it.
      sql += " WHERE RAId =  " + raId.ToString() + 
                 " ORDER BY " + Globals.riskratingTable + ".LevelId DESC, CASE WHEN " + Globals.riskratingTable + ".LangCode = @lang THEN \" \" || " + Globals.riskratingTable + ".LangCode ELSE " + Globals.riskratingTable + ".LangCode END " + 
                 " LIMIT 1";

      SQLiteCommand command = sqlCommand(sql, conn);
      command.Parameters.AddWithValue("@lang", lang ?? "");
      SQLiteDataReader reader = command.ExecuteReader();
      // Load builds the columns from the reader's schema, which is why the table was created
      // without a schema.
      table.Load(reader);

      return table;
    }
  }
}
