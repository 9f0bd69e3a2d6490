using System;
using System.IO;
using System.Linq;
using Xunit;
using static RAM.RAMTypes;
using static RAM.RAMTypes.RecordUpdateStateType;

namespace RAM.Tests
{
    /// <summary>The data jobs through DBHandler, each on a fresh file made from the template.</summary>
    public class DBHandlerTests
    {
        /// <summary>
        /// Every call uses this language code; a new file holds only this one language.
        /// </summary>
        const string L = "ENG";
        /// <summary>
        /// Receives the last-modified stamp from each call's out parameter and is overwritten by
        /// the next call.
        /// </summary>
        int lm;

        /// <summary>Plant (2) > Line (3) > Workshop (4) under the company (1); Welding, Day, Welder and Noise.</summary>
        void Tree()
        {
            // Only the first insert is asserted. The rest rely on the fresh file, where node 1 is
            // the company root.
            TestFile.Create();
            Assert.Equal(Successful, DBHandler.insertCompanyNode(2, L, "Plant", 1, StructureLevelType.System, out lm));
            DBHandler.insertCompanyNode(3, L, "Line", 2, StructureLevelType.Subsystem, out lm);
            DBHandler.insertCompanyNode(4, L, "Workshop", 3, StructureLevelType.Section, out lm);
            DBHandler.insertTask(1, L, "Welding", out lm);
            DBHandler.insertShift(1, L, "Day", out lm);
            DBHandler.insertPosition(1, L, "Welder", out lm);
            DBHandler.insertHazard(1, L, "Noise", out lm);
        }

        /// <summary>
        /// Needs Tree first, so that section node 4 and the task exist. The assessment is found
        /// again by node and task, not by id.
        /// </summary>
        RAType InsertRA(int taskId)
        {
            // Id -1 is passed on insert. A second assessment for the same node and task is
            // RecordAlreadyExists even with other dates and people.
            Assert.Equal(Successful, DBHandler.insertRA(new RAType(-1, 4, 0, new DateTime(2024, 3, 1), new DateTime(2025, 3, 1), "Ann", "Bob", taskId, "Safety", 1, 3, L)));
            return DBHandler.getRA(-1, L, 4, taskId);
        }

        [Fact]
        public void NewFileHoldsTheCompanyItsLanguageAndTheAdministrator()
        {
            Assert.True(File.Exists(TestFile.Create()));
            var lang = Assert.Single(DBHandler.readLanguages());
            Assert.Equal(("ENG", "ENG", "English", true), (lang.Code, lang.DisplayLang, lang.Name, lang.Visible));
            var root = Assert.Single(DBHandler.readCompanyStructure(L));
            Assert.Equal(("Test company", -1, StructureLevelType.Company), (root.Name, root.ParentId, root.Level));
            Assert.Equal("Test company", DBHandler.readCompanyData(L).Title);
            // A wrong password gives null instead of a user.
            var admin = DBHandler.getUser("Admin", "<admin-password>", L);
            Assert.Equal(("Administrator", true, true), (admin.Name, admin.IsAdmin, admin.IsActive));
            Assert.Null(DBHandler.getUser("Admin", "12345", L));
        }

