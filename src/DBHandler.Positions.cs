/*
 * Reads and writes the multilingual Positions table, where a position id has one row per language
 * code with a name and a LastModified epoch stamp. readAllPositions returns raw rows.
 * readPositions and readPositionsDic join Languages to pick one display name per id, using the
 * same padding-and-MAX fallback as the other lookup tables. insertPosition joins or opens the
 * shared transaction, and updatePosition compares the caller's LastModified to detect concurrent
 * edits.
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
        /// returns positions filtered by extraWhere
        /// </summary>
        public static Collection<PositionType> readAllPositions(string extraWhere = "")
        {
            Collection<PositionType> positions = new Collection<PositionType>();
            if (conn.State != ConnectionState.Open)
                conn.Open();

            String sql = "SELECT PositionId, LangCode, Name, LastModified   FROM Positions ";
            // No language filter applies here; extraWhere is inserted verbatim as the whole WHERE
            // condition.
            if (extraWhere != "")
                sql += " WHERE " + extraWhere;
            sql += " ORDER BY PositionId";

            SQLiteDataReader dr = sqlCommand(sql, conn).ExecuteReader();
            while (dr.Read())
            {
                // Rows with a null name are skipped; the rest keep their real LangCode and
                // LastModified.
                if (dr[2] != DBNull.Value)
                    positions.Add(new PositionType(Convert.ToInt32(dr[0]), dr[1].ToString(), dr[2].ToString(), Convert.ToInt32(dr[3])));
            }
            dr.Close();

            return positions;
        }

        /// <summary>
        /// returns positions filtered by lang and extraWhere
        /// </summary>
        public static Collection<PositionType> readPositions(string lang, string extraWhere = "")
        {
            Collection<PositionType> positions = new Collection<PositionType>();

            if (conn.State != ConnectionState.Open)
                conn.Open();
            // An unknown language falls back to ENG, and the items carry this code.
            if (!LanguageExistsInFile(lang))
                lang = "ENG";

            // Names in other languages are padded with DisplayOrder spaces, so MAX prefers the
            // requested language and then the language with the fewest spaces. Example: DEU
            // 'Meister' beats ENG ' Foreman' for DEU.
            String sql = "SELECT Positions.PositionId, MAX(CASE WHEN LangCode=@lang THEN Positions.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || Positions.Name END) " +
                         " FROM Positions INNER JOIN Languages ON Positions.LangCode = Languages.Code " +
                         " WHERE Languages.DisplayLang = @lang ";
            if (extraWhere != "")
                sql += " AND " + extraWhere;
            // ORDER BY 2 sorts the padded names, so fallback names come before requested-language
            // names.
            sql += " GROUP BY Positions.PositionId " +
                  " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader dr = cmd.ExecuteReader();

            while (dr.Read())
            {
                // Trimmed names get the requested LangCode and a LastModified of 0, so these items
                // do not carry the stored stamp.
                if (dr[1] != DBNull.Value)
                    positions.Add(new PositionType(Convert.ToInt32(dr[0]), lang, dr[1].ToString().Trim(), 0));
            }
            dr.Close();

            return positions;
        }

        /// <summary>
        /// returns positions filtered by lang and extraWhere in a dictionary
        /// </summary>
        public static Dictionary<int,string> readPositionsDic(string lang, string extraWhere = "")
        {
            Dictionary<int, string> positions = new Dictionary<int, string>();

            if (conn.State != ConnectionState.Open)
                conn.Open();
            if (!LanguageExistsInFile(lang))
                lang = "ENG";

            // Same selection as readPositions, returned as an id-to-name map.
            String sql = "SELECT Positions.PositionId, MAX(CASE WHEN LangCode=@lang THEN Positions.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || Positions.Name END) " +
                         " FROM Positions INNER JOIN Languages ON Positions.LangCode = Languages.Code " +
                         " WHERE Languages.DisplayLang = @lang ";
            if (extraWhere != "")
                sql += " AND " + extraWhere;
            sql += " GROUP BY Positions.PositionId " +
                  " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@lang", lang);
            SQLiteDataReader dr = cmd.ExecuteReader();

            while (dr.Read())
            {
                // Add would throw on a repeated id, but GROUP BY PositionId yields at most one row
                // per id.
                if (dr[1] != DBNull.Value)
                    positions.Add(Convert.ToInt32(dr[0]), dr[1].ToString().Trim());
            }
            dr.Close();

            return positions;
        }
      

        /// <summary>
        /// returns instance of RecordUpdateStateType
        /// 
        /// </summary>
        public static RecordUpdateStateType insertPosition(int positionId, string lang, string name, out int lastModified)
        {
            // Assigned before the try so the out value exists even on failure; it is also the new
            // row's stamp.
            lastModified = EpochNow();

            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // A transaction is opened only when none is active, so this insert can join a
                // caller's transaction.
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                checkInsertLanguage(lang);

                SQLiteCommand cmd = sqlCommand("INSERT INTO Positions (PositionId, LangCode, Name, LastModified) " +
                              " VALUES (" + positionId.ToString() +
                             ", @lang" +
                             ", @name" +
                             ", " + lastModified.ToString() +
                             ")", conn);
                cmd.Parameters.AddWithValue("@lang", lang);
                cmd.Parameters.AddWithValue("@name", name);
                if (cmd.ExecuteNonQuery() == 1)
                {
                    insertAuditTrail("Insert Position: " + name.Replace("\"", "\"\""));
                    // With collectiveTransactionOpen set, committing is left to whoever opened the
                    // collective transaction.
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
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();
                // Duplicates are recognised only by this text in the exception message; other
                // errors return Unsuccessful.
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
        public static RecordUpdateStateType updatePosition(PositionType position, out int lastModified)
        {
            lastModified = EpochNow();
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // The row changes only while its LastModified equals the caller's value; the
                // caller must keep the new stamp from the out parameter.
                SQLiteCommand cmd = sqlCommand("UPDATE Positions" +
                   "   SET Name = @name" +
                   "     , LastModified = " + lastModified.ToString() +
                  " WHERE PositionId = " + position.PositionId.ToString() +
                  "   AND LangCode = @lang" +
                  "   AND LastModified = " + position.LastModified.ToString(), conn);
                cmd.Parameters.AddWithValue("@name", position.Name);
                cmd.Parameters.AddWithValue("@lang", position.LangCode);
                // Zero rows means another change happened or the row is gone; both are reported as
                // UpdatedByOtherUser.
                if (cmd.ExecuteNonQuery() == 0)
                    return RecordUpdateStateType.UpdatedByOtherUser;
                else
                {
                    insertAuditTrail("Update Position: " + position.Name.Replace("\"", "\"\""));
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
    }

}
