-- Schema of a RAM file (*.mfra). The build turns this text into Resources/RAMTemplateDB.mfra beside
-- RAM.exe with the sqlite3 tool; a new file is a copy of it that DBHandler.CreateDB fills.
--
-- Texts in several languages are one row per language (LangCode), joined to Languages, which holds
-- each language's name as shown in every display language (Code, DisplayLang). LastModified is the
-- epoch stamp that updates match on. Dates are text 'yyyy-MM-dd', which the code parses back.
--
-- DBHandler turns a unique key violation into RecordAlreadyExists only when the error message says
-- "duplicate values". So each key has a UNIQUE index and, before an insert or an update of its
-- columns, a trigger that aborts with that text when the row would repeat the key.

CREATE TABLE Languages (
    Code          TEXT NOT NULL,
    DisplayLang   TEXT NOT NULL,
    Name          TEXT,
    DisplayOrder  INTEGER,
    Visible       INTEGER,
    LastModified  INTEGER,
    PRIMARY KEY (Code, DisplayLang)
);

CREATE TABLE Settings (
    SettingId     TEXT NOT NULL PRIMARY KEY,
    SettingValue  TEXT
);

CREATE TABLE AuditTrail (
    ActionDateTime DATETIME,
    UserName      TEXT,
    Description   TEXT
);
CREATE INDEX AuditTrail_ActionDateTime ON AuditTrail (ActionDateTime);

CREATE TABLE CompanyData (
    LangCode      TEXT NOT NULL PRIMARY KEY,
    Title         TEXT,
    BrandName     TEXT,
    Logo          BLOB,
    LastModified  INTEGER
);

-- The company tree: company > system > subsystem > section (NodeLevel 0..3); the root's ParentId is -1.
CREATE TABLE CompanyStructure (
    Id            INTEGER NOT NULL PRIMARY KEY,
    ParentId      INTEGER,
    NodeLevel     INTEGER,
    LastModified  INTEGER
);

-- A node's name per language. ParentId repeats the node's parent so that two nodes under one parent
-- cannot share a name in a language (messages 7, 93 and 96).
CREATE TABLE CompanyStructureNames (
    NodeId        INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    ParentId      INTEGER,
    LastModified  INTEGER,
    PRIMARY KEY (NodeId, LangCode)
);
CREATE UNIQUE INDEX CompanyStructureNames_Name ON CompanyStructureNames (ParentId, LangCode, Name);

-- User names are matched without regard to case (LOWER(UserName) in every query).
CREATE TABLE ApplicationUsers (
    UserName      TEXT NOT NULL PRIMARY KEY COLLATE NOCASE,
    Passwd        TEXT,
    IsAdmin       INTEGER,
    IsActive      INTEGER,
    LastModified  INTEGER
);

CREATE TABLE ApplicationUserNames (
    UserName      TEXT NOT NULL COLLATE NOCASE,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (UserName, LangCode)
);

CREATE TABLE ApplicationUserPriviledges (
    UserName      TEXT NOT NULL COLLATE NOCASE,
    NodeId        INTEGER NOT NULL,
    LastModified  INTEGER,
    PRIMARY KEY (UserName, NodeId)
);

-- Catalogues: an id shared by the languages, one name per language; a name is unique in its language.
CREATE TABLE Shifts (
    ShiftId       INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (ShiftId, LangCode)
);
CREATE UNIQUE INDEX Shifts_Name ON Shifts (LangCode, Name);

CREATE TABLE Tasks (
    TaskId        INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (TaskId, LangCode)
);
CREATE UNIQUE INDEX Tasks_Name ON Tasks (LangCode, Name);

CREATE TABLE Positions (
    PositionId    INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (PositionId, LangCode)
);
CREATE UNIQUE INDEX Positions_Name ON Positions (LangCode, Name);

CREATE TABLE MeasureCategories (
    CategoryId    INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (CategoryId, LangCode)
);
CREATE UNIQUE INDEX MeasureCategories_Name ON MeasureCategories (LangCode, Name);

