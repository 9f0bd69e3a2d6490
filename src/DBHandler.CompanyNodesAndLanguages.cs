/*
 * Stores the company structure tree and the language list in a SQLite database, through the shared
 * static connection conn and the shared transaction field. Each node has a CompanyStructure row
 * (Id, ParentId, NodeLevel, LastModified) and CompanyStructureNames rows, one per language. The
 * node write methods open the connection when needed and begin a ReadCommitted transaction only
 * when none is live, meaning transaction is null or its Connection is null. They commit only while
 * collectiveTransactionOpen is false, so an outer caller can batch several operations and commit
 * them itself. Edits carry a LastModified epoch value for optimistic concurrency, and exceptions
 * whose message contains "duplicate values" map to RecordAlreadyExists. Deleting and copying walk
 * the tree recursively: System and Subsystem nodes descend into their children, and Section nodes
 * act on their RAs.
 */
using RAM;
using static RAM.RAMTypes;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace RAM
    {
    public partial class DBHandler
        {
        static SQLiteCommand langCommand(string query, string lang)
            {
            SQLiteCommand command = sqlCommand(query, conn);
            command.Parameters.AddWithValue("@lang", lang);
            return command;
            }

        #region Company Structure
        /// <summary>
        /// Works in two phases that share one transaction: the structure row first, then the name
        /// row in lang. A failure in either phase rolls back the live transaction, so the structure
        /// row is never committed here without its name. The node id comes from the caller rather
        /// than from the database; copyCompanyNodeStructure, for example, uses getMaxNodeId() + 1.
        /// </summary>
        public static RecordUpdateStateType insertCompanyNode(int nodeId, string lang, string name, int parentId,
                                                              StructureLevelType level,out int lastModified)
            {
            // Assigned before anything else, because every return path must set an out parameter,
            // exception paths included. The caller keeps this value as the node's LastModified and
            // later passes it back to updateCompanyNode for its concurrency check.
            lastModified = EpochNow();
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // Reuses an outer transaction if one is live; otherwise this call starts one, and
                // the commit or rollback below closes it.
                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                // Called before any name row in lang is written.
                checkInsertLanguage(lang);

                DbCommand command = sqlCommand("INSERT INTO CompanyStructure (Id, ParentId, NodeLevel, LastModified) "  +
                   "VALUES (" + nodeId + ", " + parentId + ",  " + (int)level + ", " + lastModified + ")", conn);
                // Zero affected rows means no structure row was written, so the transaction is
                // rolled back and the name insert in the second phase never runs.
                if (command.ExecuteNonQuery() == 0)
                    {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.Unsuccessful;
                    }
                }
            catch (Exception ex)
                {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();

                // An existing Id surfaces as an exception whose message contains "duplicate
                // values", and the caller gets RecordAlreadyExists rather than a plain failure.
                if (ex.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;
                else
                    return RecordUpdateStateType.Unsuccessful;
                }

            // Reached only when the first phase returned normally. The name row goes into the same
            // transaction, so both rows are committed together.
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                SQLiteCommand command = sqlCommand("INSERT INTO CompanyStructureNames (NodeId, LangCode, Name, ParentId, LastModified) "
                   + "VALUES (" + nodeId + ", @lang, @name, " + parentId + ",  " + EpochNow() + ")", conn);
                command.Parameters.AddWithValue("@lang", lang);
                command.Parameters.AddWithValue("@name", name);
                if (command.ExecuteNonQuery() == 1)
                    {
                    // Only non-admin users get a privilege row for the node they just created;
                    // admins skip this step.
                    if (!Globals.CurrentUserIsAdmin)
                        insertUserPriviledge(Globals.CurrentUserName, nodeId, false);
                    // Double quotes are doubled before the name goes into the audit text; every
                    // audit entry in this file does the same.
                    insertAuditTrail("Insert Company node: " + name.Replace("\"", "\"\""));
                    // Inside a collective transaction the commit is left to whoever opened it.
                    // Here the rows stay pending in the shared transaction.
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
            catch (Exception ex)
                {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();

                if (ex.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;
                else
                    return RecordUpdateStateType.Unsuccessful;
                }
            }

        /// <summary>
        /// Optimistic concurrency: the structure row is updated only where its LastModified still
        /// equals node.LastModified. For example, a node loaded with LastModified 1000 that another
        /// user has since saved as 1005 matches zero rows, which triggers a rollback and returns
        /// UpdatedByOtherUser. The name in node.LangCode is then updated, or inserted if that
        /// language has no name row yet.
        /// </summary>
        public static RecordUpdateStateType updateCompanyNode(StructureNodeType node, out int lastModified)
            {
            // One fresh stamp is written to both tables and returned, and the caller should keep
            // it as the node's new LastModified. A failed update still overwrites the out value,
            // so a caller that stores it unconditionally loses the old stamp.
            lastModified = EpochNow();
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                DbCommand command = sqlCommand("UPDATE CompanyStructure "
                                     + "   SET ParentId = " + node.ParentId
                                     + "     , NodeLevel = " + (int)node.Level
                                     + "     , LastModified = " + lastModified
                                     + " WHERE Id = " + node.Id
                                     + "   AND LastModified = " + node.LastModified, conn);
                if (command.ExecuteNonQuery() == 0)
                    {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.UpdatedByOtherUser;
                    }

                }
            catch (Exception ex)
                {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();

                if (ex.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;
                else
                    return RecordUpdateStateType.Unsuccessful;
                }

            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // The names row has no LastModified condition; only the structure row update
                // guards against concurrent edits.
                SQLiteCommand command = sqlCommand("UPDATE CompanyStructureNames "
                                  + "   SET Name = @name"
                                  + "     , ParentId = " + node.ParentId
                                  + "     , LastModified = " + lastModified
                                  + " WHERE NodeId = " + node.Id
                                  + "   AND LangCode = @lang", conn);
                command.Parameters.AddWithValue("@name", node.Name);
                command.Parameters.AddWithValue("@lang", node.LangCode);
                // Zero rows here means the node has no name in this language yet, for instance
                // when it was created in another language, so the name is inserted instead.
                if (command.ExecuteNonQuery() == 0)
                    {
                    command = sqlCommand("INSERT INTO CompanyStructureNames (NodeId, LangCode, Name, ParentId, LastModified) "
                       + "VALUES (" + node.Id + ", @lang, @name, " + node.ParentId + ",  " + lastModified + ")", conn);
                    command.Parameters.AddWithValue("@lang", node.LangCode);
                    command.Parameters.AddWithValue("@name", node.Name);
                    if (command.ExecuteNonQuery() == 0)
                        {
                        if (transaction != null && transaction.Connection != null)
                            rollbackTransaction();
                        return RecordUpdateStateType.UpdatedByOtherUser;
                        }
                    }
                insertAuditTrail("Update Company node: " + node.Name.Replace("\"", "\"\""));

                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    commitTransaction();

                return RecordUpdateStateType.Successful;
                }
            catch (Exception ex)
                {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();

                if (ex.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;
                else
                    return RecordUpdateStateType.Unsuccessful;
                }
            }

        /// <summary>
        /// Deletes depth-first: descendants and RAs go first, then the node's name rows in every
        /// language, then its structure row. System and Subsystem nodes recurse into each child
        /// found by ParentId. Section nodes remove each RA through deleteRA with false as the
        /// second argument. Nodes at any other level go straight to the deletes. Every exception
        /// returns Unsuccessful, with no duplicate check.
        /// </summary>
        public static RecordUpdateStateType deleteCompanyNode(StructureNodeType node)
            {
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                if (node.Level == StructureLevelType.System
                 || node.Level == StructureLevelType.Subsystem )
                    {
                    // The reader runs before this call begins its own transaction. Each recursive
                    // call goes through the same begin and commit steps as the top-level call.
                    SQLiteDataReader reader =
                        sqlCommand("SELECT Id, NodeLevel "
                        + "  FROM CompanyStructure "
                        + " WHERE ParentId = " + node.Id, conn)
                        .ExecuteReader();
                    // Child nodes are built from Id and NodeLevel alone, with the current
                    // language, an empty name and LastModified 0. Deletion does not check
                    // LastModified, so these placeholders are enough to recurse.
                    while (reader.Read())
                        deleteCompanyNode(new StructureNodeType(Convert.ToInt32(reader["Id"]),
                                                                Globals.CurrentLanguage,
                                                                "",
                                                                node.Id,
                                                                (StructureLevelType)Convert.ToUInt32(reader["NodeLevel"]),
                                                                0));
                    reader.Close();
                    }
                else if (node.Level == StructureLevelType.Section)
                    {
                    SQLiteDataReader reader =
                        sqlCommand("SELECT Id, TaskId, LastModified "
                        + "  FROM RAs "
                        + " WHERE SectionId = " + node.Id, conn)
                        .ExecuteReader();
                    while (reader.Read())
                        deleteRA(new RAType(Convert.ToInt32(reader[0]), node.Id, Convert.ToInt32(reader[1]), Globals.CurrentLanguage, Convert.ToInt32(reader[2])), false);
                    reader.Close();
                    }

                if (transaction == null || transaction.Connection == null)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                DbCommand command = sqlCommand("DELETE FROM CompanyStructureNames "
                                  + " WHERE NodeId = " + node.Id, conn);
                // A node with no name rows at all is reported as changed by another user, and the
                // structure row is left in place.
                if (command.ExecuteNonQuery() == 0)
                    {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.UpdatedByOtherUser;
                    }

                // The structure row goes last, after its name rows, so zero rows here means the
                // node disappeared between the two deletes.
                command = sqlCommand("DELETE FROM CompanyStructure "
                                     + " WHERE Id = " + node.Id, conn);
                if (command.ExecuteNonQuery() == 0)
                    {
                    if (transaction != null && transaction.Connection != null)
                        rollbackTransaction();
                    return RecordUpdateStateType.UpdatedByOtherUser;
                    }

                insertAuditTrail("Delete Company node: " + node.Name.Replace("\"", "\"\""));

                if (!collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    commitTransaction();

                return RecordUpdateStateType.Successful;
                }
            catch (Exception ex)
                {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();

                return RecordUpdateStateType.Unsuccessful;
                }
            }

        /// <summary>
        /// Returns null when no structure row matches nodeId or when any exception occurs, since
        /// the catch block is empty. The name is fetched with getTextByLang for lang while the
        /// reader is still open; it stays empty when that call returns null.
        /// </summary>
        public static StructureNodeType getCompanyNodeByNodeId(int nodeId, string lang)
            {
            StructureNodeType node = null;
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                SQLiteDataReader reader =
                    sqlCommand("SELECT Id, ParentId, NodeLevel, LastModified "
                    + "  FROM CompanyStructure "
                    + " WHERE Id = " + nodeId, conn)
                    .ExecuteReader();

                if (reader.Read())
                    {
                    string name = "";

                    string[] names = getTextByLang(lang, "CompanyStructureNames", new string[] { "Name" }, "CompanyStructureNames.NodeId = " + nodeId);
                    if (names != null)
                        name = names[0];

                    // Reader columns 0 to 3 are Id, ParentId, NodeLevel and LastModified, in the
                    // order of the SELECT.
                    node = new StructureNodeType(Convert.ToInt32(reader[0]), lang, name, Convert.ToInt32(reader[1]), (StructureLevelType)Convert.ToInt32(reader[2]), Convert.ToInt32(reader[3]));
                    }

                reader.Close();
                }
            catch (Exception ex)
                {
                }
            return node;
            }

        /// <summary>
        /// Deep-copies the subtree under sourceNodeId to sit below destNodeId. For example, with
        /// source 5 (a Subsystem holding Section 7), dest 2, includeSourceNode true and a max id of
        /// 40: a new node 41 is created under 2, then Section 7 is copied as node 42 under 41, then
        /// Section 7's RAs are copied into 42. When includeSourceNode is false, the children of the
        /// source attach directly to destNodeId.
        /// </summary>
        public static bool copyCompanyNodeStructure(int sourceNodeId, int destNodeId, string lang, bool includeSourceNode)
            {
            // Copying a node onto itself, or using id 0 on either side, counts as nothing to do
            // and is reported as success.
            if (sourceNodeId == destNodeId || sourceNodeId == 0 || destNodeId == 0)
                return true;

            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // Only the outermost call finds no live transaction and owns it. Recursive calls
                // see that transaction and never commit, so the whole copy commits as one unit.
                bool ownTransaction = transaction == null || transaction.Connection == null;
                if (ownTransaction)
                    transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                // If the source node is missing, rootNode is null. The dereference below then
                // throws a non-duplicate exception, the inner catch rolls back, and the method
                // returns false.
                StructureNodeType rootNode = getCompanyNodeByNodeId(sourceNodeId, lang);

                int rootNodeId = destNodeId;
                try
                    {
                    if (includeSourceNode)
                        {
                        // The new id is the current maximum plus one. Nodes inserted earlier in
                        // the same recursion are visible on this connection, so each copied node
                        // gets the next free id.
                        int newNodeId = getMaxNodeId() + 1;

                        SQLiteCommand command = DBHandler.sqlCommand(String.Format("INSERT INTO CompanyStructure (Id, ParentId, NodeLevel, LastModified) "
                                                     + "VALUES ({0}, {1}, {2}, {3})", newNodeId, destNodeId, (int)rootNode.Level, EpochNow()), conn);
                        if (command.ExecuteNonQuery() == 0)
                            {
                            if (transaction != null && transaction.Connection != null)
                                rollbackTransaction();
                            return false;
                            }

                        checkInsertLanguage(lang);

                        // The copy's name in lang comes from rootNode.Name, read in that language.
                        // Names in every other language are copied by the INSERT ... SELECT below.
                        command = DBHandler.sqlCommand(String.Format("INSERT INTO CompanyStructureNames (NodeId, ParentId, LangCode, Name, LastModified) "
                                                      + "VALUES ({0}, {1}, @lang, @name, {2})", newNodeId, destNodeId, EpochNow()), conn);
                        command.Parameters.AddWithValue("@lang", lang);
                        command.Parameters.AddWithValue("@name", rootNode.Name);
                        if (command.ExecuteNonQuery() == 0)
                            {
                            if (transaction != null && transaction.Connection != null)
                                rollbackTransaction();
                            return false;
                            }

                        // When the source has no names in other languages, zero rows are affected,
                        // which is acceptable, so the result is not checked.
                        command = DBHandler.sqlCommand(String.Format("INSERT INTO CompanyStructureNames (NodeId, ParentId, LangCode, Name, LastModified) "
                                                        + "SELECT {0}, {1}, LangCode, Name, {2} "
                                                        + "  FROM CompanyStructureNames "
                                                        + " WHERE NodeId = {3} "
                                                        + "   AND LangCode <> @lang", newNodeId, destNodeId, EpochNow(), rootNode.Id), conn);
                        command.Parameters.AddWithValue("@lang", lang);
                        command.ExecuteNonQuery();

                        rootNodeId = newNodeId;
                        }

                    // Only Section nodes hold RAs. Every other level copies its children, reading
                    // them from the source node and attaching them to rootNodeId, and each child
                    // always includes itself.
                    if (rootNode.Level != StructureLevelType.Section)
                        {
                        foreach (StructureNodeType childNode in readCompanyStructure(lang, rootNode.Id))
                            {
                            if (!copyCompanyNodeStructure(childNode.Id, rootNodeId, lang, true))
                                {
                                if (transaction != null && transaction.Connection != null)
                                    rollbackTransaction();
                                return false;
                                }
                            }
                        }
                    else
                        {
                        // This raw WHERE fragment is passed to readRAs to select the RAs of the
                        // source section.
                        string condition = " SectionID=" + sourceNodeId + " ";

                        foreach (RAType ra in readRAs(lang, condition))
                            {
                            // Each RA is copied into the copied section (or into destNodeId when
                            // the source node itself is not copied), with false as the last
                            // argument. Any result other than Successful aborts the whole copy.
                            if (copyRA(ra.Id, lang, rootNodeId,false) != RecordUpdateStateType.Successful)
                                {
                                if (transaction != null && transaction.Connection != null)
                                    rollbackTransaction();
                                return false;
                                }
                            }
                        }
                    }
                catch (Exception ex)
                    {
                    // A "duplicate values" exception is swallowed here. Execution falls through to
                    // the audit and commit, and the method returns true.
                    if (!ex.Message.Contains("duplicate values"))
                        {
                        if (transaction != null && transaction.Connection != null)
                            rollbackTransaction();
                        return false;
                        }
                    }

                // Both nodes are read again only to name them in the audit entry. If either lookup
                // returns null, the dereference throws into the outer catch, which rolls back and
                // returns false.
                StructureNodeType sourceNode = getCompanyNodeByNodeId(sourceNodeId, lang);
                StructureNodeType destNode = getCompanyNodeByNodeId(destNodeId, lang);

                insertAuditTrail("Copy structure from " + sourceNode.Name.Replace("\"", "\"\"") + " to " + destNode.Name.Replace("\"", "\"\""));

                // Only the call that began the transaction commits it, and only while no
                // collective transaction is open.
                if (ownTransaction && !collectiveTransactionOpen && transaction != null && transaction.Connection != null)
                    commitTransaction();

                    return true;
                }
            catch
                {
                if (transaction != null && transaction.Connection != null)
                    rollbackTransaction();

                return false;
                }
            }

        /// <summary>
        /// MAX(Id) yields NULL on an empty table, which is left as 0, so the first node created
        /// from it gets id 1. Exceptions are not caught here; they propagate to the caller.
        /// </summary>
        public static int getMaxNodeId()
            {
            int maxNodeId = 0;

            if (conn.State != ConnectionState.Open)
                conn.Open();

            SQLiteDataReader reader =
                sqlCommand("SELECT MAX(Id) " +
                "  FROM CompanyStructure", conn)
                .ExecuteReader();

            if (reader.Read() && !reader.IsDBNull(0))
                maxNodeId = Convert.ToInt32(reader[0]);

            reader.Close();

            return maxNodeId;
            }
        #endregion

        #region Language
        public static Collection<LanguageType> readLanguages(string displayLang="", bool onlyVisible=false)
            {
            Collection<LanguageType> langs = new Collection<LanguageType>();

            if (conn.State != ConnectionState.Open)
                conn.Open();

            string query ="SELECT Code, DisplayLang, Name, DisplayOrder, Visible, LastModified "
                         + "  FROM Languages ";
            string condition = "";
            if (displayLang!="")
                condition = " WHERE DisplayLang = @displayLang ";

            if (onlyVisible)
                condition += (condition != "" ? " AND " : " WHERE ") + " Visible = 1 ";

            query += condition + " ORDER BY DisplayOrder";

            SQLiteCommand command = sqlCommand(query, conn);
            if (displayLang != "")
                command.Parameters.AddWithValue("@displayLang", displayLang);

            SQLiteDataReader reader = command.ExecuteReader();

            // Visible is stored as an integer, and only the value 1 reads as true. The sixth
            // constructor argument is always an empty string here.
            while (reader.Read())
                langs.Add(new LanguageType(Convert.ToString(reader[0]),
                                           Convert.ToString(reader[1]),
                                           Convert.ToString(reader[2]),
                                           Convert.ToInt32(reader[3]),
                                           (Convert.ToInt32(reader[4]) == 1 ? true : false),
                                           "",
                                           Convert.ToInt32(reader[5])
                                           ));
            reader.Close();

            return langs;
            }

        /// <summary>
        /// Writes a self row (code, code, name) and then, for every other language that has a self
        /// row, two cross rows. For example, inserting "fr" named "Français" with order 2 while
        /// "en" is named "English" with order 1 and visible 1 writes (fr,fr,Français,2,1),
        /// (fr,en,Français,2,1) and (en,fr,English,1,1). The new language therefore appears under
        /// its own name in every existing language.
        /// </summary>
        public static RecordUpdateStateType insertLanguage(string code, string name, int displayOrder, bool startTransaction = false)
            {
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // A transaction is started, and later committed, only when the caller asks for it;
                // otherwise the inserts run in whatever context the connection is already in.
                if (startTransaction)
                    if (transaction == null || transaction.Connection == null)
                        transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                SQLiteCommand command = sqlCommand(" INSERT INTO Languages (Code, DisplayLang, Name, DisplayOrder, Visible, LastModified) "
                   + " VALUES (@code, @code, @name," + displayOrder + ", 1, " + EpochNow() + ")", conn);
                command.Parameters.AddWithValue("@code", code);
                command.Parameters.AddWithValue("@name", name);
                int rowsAffected = command.ExecuteNonQuery();

                // Rows where Code equals DisplayLang are the self rows, so this lists each
                // existing language once, excluding the one being inserted.
                SQLiteDataReader reader =
                    langCommand("SELECT Code, Name, DisplayOrder, Visible "
                    + "  FROM Languages "
                    + " WHERE Code = DisplayLang "
                    + "  AND Code <> @lang ", code)
                    .ExecuteReader();

                while (reader.Read())
                    {
                    string tgtLang = reader[0].ToString();
                    string tgtLangNameForDefLang = reader[1].ToString();
                    // The target language's Visible value is copied into both cross rows, so a
                    // hidden target language stays hidden in the new pairs.
                    string tgtLangVisible = reader[3].ToString();

                    int tgtDisplayOrder = Convert.ToInt32(reader[2]);
                    command = sqlCommand(" INSERT INTO Languages (Code, DisplayLang, Name, DisplayOrder, Visible, LastModified) "
                      + " VALUES (@code, @tgtLang, @name," + displayOrder + ", " + tgtLangVisible + ", " + EpochNow() + ")", conn);
                    command.Parameters.AddWithValue("@code", code);
                    command.Parameters.AddWithValue("@tgtLang", tgtLang);
                    command.Parameters.AddWithValue("@name", name);
                    rowsAffected = command.ExecuteNonQuery();
                    command = sqlCommand(" INSERT INTO Languages (Code, DisplayLang, Name, DisplayOrder, Visible, LastModified) "
                      + " VALUES (@tgtLang, @code, @name," + tgtDisplayOrder + ", " + tgtLangVisible + ", " + EpochNow() + ")", conn);
                    command.Parameters.AddWithValue("@tgtLang", tgtLang);
                    command.Parameters.AddWithValue("@code", code);
                    command.Parameters.AddWithValue("@name", tgtLangNameForDefLang);
                    rowsAffected = command.ExecuteNonQuery();
                    }
                reader.Close();

                // rowsAffected holds only the count of the last insert that ran, and the audit
                // entry depends on that count.
                if (rowsAffected>0)
                    insertAuditTrail("Insert Language: " + code.Replace("\"", "\"\""));

                // This commits whatever transaction is live whenever startTransaction is set and
                // no collective transaction is open.
                if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null)
                    commitTransaction();

                return RecordUpdateStateType.Successful;
                }
            catch (Exception ex)
                {
                if (!collectiveTransactionOpen && startTransaction && transaction != null && transaction.Connection != null)
                    rollbackTransaction();

                // A code the file already holds counts as inserted: CreateDB inserts the language
                // that updateCompanyData has just added, and a file can hold a language that this
                // machine's language files lack.
                return ex.Message.Contains("duplicate values") ? RecordUpdateStateType.Successful : RecordUpdateStateType.Unsuccessful;
                }
            }

        /// <summary>
        /// Updates a single (Code, DisplayLang) row, guarded by its LastModified. Zero matching
        /// rows returns UpdatedByOtherUser. This method neither begins, commits nor rolls back any
        /// transaction.
        /// </summary>
        public static RecordUpdateStateType updateLanguage(LanguageType lang)
            {
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                SQLiteCommand command = sqlCommand("UPDATE Languages "
                                  + "   SET Name = @name"
                                  + "     , DisplayOrder = " + lang.DisplayOrder
                                  + "     , Visible = " + lang.Visible
                                  + "     , LastModified = " + EpochNow()
                                  + " WHERE Code = @code"
                                  + "   AND DisplayLang = @displayLang "
                                  + "   AND LastModified = " + lang.LastModified, conn);
                command.Parameters.AddWithValue("@name", lang.Name);
                command.Parameters.AddWithValue("@code", lang.Code);
                command.Parameters.AddWithValue("@displayLang", lang.DisplayLang);
                if (command.ExecuteNonQuery() == 0)
                    return RecordUpdateStateType.UpdatedByOtherUser;

                insertAuditTrail("Update Language: " + lang.Name.Replace("\"", "\"\""));

                return RecordUpdateStateType.Successful;
                }
            catch (Exception ex)
                {
                if (ex.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;
                else
                    return RecordUpdateStateType.Unsuccessful;
                }

            }

        /// <summary>
        /// Changes visibility on every row where the code appears as Code or as DisplayLang. That
        /// covers the language's names in all languages and all names shown in that language. There
        /// is no LastModified check, and zero matching rows, meaning an unknown code, returns
        /// UpdatedByOtherUser.
        /// </summary>
        public static RecordUpdateStateType updateLanguageVisible(string langCode, bool visible)
            {
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                DbCommand command = langCommand("UPDATE Languages "
                                  + "   SET Visible = " + (visible ? "1" : "0")
                                  + "     , LastModified = " + EpochNow()
                                  + " WHERE Code = @lang"
                                  + "    OR DisplayLang = @lang", langCode);
                if (command.ExecuteNonQuery() == 0)
                    return RecordUpdateStateType.UpdatedByOtherUser;

                insertAuditTrail("Update Language " + langCode.Replace("\"", "\"\"") + " to " + (visible ? "visible" : " non visible"));

                return RecordUpdateStateType.Successful;
                }
            catch (Exception ex)
                {
                if (ex.Message.Contains("duplicate values"))
                    return RecordUpdateStateType.RecordAlreadyExists;
                else
                    return RecordUpdateStateType.Unsuccessful;
                }

            }

        /// <summary>
        /// Removes the language's text rows from each per-language table, and only then removes its
        /// Languages rows, both as Code and as DisplayLang. The severity, likelihood and risk
        /// rating tables are named by Globals fields. No transaction is begun or committed here.
        /// </summary>
        public static RecordUpdateStateType deleteLanguage(string lang)
            {
            try
                {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                langCommand("DELETE FROM CompanyData "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM CompanyStructureNames "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM ApplicationUserNames "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM Shifts "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM Tasks "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM Positions "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM MeasureCategories "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM Hazards "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM HazardFactors "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM HazardMeasures "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM " + Globals.severitiesTable
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM " + Globals.likelihoodTable
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM " + Globals.riskratingTable
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM RADetails "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM RAHazardMeasureLangs "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                langCommand("DELETE FROM RARevisions "
                                  + " WHERE LangCode = @lang", lang).ExecuteNonQuery();

                // Deleting by Code or DisplayLang also removes the names of other languages as
                // displayed in this one.
                langCommand("DELETE FROM Languages "
                                  + " WHERE Code = @lang OR DisplayLang = @lang", lang).ExecuteNonQuery();

                insertAuditTrail("Delete Language: " + lang.Replace("\"", "\"\""));

                return RecordUpdateStateType.Successful;

                }
            catch (Exception ex)
                {
                // Callers read lastErrorMessage for a user-facing message; the exception's own
                // text is not kept.
                lastErrorMessage = String.Format("Language {0} cannot be deleted", lang);

                return RecordUpdateStateType.Unsuccessful;
                }

            }
        #endregion

        }
    }
