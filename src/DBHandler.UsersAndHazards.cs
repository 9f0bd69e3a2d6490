/*
 * Reads and writes positions, application users with their per-language display names, users' node
 * privileges, and hazards, all through static methods that share the class-wide connection conn,
 * the shared transaction, the collectiveTransactionOpen flag and lastErrorMessage. Every method
 * opens conn first if it is not already open, so callers never have to. Updates and deletes
 * include the LastModified epoch value the caller read in their WHERE clause, so a change by
 * someone else since that read makes zero rows match; that is reported as UpdatedByOtherUser. Most
 * writers start a transaction when none is active, roll it back on any failure, and commit only
 * when no collective transaction is open, so a caller can group several calls under one commit.
 * Each successful change is logged through insertAuditTrail.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Data.SQLite;
 

namespace RAM
{
    public partial class DBHandler
    {
        //  functions for position
        /**
         * Function used to check if a position is used by any record.
         * 
         * Parameters:
         *  int ->  positionId
         * 
         * Out:
         *  bool ->   true if position is used else false
         */
        public static bool positionIsUsed(int positionId)
        {
            // Starts false and becomes true only when a matching row is found, so a position with
            // no evaluations returns false.
            bool isUsed = false;
            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                // Any RARiskEvaluations row that refers to this PositionId counts as a use; only
                // the first row is read, because one is enough to decide.
                SQLiteCommand cmd = sqlCommand("SELECT PositionId " +
                                                "FROM RARiskEvaluations " +
                                                "WHERE PositionId = " + positionId.ToString() , conn);


                SQLiteDataReader rd = cmd.ExecuteReader();

                if (rd.Read()) {
                    // The message is left in lastErrorMessage for the caller to show, since this
                    // method returns only a bool.
                    lastErrorMessage = Utils.AppMessage("37");
                    isUsed = true;
                }
                rd.Close();
                return isUsed;
            }
            catch (Exception) {
                // If the check itself fails, the method reports the position as used, with message
                // 4, so a delete that depends on it is refused rather than run blind.
                lastErrorMessage = Utils.AppMessage("4");
                return true;
            }
        }


        public static RAMTypes.RecordUpdateStateType deletePosition(RAMTypes.PositionType position)
        {
            // Stays true unless a row for the same PositionId exists in another language.
            bool noOthersWithTheSameId = true;

            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }

                // Looks for rows of the same position in languages other than the one being
                // deleted; each language of a position is a separate row with a shared PositionId.
                SQLiteCommand cmd = sqlCommand("SELECT PositionId " +
                                                "FROM Positions " +
                                                "WHERE PositionId = " + position.PositionId.ToString() +
                                                " AND LangCode <> \"" + position.LangCode + "\"" , conn);


                SQLiteDataReader rd = cmd.ExecuteReader();

                if (rd.Read()) {
                    noOthersWithTheSameId = false;
                }
                rd.Close();

                // if it's used by any record then return CannotDelete
                if (noOthersWithTheSameId && positionIsUsed(position.PositionId)) {
                    return RAMTypes.RecordUpdateStateType.CannotDelete;
                }


                // Only the one language row is deleted, and only if its LastModified still equals
                // the value the caller read. If another user changed or removed the row in the
                // meantime, nothing matches.
                cmd = sqlCommand("DELETE FROM Positions " + 
                        " WHERE PositionId = " + position.PositionId.ToString() + 
                        "   AND LangCode = \"" + position.LangCode + "\"" +
                        "   AND LastModified = " + position.LastModified.ToString() , conn);

                // Zero affected rows means the stamp no longer matches or the row is already gone;
                // both are reported as UpdatedByOtherUser.
                if (cmd.ExecuteNonQuery() == 0) {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                // Double quotes in the name are doubled, the same escaping the SQL string literals
                // in this class use.
                insertAuditTrail("Delete Position: " + position.Name.Replace("\"", "\"\""));

                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception) {
                // Any exception from the queries or the audit insert is turned into Unsuccessful;
                // no transaction is begun here, so nothing is rolled back.
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }


        public static int getMaxPositionId()
        {
            // Returns the largest PositionId across all languages, or 0 when the Positions table
            // is empty. It has no try/catch, so database errors reach the caller.
            int maxPositionId = 0;

            if (conn.State != System.Data.ConnectionState.Open) {
                conn.Open();
            }
            SQLiteCommand cmd = sqlCommand("SELECT MAX(PositionId) " +
                            "  FROM Positions", conn);

            SQLiteDataReader rd = cmd.ExecuteReader();

            // MAX over an empty table still returns one row, holding NULL, hence the IsDBNull
            // check; in that case the result stays 0.
            if (rd.Read() && !rd.IsDBNull(0)) {
                maxPositionId = Convert.ToInt32(rd[0]);
            }
            rd.Close();

            return maxPositionId;
        }



        // functions for application users
        public static RAMTypes.UserType getUser(string userName, string password, string lang)
        {
            // Returns null when no active user matches. The user name is compared in lower case on
            // both sides, so "Admin" and "admin" find the same row.
            RAMTypes.UserType user = null;

            if (conn.State != System.Data.ConnectionState.Open) {
                conn.Open();
            }

            // select from table
            string sqlQuery = "SELECT UserName, Passwd, IsAdmin, IsActive, LastModified " +
                                "  FROM ApplicationUsers " +
                            " WHERE LOWER(UserName) = @userName";

            // An empty password drops the password condition, so the lookup matches by name alone;
            // UserHasAccessToNode uses this to read a user's admin flag.
            if (password != "") {
                sqlQuery += "   AND Passwd = @password";
            }

            // Inactive users are never returned, even when the name and password match.
            sqlQuery += "   AND IsActive = 1" ;

            SQLiteCommand cmd = sqlCommand(sqlQuery, conn);
            cmd.Parameters.AddWithValue("@userName", userName.ToLower());
            if (password != "") {
                cmd.Parameters.AddWithValue("@password", password);
            }
            SQLiteDataReader rd = cmd.ExecuteReader();

            if (rd.Read()) {
                string name = "";
                // The display name is read from ApplicationUserNames for the requested language
                // while rd is still open on the same connection; when getTextByLang returns null,
                // the name stays empty.
                string[] fields = getTextByLang(lang, "ApplicationUserNames", new string[] { "Name" }, "LOWER(ApplicationUserNames.UserName) = \"" + userName.ToLower().Replace("\"", "\"\"") + "\"");
                if (fields != null) {
                    name = fields[0];
                }
                // IsAdmin and IsActive are stored as integers. Only 1 maps to true; any other
                // value, such as 0 or 2, maps to false.
                user = new RAMTypes.UserType(rd[0].ToString(), rd[1].ToString(), lang, name, (Convert.ToInt32(rd[2]) == 1 ? true : false), (Convert.ToInt32(rd[3]) == 1 ? true : false), Convert.ToInt32(rd[4]));
            }
            rd.Close();

            return user;
        }


        public static Collection<RAMTypes.UserType> readUsers(string lang)
        {
            // Returns every user, active or inactive, ordered by UserName, each with its display
            // name in lang; an empty table gives an empty collection rather than null.
            Collection<RAMTypes.UserType> users = new Collection<RAMTypes.UserType>();

            if (conn.State != System.Data.ConnectionState.Open) {
                conn.Open();
            }

            // select from table
            string sqlQuery = "SELECT UserName, Passwd, IsAdmin, IsActive, LastModified " +
                                "  FROM ApplicationUsers " +
                                 "  ORDER BY UserName";


            SQLiteCommand cmd = sqlCommand(sqlQuery , conn);
            SQLiteDataReader rd = cmd.ExecuteReader();

            while (rd.Read()) {
                string userName = rd[0].ToString();
                string name = "";
                // Runs one extra name query per user row, so the number of queries grows with the
                // number of users.
                string[] fields = getTextByLang(lang, "ApplicationUserNames", new string[] { "Name" }, "LOWER(ApplicationUserNames.UserName) = \"" + userName.ToLower().Replace("\"", "\"\"") + "\"");
                if (fields != null) {
                    name = fields[0];
                }
                users.Add(new RAMTypes.UserType(rd[0].ToString(), rd[1].ToString(), lang, name, (Convert.ToInt32(rd[2]) == 1 ? true : false), (Convert.ToInt32(rd[3]) == 1 ? true : false), Convert.ToInt32(rd[4])));
            }
            rd.Close();

            return users;
        }


        public static RAMTypes.RecordUpdateStateType insertUser(string lang, string userName, string password, string name, bool isAdmin, bool isActive, out int lastModified)
        {
            // The stamp is taken before any statement runs and is written to both tables, and the
            // out parameter is set even when the insert fails. The user row and the name row are
            // inserted in two steps within one transaction, so a failed name insert rolls back the
            // user row as well.
            lastModified = EpochNow();

            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                // A transaction is started only when none is active; one whose Connection is null
                // has already been committed or rolled back and cannot be reused.
                if (transaction == null || transaction.Connection == null) {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                }

                // Runs inside the transaction, before either insert, so a failure here is rolled
                // back together with them.
                checkInsertLanguage(lang);
                
                SQLiteCommand cmd = sqlCommand("INSERT INTO ApplicationUsers (UserName, Passwd, IsAdmin, IsActive, LastModified) " +
                            "VALUES (\"" + userName.Replace("\"", "\"\"") + "\", \"" + password.Replace("\"", "\"\"") + "\", " + (isAdmin ? '1' : '0') + ", " + (isActive ? '1' : '0') + ", " + lastModified.ToString() + ")", conn);

                if (cmd.ExecuteNonQuery() == 0) {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                // A uniqueness violation is recognised from the text of the exception message and
                // reported as RecordAlreadyExists; any other exception is Unsuccessful. The
                // rollback runs first in both cases.
                if (ex.Message.Contains("duplicate values")) {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }

            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                // Writes the display name for the language given, with the same stamp as the user
                // row.
                SQLiteCommand cmd = sqlCommand("INSERT INTO ApplicationUserNames (UserName, LangCode, Name, LastModified) " +
                            "VALUES (\"" + userName.Replace("\"", "\"\"") + "\", \"" + lang + "\", \"" + name.Replace("\"", "\"\"") + "\", " + lastModified.ToString() + ")", conn);

                if (cmd.ExecuteNonQuery() == 1) {
                    insertAuditTrail("Insert user: " + userName.Replace("\"", "\"\""));
                    // When a collective transaction is open, the commit is left to whoever opened
                    // it, so this insert stays part of that larger unit.
                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null) {
                        commitTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
                else {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }


        public static RAMTypes.RecordUpdateStateType updateUser(RAMTypes.UserType user, out int lastModified)
        {
            // Updates the password and flags under an optimistic check on LastModified, then
            // updates or inserts the display name for user.LangCode. Both steps share one
            // transaction, and the out parameter carries the new stamp.
            lastModified = EpochNow();

            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                if (transaction == null || transaction.Connection == null) {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                }

                SQLiteCommand cmd = sqlCommand("UPDATE ApplicationUsers " +
                                                "   SET Passwd = \"" + user.Password.Replace("\"", "\"\"") + "\"" +
                                                "     , IsAdmin = " + (user.IsAdmin ? '1' : '0') + 
                                                "     , IsActive = " + (user.IsActive ? '1' : '0') +
                                                "     , LastModified = " + lastModified.ToString() +
                                                " WHERE LOWER(UserName) = \"" + user.UserName.ToLower().Replace("\"", "\"\"") + "\"" +
                                                "   AND LastModified = " + user.LastModified.ToString(), conn);

                // Zero rows means the stored LastModified differs from user.LastModified or the
                // user no longer exists.
                if (cmd.ExecuteNonQuery() == 0) {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }
            }
            catch (Exception ex) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }


            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }

                SQLiteCommand cmd = sqlCommand("UPDATE ApplicationUserNames " +
                               "   SET Name = \"" + user.Name.Replace("\"", "\"\"") + "\"" +
                               "     , LastModified = " + lastModified.ToString() +
                               " WHERE LOWER(UserName) = \"" + user.UserName.ToLower().Replace("\"", "\"\"") + "\"" +
                                 "   AND LangCode = \"" + user.LangCode + "\"", conn);

                // When no name row exists for this language yet, one is inserted. For example, a
                // user created under one language and later edited under another gets a second
                // name row on this path.
                if (cmd.ExecuteNonQuery() == 0) {
                    cmd = sqlCommand("INSERT INTO ApplicationUserNames (UserName, LangCode, Name, LastModified) " +
                            "VALUES (\"" + user.UserName.Replace("\"", "\"\"") + "\", \"" + user.LangCode + "\", \"" + user.Name.Replace("\"", "\"\"") + "\", " + lastModified.ToString() + ")", conn);

                    // If the fallback insert also affects nothing, the user row update is rolled
                    // back too.
                    if (cmd.ExecuteNonQuery() == 0) {
                        if (transaction != null && transaction.Connection != null) {
                            rollbackTransaction();
                        }
                        return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                    }
                }
                insertAuditTrail("Update User: " + user.UserName.Replace("\"", "\"\""));

                // Commits only when no collective transaction is open, as in insertUser.
                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null) {
                    commitTransaction();
                }
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception ex) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }


        public static RAMTypes.RecordUpdateStateType updateUserPassword(string userName, string password, string oldPassword)
        {
            // Uses oldPassword as the concurrency check instead of LastModified: the row is
            // updated only when the stored password still equals oldPassword, so a wrong or
            // outdated old password gives UpdatedByOtherUser.
            int lastModified = EpochNow();

            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                if (transaction == null || transaction.Connection == null) {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                }

                SQLiteCommand cmd = sqlCommand("UPDATE ApplicationUsers " +
                                                "   SET Passwd = \"" + password.Replace("\"", "\"\"") + "\"" +
                                                "     , LastModified = " + lastModified.ToString() +
                                                " WHERE LOWER(UserName) = \"" + userName.ToLower().Replace("\"", "\"\"") + "\"" +
                                                "   AND Passwd = \"" + oldPassword.Replace("\"", "\"\"") + "\"", conn);

                if (cmd.ExecuteNonQuery() == 0) {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    // A mismatch rolls back the whole transaction, including any earlier work a
                    // collective caller has done in it.
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Update password for user: " + userName.Replace("\"", "\"\""));

                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null) {
                    commitTransaction();
                }
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception ex) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }


        public static RAMTypes.RecordUpdateStateType deleteUser(RAMTypes.UserType user)
        {
            // Removes the user's privileges, then every display name row, then the user row, in
            // that order, with the LastModified check applied only to the final delete.
            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                if (transaction == null || transaction.Connection == null) {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                }

                // delete priviledges
                deleteUserPriviledge(new RAMTypes.UserPriviledgeType(user.UserName, -1, 0));

                // delete user names
                SQLiteCommand cmd = sqlCommand("DELETE FROM ApplicationUserNames" +
                                                " WHERE LOWER(UserName) = \"" + user.UserName.ToLower().Replace("\"", "\"\"") + "\"" , conn);

                // Zero deleted name rows is reported as UpdatedByOtherUser; insertUser always
                // writes one name row, so a missing one means another user has already removed
                // this user.
                if (cmd.ExecuteNonQuery() == 0) {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                // delete user
                cmd = sqlCommand("DELETE FROM ApplicationUsers " +
                    " WHERE LOWER(UserName) = \"" + user.UserName.ToLower().Replace("\"", "\"\"") + "\"" +
                     "   AND LastModified = " + user.LastModified.ToString(), conn);

                // A stale LastModified on the user row rolls back and discards the name deletes
                // made in this transaction.
                if (cmd.ExecuteNonQuery() == 0) {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Delete User: " + user.UserName.Replace("\"", "\"\""));

                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null) {
                    commitTransaction();
                }
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }


        // functions for application user priviledges
        public static bool UserHasAccessToNode(string userName, int nodeId, bool exactMatch)
        {
            // Admins get access to every node. For other users, the walk starts at nodeId and
            // climbs CompanyStructure through ParentId until a privilege row is found or there is
            // no parent. For example, node 12 has parent 5, whose parent is -1, and the user holds
            // node 5: node 12 has no row, the parent 5 is read, node 5 matches, and the result is
            // true.
            bool hasAccess = false;

            // getUser with an empty password matches by name only and returns null for inactive
            // users, so an inactive admin goes on to the privilege check.
            RAMTypes.UserType user = getUser(userName, "", Globals.CurrentLanguage);
            
            // if the user is admin then return true
            if (user != null && user.IsAdmin) {
                return true;
            }

            if (conn.State != System.Data.ConnectionState.Open) {
                conn.Open();
            }

            int currentNodeId = nodeId;
            // -1 is also used as the stop value inside the loop; any negative id ends the walk.
            while (currentNodeId > -1) {

                SQLiteCommand cmd = sqlCommand("SELECT 1 " +
                               "  FROM ApplicationUserPriviledges " +
                               " WHERE LOWER(UserName) = \"" + userName.ToLower().Replace("\"", "\"\"") + "\"" +
                               "   AND NodeId = " + currentNodeId.ToString(), conn);

                SQLiteDataReader rd = cmd.ExecuteReader();

                // successful
                if (rd.Read()) {
                    hasAccess = true;
                    currentNodeId = -1;
                }

                // if unsuccessful then get parent node an try again, unless only exact match is requested
                else if (exactMatch) {
                    currentNodeId = -1;
                }
                else {
                    // A second reader is opened while rd is still open; rd is closed at the end of
                    // each pass.
                    cmd = sqlCommand("SELECT ParentId " +
                                   "  FROM CompanyStructure " +
                                   " WHERE Id = " + currentNodeId.ToString(), conn);

                    SQLiteDataReader rd2 = cmd.ExecuteReader();

                    if (rd2.Read()) {
                        currentNodeId = Convert.ToInt32(rd2[0]);
                    }
                    else {
                        // A node id missing from CompanyStructure ends the walk with access still
                        // false.
                        currentNodeId = -1;
                    }
                    rd2.Close();
                }
                rd.Close();
            }
            return hasAccess;
        }


        public static Collection<RAMTypes.UserPriviledgeType> readUserPriviledges(string userName)
        {
            // Each row's NodeId and LastModified become one UserPriviledgeType carrying the
            // userName argument; no rows gives an empty collection.
            Collection<RAMTypes.UserPriviledgeType> userPriviledges = new Collection<RAMTypes.UserPriviledgeType>();

            if (conn.State != System.Data.ConnectionState.Open) {
                conn.Open();
            }

            // select from table
            string sqlQuery = "SELECT NodeId, LastModified " +
                                "  FROM ApplicationUserPriviledges ";

            SQLiteCommand cmd = sqlCommand(sqlQuery, conn);
            SQLiteDataReader rd = cmd.ExecuteReader();

            while (rd.Read()) {
                userPriviledges.Add(new RAMTypes.UserPriviledgeType(userName, Convert.ToInt32(rd[0]), Convert.ToInt32(rd[1])));
            }
            rd.Close();

            return userPriviledges;
        }


        public static RAMTypes.RecordUpdateStateType insertUserPriviledge(string userName, int nodeId, bool doCommit)
        {
            // Runs in whatever transaction the caller has open and does not begin one. doCommit
            // lets a caller add several privileges and commit once: for example, doCommit false,
            // false, then true commits after the third insert, provided a transaction is active
            // and no collective transaction is open.
            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
   
                SQLiteCommand cmd = sqlCommand("INSERT INTO ApplicationUserPriviledges (UserName, NodeId, LastModified) " +
                            "VALUES (\"" + userName.Replace("\"", "\"\"") + "\", " + nodeId.ToString() + ", " + EpochNow().ToString() + ")", conn);

                if (cmd.ExecuteNonQuery() == 0) {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }

            // The audit entry and the commit run outside the try block, so exceptions from them go
            // to the caller instead of being turned into a status.
            insertAuditTrail("Update Priviledge for User: " + userName.Replace("\"", "\"\""));

            if (!collectiveTransactionOpen && doCommit && transaction != null && transaction.Connection != null) {
                commitTransaction();
            }
            return RAMTypes.RecordUpdateStateType.Successful;
        }


        public static RAMTypes.RecordUpdateStateType deleteUserPriviledge(RAMTypes.UserPriviledgeType priv)
        {
            // A NodeId of -1 removes all of the user's privileges; any other value removes only
            // that node's privilege. Zero deleted rows is reported as UpdatedByOtherUser and rolls
            // back.
            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                if (transaction == null || transaction.Connection == null) {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                }

                // delete priviledge for node or all of node id == -1
                string strCmd = "DELETE FROM ApplicationUserPriviledges " +
                                                " WHERE LOWER(UserName) = \"" + priv.UserName.ToLower().Replace("\"", "\"\"") + "\"";
                // Any negative NodeId also leaves the node out of the condition and so deletes all
                // of them.
                if (priv.NodeId > -1) {
                    strCmd += "   AND NodeId = " + priv.NodeId.ToString();
                }


                SQLiteCommand cmd = sqlCommand(strCmd , conn);

                if (cmd.ExecuteNonQuery() == 0) {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Update Priviledge for user: " + priv.UserName.Replace("\"", "\"\""));

                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null) {
                    commitTransaction();
                }
                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }


        // functions for hazards
        public static Collection<RAMTypes.HazardType> readAllHazards(string extraWhere = "")
        {
            // Returns one entry per language row, ordered by HazardId. extraWhere is added as-is
            // as the WHERE condition, and an empty string means no filter.
            Collection<RAMTypes.HazardType> hazards = new Collection<RAMTypes.HazardType>();

            if (conn.State != System.Data.ConnectionState.Open) {
                conn.Open();
            }

            // select from table
            string sqlQuery = "SELECT HazardId, LangCode, Name, LastModified " +
                                "  FROM Hazards ";

            if (extraWhere != "") {
                sqlQuery += " WHERE " + extraWhere;
            }

            sqlQuery += " ORDER BY HazardId";

            SQLiteCommand cmd = sqlCommand(sqlQuery , conn);
            SQLiteDataReader rd = cmd.ExecuteReader();

            while (rd.Read()) {
                // Rows with a NULL Name are skipped, so a hazard can have fewer entries than it
                // has language rows.
                if (rd[2] != System.DBNull.Value) {
                    hazards.Add(new RAMTypes.HazardType(Convert.ToInt32(rd[0]), rd[1].ToString(), rd[2].ToString(), Convert.ToInt32(rd[3])));
                }
            }
            rd.Close();

            return hazards;
        }


        public static Collection<RAMTypes.HazardType> readHazards(string lang, string extraWhere = "")
        {
            // Returns one entry per HazardId, named in lang when such a row exists, otherwise in
            // another language. Each non-lang name is prefixed with as many spaces as its
            // language's DisplayOrder, and MAX keeps the greatest string. For example, with only "
            // Fall" (DisplayOrder 1) and "  Sturz" (DisplayOrder 2), the second characters 'F' and
            // ' ' decide it, so " Fall" wins and Trim later removes the padding.
            Collection<RAMTypes.HazardType> hazards = new Collection<RAMTypes.HazardType>();

            if (conn.State != System.Data.ConnectionState.Open) {
                conn.Open();
            }
            // When LanguageExistsInFile reports lang as missing, "ENG" is used for both the name
            // match and the DisplayLang filter.
            if (!LanguageExistsInFile(lang)) {
                lang = "ENG";
            }

            // select from table
            string sqlQuery = "SELECT Hazards.HazardId, MAX(CASE WHEN LangCode='" + lang + "' THEN Hazards.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || Hazards.Name END) " +
                               " FROM Hazards INNER JOIN Languages ON Hazards.LangCode = Languages.Code " +
                               " WHERE Languages.DisplayLang = '" + lang + "' ";

            // extraWhere is joined with AND after the DisplayLang filter, so it must be a
            // condition on the joined Hazards and Languages rows.
            if (extraWhere != "") {
                sqlQuery += " AND " + extraWhere;
            }

            // Sorting by the padded name puts names borrowed from other languages, which start
            // with spaces, before names in lang.
            sqlQuery += " GROUP BY Hazards.HazardId " +
                          " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sqlQuery , conn);
            SQLiteDataReader rd = cmd.ExecuteReader();

            while (rd.Read()) {
                if (rd[1] != System.DBNull.Value) {
                    // Every entry is labelled with lang and LastModified 0, whatever language the
                    // name came from; updateHazard matches on LastModified, which these entries do
                    // not carry.
                    hazards.Add(new RAMTypes.HazardType(Convert.ToInt32(rd[0]), lang, rd[1].ToString().Trim() , 0));
                }
            }
            rd.Close();

            return hazards;
        }


        public static Dictionary<int, string> readHazardsDic(string lang, string extraWhere = "")
        {
            // Runs the same query as readHazards but returns a map from HazardId to the trimmed
            // name.
            Dictionary<int, string> hazards = new Dictionary<int, string>();

            if (conn.State != System.Data.ConnectionState.Open) {
                conn.Open();
            }
            if (!LanguageExistsInFile(lang)) {
                lang = "ENG";
            }

            // select from table
            string sqlQuery = "SELECT Hazards.HazardId, MAX(CASE WHEN LangCode='" + lang + "' THEN Hazards.Name ELSE SUBSTR('               ', 1, Languages.DisplayOrder) || Hazards.Name END) " +
                               " FROM Hazards INNER JOIN Languages ON Hazards.LangCode = Languages.Code " +
                               " WHERE Languages.DisplayLang = '" + lang + "' ";

            if (extraWhere != "") {
                sqlQuery += " AND " + extraWhere;
            }

            sqlQuery += " GROUP BY Hazards.HazardId " +
                          " ORDER BY 2";

            SQLiteCommand cmd = sqlCommand(sqlQuery , conn);
            SQLiteDataReader rd = cmd.ExecuteReader();

            while (rd.Read()) {
                if (rd[1] != System.DBNull.Value) {
                    // Dictionary.Add throws on a duplicate key; GROUP BY HazardId gives one row
                    // per id, so each key arrives only once.
                    hazards.Add(Convert.ToInt32(rd[0]), rd[1].ToString().Trim());
                }
            }
            rd.Close();

            return hazards;
        }


        public static RAMTypes.RecordUpdateStateType insertHazard(int hazardId, string lang, string name, out int lastModified)
        {
            // Inserts one language row for a HazardId the caller supplies; translations of the
            // same hazard are further rows with the same id. The out stamp is set before the
            // insert runs.
            lastModified = EpochNow();

            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                if (transaction == null || transaction.Connection == null) {
                    transaction = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                }

                // Runs inside the transaction, before the insert, as in insertUser.
                checkInsertLanguage(lang);

                SQLiteCommand cmd = sqlCommand("INSERT INTO Hazards (HazardId, LangCode, Name, LastModified) " +
                                                        "VALUES (" + hazardId.ToString() + ", \"" + lang + "\", \"" + name.Replace("\"", "\"\"") + "\", " + lastModified.ToString() + ")", conn);

                if (cmd.ExecuteNonQuery() == 1) {
                    insertAuditTrail("Insert Hazard: " + name.Replace("\"", "\"\""));

                    if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null) {
                        commitTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Successful;
                }
                else {
                    if (transaction != null && transaction.Connection != null) {
                        rollbackTransaction();
                    }
                    return RAMTypes.RecordUpdateStateType.Unsuccessful;
                }
            }
            catch (Exception ex) {
                if (transaction != null && transaction.Connection != null) {
                    rollbackTransaction();
                }
                if (ex.Message.Contains("duplicate values")) {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }


        public static RAMTypes.RecordUpdateStateType updateHazard(RAMTypes.HazardType hazard, out int lastModified)
        {
            // Begins no transaction and does no commit or rollback here; the update runs in
            // whatever transaction is currently active on conn. It returns the new stamp through
            // the out parameter, which holds the stored value only when the result is Successful.
            lastModified = EpochNow();

            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }

                // Changes one language row, and only while its LastModified still equals
                // hazard.LastModified.
                SQLiteCommand cmd = sqlCommand("UPDATE Hazards " +
                                                "   SET Name = \"" + hazard.Name.Replace("\"", "\"\"") + "\"" +
                                                "     , LastModified = " + lastModified.ToString() +
                                                " WHERE HazardId = " + hazard.HazardId.ToString() +
                                                "   AND LangCode = \"" + hazard.LangCode + "\"" +
                                                "   AND LastModified = " + hazard.LastModified.ToString(), conn);

                if (cmd.ExecuteNonQuery() == 0) {
                    return RAMTypes.RecordUpdateStateType.UpdatedByOtherUser;
                }

                insertAuditTrail("Update Hazard: " + hazard.Name.Replace("\"", "\"\""));

                return RAMTypes.RecordUpdateStateType.Successful;
            }
            catch (Exception ex) {
                if (ex.Message.Contains("duplicate values")) {
                    return RAMTypes.RecordUpdateStateType.RecordAlreadyExists;
                }
                return RAMTypes.RecordUpdateStateType.Unsuccessful;
            }
        }


        public static bool hazardIsUsed(int hazardId)
        {
            // Works like positionIsUsed but checks RAHazards: a referenced hazard returns true
            // with message 42, and a failed query also returns true, with message 4.
            bool isUsed = false;
            try {

                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                SQLiteCommand cmd = sqlCommand("SELECT HazardId " +
                                                "FROM RAHazards " +
                                                "WHERE HazardId = " + hazardId.ToString() , conn);


                SQLiteDataReader rd = cmd.ExecuteReader();

                if (rd.Read()) {
                    lastErrorMessage = Utils.AppMessage("42");
                    isUsed = true;
                }
                rd.Close();
                return isUsed;
            }
            catch (Exception) {
                lastErrorMessage = Utils.AppMessage("4");
                return true;
            }
        }

    }
}