CREATE TABLE MeasureResponsibles (
    ResponsibleId INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (ResponsibleId, LangCode)
);
CREATE UNIQUE INDEX MeasureResponsibles_Name ON MeasureResponsibles (LangCode, Name);

CREATE TABLE Hazards (
    HazardId      INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (HazardId, LangCode)
);
CREATE UNIQUE INDEX Hazards_Name ON Hazards (LangCode, Name);

-- Factors and measures are numbered per hazard; a name is unique within its hazard and language.
CREATE TABLE HazardFactors (
    HazardId      INTEGER NOT NULL,
    FactorId      INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (HazardId, FactorId, LangCode)
);
CREATE UNIQUE INDEX HazardFactors_Name ON HazardFactors (HazardId, LangCode, Name);

CREATE TABLE HazardMeasures (
    HazardId      INTEGER NOT NULL,
    MeasureId     INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    Name          TEXT,
    CategoryId    INTEGER,
    Legislation   TEXT,
    LastModified  INTEGER,
    PRIMARY KEY (HazardId, MeasureId, LangCode)
);
CREATE UNIQUE INDEX HazardMeasures_Name ON HazardMeasures (HazardId, LangCode, Name);

-- Methodology with two parameters (severity x likelihood) and with three (x exposure, the tables
-- ending in 3); Settings.MethodologyParameters picks the set. One row per value and language.
CREATE TABLE Severities (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    LangCode      TEXT NOT NULL,
    Severity      INTEGER NOT NULL,
    Assessment    TEXT,
    Description   TEXT,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX Severities_Value ON Severities (LangCode, Severity);

CREATE TABLE Severities3 (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    LangCode      TEXT NOT NULL,
    Severity      INTEGER NOT NULL,
    Assessment    TEXT,
    Description   TEXT,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX Severities3_Value ON Severities3 (LangCode, Severity);

CREATE TABLE Likelihood (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    LangCode      TEXT NOT NULL,
    Likelihood    INTEGER NOT NULL,
    Assessment    TEXT,
    Description   TEXT,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX Likelihood_Value ON Likelihood (LangCode, Likelihood);

CREATE TABLE Likelihood3 (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    LangCode      TEXT NOT NULL,
    Likelihood    INTEGER NOT NULL,
    Assessment    TEXT,
    Description   TEXT,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX Likelihood3_Value ON Likelihood3 (LangCode, Likelihood);

CREATE TABLE Exposures (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    LangCode      TEXT NOT NULL,
    Exposure      INTEGER NOT NULL,
    Assessment    TEXT,
    Description   TEXT,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX Exposures_Value ON Exposures (LangCode, Exposure);
-- The two-parameter methodology adds a result for each severity, likelihood and exposure it reads
-- here, and its exposure grid is hidden, so a new file holds its one exposure.
INSERT INTO Exposures (LangCode, Exposure, Assessment, Description, LastModified) VALUES ('ENG', 1, '', '', 0);

CREATE TABLE Exposures3 (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    LangCode      TEXT NOT NULL,
    Exposure      INTEGER NOT NULL,
    Assessment    TEXT,
    Description   TEXT,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX Exposures3_Value ON Exposures3 (LangCode, Exposure);

-- Risk levels: LevelId is shared by the languages; FromRisk..ToRisk is the level's risk range.
CREATE TABLE RiskRating (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    LangCode      TEXT NOT NULL,
    LevelId       INTEGER NOT NULL,
    RiskLevel     TEXT,
    ColorId       INTEGER,
    Description   TEXT,
    LastModified  INTEGER,
    FromRisk      INTEGER,
    ToRisk        INTEGER
);
CREATE UNIQUE INDEX RiskRating_Level ON RiskRating (LangCode, LevelId);
CREATE UNIQUE INDEX RiskRating_Name ON RiskRating (LangCode, RiskLevel);
-- A new severity or likelihood of the two-parameter methodology gets its results at the first level
-- read here, so a new file holds one level, which the user may rename or add to. ColorId is BBGGRR.
INSERT INTO RiskRating (LangCode, LevelId, RiskLevel, ColorId, Description, LastModified, FromRisk, ToRisk)
    VALUES ('ENG', 1, 'Low', 32768, 'Acceptable risk', 0, 0, 0);

CREATE TABLE RiskRating3 (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    LangCode      TEXT NOT NULL,
    LevelId       INTEGER NOT NULL,
    RiskLevel     TEXT,
    ColorId       INTEGER,
    Description   TEXT,
    LastModified  INTEGER,
    FromRisk      INTEGER,
    ToRisk        INTEGER
);
CREATE UNIQUE INDEX RiskRating3_Level ON RiskRating3 (LangCode, LevelId);
CREATE UNIQUE INDEX RiskRating3_Name ON RiskRating3 (LangCode, RiskLevel);

-- The risk matrix: the level of each severity/likelihood(/exposure) combination. With two
-- parameters a new result holds the one exposure of Exposures and an updated one null, so the
-- trigger compares Exposure with IS.
CREATE TABLE RiskResults (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    Severity      INTEGER NOT NULL,
    Likelihood    INTEGER NOT NULL,
    Exposure      INTEGER,
    LevelId       INTEGER,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX RiskResults_Cell ON RiskResults (Severity, Likelihood, Exposure);

-- Risk assessments: one per task in a section. Ids are read back from SQLITE_SEQUENCE.
CREATE TABLE RAs (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    SectionId     INTEGER NOT NULL,
    RevisionNum   INTEGER,
    RevisionDate  TEXT,
    NextRevisionDate TEXT,
    TaskId        INTEGER NOT NULL,
    ShiftId       INTEGER,
    NumOfEmployees INTEGER,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX RAs_SectionTask ON RAs (SectionId, TaskId);

CREATE TABLE RADetails (
    Id            INTEGER PRIMARY KEY,
    RAId          INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    PreparedBy    TEXT,
    ApprovedBy    TEXT,
    Responsibility TEXT,
    TaskDescription TEXT,
    TaskDescriptionFileName TEXT,
    TaskDescriptionFile BLOB,
    MechanicalElectrical TEXT,
    MechanicalElectricalFileName TEXT,
    MechanicalElectricalFile BLOB,
    WorkplaceDescription TEXT,
    Floors        TEXT,
    Lighting      TEXT,
    Heating       TEXT,
    WorkingEquipment TEXT,
    ElectricalWorkingEquipment TEXT,
    ChemicalAgents TEXT,
    BiologicalAgents TEXT,
    PhysicalFactors TEXT,
    ErgonomicalFactors TEXT,
    SanitaryFacilities TEXT,
    FirstAidEquipment TEXT,
    LastModified  INTEGER,
    PendingChanges TEXT
);
CREATE UNIQUE INDEX RADetails_Lang ON RADetails (RAId, LangCode);

CREATE TABLE RAHazards (
    Id            INTEGER PRIMARY KEY,
    RAId          INTEGER NOT NULL,
    HazardId      INTEGER NOT NULL,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX RAHazards_Hazard ON RAHazards (RAId, HazardId);

CREATE TABLE RAHazardFactors (
    Id            INTEGER PRIMARY KEY,
    RAId          INTEGER NOT NULL,
    HazardId      INTEGER NOT NULL,
    FactorId      INTEGER NOT NULL,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX RAHazardFactors_Factor ON RAHazardFactors (RAId, HazardId, FactorId);

CREATE TABLE RAHazardMeasures (
    Id            INTEGER PRIMARY KEY,
    RAId          INTEGER NOT NULL,
    HazardId      INTEGER NOT NULL,
    MeasureId     INTEGER NOT NULL,
    Implemented   INTEGER,
    DueDate       TEXT,
    ResponsibleId INTEGER,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX RAHazardMeasures_Measure ON RAHazardMeasures (RAId, HazardId, MeasureId);

-- A measure's texts and linked file per language. The Custom2 product adds a Deadline column when
-- it opens a file (MainForm.UpgradeDB).
CREATE TABLE RAHazardMeasureLangs (
    Id            INTEGER PRIMARY KEY,
    RAId          INTEGER NOT NULL,
    LangCode      TEXT NOT NULL,
    HazardId      INTEGER NOT NULL,
    MeasureId     INTEGER NOT NULL,
    LinkedFileName TEXT,
    LinkedFile    BLOB,
    Comments      TEXT,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX RAHazardMeasureLangs_Lang ON RAHazardMeasureLangs (RAId, HazardId, MeasureId, LangCode);

CREATE TABLE RARiskEvaluations (
    Id            INTEGER PRIMARY KEY,
    RAId          INTEGER NOT NULL,
    HazardId      INTEGER NOT NULL,
    PositionId    INTEGER NOT NULL,
    Severity      INTEGER,
    Likelihood    INTEGER,
    Exposure      INTEGER,
    RAObjSeverity INTEGER,
    RAObjLikelihood INTEGER,
    RAObjExposure INTEGER,
    LastModified  INTEGER
);
CREATE UNIQUE INDEX RARiskEvaluations_Position ON RARiskEvaluations (RAId, HazardId, PositionId);

-- Saved revisions of an assessment, with the report as a PDF, per language.
CREATE TABLE RARevisions (
    Id            INTEGER PRIMARY KEY,
    RAId          INTEGER NOT NULL,
    RevisionNum   INTEGER NOT NULL,
    RevisionDate  TEXT,
    LangCode      TEXT NOT NULL,
    PDFFileName   TEXT,
    PDFFile       BLOB
);
CREATE UNIQUE INDEX RARevisions_Lang ON RARevisions (RAId, RevisionNum, LangCode);

-- The triggers that name a repeated key "duplicate values". Update triggers exist where the code
-- changes a key column. Exposure may be null, so it is compared with IS.

CREATE TRIGGER Languages_Insert BEFORE INSERT ON Languages
WHEN EXISTS (SELECT 1 FROM Languages WHERE Code = NEW.Code AND DisplayLang = NEW.DisplayLang)
BEGIN SELECT RAISE(ABORT, 'duplicate values in Languages'); END;

CREATE TRIGGER CompanyStructure_Insert BEFORE INSERT ON CompanyStructure
WHEN EXISTS (SELECT 1 FROM CompanyStructure WHERE Id = NEW.Id)
BEGIN SELECT RAISE(ABORT, 'duplicate values in CompanyStructure'); END;

CREATE TRIGGER CompanyStructureNames_Insert BEFORE INSERT ON CompanyStructureNames
WHEN EXISTS (SELECT 1 FROM CompanyStructureNames WHERE (NodeId = NEW.NodeId AND LangCode = NEW.LangCode) OR (ParentId = NEW.ParentId AND LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in CompanyStructureNames'); END;
CREATE TRIGGER CompanyStructureNames_Update BEFORE UPDATE OF LangCode, Name, ParentId ON CompanyStructureNames
WHEN EXISTS (SELECT 1 FROM CompanyStructureNames WHERE rowid <> OLD.rowid AND ((NodeId = NEW.NodeId AND LangCode = NEW.LangCode) OR (ParentId = NEW.ParentId AND LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in CompanyStructureNames'); END;

CREATE TRIGGER ApplicationUsers_Insert BEFORE INSERT ON ApplicationUsers
WHEN EXISTS (SELECT 1 FROM ApplicationUsers WHERE UserName = NEW.UserName)
BEGIN SELECT RAISE(ABORT, 'duplicate values in ApplicationUsers'); END;

CREATE TRIGGER ApplicationUserNames_Insert BEFORE INSERT ON ApplicationUserNames
WHEN EXISTS (SELECT 1 FROM ApplicationUserNames WHERE UserName = NEW.UserName AND LangCode = NEW.LangCode)
BEGIN SELECT RAISE(ABORT, 'duplicate values in ApplicationUserNames'); END;

CREATE TRIGGER ApplicationUserPriviledges_Insert BEFORE INSERT ON ApplicationUserPriviledges
WHEN EXISTS (SELECT 1 FROM ApplicationUserPriviledges WHERE UserName = NEW.UserName AND NodeId = NEW.NodeId)
BEGIN SELECT RAISE(ABORT, 'duplicate values in ApplicationUserPriviledges'); END;

CREATE TRIGGER Shifts_Insert BEFORE INSERT ON Shifts
WHEN EXISTS (SELECT 1 FROM Shifts WHERE (ShiftId = NEW.ShiftId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Shifts'); END;
CREATE TRIGGER Shifts_Update BEFORE UPDATE OF Name ON Shifts
WHEN EXISTS (SELECT 1 FROM Shifts WHERE rowid <> OLD.rowid AND ((ShiftId = NEW.ShiftId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Shifts'); END;

CREATE TRIGGER Tasks_Insert BEFORE INSERT ON Tasks
WHEN EXISTS (SELECT 1 FROM Tasks WHERE (TaskId = NEW.TaskId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Tasks'); END;
CREATE TRIGGER Tasks_Update BEFORE UPDATE OF Name ON Tasks
WHEN EXISTS (SELECT 1 FROM Tasks WHERE rowid <> OLD.rowid AND ((TaskId = NEW.TaskId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Tasks'); END;

CREATE TRIGGER Positions_Insert BEFORE INSERT ON Positions
WHEN EXISTS (SELECT 1 FROM Positions WHERE (PositionId = NEW.PositionId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Positions'); END;
CREATE TRIGGER Positions_Update BEFORE UPDATE OF Name ON Positions
WHEN EXISTS (SELECT 1 FROM Positions WHERE rowid <> OLD.rowid AND ((PositionId = NEW.PositionId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Positions'); END;

CREATE TRIGGER MeasureCategories_Insert BEFORE INSERT ON MeasureCategories
WHEN EXISTS (SELECT 1 FROM MeasureCategories WHERE (CategoryId = NEW.CategoryId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in MeasureCategories'); END;
CREATE TRIGGER MeasureCategories_Update BEFORE UPDATE OF Name ON MeasureCategories
WHEN EXISTS (SELECT 1 FROM MeasureCategories WHERE rowid <> OLD.rowid AND ((CategoryId = NEW.CategoryId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in MeasureCategories'); END;

CREATE TRIGGER MeasureResponsibles_Insert BEFORE INSERT ON MeasureResponsibles
WHEN EXISTS (SELECT 1 FROM MeasureResponsibles WHERE (ResponsibleId = NEW.ResponsibleId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in MeasureResponsibles'); END;
CREATE TRIGGER MeasureResponsibles_Update BEFORE UPDATE OF Name ON MeasureResponsibles
WHEN EXISTS (SELECT 1 FROM MeasureResponsibles WHERE rowid <> OLD.rowid AND ((ResponsibleId = NEW.ResponsibleId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in MeasureResponsibles'); END;

CREATE TRIGGER Hazards_Insert BEFORE INSERT ON Hazards
WHEN EXISTS (SELECT 1 FROM Hazards WHERE (HazardId = NEW.HazardId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Hazards'); END;
CREATE TRIGGER Hazards_Update BEFORE UPDATE OF Name ON Hazards
WHEN EXISTS (SELECT 1 FROM Hazards WHERE rowid <> OLD.rowid AND ((HazardId = NEW.HazardId AND LangCode = NEW.LangCode) OR (LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Hazards'); END;

CREATE TRIGGER HazardFactors_Insert BEFORE INSERT ON HazardFactors
WHEN EXISTS (SELECT 1 FROM HazardFactors WHERE (HazardId = NEW.HazardId AND FactorId = NEW.FactorId AND LangCode = NEW.LangCode) OR (HazardId = NEW.HazardId AND LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in HazardFactors'); END;
CREATE TRIGGER HazardFactors_Update BEFORE UPDATE OF Name ON HazardFactors
WHEN EXISTS (SELECT 1 FROM HazardFactors WHERE rowid <> OLD.rowid AND ((HazardId = NEW.HazardId AND FactorId = NEW.FactorId AND LangCode = NEW.LangCode) OR (HazardId = NEW.HazardId AND LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in HazardFactors'); END;

CREATE TRIGGER HazardMeasures_Insert BEFORE INSERT ON HazardMeasures
WHEN EXISTS (SELECT 1 FROM HazardMeasures WHERE (HazardId = NEW.HazardId AND MeasureId = NEW.MeasureId AND LangCode = NEW.LangCode) OR (HazardId = NEW.HazardId AND LangCode = NEW.LangCode AND Name = NEW.Name))
BEGIN SELECT RAISE(ABORT, 'duplicate values in HazardMeasures'); END;
CREATE TRIGGER HazardMeasures_Update BEFORE UPDATE OF Name ON HazardMeasures
WHEN EXISTS (SELECT 1 FROM HazardMeasures WHERE rowid <> OLD.rowid AND ((HazardId = NEW.HazardId AND MeasureId = NEW.MeasureId AND LangCode = NEW.LangCode) OR (HazardId = NEW.HazardId AND LangCode = NEW.LangCode AND Name = NEW.Name)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in HazardMeasures'); END;

CREATE TRIGGER Severities_Insert BEFORE INSERT ON Severities
WHEN EXISTS (SELECT 1 FROM Severities WHERE LangCode = NEW.LangCode AND Severity = NEW.Severity)
BEGIN SELECT RAISE(ABORT, 'duplicate values in Severities'); END;
CREATE TRIGGER Severities_Update BEFORE UPDATE OF Severity ON Severities
WHEN EXISTS (SELECT 1 FROM Severities WHERE rowid <> OLD.rowid AND (LangCode = NEW.LangCode AND Severity = NEW.Severity))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Severities'); END;

CREATE TRIGGER Severities3_Insert BEFORE INSERT ON Severities3
WHEN EXISTS (SELECT 1 FROM Severities3 WHERE LangCode = NEW.LangCode AND Severity = NEW.Severity)
BEGIN SELECT RAISE(ABORT, 'duplicate values in Severities3'); END;
CREATE TRIGGER Severities3_Update BEFORE UPDATE OF Severity ON Severities3
WHEN EXISTS (SELECT 1 FROM Severities3 WHERE rowid <> OLD.rowid AND (LangCode = NEW.LangCode AND Severity = NEW.Severity))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Severities3'); END;

CREATE TRIGGER Likelihood_Insert BEFORE INSERT ON Likelihood
WHEN EXISTS (SELECT 1 FROM Likelihood WHERE LangCode = NEW.LangCode AND Likelihood = NEW.Likelihood)
BEGIN SELECT RAISE(ABORT, 'duplicate values in Likelihood'); END;
CREATE TRIGGER Likelihood_Update BEFORE UPDATE OF Likelihood ON Likelihood
WHEN EXISTS (SELECT 1 FROM Likelihood WHERE rowid <> OLD.rowid AND (LangCode = NEW.LangCode AND Likelihood = NEW.Likelihood))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Likelihood'); END;

CREATE TRIGGER Likelihood3_Insert BEFORE INSERT ON Likelihood3
WHEN EXISTS (SELECT 1 FROM Likelihood3 WHERE LangCode = NEW.LangCode AND Likelihood = NEW.Likelihood)
BEGIN SELECT RAISE(ABORT, 'duplicate values in Likelihood3'); END;
CREATE TRIGGER Likelihood3_Update BEFORE UPDATE OF Likelihood ON Likelihood3
WHEN EXISTS (SELECT 1 FROM Likelihood3 WHERE rowid <> OLD.rowid AND (LangCode = NEW.LangCode AND Likelihood = NEW.Likelihood))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Likelihood3'); END;

CREATE TRIGGER Exposures_Insert BEFORE INSERT ON Exposures
WHEN EXISTS (SELECT 1 FROM Exposures WHERE LangCode = NEW.LangCode AND Exposure IS NEW.Exposure)
BEGIN SELECT RAISE(ABORT, 'duplicate values in Exposures'); END;
CREATE TRIGGER Exposures_Update BEFORE UPDATE OF Exposure ON Exposures
WHEN EXISTS (SELECT 1 FROM Exposures WHERE rowid <> OLD.rowid AND (LangCode = NEW.LangCode AND Exposure IS NEW.Exposure))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Exposures'); END;

CREATE TRIGGER Exposures3_Insert BEFORE INSERT ON Exposures3
WHEN EXISTS (SELECT 1 FROM Exposures3 WHERE LangCode = NEW.LangCode AND Exposure IS NEW.Exposure)
BEGIN SELECT RAISE(ABORT, 'duplicate values in Exposures3'); END;
CREATE TRIGGER Exposures3_Update BEFORE UPDATE OF Exposure ON Exposures3
WHEN EXISTS (SELECT 1 FROM Exposures3 WHERE rowid <> OLD.rowid AND (LangCode = NEW.LangCode AND Exposure IS NEW.Exposure))
BEGIN SELECT RAISE(ABORT, 'duplicate values in Exposures3'); END;

CREATE TRIGGER RiskRating_Insert BEFORE INSERT ON RiskRating
WHEN EXISTS (SELECT 1 FROM RiskRating WHERE (LangCode = NEW.LangCode AND LevelId = NEW.LevelId) OR (LangCode = NEW.LangCode AND RiskLevel = NEW.RiskLevel))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RiskRating'); END;
CREATE TRIGGER RiskRating_Update BEFORE UPDATE OF LevelId, RiskLevel ON RiskRating
WHEN EXISTS (SELECT 1 FROM RiskRating WHERE rowid <> OLD.rowid AND ((LangCode = NEW.LangCode AND LevelId = NEW.LevelId) OR (LangCode = NEW.LangCode AND RiskLevel = NEW.RiskLevel)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RiskRating'); END;

CREATE TRIGGER RiskRating3_Insert BEFORE INSERT ON RiskRating3
WHEN EXISTS (SELECT 1 FROM RiskRating3 WHERE (LangCode = NEW.LangCode AND LevelId = NEW.LevelId) OR (LangCode = NEW.LangCode AND RiskLevel = NEW.RiskLevel))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RiskRating3'); END;
CREATE TRIGGER RiskRating3_Update BEFORE UPDATE OF LevelId, RiskLevel ON RiskRating3
WHEN EXISTS (SELECT 1 FROM RiskRating3 WHERE rowid <> OLD.rowid AND ((LangCode = NEW.LangCode AND LevelId = NEW.LevelId) OR (LangCode = NEW.LangCode AND RiskLevel = NEW.RiskLevel)))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RiskRating3'); END;

CREATE TRIGGER RiskResults_Insert BEFORE INSERT ON RiskResults
WHEN EXISTS (SELECT 1 FROM RiskResults WHERE Severity = NEW.Severity AND Likelihood = NEW.Likelihood AND Exposure IS NEW.Exposure)
BEGIN SELECT RAISE(ABORT, 'duplicate values in RiskResults'); END;
CREATE TRIGGER RiskResults_Update BEFORE UPDATE OF Severity, Likelihood, Exposure ON RiskResults
WHEN EXISTS (SELECT 1 FROM RiskResults WHERE rowid <> OLD.rowid AND (Severity = NEW.Severity AND Likelihood = NEW.Likelihood AND Exposure IS NEW.Exposure))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RiskResults'); END;

CREATE TRIGGER RAs_Insert BEFORE INSERT ON RAs
WHEN EXISTS (SELECT 1 FROM RAs WHERE SectionId = NEW.SectionId AND TaskId = NEW.TaskId)
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAs'); END;
CREATE TRIGGER RAs_Update BEFORE UPDATE OF SectionId, TaskId ON RAs
WHEN EXISTS (SELECT 1 FROM RAs WHERE rowid <> OLD.rowid AND (SectionId = NEW.SectionId AND TaskId = NEW.TaskId))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAs'); END;

CREATE TRIGGER RADetails_Insert BEFORE INSERT ON RADetails
WHEN EXISTS (SELECT 1 FROM RADetails WHERE RAId = NEW.RAId AND LangCode = NEW.LangCode)
BEGIN SELECT RAISE(ABORT, 'duplicate values in RADetails'); END;

CREATE TRIGGER RAHazards_Insert BEFORE INSERT ON RAHazards
WHEN EXISTS (SELECT 1 FROM RAHazards WHERE RAId = NEW.RAId AND HazardId = NEW.HazardId)
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAHazards'); END;

CREATE TRIGGER RAHazardFactors_Insert BEFORE INSERT ON RAHazardFactors
WHEN EXISTS (SELECT 1 FROM RAHazardFactors WHERE RAId = NEW.RAId AND HazardId = NEW.HazardId AND FactorId = NEW.FactorId)
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAHazardFactors'); END;
CREATE TRIGGER RAHazardFactors_Update BEFORE UPDATE OF FactorId ON RAHazardFactors
WHEN EXISTS (SELECT 1 FROM RAHazardFactors WHERE rowid <> OLD.rowid AND (RAId = NEW.RAId AND HazardId = NEW.HazardId AND FactorId = NEW.FactorId))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAHazardFactors'); END;

CREATE TRIGGER RAHazardMeasures_Insert BEFORE INSERT ON RAHazardMeasures
WHEN EXISTS (SELECT 1 FROM RAHazardMeasures WHERE RAId = NEW.RAId AND HazardId = NEW.HazardId AND MeasureId = NEW.MeasureId)
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAHazardMeasures'); END;
CREATE TRIGGER RAHazardMeasures_Update BEFORE UPDATE OF MeasureId ON RAHazardMeasures
WHEN EXISTS (SELECT 1 FROM RAHazardMeasures WHERE rowid <> OLD.rowid AND (RAId = NEW.RAId AND HazardId = NEW.HazardId AND MeasureId = NEW.MeasureId))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAHazardMeasures'); END;

CREATE TRIGGER RAHazardMeasureLangs_Insert BEFORE INSERT ON RAHazardMeasureLangs
WHEN EXISTS (SELECT 1 FROM RAHazardMeasureLangs WHERE RAId = NEW.RAId AND HazardId = NEW.HazardId AND MeasureId = NEW.MeasureId AND LangCode = NEW.LangCode)
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAHazardMeasureLangs'); END;
CREATE TRIGGER RAHazardMeasureLangs_Update BEFORE UPDATE OF MeasureId ON RAHazardMeasureLangs
WHEN EXISTS (SELECT 1 FROM RAHazardMeasureLangs WHERE rowid <> OLD.rowid AND (RAId = NEW.RAId AND HazardId = NEW.HazardId AND MeasureId = NEW.MeasureId AND LangCode = NEW.LangCode))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RAHazardMeasureLangs'); END;

CREATE TRIGGER RARiskEvaluations_Insert BEFORE INSERT ON RARiskEvaluations
WHEN EXISTS (SELECT 1 FROM RARiskEvaluations WHERE RAId = NEW.RAId AND HazardId = NEW.HazardId AND PositionId = NEW.PositionId)
BEGIN SELECT RAISE(ABORT, 'duplicate values in RARiskEvaluations'); END;
CREATE TRIGGER RARiskEvaluations_Update BEFORE UPDATE OF PositionId ON RARiskEvaluations
WHEN EXISTS (SELECT 1 FROM RARiskEvaluations WHERE rowid <> OLD.rowid AND (RAId = NEW.RAId AND HazardId = NEW.HazardId AND PositionId = NEW.PositionId))
BEGIN SELECT RAISE(ABORT, 'duplicate values in RARiskEvaluations'); END;
