/*
 * Defines plain data carriers for settings, company branding, a tiered organisation tree,
 * per-language lookup lists, users and their node rights, hazards with factors and measures, risk
 * scales and ratings, assessment records, revisions, attachments and audit entries. Nearly every
 * class is a set of public fields filled straight from constructor arguments. There is no
 * validation or computation, so whatever the caller passes, including null strings or arrays, is
 * stored as given. Most records carry a LangCode string and an int LastModified beside their ids,
 * and nothing here interprets either value. Four Monitoring classes hold flattened rows that
 * repeat system, subsystem, section and task names, and each sorts by creation order through its
 * own static counter. Three enums at the end name the tree tiers, customization variants and
 * update outcomes.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;

namespace RAM
{
    /// <summary>
    /// Outer container only: it has no instance fields, and every other member is either static or
    /// a nested type, so callers reach the types as RAMTypes.X without needing an instance.
    /// </summary>
    public class RAMTypes
    {
        /// <summary>
        /// Evaluated once, before the field is first read. Path.Combine joins the current user's
        /// Pictures folder with a fixed bitmap name, giving &lt;Pictures&gt;\CompanyLogo.bmp. The
        /// field is public, static and not readonly, so any code can reassign it, and every later
        /// reader sees the new path. Nothing here checks that the file exists.
        /// </summary>
        public static string imageFileName = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), "CompanyLogo.bmp");
        
        /// <summary>
        /// Empty, because the class keeps no per-instance state, so a created instance carries
        /// nothing.
        /// </summary>
        public RAMTypes()
        {
        }

        /// <summary>
        /// A key and value pair, both held as strings, so any typed meaning of SettingValue has to
        /// be parsed by the reader.
        /// </summary>
        public class SettingType
        {
            public string SettingId;
            public string SettingValue;

            public SettingType(string id, string val)
            {
                SettingId = id;
                SettingValue = val;
            }
        }

        /// <summary>
        /// Branding record for one language. Logo holds an Image object, while ImageStream is a
        /// separate MemoryStream field that neither constructor sets, so it stays null until a
        /// caller assigns it.
        /// </summary>
        public class CompanyDataType
        {
            public string LangCode;
            public string Title;
            public string BrandName;
            public int LastModified;
            public Image Logo;
            public MemoryStream ImageStream; 

            /// <summary>
            /// Strings start as "" rather than null, so length or comparison calls on a fresh
            /// instance do not throw. Logo is null and LastModified is 0.
            /// </summary>
            public CompanyDataType()
            {
                LangCode = "";
                Title = "";
                BrandName = "";
                LastModified = 0;
                Logo = null;
            }

            /// <summary>
            /// Image is a reference type, so the record holds the caller's Image object itself
            /// rather than a copy. Disposing that image elsewhere therefore affects this record
            /// too.
            /// </summary>
            public CompanyDataType(string lang, string title, string brandName, Image logo, int lastModified)
            {
                LangCode = lang;
                Title = title;
                BrandName = brandName;
                Logo = logo;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// One node of the organisation tree. Level takes one of the five StructureLevelType tiers,
        /// Company through RA. ParentId is a plain int, and nothing here ties it to another node's
        /// Id, so the tree's consistency rests with whoever builds the nodes.
        /// </summary>
        public class StructureNodeType
        {
            public int Id;
            public string LangCode;
            public string Name;
            public int ParentId;
            public StructureLevelType Level;
            public int LastModified;

            /// <summary>
            /// Stores the arguments unchanged; no check that Level matches the depth implied by
            /// ParentId.
            /// </summary>
            public StructureNodeType(int id, string lang, string name, int parentId, StructureLevelType level, int lastModified)
            {
                Id = id;
                LangCode = lang;
                Name = name;
                ParentId = parentId;
                Level = level;
                LastModified = lastModified;
            }
        }
        
        /// <summary>
        /// Describes one selectable language. DisplayOrder is an int sort key, and Visible is a
        /// separate flag, so a hidden language still keeps its position. FlagFile is only a file
        /// name string; no image is loaded here.
        /// </summary>
        public class LanguageType
        {
            public string Code;
            public string DisplayLang;
            public string Name;
            public int DisplayOrder;
            public bool Visible;
            public string FlagFile;
            public int LastModified;

            /// <summary>
            /// The argument order puts displayLang before name, so positional calls must follow
            /// this list rather than the field order guesswork.
            /// </summary>
            public LanguageType(string code, string displayLang, string name, int displayOrder, bool visible, string flagFile, int lastModified)
            {
                Code = code;
                DisplayLang = displayLang;
                Name = name;
                DisplayOrder = displayOrder;
                Visible = visible;
                FlagFile = flagFile;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Same four-field shape as TaskType, MeasureCategoryType, MeasureResponsibleType and
        /// PositionType below: a numeric id, a LangCode, a display Name and LastModified. A pair of
        /// id and LangCode can distinguish translations of one entry, though nothing here enforces
        /// uniqueness.
        /// </summary>
        public class ShiftType
        {
            public int ShiftId;
            public string LangCode;
            public string Name;
            public int LastModified;

            public ShiftType(int shiftId, string langCode, string name, int lastModified)
            {
                ShiftId = shiftId;
                LangCode = langCode;
                Name = name;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Lookup entry with the id, language, name and LastModified shape described for ShiftType.
        /// </summary>
        public class TaskType
        {
            public int TaskId;
            public string LangCode;
            public string Name;
            public int LastModified;

            public TaskType(int taskId, string langCode, string name, int lastModified)
            {
                TaskId = taskId;
                LangCode = langCode;
                Name = name;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Lookup entry for a measure category. Its CategoryId is the same kind of value that
        /// HazardMeasureType and RAHazardMeasureType carry next to a copied CategoryName.
        /// </summary>
        public class MeasureCategoryType
        {
            public int CategoryId;
            public string LangCode;
            public string Name;
            public int LastModified;

            public MeasureCategoryType(int categoryId, string langCode, string name, int lastModified)
            {
                CategoryId = categoryId;
                LangCode = langCode;
                Name = name;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Lookup entry for a responsible party. RAHazardMeasureType repeats its id and name as
        /// ResponsibleId and ResponsibleName.
        /// </summary>
        public class MeasureResponsibleType
        {
            public int ResponsibleId;
            public string LangCode;
            public string Name;
            public int LastModified;

            public MeasureResponsibleType(int responsibleId, string langCode, string name, int lastModified)
            {
                ResponsibleId = responsibleId;
                LangCode = langCode;
                Name = name;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Lookup entry for a position. RARiskEvaluationType and RARiskEvaluationPositionType refer
        /// to it by PositionId and also hold a PositionName copy.
        /// </summary>
        public class PositionType
        {
            public int PositionId;
            public string LangCode;
            public string Name;
            public int LastModified;

            public PositionType(int positionId, string langCode, string name, int lastModified)
            {
                PositionId = positionId;
                LangCode = langCode;
                Name = name;
                LastModified = lastModified;
            }

        }

        /// <summary>
        /// Account record. IsAdmin and IsActive are independent booleans, so all four combinations
        /// can be constructed. Password is held as whatever string the caller passes.
        /// </summary>
        public class UserType
        {
            public string UserName;
            public string Password;
            public string LangCode;
            public string Name;
            public bool IsAdmin;
            public bool IsActive;
            public int LastModified;

            public UserType(string userName, string password, string lang, string name, bool isAdmin, bool isActive, int lastModified)
            {
                UserName = userName;
                Password = password;
                LangCode = lang;
                Name = name;
                IsAdmin = isAdmin;
                IsActive = isActive;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Holds one user and node pair, with the user matched by UserName text and the node by
        /// NodeId int. A user tied to several nodes appears as several instances.
        /// </summary>
        public class UserPriviledgeType
        {
            public string UserName;
            public int NodeId;
            public int LastModified;

            public UserPriviledgeType(string userName, int nodeId, int lastModified)
            {
                UserName = userName;
                NodeId = nodeId;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Top-level hazard entry. HazardFactorType and HazardMeasureType point back to it through
        /// their own HazardId fields.
        /// </summary>
        public class HazardType
        {
            public int HazardId;
            public string LangCode;
            public string Name;
            public int LastModified;

            public HazardType(int hazardId, string langCode, string name, int lastModified)
            {
                HazardId = hazardId;
                LangCode = langCode;
                Name = name;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// A factor belongs to a hazard through HazardId. FactorId sits beside it, so telling
        /// factors apart across hazards may need both ids.
        /// </summary>
        public class HazardFactorType
        {
            public int HazardId;
            public int FactorId;
            public string LangCode;
            public string Name;
            public int LastModified;
     
            public HazardFactorType(int hazardId, int factorId, string langCode, string name, int lastModified)
            {
                HazardId = hazardId;
                FactorId = factorId;
                LangCode = langCode;
                Name = name;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Measure template for a hazard. It carries both CategoryId and a copied CategoryName, so
        /// a renamed category is not reflected here until a new instance is built. Legislation is
        /// free text.
        /// </summary>
        public class HazardMeasureType
        {
            public int HazardId;
            public int MeasureId;
            public string LangCode;
            public string Name;
            public int CategoryId;
            public string CategoryName;
            public string Legislation;
            public int LastModified;

            /// <summary>
            /// Eight positional arguments. categoryName and legislation are both strings and sit
            /// apart from each other, so swapped arguments compile silently.
            /// </summary>
            public HazardMeasureType(int hazardId, int measureId, string langCode, string name, int categoryId, string categoryName, 
                                        string legislation, int lastModified)
            {
                HazardId = hazardId;
                MeasureId = measureId;
                LangCode = langCode;
                Name = name;
                CategoryId = categoryId;
                CategoryName = categoryName;
                Legislation = legislation;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// One step of the severity scale. Id identifies the row, while Severity is the numeric
        /// score that RARiskEvaluationType and RiskResultType store. Assessment and Description are
        /// text for that step.
        /// </summary>
        public class SeverityType
        {
            public int Id;
            public string LangCode;
            public int Severity;
            public string Assessment;
            public string Description;
            public int LastModified;

            public SeverityType(int id, string langCode, int severity, string assessment, string description, int lastModified)
            {
                Id = id;
                LangCode = langCode;
                Severity = severity;
                Assessment = assessment;
                Description = description;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Same layout as SeverityType, with Likelihood as the numeric score.
        /// </summary>
        public class LikelihoodType
        {
            public int Id;
            public string LangCode;
            public int Likelihood;
            public string Assessment;
            public string Description;
            public int LastModified;

            public LikelihoodType(int id, string langCode, int likelihood, string assessment, string description, int lastModified)
            {
                Id = id;
                LangCode = langCode;
                Likelihood = likelihood;
                Assessment = assessment;
                Description = description;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Same layout as SeverityType, with Exposure as the numeric score.
        /// </summary>
        public class ExposureType
        {
            public int Id;
            public string LangCode;
            public int Exposure;
            public string Assessment;
            public string Description;
            public int LastModified;

            public ExposureType(int id, string langCode, int exposure, string assessment, string description, int lastModified)
            {
                Id = id;
                LangCode = langCode;
                Exposure = exposure;
                Assessment = assessment;
                Description = description;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// One risk band per language. FromRisk and ToRisk bound the numeric range, LevelId
        /// identifies the band, and Level and Color give its label and an int color value. Whether
        /// the bounds are inclusive is not decided here.
        /// </summary>
        public class RiskRatingType
        {
            public int Id;
            public string LangCode;
            public int LevelId;
            public int FromRisk;
            public int ToRisk;
            public string Level;
            public int Color;
            public string Description;
            public int LastModified;

            /// <summary>
            /// The arguments levelId, fromRisk, toRisk and color are all int and adjacent, so
            /// positional mistakes compile without error.
            /// </summary>
            public RiskRatingType(int id, string langCode, int levelId, int fromRisk, int toRisk, string level, 
                                    int color, string description, int lastModified)
            {
                Id = id;
                LangCode = langCode;
                LevelId = levelId;
                FromRisk = fromRisk;
                ToRisk = toRisk;
                Level = level;
                Color = color;
                Description = description;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Stripped-down band holding only the numeric bounds and LevelId, with no text or color.
        /// It is suited to range lookups that need nothing language-dependent.
        /// </summary>
        public class RiskRatingRangeType
        {
            public int From;
            public int To;
            public int LevelId;

            public RiskRatingRangeType(int from, int to, int levelId)
            {
                From = from;
                To = to;
                LevelId = levelId;
            }
        }

        /// <summary>
        /// Scores plus the band they fall in. Level and Color are filled only by the second
        /// constructor.
        /// </summary>
        public class RiskResultType
        {
            public int Id;
            public int Severity;
            public int Likelihood;
            public int Exposure;
            public int LevelId;
            public int LastModified;
            public string Level;
            public int Color;

            /// <summary>
            /// Leaves Level null and Color 0, so a caller that later displays them must look the
            /// band up by LevelId.
            /// </summary>
            public RiskResultType(int id, int severity, int likelihood, int exposure, int levelId, int lastModified)
            {
                Id = id;
                Severity = severity;
                Likelihood = likelihood;
                Exposure = exposure;
                LevelId = levelId;
                LastModified = lastModified;
            }

            /// <summary>
            /// Same as the first constructor, but also stores the band's label and color, so no
            /// further lookup is needed.
            /// </summary>
            public RiskResultType(int id, int severity, int likelihood, int exposure, int levelId, int lastModified, string level, int color)
            {
                Id = id;
                Severity = severity;
                Likelihood = likelihood;
                Exposure = exposure;
                LevelId = levelId;
                LastModified = lastModified;
                Level = level;
                Color = color;
            }
        }

        /// <summary>
        /// Full risk assessment record. Its four constructors each fill a different subset of
        /// fields, and the rest keep CLR defaults: null for strings and arrays, 0 for ints, and
        /// DateTime.MinValue for the two dates.
        /// </summary>
        public class RAType
        {
            public int Id;
            public int SectionId;
            public string LangCode;
            public int RevisionNum;
            /// <summary>
            /// DateTime is a value type, so constructors that skip these dates leave
            /// DateTime.MinValue rather than null.
            /// </summary>
            public DateTime RevisionDate;
            public DateTime NextRevisionDate;
            public string PreparedBy;
            public string ApprovedBy;
            public int TaskId;
            public string Responsibility;
            public int ShiftId;
            public int NumOfEmployees;
            public string TaskDescription;
            public string TaskDescriptionFileName;
            public string MechanicalElectrical; 
            public string MechanicalElectricalFileName; 
            public string WorkplaceDescription; 
            public string Floors; 
            public string Lighting; 
            public string Heating; 
            public string WorkingEquipment; 
            public string ElectricalWorkingEquipment; 
            public string ChemicalAgents; 
            public string BiologicalAgents; 
            public string PhysicalFactors; 
            public string ErgonomicalFactors; 
            public string SanitaryFacilities; 
            public string FirstAidEquipment;
            public int LastModified;
            /// <summary>
            /// Both file arrays are stored by reference, so changes the caller later makes to the
            /// same array show up here.
            /// </summary>
            public byte[] TaskDescriptionFile;
            public byte[] MechanicalElectricalFile;
            /// <summary>
            /// Free-text field, set only by the full constructor.
            /// </summary>
            public string PendingChanges;

            /// <summary>
            /// Parameters reuse the field names, so each assignment needs this.; without it, Id =
            /// Id would assign the parameter to itself and leave the field at 0. The language comes
            /// late in the list as lang, although LangCode is declared near the top.
            /// </summary>
            public RAType(int Id, int SectionId, int RevisionNum, DateTime RevisionDate, DateTime NextRevisionDate,
                string PreparedBy, string ApprovedBy, int TaskId, string Responsibility, int ShiftId, int NumOfEmployees,
                string TaskDescription, string TaskDescriptionFileName, string MechanicalElectrical, string MechanicalElectricalFileName,
                string WorkplaceDescription, string Floors, string Lighting, string Heating, string WorkingEquipment,
                string ElectricalWorkingEquipment, string ChemicalAgents, string BiologicalAgents, string PhysicalFactors,
                string ErgonomicalFactors, string SanitaryFacilities, string FirstAidEquipment, int LastModified, string lang,
                byte[] TaskDescriptionFile, byte[] MechanicalElectricalFile, string PendingChanges)
            {
                this.Id = Id;
                this.SectionId = SectionId;
                this.LangCode = lang;
                this.RevisionNum = RevisionNum;
                this.RevisionDate = RevisionDate;
                this.NextRevisionDate = NextRevisionDate;
                this.PreparedBy = PreparedBy;
                this.ApprovedBy = ApprovedBy;
                this.TaskId = TaskId;
                this.Responsibility = Responsibility;
                this.ShiftId = ShiftId;
                this.NumOfEmployees = NumOfEmployees;
                this.TaskDescription = TaskDescription;
                this.TaskDescriptionFileName = TaskDescriptionFileName;
                this.MechanicalElectrical = MechanicalElectrical;
                this.MechanicalElectricalFileName = MechanicalElectricalFileName;
                this.WorkplaceDescription = WorkplaceDescription;
                this.Floors = Floors;
                this.Lighting = Lighting;
                this.Heating = Heating;
                this.WorkingEquipment = WorkingEquipment;
                this.ElectricalWorkingEquipment = ElectricalWorkingEquipment;
                this.ChemicalAgents = ChemicalAgents;
                this.BiologicalAgents = BiologicalAgents;
                this.PhysicalFactors = PhysicalFactors;
                this.ErgonomicalFactors = ErgonomicalFactors;
                this.SanitaryFacilities = SanitaryFacilities;
                this.FirstAidEquipment = FirstAidEquipment;
                this.LastModified = LastModified;
                this.TaskDescriptionFile = TaskDescriptionFile;
                this.MechanicalElectricalFile = MechanicalElectricalFile;
                this.PendingChanges = PendingChanges;
            }

            /// <summary>
            /// Header-only form. The description texts, both files and their names, LastModified
            /// and PendingChanges stay null or 0.
            /// </summary>
            public RAType(int Id, int SectionId, int RevisionNum, DateTime RevisionDate, DateTime NextRevisionDate,
                string PreparedBy, string ApprovedBy, int TaskId, string Responsibility, int ShiftId, int NumOfEmployees, string lang)
            {
                this.Id = Id;
                this.SectionId = SectionId;
                this.LangCode = lang;
                this.RevisionNum = RevisionNum;
                this.RevisionDate = RevisionDate;
                this.NextRevisionDate = NextRevisionDate;
                this.PreparedBy = PreparedBy;
                this.ApprovedBy = ApprovedBy;
                this.TaskId = TaskId;
                this.Responsibility = Responsibility;
                this.ShiftId = ShiftId;
                this.NumOfEmployees = NumOfEmployees;
            }

            /// <summary>
            /// Minimal form with only identity, section, task, language and LastModified.
            /// RevisionNum is 0, both dates are DateTime.MinValue, and every text field is null.
            /// </summary>
            public RAType(int id, int sectionId, int taskId, string lang, int lastModified)
            {
                Id = id;
                SectionId = sectionId;
                TaskId = taskId;
                LangCode = lang;
                LastModified = lastModified;
            }

            /// <summary>
            /// Attachment form that fills Id, LangCode and the two file name and content pairs.
            /// SectionId, TaskId and the dates keep their defaults.
            /// </summary>
            public RAType(int Id, int raId, string lang, string taskDescriptionFileName, byte [] taskDescriptionFile,
                string mechanicalElectricalFileName, byte [] mechanicalElectricalFile)
            {
                this.Id = Id;
                this.LangCode = lang;
                this.TaskDescriptionFileName = taskDescriptionFileName;
                this.TaskDescriptionFile = taskDescriptionFile;
                this.MechanicalElectricalFileName = mechanicalElectricalFileName;
                this.MechanicalElectricalFile = mechanicalElectricalFile;
            }

        }

        /// <summary>
        /// Links an assessment (RAId) to a hazard (HazardId) under its own Id, with HazardName
        /// copied in for display.
        /// </summary>
        public class RAHazardType
        {
            public int Id;
            public int RAId;
            public int HazardId;
            public string HazardName;
            public int LastModified;

            public RAHazardType(int id, int raId, int hazardId, string hazardName, int lastModified)
            {
                Id = id;
                RAId = raId;
                HazardId = hazardId;
                HazardName = hazardName;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Factor chosen for a hazard within an assessment. RAId and HazardId locate the parent
        /// pair, and FactorName is a copied label.
        /// </summary>
        public class RAHazardFactorType
        {
            public int Id;
            public int RAId;
            public int HazardId;
            public int FactorId;
            public string FactorName;
            public int LastModified;
   
            public RAHazardFactorType(int id, int raId, int hazardId, int factorId, string factorName, int lastModified)
            {
                Id = id;
                RAId = raId;
                HazardId = hazardId;
                FactorId = factorId;
                FactorName = factorName;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Measure applied to a hazard within an assessment. It holds both a DueDate and a separate
        /// Deadline string, plus an optional LinkedFile whose bytes travel with the record.
        /// </summary>
        public class RAHazardMeasureType
        {
            public int Id;
            public int RAId;
            public int HazardId;
            public int MeasureId;
            public string MeasureName;
            public Boolean Implemented;
            public DateTime DueDate;
            public int CategoryId;
            public string CategoryName;
            public int ResponsibleId;
            public string ResponsibleName;
            public string Legislation;
            public string LangCode;
            public string LinkedFileName;
            public string Comments;
            public int LastModified;
            public byte[] LinkedFile;
            public string Deadline;

            /// <summary>
            /// Positional order differs from field order: lang comes after lastModified, and
            /// linkedFile and deadline come last. Callers must follow this list.
            /// </summary>
            public RAHazardMeasureType(int id, int raId, int hazardId, int measureId, string measureName, Boolean implemented, 
                DateTime dueDate, int categoryId, string categoryName, int responsibleId, string responsibleName, string legislation, 
                string linkedFileName, string comments, int lastModified, string lang, byte[] linkedFile, string deadline)
            {
                Id = id;
                RAId = raId;
                HazardId = hazardId;
                MeasureId = measureId;
                MeasureName = measureName;
                Implemented = implemented;
                DueDate = dueDate;
                CategoryId = categoryId;
                CategoryName = categoryName;
                ResponsibleId = responsibleId;
                ResponsibleName = responsibleName;
                Legislation = legislation;
                LangCode = lang;
                LinkedFileName = linkedFileName;
                Comments = comments;
                LastModified = lastModified;
                LinkedFile = linkedFile;
                Deadline = deadline;
            }

            /// <summary>
            /// File-only form. Implemented is false, DueDate is DateTime.MinValue, the category and
            /// responsible ids are 0, and the names, Legislation, Comments and Deadline are null.
            /// </summary>
            public RAHazardMeasureType(int id, int raId, int hazardId, int measureId, string lang, string linkedFileName, byte[] linkedFile)
            {
                Id = id;
                RAId = raId;
                HazardId = hazardId;
                MeasureId = measureId;
                LangCode = lang;
                LinkedFileName = linkedFileName;
                LinkedFile = linkedFile;
            }

        }

        /// <summary>
        /// Scores one position's exposure to one hazard in an assessment. It keeps two score
        /// triples side by side: Severity, Likelihood and Exposure, and the RAObj-prefixed set. The
        /// code stores both without relating them.
        /// </summary>
        public class RARiskEvaluationType
        {
            public int Id;
            public int RAId;
            public int HazardId;
            public int PositionId;
            public string PositionName;
            public int Severity;
            public int Likelihood;
            public int Exposure;
            public int RAObjSeverity;
            public int RAObjLikelihood;
            public int RAObjExposure;
            public int LastModified;

            /// <summary>
            /// Twelve positional arguments, nine of them int. The first score triple comes before
            /// the RAObj triple, in the same severity, likelihood, exposure order.
            /// </summary>
            public RARiskEvaluationType(int id, int raId, int hazardId, int positionId, string positionName, int severity, int likelihood,
                int exposure, int raObjSeverity, int raObjLikelihood, int raObjExposure, int lastModified)
            {
                Id = id;
                RAId = raId;
                HazardId = hazardId;
                PositionId = positionId;
                PositionName = positionName;
                Severity = severity;
                Likelihood = likelihood;
                Exposure = exposure;
                RAObjSeverity = raObjSeverity;
                RAObjLikelihood = raObjLikelihood;
                RAObjExposure = raObjExposure;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// One audit line: a timestamp, the acting user name and free-text description, stored as
        /// given.
        /// </summary>
        public class AuditTrailType
        {
            public DateTime ActionDateTime;
            public string UserName;
            public string Description;

            public AuditTrailType(DateTime actionDateTime, string userName, string description)
            {
                ActionDateTime = actionDateTime;
                UserName = userName;
                Description = description;
            }
        }

        /// <summary>
        /// A stored revision of an assessment, identified by RAId and RevisionNum, with the
        /// rendered PDF kept in memory as PDFFile bytes.
        /// </summary>
        public class RARevisionType
        {
            public int Id;
            public int RAId;
            public int RevisionNum;
            public DateTime RevisionDate;
            public string LangCode;
            public string PDFFileName;
            public byte[] PDFFile;

            public RARevisionType(int id, int raId, int revisionNum, DateTime revisionDate, string langCode,
                                    string pdfFileName, byte[] pdfFile)
            {
                Id = id;
                RAId = raId;
                RevisionNum = revisionNum;
                RevisionDate = revisionDate;
                LangCode = langCode;
                PDFFileName = pdfFileName;
                PDFFile = pdfFile;
            }
        }

        /// <summary>
        /// Name and raw bytes of one file. The array is held by reference, not copied.
        /// </summary>
        public class AttachedFileType
        {
            public string FileName;
            public byte [] FileObject;

            public AttachedFileType(string fileName, byte [] fileObject)
            {
                FileName = fileName;
                FileObject = fileObject;
            }
        }

        /// <summary>
        /// Flattened assessment row that repeats system, subsystem, section, task and shift names
        /// next to their ids, plus GenRiskNo and GenRiskLevel. IComparable orders rows by the order
        /// in which they were constructed, not by any data field.
        /// </summary>
        public class MonitoringRAType : IComparable
        {
            public int Id;
            public int SectionId;
            public string LangCode;
            public int RevisionNum;
            public DateTime RevisionDate;
            public DateTime NextRevisionDate;
            public string PreparedBy;
            public string ApprovedBy;
            public int TaskId;
            public string Responsibility;
            public int ShiftId;
            public int NumOfEmployees;
            public int SystemId;
            public string SystemName;
            public int SubsystemId;
            public string SubsystemName;
            public string SectionName;
            public string TaskName;
            public string ShiftName;
            public int GenRiskNo;
            public string GenRiskLevel; 
            /// <summary>
            /// Static, so one counter is shared by all MonitoringRAType instances. Each of the
            /// other Monitoring classes declares its own counter, so their sequences run
            /// independently.
            /// </summary>
            private static int _nextId = 1;
            /// <summary>
            /// The field initializer runs for every new instance before the constructor body. The
            /// post-increment hands out the current value: the first instance gets 1 and the
            /// counter moves to 2, then the second gets 2. This is unrelated to the public Id.
            /// </summary>
            private int _id = _nextId++;

            public MonitoringRAType(int Id, int SectionId, string lang, int revisionNum, DateTime revisionDate, DateTime nextRevisionDate,
                string preparedBy, string approvedBy, int taskId, string responsibility, int shiftId, int numOfEmployees,
                int systemId, string systemName, int subsystemId, string subsystemName, string sectionName, 
                string taskName, string shiftName, int genRiskNo, string genRiskLevel)
            {
                this.Id = Id;
                this.SectionId = SectionId;
                LangCode = lang;
                RevisionNum = revisionNum;
                RevisionDate = revisionDate;
                NextRevisionDate = nextRevisionDate;
                PreparedBy = preparedBy;
                ApprovedBy = approvedBy;
                TaskId = taskId;
                Responsibility = responsibility;
                ShiftId = shiftId;
                NumOfEmployees = numOfEmployees;
                SystemId = systemId;
                SystemName = systemName;
                SubsystemId = subsystemId;
                SubsystemName = subsystemName;
                SectionName = sectionName;
                TaskName = taskName;
                ShiftName = shiftName;
                GenRiskNo = genRiskNo;
                GenRiskLevel = genRiskLevel;
            }

            /// <summary>
            /// A default sort of these objects, such as one done through the non-generic
            /// IComparable, puts them back in construction order whatever their field values.
            /// </summary>
            public int CompareTo(object obj)
            {
                MonitoringRAType theOther = obj as MonitoringRAType;

                // Null, or an object of another type, makes this instance compare as smaller, so
                // it sorts ahead of such items.
                if (theOther == null)
                {
                    return (-1);
                }

                // The subtraction is negative when this instance was built first. For example, _id
                // 2 against _id 5 gives -3, so this one sorts earlier; equal values give 0 only
                // when comparing an instance with itself.
                return (_id - theOther._id);
            }
        }

        /// <summary>
        /// Flattened measure row with the structure names repeated. It sorts by construction order
        /// through its own static counter, just like MonitoringRAType.
        /// </summary>
        public class MonitoringHazardMeasureType : IComparable
        {
            public int Id;
            public int RAId;
            public int SectionId;
            public int HazardId;
            public int MeasureId;
            public string MeasureName;
            public Boolean Implemented;
            public DateTime DueDate;
            public int CategoryId;
            public string CategoryName;
            public int ResponsibleId;
            public string ResponsibleName;
            public string Legislation;
            public string LangCode;
            public string Comments;
            public string HazardName;
            public int SystemId;
            public string SystemName;
            public int SubsystemId;
            public string SubsystemName;
            public string SectionName;
            public int TaskId;
            public string TaskName;
            /// <summary>
            /// Per-class counter, separate from MonitoringRAType's, so the first measure row also
            /// gets _id 1.
            /// </summary>
            private static int _nextId = 1;
            private int _id = _nextId++;

            public MonitoringHazardMeasureType(int id, int raId, int sectionId, int hazardId, int measureId, string measureName, Boolean implemented,
                DateTime dueDate, int categoryId, string categoryName, int responsibleId, string responsibleName, string legislation,
                string comments, string lang, string hazardName, int systemId, string systemName, int subsystemId, string subsystemName,
                string sectionName, int taskId, string taskName)
            {
                Id = id;
                RAId = raId;
                SectionId = sectionId;
                HazardId = hazardId;
                MeasureId = measureId;
                MeasureName = measureName;
                Implemented = implemented;
                DueDate = dueDate;
                CategoryId = categoryId;
                CategoryName = categoryName;
                ResponsibleId = responsibleId;
                ResponsibleName = responsibleName;
                Legislation = legislation;
                LangCode = lang;
                Comments = comments;
                HazardName = hazardName;
                SystemId = systemId;
                SystemName = systemName;
                SubsystemId = subsystemId;
                SubsystemName = subsystemName;
                SectionName = sectionName;
                TaskId = taskId;
                TaskName = taskName;
            }

            /// <summary>
            /// Construction-order comparison: a negative result means this row was created earlier,
            /// and null or another type gives -1.
            /// </summary>
            public int CompareTo(object obj)
            {
                MonitoringHazardMeasureType theOther = obj as MonitoringHazardMeasureType;

                if (theOther == null)
                {
                    return (-1);
                }

                // For example, a row created third (_id 3) against one created first (_id 1)
                // returns 2, so it sorts after it.
                return (_id - theOther._id);
            }

        }

        /// <summary>
        /// Flattened factor row with the structure names repeated. It sorts by construction order
        /// through its own static counter.
        /// </summary>
        public class MonitoringHazardFactorType : IComparable
        {
            public int Id;
            public int RAId;
            public int SectionId;
            public int HazardId;
            public int FactorId;
            public string FactorName;
            public string LangCode;
            public string HazardName;
            public int SystemId;
            public string SystemName;
            public int SubsystemId;
            public string SubsystemName;
            public string SectionName;
            public int TaskId;
            public string TaskName;
            private static int _nextId = 1;
            private int _id = _nextId++;

            public MonitoringHazardFactorType(int id, int raId, int sectionId, int hazardId, int factorId, string factorName, string lang,
                string hazardName, int systemId, string systemName, int subsystemId, string subsystemName,
                string sectionName, int taskId, string taskName)
            {
                Id = id;
                RAId = raId;
                SectionId = sectionId;
                HazardId = hazardId;
                FactorId = factorId;
                FactorName = factorName;
                LangCode = lang;
                HazardName = hazardName;
                SystemId = systemId;
                SystemName = systemName;
                SubsystemId = subsystemId;
                SubsystemName = subsystemName;
                SectionName = sectionName;
                TaskId = taskId;
                TaskName = taskName;
            }

            /// <summary>
            /// Same construction-order comparison as the other Monitoring types; null or a foreign
            /// type gives -1.
            /// </summary>
            public int CompareTo(object obj)
            {
                MonitoringHazardFactorType theOther = obj as MonitoringHazardFactorType;

                if (theOther == null)
                {
                    return (-1);
                }

                return (_id - theOther._id);
            }

        }

        /// <summary>
        /// Flattened evaluation row. It carries both score triples and, for each, a risk label and
        /// int color (InitialRisk and InitialRiskColor, FinalRisk and FinalRiskColor). These are
        /// stored exactly as passed; nothing here derives them from the scores.
        /// </summary>
        public class MonitoringHazardEvaluationType : IComparable
        {
            public int Id;
            public int RAId;
            public int SectionId;
            public int HazardId;
            public int PositionId;
            public string PositionName;
            public int Severity;
            public int Likelihood;
            public int Exposure;
            public string InitialRisk;
            public int InitialRiskColor;
            public int RAObjSeverity;
            public int RAObjLikelihood;
            public int RAObjExposure;
            public string FinalRisk;
            public int FinalRiskColor;
            public string LangCode;
            public string HazardName;
            public int SystemId;
            public string SystemName;
            public int SubsystemId;
            public string SubsystemName;
            public string SectionName;
            public int TaskId;
            public string TaskName;
            private static int _nextId = 1;
            private int _id = _nextId++;

            /// <summary>
            /// Twenty-five positional arguments. The initial triple and its label and color come
            /// first, then the RAObj triple and the final label and color, then the language and
            /// the joined names.
            /// </summary>
            public MonitoringHazardEvaluationType(int id, int raId, int sectionId, int hazardId, int positionId, string positionName,
                int severity, int likelihood, int exposure, string initialRisk, int initialRiskColor, int raObjSeverity, int raObjLikelihood,
                int raObjExposure, string finalRisk, int finalRiskColor, string lang, string hazardName, int systemId, string systemName, int subsystemId, string subsystemName,
                string sectionName, int taskId, string taskName)
            {
                Id = id;
                RAId = raId;
                SectionId = sectionId;
                HazardId = hazardId;
                PositionId = positionId;
                PositionName = positionName;
                Severity = severity;
                Likelihood = likelihood;
                Exposure = exposure;
                InitialRisk = initialRisk;
                InitialRiskColor = initialRiskColor;
                RAObjSeverity = raObjSeverity;
                RAObjLikelihood = raObjLikelihood;
                RAObjExposure = raObjExposure;
                FinalRisk = finalRisk;
                FinalRiskColor = finalRiskColor;
                LangCode = lang;
                HazardName = hazardName;
                SystemId = systemId;
                SystemName = systemName;
                SubsystemId = subsystemId;
                SubsystemName = subsystemName;
                SectionName = sectionName;
                TaskId = taskId;
                TaskName = taskName;
            }

            /// <summary>
            /// Construction-order comparison backed by this class's own counter; null or another
            /// type gives -1.
            /// </summary>
            public int CompareTo(object obj)
            {
                MonitoringHazardEvaluationType theOther = obj as MonitoringHazardEvaluationType;

                if (theOther == null)
                {
                    return (-1);
                }

                return (_id - theOther._id);
            }

        }

        /// <summary>
        /// A hazard and position pair with both names copied in. It has no assessment id or scores.
        /// </summary>
        public class RARiskEvaluationPositionType
        {
            public int HazardId;
            public string HazardName;
            public int PositionId;
            public string PositionName;

            public RARiskEvaluationPositionType(int hazardId, string hazardName, int positionId, string positionName)
            {
                HazardId = hazardId;
                HazardName = hazardName;
                PositionId = positionId;
                PositionName = positionName;
            }
        }

        /// <summary>
        /// Value type with no constructor, so copies are independent, and a default instance has
        /// FType 0 and FName null until both are set.
        /// </summary>
        public struct FieldType
        {
            public int FType;
            public string FName;
        };

        /// <summary>
        /// Members take implicit values 0 to 4 in order: Company 0, System 1, Subsystem 2, Section
        /// 3, RA 4. Any int converted to or from this enum depends on that order, so inserting a
        /// member in the middle shifts every later value.
        /// </summary>
        public enum StructureLevelType { Company, System, Subsystem, Section, RA};
            
        /// <summary>
        /// None is 0, so a field of this type that is never assigned reads as None.
        /// </summary>
        public enum ProductCustomizationType { None, Custom1, Custom2 };

        /// <summary>
        /// Successful is 0, so an unassigned field or a default(RecordUpdateStateType) reads as
        /// Successful. Adding members at the end keeps the existing values unchanged.
        /// </summary>
        public enum RecordUpdateStateType { Successful, Unsuccessful, UpdatedByOtherUser, RecordAlreadyExists, CannotDelete };

    }
}