        [Fact]
        public void CompanyNodesAreRenamedMovedCopiedAndDeleted()
        {
            Tree();
            var line = DBHandler.getCompanyNodeByNodeId(3, L);
            line.Name = "Line A";
            Assert.Equal(Successful, DBHandler.updateCompanyNode(line, out lm));
            DBHandler.insertCompanyNode(5, L, "Line B", 2, StructureLevelType.Subsystem, out lm);
            var workshop = DBHandler.getCompanyNodeByNodeId(4, L);
            workshop.ParentId = 5;
            Assert.Equal(Successful, DBHandler.updateCompanyNode(workshop, out lm));
            DBHandler.insertCompanyNode(6, L, "Plant 2", 1, StructureLevelType.System, out lm);
            DBHandler.insertCompanyNode(7, L, "Line C", 6, StructureLevelType.Subsystem, out lm);
            // Copies what lies under Line B (the Workshop) under Line C, so a second Workshop with
            // parent 7 outlives the delete below.
            Assert.True(DBHandler.copyCompanyNodeStructure(5, 7, L, false));
            // Deleting Plant takes its whole subtree with it: Line A, Line B and the original
            // Workshop.
            Assert.Equal(Successful, DBHandler.deleteCompanyNode(DBHandler.getCompanyNodeByNodeId(2, L)));

            var nodes = DBHandler.readCompanyStructure(L);
            // The structure is read level by level: the company, then its children, then theirs.
            Assert.Equal(new[] { "Test company", "Plant 2", "Line C", "Workshop" }, nodes.Select(n => n.Name));
            Assert.Equal(new[] { -1, 1, 6, 7 }, nodes.Select(n => n.ParentId));
        }

        [Fact]
        public void AnAssessmentKeepsItsHazardsFactorsMeasuresEvaluationsAndRevisions()
        {
            Tree();
            DBHandler.insertHazardFactor(1, 1, L, "Grinder", out lm);
            DBHandler.insertHazardMeasure(1, 1, L, "Ear plugs", -1, "Noise act", out lm);
            DBHandler.insertMeasureResponsible(1, L, "Foreman", out lm);
            // Rating id 2 follows the "Low" rating that a new file already holds, so
            // insertRiskResult below can point at 2.
            DBHandler.insertRiskRating(L, 2, 1, 10, "Moderate", 255, "", out int id, out lm);
            // Severity 2 and likelihood 3 with no exposure (-1) give rating 2. The evaluation
            // below uses the same values, so the assessment's maximum level is "Moderate".
            DBHandler.insertRiskResult(2, 3, -1, 2);
            var ra = InsertRA(1);
            ra.Floors = "Concrete";
            Assert.Equal(Successful, DBHandler.updateRA(ra, out lm));
            int hlm = 0;
            // The same hlm is passed by ref to each hazard insert of this assessment.
            Assert.Equal(Successful, DBHandler.insertRAHazard(ra.Id, 1, ref hlm, true));
            Assert.Equal(Successful, DBHandler.insertRAHazardFactor(ra.Id, 1, 1, ref hlm));
            // Responsible id 1 is the Foreman inserted above. Comments "Always" is read back
            // unchanged.
            var m = new RAHazardMeasureType(-1, ra.Id, 1, 1, "", false, new DateTime(2024, 6, 30), -1, "", 1, "", "", "", "Always", 0, L, null, "");
            Assert.Equal(Successful, DBHandler.insertRAHazardMeasure(ref m));
            var e = new RARiskEvaluationType(-1, ra.Id, 1, 1, "", 2, 3, -1, -1, -1, -1, 0);
            Assert.Equal(Successful, DBHandler.insertRARiskEvaluation(ref e));

            ra = DBHandler.getRA(ra.Id, L);
            Assert.Equal(("Ann", "Concrete", new DateTime(2025, 3, 1)), (ra.PreparedBy, ra.Floors, ra.NextRevisionDate));
            Assert.Equal("Noise", Assert.Single(DBHandler.readRAHazards(ra.Id, L)).HazardName);
            Assert.Equal("Grinder", Assert.Single(DBHandler.readRAHazardFactors(ra.Id, 1, L)).FactorName);
            var rm = Assert.Single(DBHandler.readRAHazardMeasures(ra.Id, 1, L));
            Assert.Equal(("Ear plugs", new DateTime(2024, 6, 30), "Foreman", "Noise act", "Always"), (rm.MeasureName, rm.DueDate, rm.ResponsibleName, rm.Legislation, rm.Comments));
            var re = Assert.Single(DBHandler.readRARiskEvaluations(ra.Id, 1, L));
            Assert.Equal(("Welder", 2, 3, -1), (re.PositionName, re.Severity, re.Likelihood, re.Exposure));
            Assert.Equal("Moderate", DBHandler.getMaxRiskLevelForRA(ra.Id, L).Level);

            // Revising raises RevisionNum from 0 to 1; the revision below is stored under that
            // number.
            Assert.Equal(Successful, DBHandler.reviseRA(ra, true));
            Assert.Equal(1, DBHandler.getRA(ra.Id, L).RevisionNum);
            Assert.Equal(Successful, DBHandler.insertRARevision(new RARevisionType(0, ra.Id, 1, new DateTime(2024, 3, 1), L, "", new byte[] { 7 }), L, true));
            var rev = DBHandler.getRevision(ra.Id, 1, L);
            // The file name joins the node path, the task and the revision date as dd-MM-yyyy. The
            // single byte 7 comes back unchanged.
            Assert.Equal(("Plant - Line - Workshop - Welding (01-03-2024).pdf", 7), (rev.PDFFileName, (int)rev.PDFFile.Single()));
            Assert.Equal(1, Assert.Single(DBHandler.readRevisions(ra.Id, L)).RevisionNum);
        }

