/*
 * Reads and maintains the multilingual MeasureCategories table, where one category id has one row
 * per language code, each with a name and a LastModified epoch stamp. The readers either return
 * raw rows for one language or join the Languages table to pick one name per id, so an id with no
 * row in the requested language still shows a fallback name. Inserts run inside the shared
 * transaction and commit unless a collective transaction is open. Updates and deletes match the
 * caller's LastModified value, so a row changed in the meantime is reported instead of
 * overwritten. Each method opens the shared connection when it is closed before querying.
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
        /// returns measurecategories filtered by lang and extraWhere
        /// </summary>
        public static Dictionary<int, string> readAllMeasureCategoriesDic(string lang = "", string extraWhere = "")
        {
            // With an empty lang every language row of an id is read; the id keeps the name of
            // the last one.
            Dictionary<int, string> dic = new Dictionary<int, string>();
            if (conn.State != ConnectionState.Open)
                conn.Open();

            String sql = "SELECT CategoryId, Name   FROM MeasureCategories ";
            String strWhere = "";
            // The language is bound as a parameter, but extraWhere is pasted in verbatim, so it
            // must be a complete SQL condition on MeasureCategories columns.
            if (lang != "")
                strWhere += " WHERE LangCode = @lang ";
            if (extraWhere != "")
                strWhere += (strWhere == "" ? " WHERE " : " AND ") + extraWhere;
            SQLiteCommand cmd = sqlCommand(sql + strWhere + " ORDER BY CategoryId", conn);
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
        /// returns measurecategories filtered by lang and extraWhere
        /// </summary>
        public static Collection<MeasureCategoryType> readMeasureCategories(string lang, string extraWhere = "")
        {
            Collection<MeasureCategoryType> measureCategories = new Collection<MeasureCategoryType>();

            if (conn.State != ConnectionState.Open)
                conn.Open();
            // An unknown language falls back to ENG, and the returned items carry this replaced
            // code rather than the one passed in.
            if (!LanguageExistsInFile(lang))
                lang = "ENG";

            // For each id, a name in the requested language is kept as is, while names in other
            // languages get DisplayOrder leading spaces, up to the literal's length. A space sorts
            // below letters and digits, so MAX prefers the requested language first and then the
            // language with the fewest spaces. Example: with DEU requested, rows DEU 'Zaun' and
            // ENG 'Fence' at DisplayOrder 2 give 'Zaun' over '  Fence'; without the DEU row the
            // result is '  Fence'.
            String sql = "SELECT MeasureCategories.CategoryId, MAX(CASE WHEN LangCode=@lang THEN MeasureCategories.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || MeasureCategories.Name END) " 
            + " FROM MeasureCategories INNER JOIN Languages ON MeasureCategories.LangCode = Languages.Code " +
                         " WHERE Languages.DisplayLang = @lang ";
            if (extraWhere != "")
                sql += " AND " + extraWhere;
            // ORDER BY 2 sorts on the padded name before trimming, so fallback names with leading
            // spaces come ahead of names in the requested language.
            sql += " GROUP BY MeasureCategories.CategoryId " +
                  " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader dr = cmd.ExecuteReader();

            while (dr.Read())
            {
                if (dr[1] != DBNull.Value)
                    measureCategories.Add(new MeasureCategoryType(Convert.ToInt32(dr[0]), lang, dr[1].ToString().Trim(), 0));
            }
            dr.Close();

            return measureCategories;
        }

        /// <summary>
        /// returns the hazard measure category
        /// </summary>
        public static MeasureCategoryType getMeasureCategory(string lang, int measureCategoryId, string extraWhere = "")
        {
            MeasureCategoryType measureCategory = null;

            // A negative id skips the query and returns null.
            if (measureCategoryId >= 0)
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                if (!LanguageExistsInFile(lang))
                    lang = "ENG";

               


                String extraAnd = extraWhere != "" ? " AND " + extraWhere + " " : "";
                // The first branch returns the exact-language row tagged with DisplayOrder -1. The
                // second returns every row of the id whose language joins for the requested
                // display language, tagged with its real DisplayOrder. extraWhere is applied to
                // both branches.
                String sql = "SELECT MeasureCategories.CategoryId, MeasureCategories.LangCode, MeasureCategories.Name" +
                      ", MeasureCategories.LastModified, -1 AS DisplayOrder" +
                  "   FROM MeasureCategories" +
                  "  WHERE CategoryId = " + measureCategoryId.ToString() +
                  "   AND LangCode = @lang " + extraAnd +
                  "UNION " +
                 "SELECT MeasureCategories.CategoryId, MeasureCategories.LangCode, MeasureCategories.Name" +
                      ", MeasureCategories.LastModified, DisplayOrder" +
                   "   FROM MeasureCategories INNER JOIN Languages ON MeasureCategories.LangCode = Languages.Code" +
                  "  WHERE CategoryId = " + measureCategoryId.ToString() +
                  "   AND Languages.DisplayLang = @lang ";
                if (extraWhere != "")
                    sql += " AND " + extraWhere;
                      // Sorting on DisplayOrder puts the -1 exact row first, and otherwise the
                      // fallback language with the lowest DisplayOrder; only that first row is
                      // read. Example: with no DEU row, ENG at order 2 and FRA at order 3, the ENG
                      // row is returned.
                      sql +=  " ORDER BY DisplayOrder, MeasureCategories.CategoryId";
                    


                SQLiteCommand cmd = sqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                SQLiteDataReader dr = cmd.ExecuteReader();
                // Unlike the list readers, this returns the row's real LangCode and LastModified,
                // so the result fits update and delete; a null name yields null.
                if (dr.Read() && dr[2] != DBNull.Value)
                    measureCategory = new MeasureCategoryType(Convert.ToInt32(dr[0]), dr[1].ToString(), dr[2].ToString(), Convert.ToInt32(dr[3]));
                dr.Close();
            }

            return measureCategory;
        }

        /// <summary>
        /// returns instance of RecordUpdateStateType
        /// 
        /// </summary>
        public static RecordUpdateStateType insertMeasureCategory(int measureCategoryId, string lang, string name, out int lastModified)
        {
            // The stamp is set before the try so the out value is assigned even when the insert
            // fails; the same value is written into the new row.
            lastModified = EpochNow();

            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // A transaction is begun only when none is active, so this insert joins one
                // already opened by a caller.
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                // checkInsertLanguage runs after the transaction is begun and before the row is
                // inserted.
                checkInsertLanguage(lang);

                SQLiteCommand cmd = sqlCommand("INSERT INTO MeasureCategories (CategoryId, LangCode, Name, LastModified) " +
                              " VALUES (" + measureCategoryId.ToString() +
                             ", @lang" +
                             ", @name" +
                             ", " + lastModified.ToString() +
                             ")", conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                cmd.Parameters.AddWithValue("@name", name);
                if (cmd.ExecuteNonQuery() == 1)
                {
                    // Double quotes in the name are doubled before it goes into the audit text.
                    insertAuditTrail("Insert MeasureCategory: " + name.Replace("\"", "\"\""));
                    // While collectiveTransactionOpen is set, the commit is left to whoever opened
                    // it, so several inserts can be committed together.
                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                        commitTransaction();
                    return RecordUpdateStateType.Successful;
                }
                else
                {
                    // A result other than one inserted row rolls back the shared transaction and
                    // reports Unsuccessful.
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception e)
            {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                // A duplicate key is recognised only by this text in the exception message; any
                // other error maps to Unsuccessful.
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
        public static RecordUpdateStateType updateMeasureCategory(MeasureCategoryType measureCategory, out int lastModified)
        {
            // The new stamp is returned through lastModified. The caller must store it as the
            // item's LastModified, or a later update or delete of the same item matches no row.
            lastModified = EpochNow();
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // The row changes only when its LastModified still equals the value the caller
                // read, so an edit by someone else in between leaves zero rows affected.
                SQLiteCommand cmd = sqlCommand("UPDATE MeasureCategories" +
                   "   SET Name = @name" +
                   "     , LastModified = " + lastModified.ToString() +
                  " WHERE CategoryId = " + measureCategory.CategoryId.ToString() +
                  "   AND LangCode = @lang" +
                  "   AND LastModified = " + measureCategory.LastModified.ToString(), conn);
                cmd.Parameters.AddWithValue("@name", measureCategory.Name);
                cmd.Parameters.AddWithValue("@lang", measureCategory.LangCode);
                // Zero rows also results when the id or language row no longer exists; both cases
                // are reported as UpdatedByOtherUser.
                if (cmd.ExecuteNonQuery() == 0)
                    return RecordUpdateStateType.UpdatedByOtherUser;
                else
                {
                    insertAuditTrail("Update MeasureCategory: " + measureCategory.Name.Replace("\"", "\"\""));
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
        /// returns true if category is used in HazardMeasures
        /// </summary>
        public static bool measureCategoryIsUsed(int measureCategoryId)
        {
            bool categoryIsUsed = false;

            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                IDataReader dr = sqlCommand("SELECT CategoryId" +
                                           "  FROM HazardMeasures" +
                                           "  WHERE CategoryId = " + measureCategoryId.ToString()
                                          , conn).ExecuteReader();
                // Any HazardMeasures row with this id marks the category as used and leaves
                // message 27 in lastErrorMessage for the caller to show.
                if (dr.Read())
                {
                    lastErrorMessage = Utils.AppMessage("27");
                    categoryIsUsed = true;
                }
                dr.Close();

                return categoryIsUsed;
            }
            catch (Exception )
            {
                // A failed check counts as used, so deleteMeasureCategory returns CannotDelete
                // rather than deleting.
                lastErrorMessage = Utils.AppMessage("4");
                return true;
            }
        }

        /// <summary>
        /// returns instance of RecordUpdateStateType
        /// </summary>
        public static RecordUpdateStateType deleteMeasureCategory(MeasureCategoryType measureCategory)
        {
            bool deleteTheCategory = true;

            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // Looks for rows of the same id in other languages. If one exists, only this
                // language's name is removed and the usage check is skipped, because the id itself
                // remains.
                SQLiteCommand selectCmd = sqlCommand("SELECT CategoryId" +
                        "   FROM MeasureCategories" +
                        "  WHERE CategoryId = " + measureCategory.CategoryId.ToString() +
                        " AND LangCode <> @lang", conn);
                selectCmd.Parameters.AddWithValue("@lang", measureCategory.LangCode);
                IDataReader dr = selectCmd.ExecuteReader();
                if (dr.Read())
                    deleteTheCategory = false;
                dr.Close();

                // The usage check applies only when the last language row is removed. Example: id
                // 5 has ENG and DEU rows; deleting ENG succeeds even if HazardMeasures uses 5, but
                // deleting the remaining DEU then returns CannotDelete.
                if (deleteTheCategory && measureCategoryIsUsed(measureCategory.CategoryId))
                    return RecordUpdateStateType.CannotDelete;

                // Matching LastModified gives the same conflict detection as
                // updateMeasureCategory; zero deleted rows means the row changed or is gone.
                SQLiteCommand deleteCmd = sqlCommand("DELETE FROM MeasureCategories" +
                               "  WHERE CategoryId = " + measureCategory.CategoryId.ToString() +
                               " AND LangCode = @lang" +
                               "  AND LastModified = " + measureCategory.LastModified.ToString(), conn);
                deleteCmd.Parameters.AddWithValue("@lang", measureCategory.LangCode);
                if (deleteCmd.ExecuteNonQuery() == 0)
                    return RecordUpdateStateType.UpdatedByOtherUser;
                else
                {
                    insertAuditTrail("Delete MeasureCategory: " + measureCategory.Name.Replace("\"", "\"\""));
                    return RecordUpdateStateType.Successful;
                }
            }
            catch (Exception )
            {
                return RecordUpdateStateType.Unsuccessful;
            }
        }

         /// <summary>
        /// returns the max  category id
        /// </summary>
        public static int getMaxCategoryId()
        {
            int maxCategoryId = 0;

            if (conn.State != ConnectionState.Open)
                conn.Open();

           SQLiteDataReader dr = sqlCommand("SELECT MAX(CategoryId)" +
           "   FROM MeasureCategories", conn).ExecuteReader();
            // MAX over an empty table yields NULL, so 0 is returned when no category exists.
            if (dr.Read() && !dr.IsDBNull(0))
                maxCategoryId = Convert.ToInt32(dr[0]);
            dr.Close();

            return maxCategoryId;
        }

        
    }

}
