using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Windows.Forms;

using static RAM.RAMTypes;

// Global functions shared by the entire program -------------------
using Globals = RAM.Globals;

namespace RAM
{
  public partial class DBHandler
  {
    //-------------------------------------------------------------
    // 3.5.3  Update/Insert an RA Attached FILE
    // -------------  -----------  -----------  -----------------
    // in:   ran                     contains the file as a byte[] and the name of the file
    // in:   lang                    language of the RA details
    // in:   field                   "TaskDescription" or "MechanicalElectrical"
    // Returns:  Successful:        the RA was successfully updated / inserted
    //           Unsuccessful:      update was unsuccessful
    //
    // Insert or Update the linked file for a RA. There is only one RA and one file per RA in any given
    // language. If the RA details do not exist, they will be created.
    // This function will commit the update in the database immediately.
    //
    // NOTE that the RADetails update assumes that all fields, including the index (Id) field is correct. If changes have
    //      been made concurrently to any of the record fields, then these changes will be overwritten.
    //
    public static RecordUpdateStateType updateRAAttachedFile(RAType ran, string lang, string field)
    {
      int index;
      SQLiteCommand sqlcmd;

      index = DBHandler.EpochNow();
      try
      {
        // Open DB
        if (conn.State != ConnectionState.Open)
          conn.Open();

        // Activate transaction if this not currently active
        if ((transaction == null) || (transaction.Connection == null))
          transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

        // Build the update command SQL string
        string fn = (field == "TaskDescription") ? ran.TaskDescriptionFileName : ran.MechanicalElectricalFileName;
        // The field argument picks the file properties here, and it is also pasted into the column
        // names below. Any value other than "TaskDescription" falls back to the
        // MechanicalElectrical properties, while the SQL uses the raw string.
        byte[] fa = (field == "TaskDescription") ? ran.TaskDescriptionFile : ran.MechanicalElectricalFile;

        sqlcmd = sqlCommand("UPDATE RADetails" +
                            "   SET " + field + "FileName = @fileName" +
                            "     , " + field + "File = @file" +
                            " WHERE RAId = " + ran.Id.ToString() +
                            "   AND LangCode = @lang",
                            conn);
        sqlcmd.Prepare();

        sqlcmd.Parameters.AddWithValue("@fileName", fn ?? "");
        sqlcmd.Parameters.AddWithValue("@lang", lang ?? "");

        // @file is bound only when the byte array exists. With a null array the SQL still names
        // @file, and the statement then depends on how the provider treats a missing parameter.
        if (fa != null)
          sqlcmd.Parameters.Add("@file", DbType.Binary).Value = fa;

        // No records were affected - insert a record
        if (sqlcmd.ExecuteNonQuery() == 0)
        {
          // The language must exist before a RADetails row may reference it through LangCode.
          checkInsertLanguage(lang);

          // Only the chosen field's File column is listed explicitly. The other file's binary
          // column stays at its column default, and both FileName columns come from ran.
          sqlcmd = sqlCommand("INSERT INTO RADetails (RAId, LangCode, PreparedBy, ApprovedBy, Responsibility, " +
                                      " TaskDescription, TaskDescriptionFileName, MechanicalElectrical, MechanicalElectricalFileName, " +
                                      " WorkplaceDescription, Floors, Lighting, Heating, WorkingEquipment, " +
                                      " ElectricalWorkingEquipment, ChemicalAgents, BiologicalAgents, PhysicalFactors, " +
                                      " ErgonomicalFactors, SanitaryFacilities, FirstAidEquipment, LastModified, " + field + "File) " +
                              " VALUES (" + ran.Id.ToString() +
                              ", @langCode, @preparedBy, @approvedBy, @responsibility" +
                              ", @taskDescription, @taskDescriptionFileName, @mechanicalElectrical, @mechanicalElectricalFileName" +
                              ", @workplaceDescription, @floors, @lighting, @heating, @workingEquipment" +
                              ", @electricalWorkingEquipment, @chemicalAgents, @biologicalAgents, @physicalFactors" +
                              ", @ergonomicalFactors, @sanitaryFacilities, @firstAidEquipment" +
                              ", " + DBHandler.EpochNow().ToString() + ", @file)", conn);

          // The inserted row's LangCode comes from ran.LangCode and not from the lang argument. If
          // they differ, the row is stored under ran's language and the UPDATE above will not find
          // it on the next call with lang.
          sqlcmd.Parameters.AddWithValue("@langCode", ran.LangCode);
          sqlcmd.Parameters.AddWithValue("@preparedBy", ran.PreparedBy);
          sqlcmd.Parameters.AddWithValue("@approvedBy", ran.ApprovedBy);
          sqlcmd.Parameters.AddWithValue("@responsibility", ran.Responsibility);
          sqlcmd.Parameters.AddWithValue("@taskDescription", ran.TaskDescription);
          sqlcmd.Parameters.AddWithValue("@taskDescriptionFileName", ran.TaskDescriptionFileName);
          sqlcmd.Parameters.AddWithValue("@mechanicalElectrical", ran.MechanicalElectrical);
          sqlcmd.Parameters.AddWithValue("@mechanicalElectricalFileName", ran.MechanicalElectricalFileName);
          sqlcmd.Parameters.AddWithValue("@workplaceDescription", ran.WorkplaceDescription);
          sqlcmd.Parameters.AddWithValue("@floors", ran.Floors);
          sqlcmd.Parameters.AddWithValue("@lighting", ran.Lighting);
          sqlcmd.Parameters.AddWithValue("@heating", ran.Heating);
          sqlcmd.Parameters.AddWithValue("@workingEquipment", ran.WorkingEquipment);
          sqlcmd.Parameters.AddWithValue("@electricalWorkingEquipment", ran.ElectricalWorkingEquipment);
          sqlcmd.Parameters.AddWithValue("@chemicalAgents", ran.ChemicalAgents);
          sqlcmd.Parameters.AddWithValue("@biologicalAgents", ran.BiologicalAgents);
          sqlcmd.Parameters.AddWithValue("@physicalFactors", ran.PhysicalFactors);
          sqlcmd.Parameters.AddWithValue("@ergonomicalFactors", ran.ErgonomicalFactors);
          sqlcmd.Parameters.AddWithValue("@sanitaryFacilities", ran.SanitaryFacilities);
          sqlcmd.Parameters.AddWithValue("@firstAidEquipment", ran.FirstAidEquipment);

          if (fa != null)
            sqlcmd.Parameters.Add("@file", DbType.Binary).Value = fa;

          sqlcmd.ExecuteNonQuery();
        }

        // Audit trail
        RAType rr = getRA(ran.Id, "ENG");
        StructureNodeType secn = getCompanyNodeByNodeId(rr.SectionId, rr.LangCode);
        TaskType t = getTask(rr.LangCode, rr.TaskId);
        // Double quotes in names are doubled so the audit text stays well formed wherever it is
        // quoted.
        insertAuditTrail("Link file to RA (Section " + secn.Name.Replace("\"", "\"\"") + ", Task " + t.Name.Replace("\"", "\"\"") + ")");

        // Commit any transaction
        if ((!collectiveTransactionOpen) && (transaction != null) && (transaction.Connection != null))
          commitTransaction();

        return RecordUpdateStateType.Successful;
      }
      catch (Exception e)
      {
        // Any exception, including one from the audit trail lookups, undoes the file change as
        // well.
        if ((transaction != null) && (transaction.Connection != null))
          rollbackTransaction();

        // The error is classified by matching message text. A different provider message wording
        // would turn a duplicate into Unsuccessful.
        if (e.Message.Contains("duplicate values"))
          return RecordUpdateStateType.RecordAlreadyExists;

        return RecordUpdateStateType.Unsuccessful;
      }
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.5.4  Delete an RA Attached FILE
    // -------------  -----------  -----------  -----------------
    // in:   raId                    the RA holding the file
    // in:   lang                    language of the RA details
    // in:   field                   "TaskDescription" or "MechanicalElectrical"
    // Returns:  Successful:        the linked file was successfully removed
    //           Unsuccessful:      update was unsuccessful
    //
    // Remove the linked file from a RA in the given language.
    // This function will commit the update in the database immediately.
    //
    public static RecordUpdateStateType deleteRAAttachedFile(int raId, string lang, string field)
    {
      try
      {
        // Open DB
        if (conn.State != ConnectionState.Open)
          conn.Open();

        // Activate transaction if this not currently active
        if ((transaction == null) || (transaction.Connection == null))
          transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

        // Delete linked file
        SQLiteCommand sqlcmd = sqlCommand("UPDATE RADetails" +
                                  "   SET " + field + "FileName = \"\"" +
                                  "     , " + field + "File = null" +
                                  " WHERE RAId = " + raId.ToString() +
                                  "   AND LangCode = @lang", conn);
        sqlcmd.Parameters.AddWithValue("@lang", lang ?? "");

        // No records were affected
        if (sqlcmd.ExecuteNonQuery() == 0)
        {
          if ((transaction != null) && (transaction.Connection != null))
            rollbackTransaction();

          return RecordUpdateStateType.Unsuccessful;
        }

        // Audit trail
        RAType rr = getRA(raId, "ENG");
        StructureNodeType secn = getCompanyNodeByNodeId(rr.SectionId, rr.LangCode);
        TaskType t = getTask(rr.LangCode, rr.TaskId);
        insertAuditTrail("Remove Linked file from RA (Section " + secn.Name.Replace("\"", "\"\"") + ", Task " + t.Name.Replace("\"", "\"\"") + ")");

        // Commit any transaction
        if ((!collectiveTransactionOpen) && (transaction != null) && (transaction.Connection != null))
          commitTransaction();

        return RecordUpdateStateType.Successful;
      }
      catch (Exception e)
      {
        if ((transaction != null) && (transaction.Connection != null))
          rollbackTransaction();

        if (e.Message.Contains("duplicate values"))
          return RecordUpdateStateType.RecordAlreadyExists;

        return RecordUpdateStateType.Unsuccessful;
      }
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.6.1  Read RA Hazards
    // -------------  -----------  -----------  -----------------
    // in:   raId                  read Hazards for this RA
    // in:   lang                  language text to retrieve
    // in:   extraWhere            extra condition used to restrict the query
    // Returns:                    the Hazards from the RA, ordered by name
    //
    // Read Hazards from RAHazards with Hazards in the selected language
    //
    public static Collection<RAHazardType> readRAHazards(int raId, string lang, string extraWhere = "")
    {
      Collection<RAHazardType> hazards = new Collection<RAHazardType>();

      // Open DB
      if (conn.State != ConnectionState.Open)
        conn.Open();

      // Determine fallback langauge
      if (!DBHandler.LanguageExistsInFile(lang))
        lang = "ENG";

      // General SELECT statement
      string sqlstr;

      // Each hazard row is joined once per language the display language can show, so one
      // RAHazards row can match several Hazards rows. MAX picks the row in the requested language
      // and otherwise a name prefixed with spaces whose count is the language's DisplayOrder.
      // Because a space sorts below letters, the exact-language name wins MAX over any other
      // language's name.
      sqlstr = "SELECT r1.Id, r1.RAId, r1.HazardId, " +
               "  MAX(CASE WHEN LangCode=@lang THEN r2.Name ELSE " +
               "           SUBSTR('               ', 1, Languages.DisplayOrder) || r2.Name END), r1.LastModified " +
               "   FROM (RAHazards AS r1 INNER JOIN Hazards AS r2 ON r1.HazardId = r2.HazardId) " +
               "                        INNER JOIN Languages ON r2.LangCode = Languages.Code " +
               "  WHERE Languages.DisplayLang = @lang" +
               "    AND r1.RAId = " + raId.ToString();

      // extraWhere is appended verbatim as SQL. Callers must pass a complete boolean expression,
      // or an empty string for none.
      if (extraWhere != "")
        sqlstr += " AND " + extraWhere;

      // Grouping on the RAHazards key collapses the per-language rows to one row per assigned
      // hazard. ORDER BY 4 sorts on the padded name, so exact-language names come first and
      // fallback names are grouped by display order.
      sqlstr += " GROUP BY r1.Id, r1.RAId, r1.HazardId, r1.LastModified " +
                " ORDER BY 4";

      SQLiteCommand sqlcmd = sqlCommand(sqlstr, conn);
      sqlcmd.Parameters.AddWithValue("@lang", lang);

      SQLiteDataReader hReader = sqlcmd.ExecuteReader();
      while (hReader.Read())
        hazards.Add(new RAHazardType(Convert.ToInt32(hReader[0]), Convert.ToInt32(hReader[1]), Convert.ToInt32(hReader[2]),
                                         hReader[3].ToString().Trim(), Convert.ToInt32(hReader[4])));

      hReader.Close();

      return hazards;
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.6.2  RA Hazard Insert
    // -------------  -----------  -----------  -----------------
    // in:     raId                  the RA receiving the hazard
    // in:     hazardId              the hazard to insert
    // out:    lastModified          time of last update
    // in:     doCommit              flag indicating if the transaction should be finalized in the method
    // Returns:  Successful:         the hazard was successfully inserted
    //           Unsuccessful:       insert was unsuccessful
    //           RecordAlreadyExists: the hazard already exists for this RA
    //
    // Insert a RA Hazard for a particular RA
    //
    public static RecordUpdateStateType insertRAHazard(int raId, int hazardId, ref int lastModified, Boolean doCommit)
    {
      try
      {
        // Open DB
        if (conn.State != ConnectionState.Open)
          conn.Open();

        // Activate transaction if this not currently active
        if ((transaction == null) || (transaction.Connection == null))
          transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

        // Calculate time for last update - this will be common for all records changed or added
        lastModified = DBHandler.EpochNow();

        // Insert new record
        SQLiteCommand sqlcmd = sqlCommand("INSERT INTO RAHazards (RAId, HazardId, LastModified)" +
                                  " VALUES (" + raId.ToString() + ", " + hazardId.ToString() + ", " + lastModified.ToString() + ")", conn);

        // A single-row INSERT affects exactly one row when it succeeds. Any other count is treated
        // as a failure and rolled back.
        if (sqlcmd.ExecuteNonQuery() == 1)
        {
          // Audit trail
          RAType rr = getRA(raId, "ENG");
          StructureNodeType secn = getCompanyNodeByNodeId(rr.SectionId, rr.LangCode);
          TaskType t = getTask(rr.LangCode, rr.TaskId);
          insertAuditTrail("Insert Hazard for RA (Section " + secn.Name.Replace("\"", "\"\"") + ", Task " + t.Name.Replace("\"", "\"\"") + ")");

          // Commit any transaction
          if ((!collectiveTransactionOpen) && (transaction != null) && (transaction.Connection != null) && doCommit)
            commitTransaction();

          return RecordUpdateStateType.Successful;
        }
        else
        {
          if ((transaction != null) && (transaction.Connection != null))
            rollbackTransaction();

          // Treat as generic error
          return RecordUpdateStateType.Unsuccessful;
        }
      }
      catch (Exception e)
      {
        if ((transaction != null) && (transaction.Connection != null))
          rollbackTransaction();

        // A duplicate (RAId, HazardId) surfaces as a constraint exception caught here, and it is
        // reported as RecordAlreadyExists.
        if (e.Message.Contains("duplicate values"))
          return RecordUpdateStateType.RecordAlreadyExists;

        return RecordUpdateStateType.Unsuccessful;
      }
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.6.3  RA Hazard Update
    // -------------  -----------  -----------  -----------------
    // in/out: hazard                an existing (update) RA hazard
    // in:     newHazardId           new Hazard Id
    // in:     doCommit              flag indicating if the transaction should be finalized in the method
    // Returns:  Successful:         the hazard was successfully updated
    //           Unsuccessful:       update was unsuccessful
    //           UpdatedByOtherUser: update was not possible due to the record being updated by another user
    //
    // Update a RA Hazard for a particular RA.
    //
    public static RecordUpdateStateType updateRAHazard(ref RAHazardType hazard, int newHazardId, Boolean doCommit)
    {
      // Unlike its siblings, this method does not open the connection itself. It relies on conn
      // already being open.
      try
      {
        // Activate transaction if this not currently active
        if ((transaction == null) || (transaction.Connection == null))
          transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

        // Delete existing record and related items in child tables
        RecordUpdateStateType recUpState = deleteRAHazard(hazard, false);
        if (recUpState != RecordUpdateStateType.Successful)
        {
          if ((transaction != null) && (transaction.Connection != null))
            rollbackTransaction();

          return recUpState;
        }

        // Insert the RA hazard and get the lastModified date/time back - which is needed by the child records hierarchy
        recUpState = insertRAHazard(hazard.RAId, newHazardId, ref hazard.LastModified, false);
        if (recUpState == RecordUpdateStateType.Successful)
        {
          // Audit trail
          RAType rr = getRA(hazard.RAId, "ENG");
          StructureNodeType secn = getCompanyNodeByNodeId(rr.SectionId, rr.LangCode);
          TaskType t = getTask(rr.LangCode, rr.TaskId);
          insertAuditTrail("Update Hazard for RA (Section " + secn.Name.Replace("\"", "\"\"") + ", Task " + t.Name.Replace("\"", "\"\"") + ")");

          // Commit any transaction
          if ((!collectiveTransactionOpen) && (transaction != null) && (transaction.Connection != null) && doCommit)
            commitTransaction();
        }
        else
          if ((transaction != null) && (transaction.Connection != null))
            rollbackTransaction();

        return recUpState;
      }
      catch (Exception e)
      {
        if ((transaction != null) && (transaction.Connection != null))
          rollbackTransaction();

        if (e.Message.Contains("duplicate values"))
          return RecordUpdateStateType.RecordAlreadyExists;

        return RecordUpdateStateType.Unsuccessful;
      }
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.6.4  RA Hazard Delete
    // -------------  -----------  -----------  -----------------
    // in/out: hazard                an existing RA Hazard
    // in:     doCommit              flag indicating if the transaction should be finalized in the method
    // Returns:  Successful:         the hazard was successfully deleted
    //           Unsuccessful:       delete was unsuccessful
    //           UpdatedByOtherUser: delete was not possible due to the record being updated by another user
    //
    // Delete existing factors, measures and risk evaluations for this RA hazard, as well as the hazard record itself
    //
    public static RecordUpdateStateType deleteRAHazard(RAHazardType hazard, Boolean doCommit)
    {
      try
      {
        // Open DB
        if (conn.State != ConnectionState.Open)
          conn.Open();

        // Activate transaction if this not currently active
        if ((transaction == null) || (transaction.Connection == null))
          transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

        // Children are deleted before the parent row. A missing child row (UpdatedByOtherUser) is
        // tolerated because the goal is simply that none remain.
        RecordUpdateStateType recUpState = RecordUpdateStateType.Successful;

        // Child table: Risk facors associated with this hazard
        foreach (RAHazardFactorType raFactor in readRAHazardFactors(hazard.RAId, hazard.HazardId, "ENG"))
        {
          recUpState = deleteRAHazardFactor(raFactor);
          if ((recUpState != RecordUpdateStateType.Successful) && (recUpState != RecordUpdateStateType.UpdatedByOtherUser))
          {
            if ((transaction != null) && (transaction.Connection != null))
              rollbackTransaction();

            return recUpState;
          }
        }

        // Child table: Risk measures associated with this hazard
        foreach (RAHazardMeasureType raMeasure in readRAHazardMeasures(hazard.RAId, hazard.HazardId, "ENG"))
        {
          recUpState = deleteRAHazardMeasure(raMeasure);
          if ((recUpState != RecordUpdateStateType.Successful) && (recUpState != RecordUpdateStateType.UpdatedByOtherUser))
          {
            if ((transaction != null) && (transaction.Connection != null))
              rollbackTransaction();

            return recUpState;
          }
        }

        // Child table: Risk evaluations associated with this hazard
        foreach (RARiskEvaluationType raEval in readRARiskEvaluations(hazard.RAId, hazard.HazardId, "ENG"))
        {
          recUpState = deleteRARiskEvaluation(raEval);
          if ((recUpState != RecordUpdateStateType.Successful) && (recUpState != RecordUpdateStateType.UpdatedByOtherUser))
          {
            if ((transaction != null) && (transaction.Connection != null))
              rollbackTransaction();

            return recUpState;
          }
        }

        // Parent table: deletion of RA Hazard
        SQLiteCommand sqlcmd = sqlCommand("DELETE FROM RAHazards" +
                                  " WHERE RAId = " + hazard.RAId.ToString() +
                                  "   AND HazardId = " + hazard.HazardId.ToString() +
                                  "   AND LastModified = " + hazard.LastModified.ToString(), conn);

        if (sqlcmd.ExecuteNonQuery() == 0)
        {
          if ((transaction != null) && (transaction.Connection != null))
            rollbackTransaction();

          return RecordUpdateStateType.UpdatedByOtherUser;
        }

        // Audit trail
        RAType rr = getRA(hazard.RAId, "ENG");
        StructureNodeType secn = getCompanyNodeByNodeId(rr.SectionId, rr.LangCode);
        TaskType t = getTask(rr.LangCode, rr.TaskId);
        insertAuditTrail("Delete Hazard for RA (Section " + secn.Name.Replace("\"", "\"\"") + ", Task " + t.Name.Replace("\"", "\"\"") + ")");

        // Commit any transaction
        if ((!collectiveTransactionOpen) && (transaction != null) && (transaction.Connection != null) && doCommit)
          commitTransaction();

        return RecordUpdateStateType.Successful;
      }
      catch (Exception)
      {
        // Unlike the other write methods, this catch ignores the message, so a constraint
        // violation is reported as Unsuccessful rather than RecordAlreadyExists.
        if ((transaction != null) && (transaction.Connection != null))
          rollbackTransaction();
        return RecordUpdateStateType.Unsuccessful;
      }
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.7.1  Read the risk factors associated with a RA
    // -------------  -----------  -----------  -----------------
    // in:   raId                  read risk factors from this RA and hazardId
    // in:   hazardId              read risk factors from this RA and hazardId
    // in:   lang                  language text to retrieve
    // in:   extraWhere            extra condition used to restrict the query
    // Returns:                    the RA Hazard Factors from the RA and Hazard, ordered by name
    //
    // Read the Hazard Factors for a RA in a selected language
    //
    public static Collection<RAHazardFactorType> readRAHazardFactors(int raId, int hazardId, string lang, string extraWhere = "")
    {
      Collection<RAHazardFactorType> hazardFactors = new Collection<RAHazardFactorType>();

      // Open DB
      if (conn.State != ConnectionState.Open)
        conn.Open();

      // Determine fallback langauge
      if (!DBHandler.LanguageExistsInFile(lang))
        lang = "ENG";

      string sqlstr;

      // General SELECT statement
      sqlstr = "SELECT r1.Id, r1.RAId, r1.HazardId, r1.FactorId, r2.Name, r1.LastModified" +
               " FROM RAHazardFactors AS r1 INNER JOIN " +
               " (SELECT HazardFactors.HazardId, HazardFactors.FactorId, " +
               "   MAX(CASE WHEN LangCode=@lang THEN HazardFactors.Name ELSE " +
               "          \" \" || HazardFactors.Name END) AS Name " +
               "  FROM HazardFactors INNER JOIN Languages ON HazardFactors.LangCode = Languages.Code " +
               " WHERE Languages.DisplayLang = @lang" +
               " GROUP BY HazardFactors.HazardId, HazardFactors.FactorId)" +
               " AS r2 ON r1.HazardId = r2.HazardId" +
               "     AND r1.FactorId = r2.FactorID" +
               " WHERE r1.RAId = " + raId.ToString() + " AND r1.HazardId = " + hazardId.ToString();

      if (extraWhere != "")
        sqlstr += " AND " + extraWhere;

      sqlstr += " ORDER BY TRIM(r2.Name)";

      SQLiteCommand sqlcmd = sqlCommand(sqlstr, conn);
      sqlcmd.Parameters.AddWithValue("@lang", lang);

      SQLiteDataReader hReader = sqlcmd.ExecuteReader();
      while (hReader.Read())
        hazardFactors.Add(new RAHazardFactorType(Convert.ToInt32(hReader[0]), Convert.ToInt32(hReader[1]), Convert.ToInt32(hReader[2]), Convert.ToInt32(hReader[3]),
                                                     hReader[4].ToString().Trim(), Convert.ToInt32(hReader[5])));

      hReader.Close();

      return hazardFactors;
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.7.2  Insert a new Hazard Factor to a RA
    // -------------  -----------  -----------  -----------------
    // in:     raId                  the RA receiving the factor
    // in:     hazardId              the hazard of the factor
    // in:     factorId              the factor to insert
    // out:    lastModified          time of last update
    // Returns:  Successful:         the hazard factor was successfully inserted
    //           Unsuccessful:       insert was unsuccessful
    //           RecordAlreadyExists: the factor already exists for this RA hazard
    //
    // Insert a RA Hazard Factor for a particular RA
    //
    public static RecordUpdateStateType insertRAHazardFactor(int raId, int hazardId, int factorId, ref int lastModified)
    {
      // This method never starts, commits or rolls back a transaction. It runs inside whatever
      // transaction the caller holds, or autocommits if there is none.
      try
      {
        // Open DB
        if (conn.State != ConnectionState.Open)
          conn.Open();

        // Calculate time for last update - this will be common for all records changed or added
        lastModified = DBHandler.EpochNow();

        // Insert new record
        SQLiteCommand sqlcmd = sqlCommand("INSERT INTO RAHazardFactors (RAId, HazardId, FactorId, LastModified)" +
                                  " VALUES (" + raId.ToString() + ", " + hazardId.ToString() + ", " + factorId.ToString() + ", " + lastModified.ToString() + ")", conn);

        if (sqlcmd.ExecuteNonQuery() == 1)
        {
          // Audit trail
          RAType rr = getRA(raId, "ENG");
          StructureNodeType secn = getCompanyNodeByNodeId(rr.SectionId, rr.LangCode);
          TaskType t = getTask(rr.LangCode, rr.TaskId);
          insertAuditTrail("Insert Hazard Factor for RA (Section " + secn.Name.Replace("\"", "\"\"") + ", Task " + t.Name.Replace("\"", "\"\"") + ")");

          return RecordUpdateStateType.Successful;
        }
        else
          // Treat as generic error
          return RecordUpdateStateType.Unsuccessful;
      }
      catch (Exception e)
      {
        if (e.Message.Contains("duplicate values"))
          return RecordUpdateStateType.RecordAlreadyExists;

        return RecordUpdateStateType.Unsuccessful;
      }
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.7.3  Hazard Factor Update
    // -------------  -----------  -----------  -----------------
    // in/out: hazardFactor          an existing RA Hazard Factor
    // in:     newFactor             new value for hazardFactor.FactorId
    // Returns:  Successful:         the hazard was successfully updated
    //           Unsuccessful:       update was unsuccessful
    //           UpdatedByOtherUser: update was not possible due to the record being updated by another user
    //           RecordAlreadyExists: the new factor already exists for this RA hazard
    //
    // Update a RA Hazard Factor for a particular RA.
    //
    public static RecordUpdateStateType updateRAHazardFactor(ref RAHazardFactorType hazardFactor, int newFactor)
    {
      try
      {
        // Open DB
        if (conn.State != ConnectionState.Open)
          conn.Open();

        int lastModified = DBHandler.EpochNow();

        // Update record
        SQLiteCommand sqlcmd = sqlCommand("UPDATE RAHazardFactors" +
                                  "   SET FactorId = " + newFactor.ToString() +
                                  "     , LastModified = " + lastModified.ToString() +
                                  " WHERE RAId = " + hazardFactor.RAId.ToString() +
                                  "   AND HazardId = " + hazardFactor.HazardId.ToString() +
                                  "   AND FactorId = " + hazardFactor.FactorId.ToString() +
                                  "   AND LastModified = " + hazardFactor.LastModified.ToString(), conn);

        // The old FactorId and LastModified must both still match. Zero rows means the factor was
        // changed or removed by someone else, and nothing is written.
        if (sqlcmd.ExecuteNonQuery() == 0)
          return RecordUpdateStateType.UpdatedByOtherUser;

        // The caller's copy takes the new timestamp, so a following update or delete passes the
        // concurrency check. FactorId on the object takes the new value.
        hazardFactor.LastModified = lastModified;
        hazardFactor.FactorId = newFactor;

        // Audit trail
        RAType rr = getRA(hazardFactor.RAId, "ENG");
        StructureNodeType secn = getCompanyNodeByNodeId(rr.SectionId, rr.LangCode);
        TaskType t = getTask(rr.LangCode, rr.TaskId);
        insertAuditTrail("Update Hazard Factor for RA (Section " + secn.Name.Replace("\"", "\"\"") + ", Task " + t.Name.Replace("\"", "\"\"") + ")");

        return RecordUpdateStateType.Successful;
      }
      catch (Exception e)
      {
        // Changing to a factor already assigned to this RA hazard violates uniqueness. That is
        // reported as RecordAlreadyExists, not as an update by another user.
        if (e.Message.Contains("duplicate values"))
          return RecordUpdateStateType.RecordAlreadyExists;

        return RecordUpdateStateType.Unsuccessful;
      }
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.7.4  Hazard Factor Delete
    // -------------  -----------  -----------  -----------------
    // in:     factor                an existing RA Hazard Factor
    // Returns:  Successful:         the hazard factor was successfully deleted
    //           Unsuccessful:       delete was unsuccessful
    //           UpdatedByOtherUser: delete was not possible due to the record being updated by another user
    //
    // Delete an existing RA hazard Factor
    //
    public static RecordUpdateStateType deleteRAHazardFactor(RAHazardFactorType factor)
    {
      try
      {
        // Open DB
        if (conn.State != ConnectionState.Open)
          conn.Open();

        SQLiteCommand sqlcmd = sqlCommand("DELETE FROM RAHazardFactors" +
                                  " WHERE RAId = " + factor.RAId.ToString() +
                                  "   AND HazardId = " + factor.HazardId.ToString() +
                                  "   AND FactorId = " + factor.FactorId.ToString() +
                                  "   AND LastModified = " + factor.LastModified.ToString(), conn);

        // Zero rows means the timestamp or key no longer matches. deleteRAHazard tolerates this
        // result, since the factor is gone either way.
        if (sqlcmd.ExecuteNonQuery() == 0)
          return RecordUpdateStateType.UpdatedByOtherUser;

        // Audit trail
        RAType rr = getRA(factor.RAId, "ENG");
        StructureNodeType secn = getCompanyNodeByNodeId(rr.SectionId, rr.LangCode);
        TaskType t = getTask(rr.LangCode, rr.TaskId);
        insertAuditTrail("Delete Hazard Factor from RA (Section " + secn.Name.Replace("\"", "\"\"") + ", Task " + t.Name.Replace("\"", "\"\"") + ")");

        return RecordUpdateStateType.Successful;
      }
      catch (Exception)
      {
        return RecordUpdateStateType.Unsuccessful;
      }
    }
    // ------------------------------------------------------------------------------------------

    //-------------------------------------------------------------
    // 3.6.5  Read RA Hazard Measures
    // -------------  -----------  -----------  -----------------
    // in:   raId                  read Hazards for this RA
    // in:   hazardId              read Measures for this Hazard
    // in:   lang                  language text to retrieve
    // in:   extraWhere            extra condition used to restrict the query
    // Returns:                    the Measures from the RA, ordered by Id
    //
    // Read Measures from RAHazardMeasures with Measures in the selected language
    //
    public static Collection<RAHazardMeasureType> readRAHazardMeasures(int raId, int hazardId, string lang, string extraWhere = "")
    {
      Collection<RAHazardMeasureType> measures = new Collection<RAHazardMeasureType>();

      // Open DB
      if (conn.State != ConnectionState.Open)
        conn.Open();

      string sqlstr = "SELECT Id, RAId, HazardId, MeasureId, " +
                      "       Implemented, DueDate, ResponsibleId, LastModified" +
                      "  FROM RAHazardMeasures" +
                      " WHERE RAId = " + raId.ToString() +
                      "   AND HazardId = " + hazardId.ToString();

      if (extraWhere != "")
        sqlstr += " AND " + extraWhere;

      sqlstr += " ORDER BY Id";

      // Measure text is not joined here. Each row triggers separate lookups through getTextByLang,
      // several queries per measure, while this reader stays open.
      SQLiteDataReader hReader = sqlCommand(sqlstr, conn).ExecuteReader();
      while (hReader.Read())
      {
        string name = "";
        int categoryId = -1;
        string Legislation = "";

        string[] txt = getTextByLang(lang, "HazardMeasures", new string[] { "Name", "CategoryId", "Legislation" },
                                             "HazardMeasures.HazardId = " + Convert.ToInt32(hReader[2]).ToString() +
                                             " AND HazardMeasures.MeasureId = " + Convert.ToInt32(hReader[3]).ToString());
        if (txt != null)
        {
          name = txt[0];
          // An empty CategoryId text leaves categoryId at -1, which later skips the category
          // lookup.
          if (txt[1] != "")
            categoryId = Convert.ToInt32(txt[1]);
          Legislation = txt[2];
        }

        string responsible = "";
        if (hReader[6] != DBNull.Value)
        {
          string[] txt2 = getTextByLang(lang, "MeasureResponsibles", new string[] { "Name" },
                                              "MeasureResponsibles.ResponsibleId = " + Convert.ToInt32(hReader[6]).ToString());
          if (txt2 != null)
            responsible = txt2[0];
        }

        string category = "";
        if (categoryId != -1)
        {
          string[] txt3 = getTextByLang(lang, "MeasureCategories", new string[] { "Name" },
                                              "MeasureCategories.CategoryId = " + categoryId.ToString());
          if (txt3 != null)
            category = txt3[0];
        }

        string linkedFile = "";
        string comments = "";
        string deadline = "";

        // Only the Custom2 customization reads a third column, Deadline. txt4[2] is accessed only
        // under the same condition, so the array length and the index stay in step.
        string[] txt4 = getTextByLang(lang, "RAHazardMeasureLangs", Globals.productCustomization != RAMTypes.ProductCustomizationType.Custom2 ?
                                                                      new string[] { "LinkedFileName", "Comments" } :
                                                                      new string[] { "LinkedFileName", "Comments", "Deadline" },
                                            "RAHazardMeasureLangs.RAId = " + Convert.ToInt32(hReader[1]).ToString() +
                                            " AND RAHazardMeasureLangs.HazardId = " + Convert.ToInt32(hReader[2]).ToString() +
                                            " AND RAHazardMeasureLangs.MeasureId = " + Convert.ToInt32(hReader[3]).ToString());
        if (txt4 != null)
        {
          linkedFile = txt4[0];
          comments = txt4[1];

          if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2)
            deadline = txt4[2];
        }

        // Globals.MinDate stands in for "no due date", and -1 below stands in for "no responsible
        // person".
        DateTime date = Globals.MinDate;
        if (hReader[5] != DBNull.Value)
          date = DateTime.ParseExact(hReader[5].ToString(), "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

        int responsibleId = -1;
        if (hReader[6] != DBNull.Value)
          responsibleId = Convert.ToInt32(hReader[6]);

        // Every measure is tagged with Globals.CurrentLanguage, not the lang that was passed in,
        // even though its texts were fetched for lang.
        measures.Add(new RAHazardMeasureType(Convert.ToInt32(hReader[0]), Convert.ToInt32(hReader[1]), Convert.ToInt32(hReader[2]), Convert.ToInt32(hReader[3]),
                                                 name, hReader.GetBoolean(4), date, categoryId, category, responsibleId, responsible,
                                                 Legislation, linkedFile, comments, Convert.ToInt32(hReader[7]), Globals.CurrentLanguage, null, deadline));
      }
      hReader.Close();

      return measures;
    }
    // ------------------------------------------------------------------------------------------

  } // End of class DBHandler
}