        [Fact]
        public void CataloguesAreInsertedRenamedAndDeleted()
        {
            TestFile.Create();
            Assert.Equal(Successful, DBHandler.insertTask(1, L, "Welding", out lm));
            // The stamp from the insert is the current one. A stale stamp is refused as
            // UpdatedByOtherUser.
            var task = new TaskType(1, L, "Cutting", lm);
            Assert.Equal(Successful, DBHandler.updateTask(task, out lm));
            // Takes the stamp from the update back, or the delete would be refused.
            task.LastModified = lm;
            Assert.Equal("Cutting", DBHandler.getTask(L, 1).Name);
            Assert.Equal(Successful, DBHandler.deleteTask(task));

            Assert.Equal(Successful, DBHandler.insertShift(1, L, "Day", out lm));
            var shift = new ShiftType(1, L, "Night", lm);
            Assert.Equal(Successful, DBHandler.updateShift(shift, out lm));
            shift.LastModified = lm;
            Assert.Equal("Night", DBHandler.getShift(L, 1).Name);
            Assert.Equal(Successful, DBHandler.deleteShift(shift));

            Assert.Equal(Successful, DBHandler.insertPosition(1, L, "Welder", out lm));
            var position = new PositionType(1, L, "Fitter", lm);
            Assert.Equal(Successful, DBHandler.updatePosition(position, out lm));
            position.LastModified = lm;
            Assert.Equal("Fitter", Assert.Single(DBHandler.readPositions(L)).Name);
            Assert.Equal(Successful, DBHandler.deletePosition(position));

            Assert.Equal(Successful, DBHandler.insertMeasureCategory(1, L, "Technical", out lm));
            var category = new MeasureCategoryType(1, L, "Organisational", lm);
            Assert.Equal(Successful, DBHandler.updateMeasureCategory(category, out lm));
            category.LastModified = lm;
            Assert.Equal("Organisational", DBHandler.getMeasureCategory(L, 1).Name);
            Assert.Equal(Successful, DBHandler.deleteMeasureCategory(category));

            Assert.Equal(Successful, DBHandler.insertMeasureResponsible(1, L, "Foreman", out lm));
            var responsible = new MeasureResponsibleType(1, L, "Manager", lm);
            Assert.Equal(Successful, DBHandler.updateMeasureResponsible(responsible, out lm));
            responsible.LastModified = lm;
            Assert.Equal("Manager", DBHandler.getMeasureResponsible(L, 1).Name);
            Assert.Equal(Successful, DBHandler.deleteMeasureResponsible(responsible));

            // readAll ignores the language, so this proves every catalogue row is gone.
            Assert.Empty(DBHandler.readAllTasks().Concat<object>(DBHandler.readAllShifts()).Concat(DBHandler.readAllPositions())
                .Concat(DBHandler.readAllMeasureCategories()).Concat(DBHandler.readAllMeasureResponsibles()));
        }

