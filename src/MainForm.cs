/*
 * Holds the main window's state and, on construction, prepares the folders and configuration the
 * application reads at run time. The constructor builds the controls first. It then makes sure a
 * per-user documents folder exists and holds a copy of RAM.exe.config, and that a shared public
 * folder exists with Lang and Files subfolders. Next it syncs the bundled language files into the
 * shared Lang folder, keeping a timestamped backup of any copy it replaces. Last, it opens the
 * per-user configuration copy. UpgradeDB, for the Custom2 product customization only, adds a
 * Deadline column through DBHandler and then runs a category setup step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;

using WindowsInput;
using static RAM.RAMTypes;

using Microsoft.Reporting.WinForms;

namespace RAM {
    public partial class MainForm : System.Windows.Forms.Form {
        #region private member variables
        private System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
        private DateTime trialEndDate = DateTime.Now;
        /// <summary>
        /// Built once, when the form is created, by joining the resource title, the text " v" and
        /// the resource version.
        /// </summary>
        private string applicationTitle = Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion;
        private bool applicationActivated;
        private string appDeactivationCode = "";
        private CompanyStructure str = new CompanyStructure();
        /// <summary>
        /// Stays null until the last step of the constructor. It then points at the copy of
        /// RAM.exe.config in the per-user documents folder, not the file beside the executable, so
        /// settings saved through it change only that copy.
        /// </summary>
        private System.Configuration.Configuration configManager;

        /// <summary>
        /// The open assessment: -1 means none. Changes are recorded only while registerRAChanges
        /// is on, and raChangesExist marks them as not yet saved.
        /// </summary>
        private int currentRAId = -1;
        private int currentRALastModified;
        private int currentRAGeneralLevel;
        private bool raChangesExist;
        private bool registerRAChanges;

        /// <summary>
        /// Starting widths for the hazard and factor name columns. These fields are not readonly,
        /// so they can be changed while the form is open.
        /// </summary>
        private int raHazardNameWidth = 200;
        private int raFactorNameWidth = 250;
        /// <summary>
        /// Starts at 0 because it has no initializer.
        /// </summary>
        private int splitterDistance;

        /// <summary>
        /// Starting widths for the measures panel and its columns. They are plain mutable fields,
        /// like the other width fields.
        /// </summary>
        private int raMeasuresPanelWidth = 700;
        private int raMeasureNameWidth = 200;
        private int raImplementedWidth = 80;
        private int raDueDateWidth = 90;
        private int raCategoryNameWidth = 150;
        private int raResponsibleWidth = 100;
        private int raLegislationWidth = 100;
        private int raLinkedFileNameWidth = 150;
        private int raCommentsWidth = 150;
        private int raDeadlineWidth = 90;

        /// <summary>
        /// Starting widths for the risk evaluations panel and its columns. The six severity,
        /// likelihood and exposure widths all start at 20.
        /// </summary>
        private int raRiskEvaluationsPanelWidth = 700;
        private int raPositionNameWidth = 200;
        private int raSeverityWidth = 20;
        private int raLikelihoodWidth = 20;
        private int raExposureWidth = 20;
        private int raObjSeverityWidth = 20;
        private int raObjLikelihoodWidth = 20;
        private int raObjExposureWidth = 20;
        private int raRiskWidth = 140;
        private int raObjectiveWidth = 90;
        /// <summary>
        /// The bool flags below with no initializer start as false, the C# default. Only
        /// panelResizeAct and gridScrollAct start as true.
        /// </summary>
        private bool panelResizeAct = true;
        private bool gridWidthChangeAct;
        private bool hazardsComboAct;
        private bool factorsComboAct;
        private bool measuresComboAct;
        private bool responsiblesComboAct;
        private bool positionsComboAct;
        private bool severitiesComboAct;
        private bool likelihoodComboAct;
        private bool exposuresComboAct;
        private bool raObjSeveritiesComboAct;
        private bool raObjLikelihoodComboAct;
        private bool raObjExposuresComboAct;
        private bool gridScrollAct = true;
        /// <summary>
        /// Null until something assigns it. Nothing in the constructor sets it.
        /// </summary>
        private string[] activationStatusLabelParams;

        /// <summary>
        /// These tables have no initializer, so they are null until they are assigned. Code that
        /// reads them must run after they have been filled.
        /// </summary>
        private DataTable raDT;
        private DataTable raHazardsDT;
        private DataTable raFactorsDT;
        private DataTable raMeasuresImplDT;
        private DataTable raMeasuresPendDT;
        private DataTable raEvaluationsDT;
        private DataTable raTaskGenRiskDT;

        /// <summary>
        /// This is the only collection in this group created at construction time. The per-hazard
        /// control collections below start as null.
        /// </summary>
        private Collection<HazardMeasureType> cbHazardMeasures = new Collection<HazardMeasureType>();

        private TreeNode selectedNode;

        /// <summary>
        /// Each of these nodes is null until it is set. Code that reads one should treat null as
        /// "nothing copied".
        /// </summary>
        private TreeNode copySystemNode;
        private TreeNode copySubsystemNode;
        private TreeNode copySectionNode;
        private TreeNode copyRANode;

        private ToolStripMenuItem PPPMenuItem;

        /// <summary>
        /// A collection of collections of panels, and a matching one of ResizeableControl. Both are
        /// null until something builds them.
        /// </summary>
        private Collection<Collection<System.Windows.Forms.Panel>> assessmentPanel;
        private Collection<Collection<ResizeableControl>> rcPanel;

        private Collection<ComboBox> aHazardComboBox;
        private Collection<TextBox> aHazardTextBox;
        private Collection<RAHazardType> aRAHazards;

        private Collection<DataGridView> aFactorsDataGrid;
        private Collection<DataGridView> aMeasuresDataGrid;
        private Collection<DataGridView> aEvaluationsDataGrid;

        private Collection<ComboBox> aFactorsComboBox;
        private Collection<ComboBox> aMeasuresComboBox;
        private Collection<ComboBox> aResponsiblesComboBox;
        private Collection<ComboBox> aPositionsComboBox;
        private Collection<Button> aMeasureLinkedFileOpenButton;
        private Collection<Button> aMeasureLinkedFileAttachButton;
        private Collection<Button> aMeasureLinkedFileRemoveButton;
        private Collection<ComboBox> aSeveritiesComboBox;
        private Collection<ComboBox> aLikelihoodComboBox;
        private Collection<ComboBox> aExposuresComboBox;
        private Collection<ComboBox> aRAObjSeveritiesComboBox;
        private Collection<ComboBox> aRAObjLikelihoodComboBox;
        private Collection<ComboBox> aRAObjExposuresComboBox;

        /// <summary>
        /// Null until created. Each one holds int row positions rather than row objects.
        /// </summary>
        private Collection<int> currentFactorRow;
        private Collection<int> currentMeasureRow;
        private Collection<int> currentEvalRow;

        private Collection<RiskResultType> riskResults;
        private Collection<RiskRatingType> riskRatings;

        /// <summary>
        /// The page index starts at 0 and the stream list starts as null.
        /// </summary>
        private int m_currentPageIndex;
        private IList<Stream> m_streams;

        /// <summary>
        /// The fields from here to the end of the region hold the form's controls and data
        /// components. The constructor calls InitializeComponent before any other step.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolStrip menuToolStrip;
        private ToolStripButton OpenFileButton;
        private ToolStripButton NewFileButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton MethodologyButton;
        private ToolStripButton HazardsButton;
        private ToolStripButton ShiftsButton;
        private ToolStripButton UsersButton;
        private ToolStripButton ApplicationLabelsButton;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton HelpButton;
        private ToolStripButton AboutButton;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton ExitButton;
        private StatusStrip statusStrip;
        private ToolStripButton CompanyDataButton;
        private ToolStripSplitButton PrintButton;
        private ToolStripButton DataMonitoringButton;
        private ToolStripButton PositionsButton;
        private ToolStripButton TasksButton;
        private ToolStripSplitButton SelectLanguageButton;
        private ImageList TreeImageList;
        private SplitContainer splitContainer1;
        private TreeView CompanyTree;
        private TabControl RATabControl;
        private TabPage RAInformationDataTabPage;
        private TabPage WorkplaceDataTabPage;
        private TabPage TaskDataTabPage;
        private TabPage RiskAssessmentTabPage;
        private ToolStripSplitButton FontSizeButton;
        private ToolStripMenuItem FontSizeMenuItem8;
        private ToolStripMenuItem FontSizeMenuItem10;
        private ToolStripMenuItem FontSizeMenuItem12;
        private ToolStripMenuItem FontSizeMenuItem14;
        private ImageList MenuImageList;
        private PictureBox BackgroundLogo;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripStatusLabel UserNameLabel;
        private System.Windows.Forms.Panel NoOfEmployeesPanel;
        private TextBox NoOfEmployeesTextBox;
        private Label NoOfEmployeesLabel;
        private System.Windows.Forms.Panel SectionResponsibilityPanel;
        private TextBox SectionResponsibilityTextBox;
        private Label SectionResponsibilityLabel;
        private System.Windows.Forms.Panel ApprovedByPanel;
        private TextBox ApprovedByTextBox;
        private Label ApprovedByLabel;
        private System.Windows.Forms.Panel TaskGeneralRiskPanel;
        private Label TaskGeneralRiskValueLabel;
        private Label TaskGeneralRiskLabel;
        private System.Windows.Forms.Panel ShiftPanel;
        private Label ShiftLabel;
        private ComboBox ShiftsComboBox;
        private System.Windows.Forms.Panel TaskPanel;
        private Label TaskLabel;
        private ComboBox TasksComboBox;
        private System.Windows.Forms.Panel PreparedByPanel;
        private TextBox PreparedByTextBox;
        private Label PreparedByLabel;
        private System.Windows.Forms.Panel NextRevisionDatePanel;
        private DateTimePicker NextRevisionDateDateTimePicker;
        private Label NextRevisionDateLabel;
        private System.Windows.Forms.Panel RevisionDatePanel;
        private DateTimePicker RevisionDateDateTimePicker;
        private Label RevisionDateLabel;
        private System.Windows.Forms.Panel RevisionNumPanel;
        private Label RevisionNumText;
        private Label RevisionNumLabel;
        private Button RACancelButton;
        private Button RAInsertButton;
        private Label HistoryLabel;
        private System.Windows.Forms.Panel HistoryPanel;
        private System.Windows.Forms.Panel HeatingPanel;
        private Label HeatingLabel;
        private TextBox HeatingTextBox;
        private System.Windows.Forms.Panel LightingPanel;
        private Label LightingLabel;
        private TextBox LightingTextBox;
        private System.Windows.Forms.Panel FloorsPanel;
        private Label FloorsLabel;
        private TextBox FloorsTextBox;
        private System.Windows.Forms.Panel WorkplaceDescriptionPanel;
        private Label WorkplaceDescriptionLabel;
        private TextBox WorkplaceDescriptionTextBox;
        private System.Windows.Forms.Panel MechanicalElectricalInstallationsPanel;
        private Label MechanicalElectricalInstallations2Label;
        private Label MechanicalElectricalInstallationsLabel;
        private TextBox MechanicalElectricalInstallationsTextBox;
        private System.Windows.Forms.Panel TaskDescriptionPanel;
        private Label TaskDescription2Label;
        private Label TaskDescriptionLabel;
        private TextBox TaskDescriptionTextBox;
        private System.Windows.Forms.Panel panel18;
        private Label FirstAidLabel;
        private TextBox FirstAidTextBox;
        private Label SanitaryFacilitiesLabel;
        private TextBox SanitaryFacilitiesTextBox;
        private Label ErgonomicalFactorsLabel;
        private TextBox ErgonomicalFactorsTextBox;
        private Label PhysicalFactorsLabel;
        private TextBox PhysicalFactorsTextBox;
        private Label BiologicalAgentsLabel;
        private TextBox BiologicalAgentsTextBox;
        private Label ChemicalAgentsLabel;
        private TextBox ChemicalAgentsTextBox;
        private Label ElectricalWorkingEquipmentLabel;
        private TextBox ElectricalWorkingEquipmentTextBox;
        private Label WorkingEquipmentLabel;
        private TextBox WorkingEquipmentTextBox;
        private System.Windows.Forms.Panel FirstAidPanel;
        private System.Windows.Forms.Panel SanitaryFacilitiesPanel;
        private System.Windows.Forms.Panel ErgonomicalFactorsPanel;
        private System.Windows.Forms.Panel PhysicalFactorsPanel;
        private System.Windows.Forms.Panel BiologicalAgentsPanel;
        private System.Windows.Forms.Panel ChemicalAgentsPanel;
        private System.Windows.Forms.Panel ElectricalWorkingEquipmentPanel;
        private System.Windows.Forms.Panel WorkingEquipmentPanel;
        private System.Windows.Forms.Panel panel27;
        private Button AddHazardButton;
        private ImageList LinkedFileImageList;
        private ToolTip ToolTip1;
        private Button TaskDescriptionFileOpenButton;
        private Button TaskDescriptionFileAttachButton;
        private Button TaskDescriptionFileRemoveButton;
        private Button MechanicalFileRemoveButton;
        private Button MechanicalFileAttachButton;
        private Button MechanicalFileOpenButton;
        private TextBox MechanicalFileTextBox;
        private TextBox TaskDescriptionFileTextBox;
        private ToolStripMenuItem FontSizeMenuItem9;
        private ToolStripButton AuditTrailButton;
        private ReportViewer reportViewer1;
        private BindingSource CompanyDataBindingSource;
        private DataSet1 DataSet1;
        private BindingSource RAHazardsBindingSource;
        private BindingSource RAHazardsFactorsBindingSource;
        private BindingSource RAHazardsMeasuresImplBindingSource;
        private BindingSource RAHazardsMeasuresPendBindingSource;
        private BindingSource RATaskGenRiskBindingSource;
        private BindingSource RARiskEvaluationsBindingSource;
        private RAM.DataSet1TableAdapters.CompanyDataTableAdapter CompanyDataTableAdapter;
        private RAM.DataSet1TableAdapters.RAHazardsTableAdapter RAHazardsTableAdapter;
        private RAM.DataSet1TableAdapters.RAHazardsFactorsTableAdapter RAHazardsFactorsTableAdapter;
        private RAM.DataSet1TableAdapters.RAHazardsMeasuresImplTableAdapter RAHazardsMeasuresImplTableAdapter;
        private RAM.DataSet1TableAdapters.RAHazardsMeasuresPendTableAdapter RAHazardsMeasuresPendTableAdapter;
        private RAM.DataSet1TableAdapters.RATaskGenRiskTableAdapter RATaskGenRiskTableAdapter;
        private RAM.DataSet1TableAdapters.RARiskEvaluationsTableAdapter RARiskEvaluationsTableAdapter;
        private DataGridView HistoryDataGrid;
        private ImageList PDFFileImageList;
        private DataGridViewTextBoxColumn RevisionNum;
        private DataGridViewTextBoxColumn RevisionDate;
        private DataGridViewButtonColumn OpenFile;
        private DataGridViewButtonColumn DeleteRevision;
        private ToolStripMenuItem selectedRAExtendedToolStripMenuItem;
        private ToolStripMenuItem selectedRAOnlyEiskAssessmentToolStripMenuItem;
        private ToolStripMenuItem selectedRAMeasuresOnlyToolStripMenuItem;
        private ToolStripMenuItem selectedRAToolStripMenuItem;
        private ToolStripMenuItem printAllRAsInThisFileToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton CloseFileButton;
        private ImageList ToggleTreeViewImageList;
        private Button ToggleShowTreeButton;
        private System.Windows.Forms.Panel AssessmentBackPanel;
        private TextBox aHazardLabel;
        private TextBox aRiskEvaluationLabel;
        private TextBox aHazardControlMeasuresLabel;
        private TextBox aHazardousFactorsLabel;
        private TextBox aMeasureNameLabel;
        private TextBox aMeasureImplementedLabel;
        private TextBox aMeasureCommentsLabel;
        private TextBox aMeasureLinkedFileLabel;
        private TextBox aMeasureDueDateLabel;
        private TextBox aEvaluationsRiskLevelLabel;
        private TextBox aEvaluationsRiskLabel;
        private TextBox aEvaluationsLikelihoodLabel;
        private TextBox aEvaluationsSeverityLabel;
        private TextBox aEvaluationsPositionNameLabel;
        private MonthCalendar DueDateCalendar;
        private ToolStripStatusLabel ActivationStatusLabel;
        private ToolStripStatusLabel dummySpringLabel;
        private TextBox aEvaluationsRAObjectiveLabel;
        private ToolStripStatusLabel ApplicationDeactivationLabel;
        private ToolStripButton CategoriesButton;
        private TextBox aMeasureLegislationLabel;
        private TextBox aMeasureResponsibleLabel;
        private TextBox aMeasureCategoryLabel;
        private Label ColumnSelectLabel;
        private TextBox aEvaluationsRAObjExposureLabel;
        private TextBox aEvaluationsRAObjLikelihoodLabel;
        private TextBox aEvaluationsRAObjSeverityLabel;
        private TextBox aEvaluationsExposureLabel;
        private TextBox aEvaluationsFinalLabel;
        private TextBox aEvaluationsInitialLabel;
        private ToolStripButton ResponsiblesButton;
        private ToolStripDropDownButton ConfigurationButton;
        private ToolStripButton MeasureColumnsButton;
        private ToolStripButton ChangePasswordButton;
        private TextBox aMeasureDeadlineLabel;
        #endregion

        /// <summary>
        /// The steps run in a fixed order: controls are built first, then the folders are prepared,
        /// then the configuration is opened. The configuration must come last because it is read
        /// from the per-user folder that the earlier steps create.
        /// </summary>
        public MainForm() {
            InitializeComponent();

            //Application folder creation section
            string appDirPath1 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Properties.Resources.ApplicationManufacturer);
            // This flag only matters for the public-folder block. The per-user block below never
            // sets it, and it is reset to false before the public folder is checked.
            bool appDocFolderCreated = false;
            // All of this runs only when the per-user folder does not exist yet. So RAM.exe.config
            // is copied just once, and later changes to the file beside the executable never reach
            // an existing user copy.
            if (!Directory.Exists(Globals.AppDocumentsDir)) {
                if (!Directory.Exists(appDirPath1)) Directory.CreateDirectory(appDirPath1);

                Directory.CreateDirectory(Globals.AppDocumentsDir);
                //Place a copy of the configuration file into the application user documents folder
                FileInfo fInfo = new FileInfo(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RAM.exe.config"));
                // CopyTo with overwrite set to false throws an IOException if the target exists.
                // The target folder was created one step earlier, so on this path the copy cannot
                // find an existing file.
                fInfo.CopyTo(Path.Combine(Globals.AppDocumentsDir, fInfo.Name), false);
            }

            // Resets the flag so that, from here on, it only records whether the public folder was
            // just created.
            appDocFolderCreated = false;

            // CommonDocuments is shared by all users of the machine, unlike the Personal folder
            // used above.
            string appDirPath2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), Properties.Resources.ApplicationManufacturer);

            // The public folder and its Lang and Files subfolders are created together. This is
            // the only place that sets appDocFolderCreated to true.
            if (!Directory.Exists(Globals.PublicAppDocumentsDir)) {
                if (!Directory.Exists(appDirPath2)) Directory.CreateDirectory(appDirPath2);

                Directory.CreateDirectory(Globals.PublicAppDocumentsDir);

                Directory.CreateDirectory(Path.Combine(Globals.PublicAppDocumentsDir, "Lang"));
                Directory.CreateDirectory(Path.Combine(Globals.PublicAppDocumentsDir, "Files"));

                // A true value tells the sync loop below that Lang is empty. The files can then be
                // copied directly without comparing timestamps.
                appDocFolderCreated = true;
            }

            //Public application folder files update.
                DirectoryInfo dirInfoSrc0 = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Resources", "Lang"));
                // GetFiles throws DirectoryNotFoundException if Resources\Lang is missing beside
                // the executable, and that stops the constructor. Only top-level files are copied;
                // subfolders are ignored.
                foreach (FileInfo fInfoSrc in dirInfoSrc0.GetFiles()) {
                    // On a freshly created folder no destination file can exist yet, so a plain
                    // copy with no overwrite is enough.
                    if (appDocFolderCreated) {
                        fInfoSrc.CopyTo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", fInfoSrc.Name), false);
                    } else {
                        // Files are compared by last write time only, never by content.
                        DateTime tmStampSrc = fInfoSrc.LastWriteTime;

                        string dstPath = Path.Combine(Globals.PublicAppDocumentsDir, "Lang", fInfoSrc.Name);
                        FileInfo fInfoDst = new FileInfo(dstPath);

                        // A copy is made when the destination is missing or its time differs in
                        // either direction. If someone edits the public copy, its time changes,
                        // and the bundled file replaces it at the next start after a backup is
                        // made. Example: source 10:00, destination 11:00 → back up the
                        // destination, then overwrite it with the 10:00 file.
                        if (!fInfoDst.Exists || tmStampSrc!=fInfoDst.LastWriteTime) {
                            if(fInfoDst.Exists) {
                                // The backup keeps the original name and adds "." plus the local
                                // time as 14 digits (yyyyMMddHHmmss). Because overwrite is false,
                                // a second run within the same second would throw when it finds a
                                // backup with the same name.
                                File.Copy(dstPath, Path.Combine(Globals.PublicAppDocumentsDir, "Lang", fInfoSrc.Name+"."+System.DateTime.Now.ToString("yyyyMMddHHmmss")), false);
                            }
                            // File copy on Windows keeps the source's last write time. After this
                            // step the two times match, so the next start skips this file unless
                            // either side changes.
                            fInfoSrc.CopyTo(dstPath, true);
                        }
                    }
                }

            //Open the application's configuration file.
            System.Configuration.ExeConfigurationFileMap ecfm = new System.Configuration.ExeConfigurationFileMap();
            // The map points at the per-user copy made when that folder was first created, not at
            // the configuration beside the executable.
            ecfm.ExeConfigFilename = System.IO.Path.Combine(Globals.AppDocumentsDir, "RAM.exe.config");
            // ConfigurationUserLevel.None opens only the mapped exe-level file. No roaming or
            // local user configuration is layered on top of it.
            configManager = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(ecfm, System.Configuration.ConfigurationUserLevel.None);
        }
        
        /// <summary>
        /// Does nothing unless the product customization is Custom2. For Custom2, it changes the
        /// database schema through DBHandler.
        /// </summary>
        private void UpgradeDB() {
            if (Globals.productCustomization == ProductCustomizationType.Custom2 ) {
                // Asks DBHandler to add a Deadline column, typed "TEXT NULL", to
                // RAHazardMeasureLangs. The follow-up step runs only when this call returns true.
                if (DBHandler.CheckAddTableColumn("RAHazardMeasureLangs", "Deadline", "TEXT NULL", "", true)) {
                    // Runs only after the column check above returned true, so it is skipped
                    // whenever CheckAddTableColumn returns false.
                    DBHandler.c2SetMeasureCategories();
                }
            }
        }
    }
}
