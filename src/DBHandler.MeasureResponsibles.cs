/*
 * Reads and maintains the multilingual MeasureResponsibles table, where one responsible id has one
 * row per language code with a name and a LastModified epoch stamp. Raw readers return rows as
 * stored, either as typed items or as an id-to-name dictionary. The display reader and the
 * single-item reader join Languages to choose one name per id, falling back to another language
 * when the requested one is missing. Inserts join or open the shared transaction. Updates and
 * deletes compare the caller's LastModified stamp to detect concurrent changes, and a delete of an
 * id's last language row is refused while RAHazardMeasures still references the id.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using static RAM.RAMTypes;
using System.Data.SQLite;

namespace RAM
{
    public partial class DBHandler
    {
        /// <summary>
        /// returns MeasureResponsibles filtered by lang and extraWhere
        /// </summary>
        public static Collection<MeasureResponsibleType> readAllMeasureResponsibles(string lang = "", string extraWhere = "")
        {
            Collection<MeasureResponsibleType> measureResponsibles = new Collection<MeasureResponsibleType>();
            if (conn.State != ConnectionState.Open)
                conn.Open();

            String sql = "SELECT ResponsibleId, LangCode, Name, LastModified   FROM MeasureResponsibles ";
            String strWhere = "";
            // lang is bound as a parameter, while extraWhere is inserted verbatim and must be a
            // full SQL condition on MeasureResponsibles columns; its WHERE or AND depends on
            // whether lang was given.
            if (lang != "")
                strWhere += " WHERE LangCode = @lang ";
            if (extraWhere != "")
                strWhere += (strWhere == "" ? " WHERE " : " AND ") + extraWhere;

            SQLiteCommand cmd = sqlCommand(sql + strWhere + " ORDER BY ResponsibleId", conn);
            if (lang != "")
                cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader dr = cmd.ExecuteReader();
                   
            while (dr.Read())
            {
                // Each stored row becomes one item with its real LangCode and LastModified, so
                // these items can be passed to update or delete; with an empty lang an id appears
                // once per language.
                measureResponsibles.Add(new MeasureResponsibleType(Convert.ToInt32(dr[0]), dr[1].ToString(), dr[2].ToString(), Convert.ToInt32(dr[3])));
            }
            dr.Close();

            return measureResponsibles;
        }

        /// <summary>
        /// returns MeasureResponsibles filtered by lang and extraWhere
        /// </summary>
        public static Dictionary<int, string> readAllMeasureResponsiblesDic(string lang = "", string extraWhere = "")
        {
            // With an empty lang every language row of an id is read; the id keeps the name of
            // the last one.
            Dictionary<int, string> dic = new Dictionary<int, string>();
            if (conn.State != ConnectionState.Open)
                conn.Open();

            String sql = "SELECT ResponsibleId, Name   FROM MeasureResponsibles ";
            String strWhere = "";
            if (lang != "")
                strWhere += " WHERE LangCode = @lang ";
            if (extraWhere != "")
                strWhere += (strWhere == "" ? " WHERE " : " AND ") + extraWhere;
            SQLiteCommand cmd = sqlCommand(sql + strWhere + " ORDER BY ResponsibleId", conn);
            if (lang != "")
                cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                dic[Convert.ToInt32(dr[0])] = dr[1].ToString();
            }
            dr.Close();
            return dic;
        }

        /// <summary>
        /// returns MeasureResponsibles filtered by lang and extraWhere
        /// </summary>
        public static Collection<MeasureResponsibleType> readMeasureResponsibles(string lang, string extraWhere="")
        {
            Collection<MeasureResponsibleType> measureResponsibles = new Collection<MeasureResponsibleType>();

            if (conn.State != ConnectionState.Open)
                conn.Open();
            // An unknown language is replaced by ENG, and the items built below carry the replaced
            // code.
            if (!LanguageExistsInFile(lang))
                lang = "ENG";
            if (!LanguageExistsInFile(lang))
                lang = "ENG";

            // Other-language names are prefixed with DisplayOrder spaces, up to the literal's
            // length, while the requested language's name is not. MAX therefore picks the
            // requested name, else the name with the fewest leading spaces. Example: with FRA
            // requested and only ENG 'Manager' at DisplayOrder 1 and DEU 'Leiter' at DisplayOrder
            // 3, ' Manager' beats '   Leiter'.
            String sql = "SELECT MeasureResponsibles.ResponsibleId, MAX(CASE WHEN LangCode=@lang THEN MeasureResponsibles.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || MeasureResponsibles.Name END) " 
            + " FROM MeasureResponsibles INNER JOIN Languages ON MeasureResponsibles.LangCode = Languages.Code " +
                         " WHERE Languages.DisplayLang = @lang ";
            if (extraWhere != "")
                sql += " AND " + extraWhere;
            // Grouping by ResponsibleId yields one row per id. ORDER BY 2 sorts the still-padded
            // names, so fallback names come before names in the requested language.
            sql += " GROUP BY MeasureResponsibles.ResponsibleId " +
                          " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader dr = cmd.ExecuteReader();

            // Each grouped row gives an item whose name is trimmed of padding, whose LangCode is
            // the requested language even for a fallback name, and whose LastModified is 0.
            while (dr.Read())
            {
                // normally no records with null... just to be sure
                if (dr[1] != DBNull.Value)
                    measureResponsibles.Add(new 
                         MeasureResponsibleType(Convert.ToInt32(dr[0]), lang, dr[1].ToString().Trim(), 0));
            }
            dr.Close();

            return measureResponsibles;
        }

        /// <summary>
        /// returns the hazard measure responsible
        /// </summary>
        public static MeasureResponsibleType getMeasureResponsible(string lang, int measureResponsibleId, string extraWhere = "")
        {
            MeasureResponsibleType measureResponsible = null;

            // A negative id skips the query and returns null.
            if (measureResponsibleId >= 0)
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                if (!LanguageExistsInFile(lang))
                    lang = "ENG";

                // The first branch returns the row in exactly the requested language with
                // DisplayOrder -1. The second returns every row of the id reachable through
                // Languages for that display language with its real DisplayOrder. extraWhere
                // limits both branches.
                String sql = "SELECT MeasureResponsibles.ResponsibleId, MeasureResponsibles.LangCode, MeasureResponsibles.Name" +
                            ", MeasureResponsibles.LastModified, -1 AS DisplayOrder" +
                            "   FROM MeasureResponsibles" +
                            "  WHERE ResponsibleId = " + measureResponsibleId.ToString() +
                            "   AND LangCode = @lang " + (extraWhere != "" ? " AND " + extraWhere + " " : "") +
                            "UNION " +
                           "SELECT MeasureResponsibles.ResponsibleId, MeasureResponsibles.LangCode, MeasureResponsibles.Name" +
                                ", MeasureResponsibles.LastModified, DisplayOrder" +
                             "   FROM MeasureResponsibles INNER JOIN Languages ON MeasureResponsibles.LangCode = Languages.Code" +
                            "  WHERE ResponsibleId = " + measureResponsibleId.ToString() +
                            "   AND Languages.DisplayLang = @lang ";
                if (extraWhere != "")
                    sql += " AND " + extraWhere;
                // The -1 row sorts first; without it, the language with the lowest DisplayOrder
                // wins. Example: rows at orders 2 and 5 return the order-2 row.
                sql += " ORDER BY DisplayOrder, MeasureResponsibles.ResponsibleId";
                    


                SQLiteCommand cmd = sqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                SQLiteDataReader dr = cmd.ExecuteReader();
                // Only the first row is read; it keeps its real LangCode and LastModified, so the
                // result can go straight to update or delete.
                if (dr.Read() && dr[2] != DBNull.Value)
                    measureResponsible = new MeasureResponsibleType(Convert.ToInt32(dr[0]), dr[1].ToString(), dr[2].ToString(), Convert.ToInt32(dr[3]));
                dr.Close();
            }

            return measureResponsible;
        }

        /// <summary>
        /// returns instance of RecordUpdateStateType
        /// 
        /// </summary>
        public static RecordUpdateStateType insertMeasureResponsible(int measureResponsibleId, string lang, string name, out int lastModified)
        {
            // Assigned before the try so the out value exists even on failure; the same stamp is
            // written into the new row.
            lastModified = EpochNow();

            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // Opens a transaction only when none is active, so an insert inside a caller's
                // transaction becomes part of it.
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                checkInsertLanguage(lang);

                SQLiteCommand cmd = sqlCommand("INSERT INTO MeasureResponsibles (ResponsibleId, LangCode, Name, LastModified) " +
                              " VALUES (" + measureResponsibleId.ToString() +
                             ", @lang" +
                             ", @name" +
                             ", " + lastModified.ToString() +
                             ")", conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                cmd.Parameters.AddWithValue("@name", name);
                if (cmd.ExecuteNonQuery() == 1)
                {
                    // Double quotes in the name are doubled for the audit text.
                    insertAuditTrail("Insert MeasureResponsible: " + name.Replace("\"", "\"\""));
                    // With collectiveTransactionOpen set, committing is left to the code that
                    // opened the collective transaction.
                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                        commitTransaction();
                    return RecordUpdateStateType.Successful;
                }
                else
                {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception e)
            {
                // Any exception rolls back the shared transaction before the error is classified.
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                // Only an exception message containing this text is reported as
                // RecordAlreadyExists.
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;
                else
                    return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// returns instance of RecordUpdateStateType
        /// 
        /// </summary>
        public static RecordUpdateStateType updateMeasureResponsible(MeasureResponsibleType measureResponsible, out int lastModified)
        {
            // Returned to the caller, who must keep it as the item's new LastModified for the next
            // update or delete to match.
            lastModified = EpochNow();
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // Optimistic concurrency: the WHERE clause requires the stored LastModified to
                // equal the one the caller read, so a concurrent edit leaves zero rows changed.
                SQLiteCommand cmd = sqlCommand("UPDATE MeasureResponsibles" +
                   "   SET Name = @name" +
                   "     , LastModified = " + lastModified.ToString() +
                  " WHERE ResponsibleId = " + measureResponsible.ResponsibleId.ToString() +
                  "   AND LangCode = @lang" +
                  "   AND LastModified = " + measureResponsible.LastModified.ToString(), conn);
                cmd.Parameters.AddWithValue("@name", measureResponsible.Name);
                cmd.Parameters.AddWithValue("@lang", measureResponsible.LangCode);
                // Zero rows means the stamp differs or the row is gone; both are reported as
                // UpdatedByOtherUser.
                if (cmd.ExecuteNonQuery() == 0)
                    return RecordUpdateStateType.UpdatedByOtherUser;
                else
                {
                    insertAuditTrail("Update MeasureResponsible: " + measureResponsible.Name.Replace("\"", "\"\""));
                    return RecordUpdateStateType.Successful;
                }
            }
            catch (Exception e)
            {
                if (e.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;
                else
                    return RecordUpdateStateType.Unsuccessful;
            }
        }
        /// <summary>
        /// returns true if responsible is used in RAHazardMeasures
        /// </summary>
        public static bool measureResponsibleIsUsed(int measureResponsibleId)
        {
            bool responsibleIsUsed = false;

            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                IDataReader dr = sqlCommand("SELECT ResponsibleId" +
                                           "  FROM RAHazardMeasures" +
                                           "  WHERE ResponsibleId = " + measureResponsibleId.ToString()
                                          , conn).ExecuteReader();
                // A single referencing RAHazardMeasures row is enough to mark the responsible as
                // used and set message 27 in lastErrorMessage.
                if (dr.Read())
                {
                    lastErrorMessage = Utils.AppMessage("27");
                    responsibleIsUsed = true;
                }
                dr.Close();

                return responsibleIsUsed;
            }
            catch (Exception)
            {
                // On a failed check the responsible counts as used and message 4 is set, so
                // deleteMeasureResponsible refuses the delete.
                lastErrorMessage = Utils.AppMessage("4");
                return true;
            }
        }

        /// <summary>
        /// returns instance of RecordUpdateStateType
        /// </summary>
        public static RecordUpdateStateType deleteMeasureResponsible(MeasureResponsibleType measureResponsible)
        {
            bool deleteTheResponsible = true;

            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // A row for the same id in another language means the id survives this delete, so
                // the usage check is skipped.
                SQLiteCommand selectCmd = sqlCommand("SELECT ResponsibleId" +
                        "   FROM MeasureResponsibles" +
                        "  WHERE ResponsibleId = " + measureResponsible.ResponsibleId.ToString() +
                        " AND LangCode <> @lang", conn);
                selectCmd.Parameters.AddWithValue("@lang", measureResponsible.LangCode);
                IDataReader dr = selectCmd.ExecuteReader();
                if (dr.Read())
                    deleteTheResponsible = false;
                dr.Close();

                // The usage check applies only to the last language row. Example: id 3 has ENG and
                // DEU rows; deleting ENG succeeds even while referenced, but deleting the
                // remaining DEU then returns CannotDelete.
                if (deleteTheResponsible && measureResponsibleIsUsed(measureResponsible.ResponsibleId))
                    return RecordUpdateStateType.CannotDelete;

                // Requires the caller's LastModified to match, giving the same conflict detection
                // as updateMeasureResponsible.
                SQLiteCommand deleteCmd = sqlCommand("DELETE FROM MeasureResponsibles" +
                               "  WHERE ResponsibleId = " + measureResponsible.ResponsibleId.ToString() +
                               " AND LangCode = @lang" +
                               "  AND LastModified = " + measureResponsible.LastModified.ToString(), conn);
                deleteCmd.Parameters.AddWithValue("@lang", measureResponsible.LangCode);
                if (deleteCmd.ExecuteNonQuery() == 0)
                    return RecordUpdateStateType.UpdatedByOtherUser;
                else
                {
                    insertAuditTrail("Delete MeasureResponsible: " + measureResponsible.Name.Replace("\"", "\"\""));
                    return RecordUpdateStateType.Successful;
                }
            }
            catch (Exception)
            {
                return RecordUpdateStateType.Unsuccessful;
            }
        }

        /// <summary>
        /// returns the max  responsible id
        /// </summary>
        public static int getMaxResponsibleId()
        {
            int maxResponsibleId = 0;

            if (conn.State != ConnectionState.Open)
                conn.Open();

            SQLiteDataReader dr = sqlCommand("SELECT MAX(ResponsibleId)" +
            "   FROM MeasureResponsibles", conn).ExecuteReader();
            // MAX over an empty table is NULL, so the result is 0 when no responsible exists.
            if (dr.Read() && !dr.IsDBNull(0))
                maxResponsibleId = Convert.ToInt32(dr[0]);
            dr.Close();

            return maxResponsibleId;
        }

    }
}