        [Fact]
        public void HazardsKeepTheirFactorsAndMeasures()
        {
            TestFile.Create();
            DBHandler.insertMeasureCategory(1, L, "Technical", out lm);
            Assert.Equal(Successful, DBHandler.insertHazard(1, L, "Noise", out lm));
            // Ids are taken as max + 1 for the hazard; on an empty hazard this gives 1.
            Assert.Equal(Successful, DBHandler.insertHazardFactor(1, DBHandler.getMaxHazardFactorId(1) + 1, L, "Grinder", out lm));
            Assert.Equal(Successful, DBHandler.insertHazardMeasure(1, DBHandler.getMaxHazardMeasureId(1) + 1, L, "Ear plugs", 1, "Noise act", out lm));
            var factor = Assert.Single(DBHandler.readAllHazardFactors(1));
            factor.Name = "Press";
            Assert.Equal(Successful, DBHandler.updateHazardFactor(factor, out lm));
            Assert.Equal("Press", Assert.Single(DBHandler.readHazardFactors(1, L)).Name);
            var measure = Assert.Single(DBHandler.readHazardMeasures(1, L));
            Assert.Equal(("Ear plugs", 1, "Technical", "Noise act"), (measure.Name, measure.CategoryId, measure.CategoryName, measure.Legislation));

            var hazard = Assert.Single(DBHandler.readAllHazards());
            hazard.Name = "Loud noise";
            Assert.Equal(Successful, DBHandler.updateHazard(hazard, out lm));
            // Refreshed after the rename so the delete is not refused as stale.
            hazard.LastModified = lm;
            Assert.Equal("Loud noise", Assert.Single(DBHandler.readHazards(L)).Name);
            Assert.Equal(Successful, DBHandler.deleteHazard(hazard));
            // Deleting a hazard also removes its factors and measures.
            Assert.Empty(DBHandler.readAllHazards());
            Assert.Empty(DBHandler.readAllHazardFactors(1));
            Assert.Empty(DBHandler.readAllHazardMeasures(1));
        }

        [Fact]
        public void MethodologyValuesRatingsAndResults()
        {
            TestFile.Create();
            Assert.Equal(Successful, DBHandler.insertSeverity(2, L, "Minor", "First aid", out int id, out lm));
            // Reuses the id from the insert and changes the severity value from 2 to 3. The result
            // below refers to 3.
            var severity = new SeverityType(id, L, 3, "Major", "Lost time", lm);
            Assert.Equal(Successful, DBHandler.updateSeverity(severity, out lm));
            Assert.Equal(Successful, DBHandler.insertLikelihood(4, L, "Likely", "Monthly", out id, out lm));
            Assert.Equal(Successful, DBHandler.insertExposure(2, L, "Rare", "Yearly", out id, out lm));
            Assert.Equal(Successful, DBHandler.insertRiskRating(L, 2, 1, 12, "High", 255, "Act now", out id, out lm));
            // Severity 3, likelihood 4 and no exposure give rating 2, the "High" just inserted.
            Assert.Equal(Successful, DBHandler.insertRiskResult(3, 4, -1, 2));

            Assert.Equal(("Major", "Lost time"), (Assert.Single(DBHandler.readSeverities(L)).Assessment, DBHandler.readSeverities(L)[0].Description));
            Assert.Equal(4, Assert.Single(DBHandler.readLikelihood(L)).Likelihood);
            // Beside the one exposure a new file holds for the two-parameter methodology.
            Assert.Equal(new[] { 1, 2 }, DBHandler.readExposures(L).Select(e => e.Exposure));
            Assert.Equal("Rare", DBHandler.readExposures(L)[1].Assessment);
            // Beside the one level a new file holds for the results of the two-parameter methodology.
            Assert.Equal(new[] { "Low", "High" }, DBHandler.readRiskRating(L).Select(r => r.Level));
            var rating = DBHandler.readRiskRating(L)[1];
            Assert.Equal((1, 12, "High", 255), (rating.FromRisk, rating.ToRisk, rating.Level, rating.Color));
            var result = Assert.Single(DBHandler.readRiskResults(L));
            Assert.Equal((3, 4, -1, "High"), (result.Severity, result.Likelihood, result.Exposure, result.Level));

            // Deleted in reverse order of creation: the result first, then the rating and the
            // severity it uses.
            Assert.Equal(Successful, DBHandler.deleteRiskResult(result));
            Assert.Equal(Successful, DBHandler.deleteRating(rating));
            Assert.Equal(Successful, DBHandler.deleteSeverity(DBHandler.readSeverities(L)[0]));
            Assert.Empty(DBHandler.readRiskResults(L).Concat<object>(DBHandler.readSeverities(L)));
            // The rating a new file holds stays.
            Assert.Equal("Low", Assert.Single(DBHandler.readRiskRating(L)).Level);
        }

        [Fact]
        public void UsersReachTheNodesTheirPrivilegesGrant()
        {
            Tree();
            Assert.Equal(Successful, DBHandler.insertUser(L, "Bob", "12345", "Bob Smith", false, true, out lm));
            // The user name is matched without regard to case ("bob", "BOB", "Bob").
            Assert.Equal(Successful, DBHandler.updateUserPassword("bob", "secret", "12345"));
            Assert.Equal("Bob Smith", DBHandler.getUser("BOB", "secret", L).Name);
            // A privilege on Line (3) reaches its Workshop (4) but not its parent Plant (2). The
            // check on 4 passes only with false as the last argument.
            Assert.Equal(Successful, DBHandler.insertUserPriviledge("Bob", 3, true));
            Assert.True(DBHandler.UserHasAccessToNode("Bob", 4, false));
            Assert.False(DBHandler.UserHasAccessToNode("Bob", 4, true));
            Assert.False(DBHandler.UserHasAccessToNode("Bob", 2, false));
            // The administrator reaches any node.
            Assert.True(DBHandler.UserHasAccessToNode("Admin", 2, true));

            Assert.Equal(Successful, DBHandler.deleteUser(DBHandler.getUser("Bob", "", L)));
            Assert.Equal(new[] { "Admin" }, DBHandler.readUsers(L).Select(u => u.UserName));
            // Deleting the user also ends its access.
            Assert.False(DBHandler.UserHasAccessToNode("Bob", 4, false));
        }

        [Fact]
        public void AuditTrailRecordsTheActionsAndIsCleared()
        {
            TestFile.Create();
            DBHandler.insertTask(1, L, "Welding", out lm);
            var entry = DBHandler.readAuditTrail(100).Single(a => a.Description == "Insert Task: Welding");
            // The acting user is recorded in lower case.
            Assert.Equal("admin", entry.UserName);
            Assert.True(DateTime.Now - entry.ActionDateTime < TimeSpan.FromMinutes(1));
            Assert.Equal(Successful, DBHandler.clearAuditTrail());
            // Clearing leaves its own entry as the only one.
            Assert.Equal("Clear user actions log", DBHandler.readAuditTrail(10).Single().Description);
        }

        [Fact]
        public void SettingsAreInsertedWhenMissingAndUpdated()
        {
            TestFile.Create();
            // A setting that is not stored reads as an empty string.
            Assert.Equal("", DBHandler.getSetting("MethodologyParameters"));
            // The first update inserts the missing setting; the second overwrites it.
            Assert.Equal(Successful, DBHandler.updateSetting("MethodologyParameters", "2"));
            Assert.Equal(Successful, DBHandler.updateSetting("MethodologyParameters", "3"));
            Assert.Equal("3", DBHandler.getSetting("MethodologyParameters"));
        }

        [Fact]
        public void RepeatedKeysAreRecordAlreadyExists()
        {
            Tree();
            // Task names are unique within a language, even under a new id.
            Assert.Equal(RecordAlreadyExists, DBHandler.insertTask(2, L, "Welding", out lm));
            // Sibling names are unique under one parent.
            Assert.Equal(RecordAlreadyExists, DBHandler.insertCompanyNode(5, L, "Plant", 1, StructureLevelType.System, out lm));
            DBHandler.insertCompanyNode(5, L, "Plant 2", 1, StructureLevelType.System, out lm);
            var moved = DBHandler.getCompanyNodeByNodeId(3, L);
            moved.Name = "Plant";
            moved.ParentId = 1;
            // Moving Line under the company with the name "Plant" collides with the existing
            // Plant, so nothing changes.
            Assert.Equal(RecordAlreadyExists, DBHandler.updateCompanyNode(moved, out lm));
            // User names collide regardless of case.
            Assert.Equal(RecordAlreadyExists, DBHandler.insertUser(L, "ADMIN", "x", "Other", false, true, out lm));
            var ra = InsertRA(1);
            Assert.Equal(RecordAlreadyExists, DBHandler.insertRA(new RAType(-1, 4, 0, Globals.MinDate, Globals.MinDate, "", "", 1, "", 1, 1, L)));
            int hlm = 0;
            DBHandler.insertRAHazard(ra.Id, 1, ref hlm, true);
            Assert.Equal(RecordAlreadyExists, DBHandler.insertRAHazard(ra.Id, 1, ref hlm, true));
            // None of the refused calls left a change in the structure.
            Assert.Equal(new[] { "Test company", "Plant", "Plant 2", "Line", "Workshop" }, DBHandler.readCompanyStructure(L).Select(n => n.Name));
        }

        [Fact]
        public void AStaleLastModifiedIsUpdatedByOtherUser()
        {
            Tree();
            var task = DBHandler.getTask(L, 1);
            // Any stamp other than the stored one counts as stale.
            task.LastModified--;
            Assert.Equal(UpdatedByOtherUser, DBHandler.updateTask(task, out lm));
            Assert.Equal(UpdatedByOtherUser, DBHandler.deleteTask(task));
            var node = DBHandler.getCompanyNodeByNodeId(3, L);
            node.LastModified--;
            node.Name = "Renamed";
            Assert.Equal(UpdatedByOtherUser, DBHandler.updateCompanyNode(node, out lm));
            var ra = InsertRA(1);
            ra.LastModified--;
            Assert.Equal(UpdatedByOtherUser, DBHandler.updateRA(ra, out lm));
            // The refused updates left both names as they were.
            Assert.Equal(("Welding", "Line"), (DBHandler.getTask(L, 1).Name, DBHandler.getCompanyNodeByNodeId(3, L).Name));
        }

        [Fact]
        public void AUsedTaskOrHazardCannotBeDeleted()
        {
            Tree();
            var ra = InsertRA(1);
            int hlm = 0;
            DBHandler.insertRAHazard(ra.Id, 1, ref hlm, true);
            // An assessment uses the task, and through its hazard row also the hazard, so neither
            // can be deleted.
            Assert.Equal(CannotDelete, DBHandler.deleteTask(DBHandler.getTask(L, 1)));
            Assert.Equal(CannotDelete, DBHandler.deleteHazard(DBHandler.readAllHazards().Single()));
            // Rolled back after the refused deletes, before the next writes.
            DBHandler.rollbackTransaction();
            // Once the assessment is gone, the task is free to delete.
            Assert.Equal(Successful, DBHandler.deleteRA(ra, true));
            Assert.Equal(Successful, DBHandler.deleteTask(DBHandler.getTask(L, 1)));
        }

        [Fact]
        public void AFileWithoutTheSchemaIsRefused()
        {
            string other = TestFile.Create() + ".other";
            File.WriteAllBytes(other, new byte[0]);
            // An empty file lacks the schema, so connecting fails.
            Assert.False(DBHandler.connectToDB(other));
            // Disconnects first so the file is released before it is deleted.
            DBHandler.disconnectFromDB();
            File.Delete(other);
        }
    }
}
