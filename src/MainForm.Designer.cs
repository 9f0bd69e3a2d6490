using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace RAM
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource3 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource4 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource5 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource6 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource7 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuToolStrip = new System.Windows.Forms.ToolStrip();
            this.OpenFileButton = new System.Windows.Forms.ToolStripButton();
            this.NewFileButton = new System.Windows.Forms.ToolStripButton();
            this.CloseFileButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CompanyDataButton = new System.Windows.Forms.ToolStripButton();
            this.PrintButton = new System.Windows.Forms.ToolStripSplitButton();
            this.selectedRAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectedRAExtendedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectedRAOnlyEiskAssessmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectedRAMeasuresOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.printAllRAsInThisFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DataMonitoringButton = new System.Windows.Forms.ToolStripButton();
            this.ConfigurationButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.HazardsButton = new System.Windows.Forms.ToolStripButton();
            this.MethodologyButton = new System.Windows.Forms.ToolStripButton();
            this.PositionsButton = new System.Windows.Forms.ToolStripButton();
            this.ShiftsButton = new System.Windows.Forms.ToolStripButton();
            this.TasksButton = new System.Windows.Forms.ToolStripButton();
            this.CategoriesButton = new System.Windows.Forms.ToolStripButton();
            this.ResponsiblesButton = new System.Windows.Forms.ToolStripButton();
            this.UsersButton = new System.Windows.Forms.ToolStripButton();
            this.ApplicationLabelsButton = new System.Windows.Forms.ToolStripButton();
            this.MeasureColumnsButton = new System.Windows.Forms.ToolStripButton();
            this.ChangePasswordButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.SelectLanguageButton = new System.Windows.Forms.ToolStripSplitButton();
            this.FontSizeButton = new System.Windows.Forms.ToolStripSplitButton();
            this.FontSizeMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.FontSizeMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.FontSizeMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.FontSizeMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.FontSizeMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.AuditTrailButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.HelpButton = new System.Windows.Forms.ToolStripButton();
            this.AboutButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.UserNameLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.dummySpringLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ActivationStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ApplicationDeactivationLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.CompanyTree = new System.Windows.Forms.TreeView();
            this.ToggleShowTreeButton = new System.Windows.Forms.Button();
            this.BackgroundLogo = new System.Windows.Forms.PictureBox();
            this.RATabControl = new System.Windows.Forms.TabControl();
            this.RAInformationDataTabPage = new System.Windows.Forms.TabPage();
            this.RevisionNumPanel = new System.Windows.Forms.Panel();
            this.RevisionNumLabel = new System.Windows.Forms.Label();
            this.RevisionNumText = new System.Windows.Forms.Label();
            this.RevisionDatePanel = new System.Windows.Forms.Panel();
            this.RevisionDateLabel = new System.Windows.Forms.Label();
            this.RevisionDateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.NextRevisionDatePanel = new System.Windows.Forms.Panel();
            this.NextRevisionDateLabel = new System.Windows.Forms.Label();
            this.NextRevisionDateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.TaskGeneralRiskPanel = new System.Windows.Forms.Panel();
            this.TaskGeneralRiskLabel = new System.Windows.Forms.Label();
            this.TaskGeneralRiskValueLabel = new System.Windows.Forms.Label();
            this.PreparedByPanel = new System.Windows.Forms.Panel();
            this.PreparedByLabel = new System.Windows.Forms.Label();
            this.PreparedByTextBox = new System.Windows.Forms.TextBox();
            this.ApprovedByPanel = new System.Windows.Forms.Panel();
            this.ApprovedByLabel = new System.Windows.Forms.Label();
            this.ApprovedByTextBox = new System.Windows.Forms.TextBox();
            this.TaskPanel = new System.Windows.Forms.Panel();
            this.TaskLabel = new System.Windows.Forms.Label();
            this.TasksComboBox = new System.Windows.Forms.ComboBox();
            this.SectionResponsibilityPanel = new System.Windows.Forms.Panel();
            this.SectionResponsibilityLabel = new System.Windows.Forms.Label();
            this.SectionResponsibilityTextBox = new System.Windows.Forms.TextBox();
            this.ShiftPanel = new System.Windows.Forms.Panel();
            this.ShiftLabel = new System.Windows.Forms.Label();
            this.ShiftsComboBox = new System.Windows.Forms.ComboBox();
            this.NoOfEmployeesPanel = new System.Windows.Forms.Panel();
            this.NoOfEmployeesLabel = new System.Windows.Forms.Label();
            this.NoOfEmployeesTextBox = new System.Windows.Forms.TextBox();
            this.HistoryPanel = new System.Windows.Forms.Panel();
            this.HistoryLabel = new System.Windows.Forms.Label();
            this.HistoryDataGrid = new System.Windows.Forms.DataGridView();
            this.RevisionNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RevisionDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OpenFile = new System.Windows.Forms.DataGridViewButtonColumn();
            this.DeleteRevision = new System.Windows.Forms.DataGridViewButtonColumn();
            this.RAInsertButton = new System.Windows.Forms.Button();
            this.RACancelButton = new System.Windows.Forms.Button();
            this.TaskDataTabPage = new System.Windows.Forms.TabPage();
            this.TaskDescriptionPanel = new System.Windows.Forms.Panel();
            this.TaskDescriptionLabel = new System.Windows.Forms.Label();
            this.TaskDescription2Label = new System.Windows.Forms.Label();
            this.TaskDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.TaskDescriptionFileTextBox = new System.Windows.Forms.TextBox();
            this.TaskDescriptionFileOpenButton = new System.Windows.Forms.Button();
            this.TaskDescriptionFileAttachButton = new System.Windows.Forms.Button();
            this.TaskDescriptionFileRemoveButton = new System.Windows.Forms.Button();
            this.MechanicalElectricalInstallationsPanel = new System.Windows.Forms.Panel();
            this.MechanicalElectricalInstallationsLabel = new System.Windows.Forms.Label();
            this.MechanicalElectricalInstallations2Label = new System.Windows.Forms.Label();
            this.MechanicalElectricalInstallationsTextBox = new System.Windows.Forms.TextBox();
            this.MechanicalFileTextBox = new System.Windows.Forms.TextBox();
            this.MechanicalFileOpenButton = new System.Windows.Forms.Button();
            this.MechanicalFileAttachButton = new System.Windows.Forms.Button();
            this.MechanicalFileRemoveButton = new System.Windows.Forms.Button();
            this.WorkplaceDescriptionPanel = new System.Windows.Forms.Panel();
            this.WorkplaceDescriptionLabel = new System.Windows.Forms.Label();
            this.WorkplaceDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.FloorsPanel = new System.Windows.Forms.Panel();
            this.FloorsLabel = new System.Windows.Forms.Label();
            this.FloorsTextBox = new System.Windows.Forms.TextBox();
            this.LightingPanel = new System.Windows.Forms.Panel();
            this.LightingLabel = new System.Windows.Forms.Label();
            this.LightingTextBox = new System.Windows.Forms.TextBox();
            this.HeatingPanel = new System.Windows.Forms.Panel();
            this.HeatingLabel = new System.Windows.Forms.Label();
            this.HeatingTextBox = new System.Windows.Forms.TextBox();
            this.WorkplaceDataTabPage = new System.Windows.Forms.TabPage();
            this.panel18 = new System.Windows.Forms.Panel();
            this.WorkingEquipmentPanel = new System.Windows.Forms.Panel();
            this.WorkingEquipmentLabel = new System.Windows.Forms.Label();
            this.WorkingEquipmentTextBox = new System.Windows.Forms.TextBox();
            this.ElectricalWorkingEquipmentPanel = new System.Windows.Forms.Panel();
            this.ElectricalWorkingEquipmentLabel = new System.Windows.Forms.Label();
            this.ElectricalWorkingEquipmentTextBox = new System.Windows.Forms.TextBox();
            this.ChemicalAgentsPanel = new System.Windows.Forms.Panel();
            this.ChemicalAgentsLabel = new System.Windows.Forms.Label();
            this.ChemicalAgentsTextBox = new System.Windows.Forms.TextBox();
            this.BiologicalAgentsPanel = new System.Windows.Forms.Panel();
            this.BiologicalAgentsLabel = new System.Windows.Forms.Label();
            this.BiologicalAgentsTextBox = new System.Windows.Forms.TextBox();
            this.PhysicalFactorsPanel = new System.Windows.Forms.Panel();
            this.PhysicalFactorsLabel = new System.Windows.Forms.Label();
            this.PhysicalFactorsTextBox = new System.Windows.Forms.TextBox();
            this.ErgonomicalFactorsPanel = new System.Windows.Forms.Panel();
            this.ErgonomicalFactorsLabel = new System.Windows.Forms.Label();
            this.ErgonomicalFactorsTextBox = new System.Windows.Forms.TextBox();
            this.SanitaryFacilitiesPanel = new System.Windows.Forms.Panel();
            this.SanitaryFacilitiesLabel = new System.Windows.Forms.Label();
            this.SanitaryFacilitiesTextBox = new System.Windows.Forms.TextBox();
            this.FirstAidPanel = new System.Windows.Forms.Panel();
            this.FirstAidLabel = new System.Windows.Forms.Label();
            this.FirstAidTextBox = new System.Windows.Forms.TextBox();
            this.RiskAssessmentTabPage = new System.Windows.Forms.TabPage();
            this.DueDateCalendar = new System.Windows.Forms.MonthCalendar();
            this.AddHazardButton = new System.Windows.Forms.Button();
            this.AssessmentBackPanel = new System.Windows.Forms.Panel();
            this.panel27 = new System.Windows.Forms.Panel();
            this.ColumnSelectLabel = new System.Windows.Forms.Label();
            this.aHazardLabel = new System.Windows.Forms.TextBox();
            this.aHazardousFactorsLabel = new System.Windows.Forms.TextBox();
            this.aHazardControlMeasuresLabel = new System.Windows.Forms.TextBox();
            this.aMeasureNameLabel = new System.Windows.Forms.TextBox();
            this.aMeasureImplementedLabel = new System.Windows.Forms.TextBox();
            this.aMeasureDueDateLabel = new System.Windows.Forms.TextBox();
            this.aMeasureCategoryLabel = new System.Windows.Forms.TextBox();
            this.aMeasureResponsibleLabel = new System.Windows.Forms.TextBox();
            this.aMeasureLegislationLabel = new System.Windows.Forms.TextBox();
            this.aMeasureLinkedFileLabel = new System.Windows.Forms.TextBox();
            this.aMeasureCommentsLabel = new System.Windows.Forms.TextBox();
            this.aMeasureDeadlineLabel = new System.Windows.Forms.TextBox();
            this.aRiskEvaluationLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsPositionNameLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsInitialLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsFinalLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsSeverityLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsLikelihoodLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsExposureLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsRiskLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsRAObjSeverityLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsRAObjLikelihoodLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsRAObjExposureLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsRAObjectiveLabel = new System.Windows.Forms.TextBox();
            this.aEvaluationsRiskLevelLabel = new System.Windows.Forms.TextBox();
            this.TreeImageList = new System.Windows.Forms.ImageList(this.components);
            this.MenuImageList = new System.Windows.Forms.ImageList(this.components);
            this.LinkedFileImageList = new System.Windows.Forms.ImageList(this.components);
            this.PDFFileImageList = new System.Windows.Forms.ImageList(this.components);
            this.ToggleTreeViewImageList = new System.Windows.Forms.ImageList(this.components);
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.DataSet1 = new RAM.DataSet1();
            this.CompanyDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.RAHazardsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.RAHazardsFactorsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.RAHazardsMeasuresImplBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.RAHazardsMeasuresPendBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.RATaskGenRiskBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.RARiskEvaluationsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.CompanyDataTableAdapter = new RAM.DataSet1TableAdapters.CompanyDataTableAdapter();
            this.RAHazardsTableAdapter = new RAM.DataSet1TableAdapters.RAHazardsTableAdapter();
            this.RAHazardsFactorsTableAdapter = new RAM.DataSet1TableAdapters.RAHazardsFactorsTableAdapter();
            this.RAHazardsMeasuresImplTableAdapter = new RAM.DataSet1TableAdapters.RAHazardsMeasuresImplTableAdapter();
            this.RAHazardsMeasuresPendTableAdapter = new RAM.DataSet1TableAdapters.RAHazardsMeasuresPendTableAdapter();
            this.RATaskGenRiskTableAdapter = new RAM.DataSet1TableAdapters.RATaskGenRiskTableAdapter();
            this.RARiskEvaluationsTableAdapter = new RAM.DataSet1TableAdapters.RARiskEvaluationsTableAdapter();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackgroundLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HistoryDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyDataBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAHazardsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAHazardsFactorsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAHazardsMeasuresImplBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAHazardsMeasuresPendBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RATaskGenRiskBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RARiskEvaluationsBindingSource)).BeginInit();
            this.menuToolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.RATabControl.SuspendLayout();
            this.RAInformationDataTabPage.SuspendLayout();
            this.TaskDataTabPage.SuspendLayout();
            this.WorkplaceDataTabPage.SuspendLayout();
            this.RiskAssessmentTabPage.SuspendLayout();
            this.RevisionNumPanel.SuspendLayout();
            this.RevisionDatePanel.SuspendLayout();
            this.NextRevisionDatePanel.SuspendLayout();
            this.TaskGeneralRiskPanel.SuspendLayout();
            this.PreparedByPanel.SuspendLayout();
            this.ApprovedByPanel.SuspendLayout();
            this.TaskPanel.SuspendLayout();
            this.SectionResponsibilityPanel.SuspendLayout();
            this.ShiftPanel.SuspendLayout();
            this.NoOfEmployeesPanel.SuspendLayout();
            this.HistoryPanel.SuspendLayout();
            this.TaskDescriptionPanel.SuspendLayout();
            this.MechanicalElectricalInstallationsPanel.SuspendLayout();
            this.WorkplaceDescriptionPanel.SuspendLayout();
            this.FloorsPanel.SuspendLayout();
            this.LightingPanel.SuspendLayout();
            this.HeatingPanel.SuspendLayout();
            this.panel18.SuspendLayout();
            this.WorkingEquipmentPanel.SuspendLayout();
            this.ElectricalWorkingEquipmentPanel.SuspendLayout();
            this.ChemicalAgentsPanel.SuspendLayout();
            this.BiologicalAgentsPanel.SuspendLayout();
            this.PhysicalFactorsPanel.SuspendLayout();
            this.ErgonomicalFactorsPanel.SuspendLayout();
            this.SanitaryFacilitiesPanel.SuspendLayout();
            this.FirstAidPanel.SuspendLayout();
            this.panel27.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuToolStrip
            // 
            this.menuToolStrip.ImageList = this.MenuImageList;
            this.menuToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenFileButton,
            this.NewFileButton,
            this.CloseFileButton,
            this.toolStripSeparator1,
            this.CompanyDataButton,
            this.PrintButton,
            this.DataMonitoringButton,
            this.ConfigurationButton,
            this.toolStripSeparator2,
            this.SelectLanguageButton,
            this.FontSizeButton,
            this.AuditTrailButton,
            this.toolStripSeparator3,
            this.HelpButton,
            this.AboutButton,
            this.toolStripSeparator4,
            this.ExitButton});
            this.menuToolStrip.Location = new System.Drawing.Point(0, 0);
            this.menuToolStrip.Name = "menuToolStrip";
            this.menuToolStrip.Size = new System.Drawing.Size(1000, 25);
            this.menuToolStrip.TabIndex = 0;
            // 
            // OpenFileButton
            // 
            this.OpenFileButton.Name = "OpenFileButton";
            this.OpenFileButton.Text = "Open";
            this.OpenFileButton.ToolTipText = "Open a risk assessment file";
            this.OpenFileButton.Click += new System.EventHandler(this.OpenFileButton_Click);
            // 
            // NewFileButton
            // 
            this.NewFileButton.Name = "NewFileButton";
            this.NewFileButton.Text = "New";
            this.NewFileButton.ToolTipText = "Create a new risk assessment file";
            this.NewFileButton.Click += new System.EventHandler(this.NewFileButton_Click);
            // 
            // CloseFileButton
            // 
            this.CloseFileButton.Name = "CloseFileButton";
            this.CloseFileButton.Text = "Close";
            this.CloseFileButton.ToolTipText = "Close the open file";
            this.CloseFileButton.Click += new System.EventHandler(this.CloseFileButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // CompanyDataButton
            // 
            this.CompanyDataButton.Name = "CompanyDataButton";
            this.CompanyDataButton.Text = "Company Data";
            this.CompanyDataButton.ToolTipText = "Company data";
            this.CompanyDataButton.Click += new System.EventHandler(this.CompanyDataButton_Click);
            // 
            // PrintButton
            // 
            this.PrintButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectedRAToolStripMenuItem,
            this.selectedRAExtendedToolStripMenuItem,
            this.selectedRAOnlyEiskAssessmentToolStripMenuItem,
            this.selectedRAMeasuresOnlyToolStripMenuItem,
            this.toolStripSeparator5,
            this.printAllRAsInThisFileToolStripMenuItem});
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Text = "Print";
            this.PrintButton.ToolTipText = "Print the selected risk assessment";
            this.PrintButton.ButtonClick += new System.EventHandler(this.PrintButton_ButtonClick);
            // 
            // selectedRAToolStripMenuItem
            // 
            this.selectedRAToolStripMenuItem.Name = "selectedRAToolStripMenuItem";
            this.selectedRAToolStripMenuItem.Text = "Selected R.A.";
            this.selectedRAToolStripMenuItem.Click += new System.EventHandler(this.selectedRAToolStripMenuItem_Click);
            // 
            // selectedRAExtendedToolStripMenuItem
            // 
            this.selectedRAExtendedToolStripMenuItem.Name = "selectedRAExtendedToolStripMenuItem";
            this.selectedRAExtendedToolStripMenuItem.Text = "Selected R.A. (Extended)";
            this.selectedRAExtendedToolStripMenuItem.Visible = false;
            this.selectedRAExtendedToolStripMenuItem.Click += new System.EventHandler(this.selectedRAExtendedToolStripMenuItem_Click);
            // 
            // selectedRAOnlyEiskAssessmentToolStripMenuItem
            // 
            this.selectedRAOnlyEiskAssessmentToolStripMenuItem.Name = "selectedRAOnlyEiskAssessmentToolStripMenuItem";
            this.selectedRAOnlyEiskAssessmentToolStripMenuItem.Text = "Selected R.A. - Risk Assessment Table Only";
            this.selectedRAOnlyEiskAssessmentToolStripMenuItem.Click += new System.EventHandler(this.selectedRAOnlyEiskAssessmentToolStripMenuItem_Click);
            // 
            // selectedRAMeasuresOnlyToolStripMenuItem
            // 
            this.selectedRAMeasuresOnlyToolStripMenuItem.Name = "selectedRAMeasuresOnlyToolStripMenuItem";
            this.selectedRAMeasuresOnlyToolStripMenuItem.Text = "Selected R.A. - Measures Only";
            this.selectedRAMeasuresOnlyToolStripMenuItem.Click += new System.EventHandler(this.selectedRAMeasuresOnlyToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // printAllRAsInThisFileToolStripMenuItem
            // 
            this.printAllRAsInThisFileToolStripMenuItem.Name = "printAllRAsInThisFileToolStripMenuItem";
            this.printAllRAsInThisFileToolStripMenuItem.Text = "All R.A.s in this File";
            this.printAllRAsInThisFileToolStripMenuItem.Click += new System.EventHandler(this.printAllRAsInThisFileToolStripMenuItem_Click);
            // 
            // DataMonitoringButton
            // 
            this.DataMonitoringButton.Name = "DataMonitoringButton";
            this.DataMonitoringButton.Text = "Data Monitoring";
            this.DataMonitoringButton.ToolTipText = "Data monitoring";
            this.DataMonitoringButton.Click += new System.EventHandler(this.DataMonitoringButton_Click);
            // 
            // ConfigurationButton
            // 
            this.ConfigurationButton.Name = "ConfigurationButton";
            this.ConfigurationButton.Text = "Configuration";
            this.ConfigurationButton.ToolTipText = "Catalogues, methodology, users and languages";
            // 
            // HazardsButton
            // 
            this.HazardsButton.Name = "HazardsButton";
            this.HazardsButton.Text = "Hazards";
            this.HazardsButton.ToolTipText = "Hazards, factors and measures";
            this.HazardsButton.Click += new System.EventHandler(this.HazardsButton_Click);
            // 
            // MethodologyButton
            // 
            this.MethodologyButton.Name = "MethodologyButton";
            this.MethodologyButton.Text = "Methodology";
            this.MethodologyButton.ToolTipText = "Risk methodology";
            this.MethodologyButton.Click += new System.EventHandler(this.MethodologyButton_Click);
            // 
            // PositionsButton
            // 
            this.PositionsButton.Name = "PositionsButton";
            this.PositionsButton.Text = "Positions";
            this.PositionsButton.ToolTipText = "Positions";
            this.PositionsButton.Click += new System.EventHandler(this.PositionsButton_Click);
            // 
            // ShiftsButton
            // 
            this.ShiftsButton.Name = "ShiftsButton";
            this.ShiftsButton.Text = "Shifts";
            this.ShiftsButton.ToolTipText = "Shifts";
            this.ShiftsButton.Click += new System.EventHandler(this.ShiftsButton_Click);
            // 
            // TasksButton
            // 
            this.TasksButton.Name = "TasksButton";
            this.TasksButton.Text = "Tasks";
            this.TasksButton.ToolTipText = "Tasks";
            this.TasksButton.Click += new System.EventHandler(this.TasksButton_Click);
            // 
            // CategoriesButton
            // 
            this.CategoriesButton.Name = "CategoriesButton";
            this.CategoriesButton.Text = "Measure Categories";
            this.CategoriesButton.ToolTipText = "Measure categories";
            this.CategoriesButton.Click += new System.EventHandler(this.CategoriesButton_Click);
            // 
            // ResponsiblesButton
            // 
            this.ResponsiblesButton.Name = "ResponsiblesButton";
            this.ResponsiblesButton.Text = "Measure Responsibles";
            this.ResponsiblesButton.ToolTipText = "Measure responsibles";
            this.ResponsiblesButton.Click += new System.EventHandler(this.ResponsiblesButton_Click);
            // 
            // UsersButton
            // 
            this.UsersButton.Name = "UsersButton";
            this.UsersButton.Text = "Users";
            this.UsersButton.ToolTipText = "Users and privileges";
            this.UsersButton.Click += new System.EventHandler(this.UsersButton_Click);
            // 
            // ApplicationLabelsButton
            // 
            this.ApplicationLabelsButton.Name = "ApplicationLabelsButton";
            this.ApplicationLabelsButton.Text = "Application Labels";
            this.ApplicationLabelsButton.ToolTipText = "Application labels and languages";
            this.ApplicationLabelsButton.Click += new System.EventHandler(this.ApplicationLabelsButton_Click);
            // 
            // MeasureColumnsButton
            // 
            this.MeasureColumnsButton.Name = "MeasureColumnsButton";
            this.MeasureColumnsButton.Text = "Measure Columns";
            this.MeasureColumnsButton.ToolTipText = "Measure columns shown";
            this.MeasureColumnsButton.Click += new System.EventHandler(this.ColumnSelectLabel_Click);
            // 
            // ChangePasswordButton
            // 
            this.ChangePasswordButton.Name = "ChangePasswordButton";
            this.ChangePasswordButton.Text = "Change Password";
            this.ChangePasswordButton.ToolTipText = "Change password";
            this.ChangePasswordButton.Click += new System.EventHandler(this.ChangePasswordButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // SelectLanguageButton
            // 
            this.SelectLanguageButton.Name = "SelectLanguageButton";
            this.SelectLanguageButton.Text = "Language";
            this.SelectLanguageButton.ToolTipText = "Select language";
            this.SelectLanguageButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.LanguageButton_DropDownItemClicked);
            // 
            // FontSizeButton
            // 
            this.FontSizeButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FontSizeMenuItem8,
            this.FontSizeMenuItem9,
            this.FontSizeMenuItem10,
            this.FontSizeMenuItem12,
            this.FontSizeMenuItem14});
            this.FontSizeButton.Name = "FontSizeButton";
            this.FontSizeButton.Text = "Font Size";
            this.FontSizeButton.ToolTipText = "Font size";
            this.FontSizeButton.ButtonClick += new System.EventHandler(this.FontSizeButton_ButtonClick);
            this.FontSizeButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.FontSizeButton_DropDownItemClicked);
            // 
            // FontSizeMenuItem8
            // 
            this.FontSizeMenuItem8.Name = "FontSizeMenuItem8";
            this.FontSizeMenuItem8.Text = "8";
            // 
            // FontSizeMenuItem9
            // 
            this.FontSizeMenuItem9.Name = "FontSizeMenuItem9";
            this.FontSizeMenuItem9.Text = "9";
            // 
            // FontSizeMenuItem10
            // 
            this.FontSizeMenuItem10.Name = "FontSizeMenuItem10";
            this.FontSizeMenuItem10.Text = "10";
            // 
            // FontSizeMenuItem12
            // 
            this.FontSizeMenuItem12.Name = "FontSizeMenuItem12";
            this.FontSizeMenuItem12.Text = "12";
            // 
            // FontSizeMenuItem14
            // 
            this.FontSizeMenuItem14.Name = "FontSizeMenuItem14";
            this.FontSizeMenuItem14.Text = "14";
            // 
            // AuditTrailButton
            // 
            this.AuditTrailButton.Name = "AuditTrailButton";
            this.AuditTrailButton.Text = "Audit Trail";
            this.AuditTrailButton.ToolTipText = "Audit trail";
            this.AuditTrailButton.Click += new System.EventHandler(this.AuditTrailButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // HelpButton
            // 
            this.HelpButton.Name = "HelpButton";
            this.HelpButton.Text = "Help";
            this.HelpButton.ToolTipText = "Help";
            this.HelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // AboutButton
            // 
            this.AboutButton.Name = "AboutButton";
            this.AboutButton.Text = "About";
            this.AboutButton.ToolTipText = "About";
            this.AboutButton.Click += new System.EventHandler(this.AboutButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // ExitButton
            // 
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Text = "Exit";
            this.ExitButton.ToolTipText = "Exit";
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.UserNameLabel,
            this.dummySpringLabel,
            this.ActivationStatusLabel,
            this.ApplicationDeactivationLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 678);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip.TabIndex = 2;
            // 
            // UserNameLabel
            // 
            this.UserNameLabel.Name = "UserNameLabel";
            this.UserNameLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // dummySpringLabel
            // 
            this.dummySpringLabel.Name = "dummySpringLabel";
            this.dummySpringLabel.Size = new System.Drawing.Size(1000, 17);
            this.dummySpringLabel.Spring = true;
            // 
            // ActivationStatusLabel
            // 
            this.ActivationStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ActivationStatusLabel.IsLink = true;
            this.ActivationStatusLabel.Name = "ActivationStatusLabel";
            this.ActivationStatusLabel.Size = new System.Drawing.Size(0, 17);
            this.ActivationStatusLabel.Click += new System.EventHandler(this.ActivationStatusLabel_Click);
            // 
            // ApplicationDeactivationLabel
            // 
            this.ApplicationDeactivationLabel.IsLink = true;
            this.ApplicationDeactivationLabel.Name = "ApplicationDeactivationLabel";
            this.ApplicationDeactivationLabel.Size = new System.Drawing.Size(65, 17);
            this.ApplicationDeactivationLabel.Text = "Deactivate";
            this.ApplicationDeactivationLabel.Visible = false;
            this.ApplicationDeactivationLabel.Click += new System.EventHandler(this.ApplicationDeactivationLabel_Click);
            this.ApplicationDeactivationLabel.MouseHover += new System.EventHandler(this.ApplicationDeactivationLabel_MouseHover);
            this.ApplicationDeactivationLabel.MouseLeave += new System.EventHandler(this.ApplicationDeactivationLabel_MouseLeave);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.CompanyTree);
            this.splitContainer1.Panel1MinSize = 0;
            this.splitContainer1.Panel2.Controls.Add(this.ToggleShowTreeButton);
            this.splitContainer1.Panel2.Controls.Add(this.RATabControl);
            this.splitContainer1.Panel2.Controls.Add(this.BackgroundLogo);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(1000, 653);
            this.splitContainer1.SplitterDistance = 270;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // CompanyTree
            // 
            this.CompanyTree.AllowDrop = true;
            this.CompanyTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CompanyTree.HideSelection = false;
            this.CompanyTree.ImageIndex = 0;
            this.CompanyTree.ImageList = this.TreeImageList;
            this.CompanyTree.LabelEdit = true;
            this.CompanyTree.Location = new System.Drawing.Point(0, 0);
            this.CompanyTree.Name = "CompanyTree";
            this.CompanyTree.SelectedImageIndex = 0;
            this.CompanyTree.Size = new System.Drawing.Size(270, 653);
            this.CompanyTree.TabIndex = 0;
            this.CompanyTree.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.CompanyTree_BeforeLabelEdit);
            this.CompanyTree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.CompanyTree_AfterLabelEdit);
            this.CompanyTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.CompanyTree_BeforeCollapse);
            this.CompanyTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.CompanyTree_BeforeExpand);
            this.CompanyTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.CompanyTree_ItemDrag);
            this.CompanyTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.CompanyTree_AfterSelect);
            this.CompanyTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.CompanyTree_NodeMouseClick);
            this.CompanyTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.CompanyTree_DragDrop);
            this.CompanyTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.CompanyTree_DragEnter);
            // 
            // ToggleShowTreeButton
            // 
            this.ToggleShowTreeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ToggleShowTreeButton.Location = new System.Drawing.Point(2, 621);
            this.ToggleShowTreeButton.Name = "ToggleShowTreeButton";
            this.ToggleShowTreeButton.Size = new System.Drawing.Size(28, 28);
            this.ToggleShowTreeButton.TabIndex = 1;
            this.ToggleShowTreeButton.Tag = "Hide";
            this.ToggleShowTreeButton.UseVisualStyleBackColor = true;
            this.ToggleShowTreeButton.Visible = false;
            this.ToggleShowTreeButton.Click += new System.EventHandler(this.ToggleShowTreeButton_Click);
            // 
            // BackgroundLogo
            // 
            this.BackgroundLogo.BackColor = System.Drawing.Color.White;
            this.BackgroundLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BackgroundLogo.Location = new System.Drawing.Point(0, 0);
            this.BackgroundLogo.Name = "BackgroundLogo";
            this.BackgroundLogo.Size = new System.Drawing.Size(726, 653);
            this.BackgroundLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.BackgroundLogo.TabIndex = 3;
            this.BackgroundLogo.TabStop = false;
            // 
            // RATabControl
            // 
            this.RATabControl.Controls.Add(this.RAInformationDataTabPage);
            this.RATabControl.Controls.Add(this.TaskDataTabPage);
            this.RATabControl.Controls.Add(this.WorkplaceDataTabPage);
            this.RATabControl.Controls.Add(this.RiskAssessmentTabPage);
            this.RATabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RATabControl.ItemSize = new System.Drawing.Size(150, 24);
            this.RATabControl.Location = new System.Drawing.Point(0, 0);
            this.RATabControl.Name = "RATabControl";
            this.RATabControl.SelectedIndex = 0;
            this.RATabControl.Size = new System.Drawing.Size(726, 653);
            this.RATabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.RATabControl.TabIndex = 2;
            this.RATabControl.Visible = false;
            this.RATabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.RATabControl_Selecting);
            // 
            // RAInformationDataTabPage
            // 
            this.RAInformationDataTabPage.Controls.Add(this.RevisionNumPanel);
            this.RAInformationDataTabPage.Controls.Add(this.RevisionDatePanel);
            this.RAInformationDataTabPage.Controls.Add(this.NextRevisionDatePanel);
            this.RAInformationDataTabPage.Controls.Add(this.TaskGeneralRiskPanel);
            this.RAInformationDataTabPage.Controls.Add(this.PreparedByPanel);
            this.RAInformationDataTabPage.Controls.Add(this.ApprovedByPanel);
            this.RAInformationDataTabPage.Controls.Add(this.TaskPanel);
            this.RAInformationDataTabPage.Controls.Add(this.SectionResponsibilityPanel);
            this.RAInformationDataTabPage.Controls.Add(this.ShiftPanel);
            this.RAInformationDataTabPage.Controls.Add(this.NoOfEmployeesPanel);
            this.RAInformationDataTabPage.Controls.Add(this.HistoryPanel);
            this.RAInformationDataTabPage.Controls.Add(this.RAInsertButton);
            this.RAInformationDataTabPage.Controls.Add(this.RACancelButton);
            this.RAInformationDataTabPage.AutoScroll = true;
            this.RAInformationDataTabPage.Location = new System.Drawing.Point(4, 28);
            this.RAInformationDataTabPage.Name = "RAInformationDataTabPage";
            this.RAInformationDataTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.RAInformationDataTabPage.Size = new System.Drawing.Size(718, 621);
            this.RAInformationDataTabPage.TabIndex = 0;
            this.RAInformationDataTabPage.Text = "R.A. Information";
            this.RAInformationDataTabPage.UseVisualStyleBackColor = true;
            // 
            // RevisionNumPanel
            // 
            this.RevisionNumPanel.Controls.Add(this.RevisionNumText);
            this.RevisionNumPanel.Controls.Add(this.RevisionNumLabel);
            this.RevisionNumPanel.Location = new System.Drawing.Point(6, 6);
            this.RevisionNumPanel.Name = "RevisionNumPanel";
            this.RevisionNumPanel.Size = new System.Drawing.Size(630, 28);
            this.RevisionNumPanel.TabIndex = 0;
            // 
            // RevisionNumLabel
            // 
            this.RevisionNumLabel.AutoSize = true;
            this.RevisionNumLabel.Location = new System.Drawing.Point(3, 6);
            this.RevisionNumLabel.Name = "RevisionNumLabel";
            this.RevisionNumLabel.TabIndex = 0;
            this.RevisionNumLabel.Text = "Revision:";
            // 
            // RevisionNumText
            // 
            this.RevisionNumText.AutoSize = true;
            this.RevisionNumText.Location = new System.Drawing.Point(70, 6);
            this.RevisionNumText.Name = "RevisionNumText";
            this.RevisionNumText.TabIndex = 0;
            this.RevisionNumText.Text = "0";
            // 
            // RevisionDatePanel
            // 
            this.RevisionDatePanel.Controls.Add(this.RevisionDateDateTimePicker);
            this.RevisionDatePanel.Controls.Add(this.RevisionDateLabel);
            this.RevisionDatePanel.Location = new System.Drawing.Point(6, 36);
            this.RevisionDatePanel.Name = "RevisionDatePanel";
            this.RevisionDatePanel.Size = new System.Drawing.Size(200, 48);
            this.RevisionDatePanel.TabIndex = 0;
            // 
            // RevisionDateLabel
            // 
            this.RevisionDateLabel.AutoSize = true;
            this.RevisionDateLabel.Location = new System.Drawing.Point(3, 3);
            this.RevisionDateLabel.Name = "RevisionDateLabel";
            this.RevisionDateLabel.TabIndex = 0;
            this.RevisionDateLabel.Text = "Revision Date";
            // 
            // RevisionDateDateTimePicker
            // 
            this.RevisionDateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.RevisionDateDateTimePicker.Location = new System.Drawing.Point(3, 20);
            this.RevisionDateDateTimePicker.Name = "RevisionDateDateTimePicker";
            this.RevisionDateDateTimePicker.Size = new System.Drawing.Size(150, 20);
            this.RevisionDateDateTimePicker.TabIndex = 1;
            // 
            // NextRevisionDatePanel
            // 
            this.NextRevisionDatePanel.Controls.Add(this.NextRevisionDateDateTimePicker);
            this.NextRevisionDatePanel.Controls.Add(this.NextRevisionDateLabel);
            this.NextRevisionDatePanel.Location = new System.Drawing.Point(208, 36);
            this.NextRevisionDatePanel.Name = "NextRevisionDatePanel";
            this.NextRevisionDatePanel.Size = new System.Drawing.Size(200, 48);
            this.NextRevisionDatePanel.TabIndex = 0;
            // 
            // NextRevisionDateLabel
            // 
            this.NextRevisionDateLabel.AutoSize = true;
            this.NextRevisionDateLabel.Location = new System.Drawing.Point(3, 3);
            this.NextRevisionDateLabel.Name = "NextRevisionDateLabel";
            this.NextRevisionDateLabel.TabIndex = 0;
            this.NextRevisionDateLabel.Text = "Next Revision Date";
            // 
            // NextRevisionDateDateTimePicker
            // 
            this.NextRevisionDateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.NextRevisionDateDateTimePicker.Location = new System.Drawing.Point(3, 20);
            this.NextRevisionDateDateTimePicker.Name = "NextRevisionDateDateTimePicker";
            this.NextRevisionDateDateTimePicker.ShowCheckBox = true;
            this.NextRevisionDateDateTimePicker.Size = new System.Drawing.Size(150, 20);
            this.NextRevisionDateDateTimePicker.TabIndex = 1;
            this.NextRevisionDateDateTimePicker.Enter += new System.EventHandler(this.NextRevisionDateDateTimePicker_Enter);
            // 
            // TaskGeneralRiskPanel
            // 
            this.TaskGeneralRiskPanel.Controls.Add(this.TaskGeneralRiskValueLabel);
            this.TaskGeneralRiskPanel.Controls.Add(this.TaskGeneralRiskLabel);
            this.TaskGeneralRiskPanel.Location = new System.Drawing.Point(410, 36);
            this.TaskGeneralRiskPanel.Name = "TaskGeneralRiskPanel";
            this.TaskGeneralRiskPanel.Size = new System.Drawing.Size(226, 48);
            this.TaskGeneralRiskPanel.TabIndex = 0;
            // 
            // TaskGeneralRiskLabel
            // 
            this.TaskGeneralRiskLabel.AutoSize = true;
            this.TaskGeneralRiskLabel.Location = new System.Drawing.Point(3, 3);
            this.TaskGeneralRiskLabel.Name = "TaskGeneralRiskLabel";
            this.TaskGeneralRiskLabel.TabIndex = 0;
            this.TaskGeneralRiskLabel.Text = "Task General Risk";
            // 
            // TaskGeneralRiskValueLabel
            // 
            this.TaskGeneralRiskValueLabel.BackColor = System.Drawing.Color.LightGray;
            this.TaskGeneralRiskValueLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TaskGeneralRiskValueLabel.Location = new System.Drawing.Point(3, 20);
            this.TaskGeneralRiskValueLabel.Name = "TaskGeneralRiskValueLabel";
            this.TaskGeneralRiskValueLabel.Size = new System.Drawing.Size(215, 20);
            this.TaskGeneralRiskValueLabel.TabIndex = 1;
            this.TaskGeneralRiskValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PreparedByPanel
            // 
            this.PreparedByPanel.Controls.Add(this.PreparedByTextBox);
            this.PreparedByPanel.Controls.Add(this.PreparedByLabel);
            this.PreparedByPanel.Location = new System.Drawing.Point(6, 86);
            this.PreparedByPanel.Name = "PreparedByPanel";
            this.PreparedByPanel.Size = new System.Drawing.Size(402, 48);
            this.PreparedByPanel.TabIndex = 0;
            // 
            // PreparedByLabel
            // 
            this.PreparedByLabel.AutoSize = true;
            this.PreparedByLabel.Location = new System.Drawing.Point(3, 3);
            this.PreparedByLabel.Name = "PreparedByLabel";
            this.PreparedByLabel.TabIndex = 0;
            this.PreparedByLabel.Text = "Prepared By";
            // 
            // PreparedByTextBox
            // 
            this.PreparedByTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.PreparedByTextBox.Location = new System.Drawing.Point(3, 20);
            this.PreparedByTextBox.Name = "PreparedByTextBox";
            this.PreparedByTextBox.Size = new System.Drawing.Size(391, 20);
            this.PreparedByTextBox.TabIndex = 1;
            // 
            // ApprovedByPanel
            // 
            this.ApprovedByPanel.Controls.Add(this.ApprovedByTextBox);
            this.ApprovedByPanel.Controls.Add(this.ApprovedByLabel);
            this.ApprovedByPanel.Location = new System.Drawing.Point(410, 86);
            this.ApprovedByPanel.Name = "ApprovedByPanel";
            this.ApprovedByPanel.Size = new System.Drawing.Size(226, 48);
            this.ApprovedByPanel.TabIndex = 0;
            // 
            // ApprovedByLabel
            // 
            this.ApprovedByLabel.AutoSize = true;
            this.ApprovedByLabel.Location = new System.Drawing.Point(3, 3);
            this.ApprovedByLabel.Name = "ApprovedByLabel";
            this.ApprovedByLabel.TabIndex = 0;
            this.ApprovedByLabel.Text = "Approved By";
            // 
            // ApprovedByTextBox
            // 
            this.ApprovedByTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ApprovedByTextBox.Location = new System.Drawing.Point(3, 20);
            this.ApprovedByTextBox.Name = "ApprovedByTextBox";
            this.ApprovedByTextBox.Size = new System.Drawing.Size(215, 20);
            this.ApprovedByTextBox.TabIndex = 1;
            // 
            // TaskPanel
            // 
            this.TaskPanel.Controls.Add(this.TasksComboBox);
            this.TaskPanel.Controls.Add(this.TaskLabel);
            this.TaskPanel.Location = new System.Drawing.Point(6, 136);
            this.TaskPanel.Name = "TaskPanel";
            this.TaskPanel.Size = new System.Drawing.Size(402, 48);
            this.TaskPanel.TabIndex = 0;
            // 
            // TaskLabel
            // 
            this.TaskLabel.AutoSize = true;
            this.TaskLabel.Location = new System.Drawing.Point(3, 3);
            this.TaskLabel.Name = "TaskLabel";
            this.TaskLabel.TabIndex = 0;
            this.TaskLabel.Text = "Task";
            // 
            // TasksComboBox
            // 
            this.TasksComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TasksComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TasksComboBox.FormattingEnabled = true;
            this.TasksComboBox.Location = new System.Drawing.Point(3, 20);
            this.TasksComboBox.Name = "TasksComboBox";
            this.TasksComboBox.Size = new System.Drawing.Size(391, 21);
            this.TasksComboBox.TabIndex = 1;
            this.TasksComboBox.SelectedIndexChanged += new System.EventHandler(this.TasksComboBox_SelectedIndexChanged);
            // 
            // SectionResponsibilityPanel
            // 
            this.SectionResponsibilityPanel.Controls.Add(this.SectionResponsibilityTextBox);
            this.SectionResponsibilityPanel.Controls.Add(this.SectionResponsibilityLabel);
            this.SectionResponsibilityPanel.Location = new System.Drawing.Point(410, 136);
            this.SectionResponsibilityPanel.Name = "SectionResponsibilityPanel";
            this.SectionResponsibilityPanel.Size = new System.Drawing.Size(226, 48);
            this.SectionResponsibilityPanel.TabIndex = 0;
            // 
            // SectionResponsibilityLabel
            // 
            this.SectionResponsibilityLabel.AutoSize = true;
            this.SectionResponsibilityLabel.Location = new System.Drawing.Point(3, 3);
            this.SectionResponsibilityLabel.Name = "SectionResponsibilityLabel";
            this.SectionResponsibilityLabel.TabIndex = 0;
            this.SectionResponsibilityLabel.Text = "Section Responsibility";
            // 
            // SectionResponsibilityTextBox
            // 
            this.SectionResponsibilityTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.SectionResponsibilityTextBox.Location = new System.Drawing.Point(3, 20);
            this.SectionResponsibilityTextBox.Name = "SectionResponsibilityTextBox";
            this.SectionResponsibilityTextBox.Size = new System.Drawing.Size(215, 20);
            this.SectionResponsibilityTextBox.TabIndex = 1;
            // 
            // ShiftPanel
            // 
            this.ShiftPanel.Controls.Add(this.ShiftsComboBox);
            this.ShiftPanel.Controls.Add(this.ShiftLabel);
            this.ShiftPanel.Location = new System.Drawing.Point(6, 186);
            this.ShiftPanel.Name = "ShiftPanel";
            this.ShiftPanel.Size = new System.Drawing.Size(402, 48);
            this.ShiftPanel.TabIndex = 0;
            // 
            // ShiftLabel
            // 
            this.ShiftLabel.AutoSize = true;
            this.ShiftLabel.Location = new System.Drawing.Point(3, 3);
            this.ShiftLabel.Name = "ShiftLabel";
            this.ShiftLabel.TabIndex = 0;
            this.ShiftLabel.Text = "Shift";
            // 
            // ShiftsComboBox
            // 
            this.ShiftsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ShiftsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ShiftsComboBox.FormattingEnabled = true;
            this.ShiftsComboBox.Location = new System.Drawing.Point(3, 20);
            this.ShiftsComboBox.Name = "ShiftsComboBox";
            this.ShiftsComboBox.Size = new System.Drawing.Size(391, 21);
            this.ShiftsComboBox.TabIndex = 1;
            this.ShiftsComboBox.SelectedIndexChanged += new System.EventHandler(this.ShiftsComboBox_SelectedIndexChanged);
            // 
            // NoOfEmployeesPanel
            // 
            this.NoOfEmployeesPanel.Controls.Add(this.NoOfEmployeesTextBox);
            this.NoOfEmployeesPanel.Controls.Add(this.NoOfEmployeesLabel);
            this.NoOfEmployeesPanel.Location = new System.Drawing.Point(410, 186);
            this.NoOfEmployeesPanel.Name = "NoOfEmployeesPanel";
            this.NoOfEmployeesPanel.Size = new System.Drawing.Size(226, 48);
            this.NoOfEmployeesPanel.TabIndex = 0;
            // 
            // NoOfEmployeesLabel
            // 
            this.NoOfEmployeesLabel.AutoSize = true;
            this.NoOfEmployeesLabel.Location = new System.Drawing.Point(3, 3);
            this.NoOfEmployeesLabel.Name = "NoOfEmployeesLabel";
            this.NoOfEmployeesLabel.TabIndex = 0;
            this.NoOfEmployeesLabel.Text = "No. of Employees";
            // 
            // NoOfEmployeesTextBox
            // 
            this.NoOfEmployeesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.NoOfEmployeesTextBox.Location = new System.Drawing.Point(3, 20);
            this.NoOfEmployeesTextBox.Name = "NoOfEmployeesTextBox";
            this.NoOfEmployeesTextBox.Size = new System.Drawing.Size(215, 20);
            this.NoOfEmployeesTextBox.TabIndex = 1;
            this.NoOfEmployeesTextBox.TextChanged += new System.EventHandler(this.NoOfEmployeesLabelTextBox_TextChanged);
            // 
            // HistoryPanel
            // 
            this.HistoryPanel.Controls.Add(this.HistoryDataGrid);
            this.HistoryPanel.Controls.Add(this.HistoryLabel);
            this.HistoryPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.HistoryPanel.Location = new System.Drawing.Point(6, 236);
            this.HistoryPanel.Name = "HistoryPanel";
            this.HistoryPanel.Size = new System.Drawing.Size(630, 340);
            this.HistoryPanel.TabIndex = 0;
            // 
            // HistoryLabel
            // 
            this.HistoryLabel.AutoSize = true;
            this.HistoryLabel.Location = new System.Drawing.Point(3, 3);
            this.HistoryLabel.Name = "HistoryLabel";
            this.HistoryLabel.TabIndex = 0;
            this.HistoryLabel.Text = "History";
            // 
            // HistoryDataGrid
            // 
            this.HistoryDataGrid.AllowUserToAddRows = false;
            this.HistoryDataGrid.AllowUserToDeleteRows = false;
            this.HistoryDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.HistoryDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.HistoryDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.HistoryDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RevisionNum,
            this.RevisionDate,
            this.OpenFile,
            this.DeleteRevision});
            this.HistoryDataGrid.Location = new System.Drawing.Point(3, 22);
            this.HistoryDataGrid.Name = "HistoryDataGrid";
            this.HistoryDataGrid.ReadOnly = true;
            this.HistoryDataGrid.RowHeadersVisible = false;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.HistoryDataGrid.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.HistoryDataGrid.Size = new System.Drawing.Size(400, 310);
            this.HistoryDataGrid.TabIndex = 1;
            this.HistoryDataGrid.Visible = false;
            this.HistoryDataGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.HistoryDataGrid_CellContentClick);
            this.HistoryDataGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.HistoryDataGrid_CellPainting);
            // 
            // RevisionNum
            // 
            this.RevisionNum.HeaderText = "Revision";
            this.RevisionNum.Name = "RevisionNum";
            this.RevisionNum.ReadOnly = true;
            // 
            // RevisionDate
            // 
            this.RevisionDate.HeaderText = "Date";
            this.RevisionDate.Name = "RevisionDate";
            this.RevisionDate.ReadOnly = true;
            // 
            // OpenFile
            // 
            this.OpenFile.HeaderText = "";
            this.OpenFile.Name = "OpenFile";
            this.OpenFile.ReadOnly = true;
            this.OpenFile.Width = 30;
            // 
            // DeleteRevision
            // 
            this.DeleteRevision.HeaderText = "";
            this.DeleteRevision.Name = "DeleteRevision";
            this.DeleteRevision.ReadOnly = true;
            this.DeleteRevision.Width = 30;
            // 
            // RAInsertButton
            // 
            this.RAInsertButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.RAInsertButton.Location = new System.Drawing.Point(6, 585);
            this.RAInsertButton.Name = "RAInsertButton";
            this.RAInsertButton.Size = new System.Drawing.Size(100, 28);
            this.RAInsertButton.TabIndex = 2;
            this.RAInsertButton.Text = "Insert";
            this.RAInsertButton.UseVisualStyleBackColor = true;
            this.RAInsertButton.Click += new System.EventHandler(this.RAInsertButton_Click);
            // 
            // RACancelButton
            // 
            this.RACancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.RACancelButton.Location = new System.Drawing.Point(112, 585);
            this.RACancelButton.Name = "RACancelButton";
            this.RACancelButton.Size = new System.Drawing.Size(100, 28);
            this.RACancelButton.TabIndex = 2;
            this.RACancelButton.Text = "Cancel";
            this.RACancelButton.UseVisualStyleBackColor = true;
            this.RACancelButton.Click += new System.EventHandler(this.RACancelButton_Click);
            // 
            // TaskDataTabPage
            // 
            this.TaskDataTabPage.Controls.Add(this.TaskDescriptionPanel);
            this.TaskDataTabPage.Controls.Add(this.MechanicalElectricalInstallationsPanel);
            this.TaskDataTabPage.Controls.Add(this.WorkplaceDescriptionPanel);
            this.TaskDataTabPage.Controls.Add(this.FloorsPanel);
            this.TaskDataTabPage.Controls.Add(this.LightingPanel);
            this.TaskDataTabPage.Controls.Add(this.HeatingPanel);
            this.TaskDataTabPage.AutoScroll = true;
            this.TaskDataTabPage.Location = new System.Drawing.Point(4, 28);
            this.TaskDataTabPage.Name = "TaskDataTabPage";
            this.TaskDataTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.TaskDataTabPage.Size = new System.Drawing.Size(718, 621);
            this.TaskDataTabPage.TabIndex = 0;
            this.TaskDataTabPage.Text = "Task";
            this.TaskDataTabPage.UseVisualStyleBackColor = true;
            // 
            // TaskDescriptionPanel
            // 
            this.TaskDescriptionPanel.Controls.Add(this.TaskDescriptionTextBox);
            this.TaskDescriptionPanel.Controls.Add(this.TaskDescriptionFileTextBox);
            this.TaskDescriptionPanel.Controls.Add(this.TaskDescriptionFileOpenButton);
            this.TaskDescriptionPanel.Controls.Add(this.TaskDescriptionFileAttachButton);
            this.TaskDescriptionPanel.Controls.Add(this.TaskDescriptionFileRemoveButton);
            this.TaskDescriptionPanel.Controls.Add(this.TaskDescription2Label);
            this.TaskDescriptionPanel.Controls.Add(this.TaskDescriptionLabel);
            this.TaskDescriptionPanel.BackColor = System.Drawing.SystemColors.Control;
            this.TaskDescriptionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TaskDescriptionPanel.Location = new System.Drawing.Point(6, 6);
            this.TaskDescriptionPanel.Name = "TaskDescriptionPanel";
            this.TaskDescriptionPanel.Size = new System.Drawing.Size(706, 150);
            this.TaskDescriptionPanel.TabIndex = 0;
            // 
            // TaskDescriptionLabel
            // 
            this.TaskDescriptionLabel.AutoSize = true;
            this.TaskDescriptionLabel.Location = new System.Drawing.Point(3, 3);
            this.TaskDescriptionLabel.Name = "TaskDescriptionLabel";
            this.TaskDescriptionLabel.TabIndex = 0;
            this.TaskDescriptionLabel.Text = "Task Description";
            // 
            // TaskDescription2Label
            // 
            this.TaskDescription2Label.AutoSize = true;
            this.TaskDescription2Label.Location = new System.Drawing.Point(200, 3);
            this.TaskDescription2Label.Name = "TaskDescription2Label";
            this.TaskDescription2Label.TabIndex = 0;
            this.TaskDescription2Label.Text = "(double-click the text to enlarge it)";
            this.TaskDescription2Label.ForeColor = System.Drawing.Color.Gray;
            // 
            // TaskDescriptionTextBox
            // 
            this.TaskDescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TaskDescriptionTextBox.Multiline = true;
            this.TaskDescriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TaskDescriptionTextBox.Location = new System.Drawing.Point(3, 20);
            this.TaskDescriptionTextBox.Name = "TaskDescriptionTextBox";
            this.TaskDescriptionTextBox.Size = new System.Drawing.Size(696, 100);
            this.TaskDescriptionTextBox.TabIndex = 1;
            this.TaskDescriptionTextBox.DoubleClick += new System.EventHandler(this.TaskDescriptionTextBox_DoubleClick);
            // 
            // TaskDescriptionFileTextBox
            // 
            this.TaskDescriptionFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TaskDescriptionFileTextBox.ReadOnly = true;
            this.TaskDescriptionFileTextBox.Location = new System.Drawing.Point(3, 124);
            this.TaskDescriptionFileTextBox.Name = "TaskDescriptionFileTextBox";
            this.TaskDescriptionFileTextBox.Size = new System.Drawing.Size(300, 20);
            this.TaskDescriptionFileTextBox.TabIndex = 1;
            // 
            // TaskDescriptionFileOpenButton
            // 
            this.TaskDescriptionFileOpenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TaskDescriptionFileOpenButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.TaskDescriptionFileOpenButton.Location = new System.Drawing.Point(306, 124);
            this.TaskDescriptionFileOpenButton.Name = "TaskDescriptionFileOpenButton";
            this.TaskDescriptionFileOpenButton.Size = new System.Drawing.Size(20, 20);
            this.TaskDescriptionFileOpenButton.TabIndex = 2;
            this.ToolTip1.SetToolTip(this.TaskDescriptionFileOpenButton, "Open linked file");
            this.TaskDescriptionFileOpenButton.UseVisualStyleBackColor = true;
            this.TaskDescriptionFileOpenButton.Click += new System.EventHandler(this.TaskDescriptionFileOpenButton_Click);
            // 
            // TaskDescriptionFileAttachButton
            // 
            this.TaskDescriptionFileAttachButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TaskDescriptionFileAttachButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.TaskDescriptionFileAttachButton.Location = new System.Drawing.Point(328, 124);
            this.TaskDescriptionFileAttachButton.Name = "TaskDescriptionFileAttachButton";
            this.TaskDescriptionFileAttachButton.Size = new System.Drawing.Size(20, 20);
            this.TaskDescriptionFileAttachButton.TabIndex = 2;
            this.ToolTip1.SetToolTip(this.TaskDescriptionFileAttachButton, "Attach file...");
            this.TaskDescriptionFileAttachButton.UseVisualStyleBackColor = true;
            this.TaskDescriptionFileAttachButton.Click += new System.EventHandler(this.TaskDescriptionFileAttachButton_Click);
            // 
            // TaskDescriptionFileRemoveButton
            // 
            this.TaskDescriptionFileRemoveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TaskDescriptionFileRemoveButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.TaskDescriptionFileRemoveButton.Location = new System.Drawing.Point(350, 124);
            this.TaskDescriptionFileRemoveButton.Name = "TaskDescriptionFileRemoveButton";
            this.TaskDescriptionFileRemoveButton.Size = new System.Drawing.Size(20, 20);
            this.TaskDescriptionFileRemoveButton.TabIndex = 2;
            this.ToolTip1.SetToolTip(this.TaskDescriptionFileRemoveButton, "Remove linked file");
            this.TaskDescriptionFileRemoveButton.UseVisualStyleBackColor = true;
            this.TaskDescriptionFileRemoveButton.Click += new System.EventHandler(this.TaskDescriptionFileRemoveButton_Click);
            // 
            // MechanicalElectricalInstallationsPanel
            // 
            this.MechanicalElectricalInstallationsPanel.Controls.Add(this.MechanicalElectricalInstallationsTextBox);
            this.MechanicalElectricalInstallationsPanel.Controls.Add(this.MechanicalFileTextBox);
            this.MechanicalElectricalInstallationsPanel.Controls.Add(this.MechanicalFileOpenButton);
            this.MechanicalElectricalInstallationsPanel.Controls.Add(this.MechanicalFileAttachButton);
            this.MechanicalElectricalInstallationsPanel.Controls.Add(this.MechanicalFileRemoveButton);
            this.MechanicalElectricalInstallationsPanel.Controls.Add(this.MechanicalElectricalInstallations2Label);
            this.MechanicalElectricalInstallationsPanel.Controls.Add(this.MechanicalElectricalInstallationsLabel);
            this.MechanicalElectricalInstallationsPanel.BackColor = System.Drawing.SystemColors.Control;
            this.MechanicalElectricalInstallationsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.MechanicalElectricalInstallationsPanel.Location = new System.Drawing.Point(6, 158);
            this.MechanicalElectricalInstallationsPanel.Name = "MechanicalElectricalInstallationsPanel";
            this.MechanicalElectricalInstallationsPanel.Size = new System.Drawing.Size(706, 150);
            this.MechanicalElectricalInstallationsPanel.TabIndex = 0;
            // 
            // MechanicalElectricalInstallationsLabel
            // 
            this.MechanicalElectricalInstallationsLabel.AutoSize = true;
            this.MechanicalElectricalInstallationsLabel.Location = new System.Drawing.Point(3, 3);
            this.MechanicalElectricalInstallationsLabel.Name = "MechanicalElectricalInstallationsLabel";
            this.MechanicalElectricalInstallationsLabel.TabIndex = 0;
            this.MechanicalElectricalInstallationsLabel.Text = "Mechanical and Electrical Installations";
            // 
            // MechanicalElectricalInstallations2Label
            // 
            this.MechanicalElectricalInstallations2Label.AutoSize = true;
            this.MechanicalElectricalInstallations2Label.Location = new System.Drawing.Point(200, 3);
            this.MechanicalElectricalInstallations2Label.Name = "MechanicalElectricalInstallations2Label";
            this.MechanicalElectricalInstallations2Label.TabIndex = 0;
            this.MechanicalElectricalInstallations2Label.Text = "(double-click the text to enlarge it)";
            this.MechanicalElectricalInstallations2Label.ForeColor = System.Drawing.Color.Gray;
            // 
            // MechanicalElectricalInstallationsTextBox
            // 
            this.MechanicalElectricalInstallationsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.MechanicalElectricalInstallationsTextBox.Multiline = true;
            this.MechanicalElectricalInstallationsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.MechanicalElectricalInstallationsTextBox.Location = new System.Drawing.Point(3, 20);
            this.MechanicalElectricalInstallationsTextBox.Name = "MechanicalElectricalInstallationsTextBox";
            this.MechanicalElectricalInstallationsTextBox.Size = new System.Drawing.Size(696, 100);
            this.MechanicalElectricalInstallationsTextBox.TabIndex = 1;
            this.MechanicalElectricalInstallationsTextBox.DoubleClick += new System.EventHandler(this.MechanicalElectricalInstallationsTextBox_DoubleClick);
            // 
            // MechanicalFileTextBox
            // 
            this.MechanicalFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MechanicalFileTextBox.ReadOnly = true;
            this.MechanicalFileTextBox.Location = new System.Drawing.Point(3, 124);
            this.MechanicalFileTextBox.Name = "MechanicalFileTextBox";
            this.MechanicalFileTextBox.Size = new System.Drawing.Size(300, 20);
            this.MechanicalFileTextBox.TabIndex = 1;
            // 
            // MechanicalFileOpenButton
            // 
            this.MechanicalFileOpenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MechanicalFileOpenButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.MechanicalFileOpenButton.Location = new System.Drawing.Point(306, 124);
            this.MechanicalFileOpenButton.Name = "MechanicalFileOpenButton";
            this.MechanicalFileOpenButton.Size = new System.Drawing.Size(20, 20);
            this.MechanicalFileOpenButton.TabIndex = 2;
            this.ToolTip1.SetToolTip(this.MechanicalFileOpenButton, "Open linked file");
            this.MechanicalFileOpenButton.UseVisualStyleBackColor = true;
            this.MechanicalFileOpenButton.Click += new System.EventHandler(this.MechanicalFileOpenButton_Click);
            // 
            // MechanicalFileAttachButton
            // 
            this.MechanicalFileAttachButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MechanicalFileAttachButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.MechanicalFileAttachButton.Location = new System.Drawing.Point(328, 124);
            this.MechanicalFileAttachButton.Name = "MechanicalFileAttachButton";
            this.MechanicalFileAttachButton.Size = new System.Drawing.Size(20, 20);
            this.MechanicalFileAttachButton.TabIndex = 2;
            this.ToolTip1.SetToolTip(this.MechanicalFileAttachButton, "Attach file...");
            this.MechanicalFileAttachButton.UseVisualStyleBackColor = true;
            this.MechanicalFileAttachButton.Click += new System.EventHandler(this.MechanicalFileAttachButton_Click);
            // 
            // MechanicalFileRemoveButton
            // 
            this.MechanicalFileRemoveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MechanicalFileRemoveButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.MechanicalFileRemoveButton.Location = new System.Drawing.Point(350, 124);
            this.MechanicalFileRemoveButton.Name = "MechanicalFileRemoveButton";
            this.MechanicalFileRemoveButton.Size = new System.Drawing.Size(20, 20);
            this.MechanicalFileRemoveButton.TabIndex = 2;
            this.ToolTip1.SetToolTip(this.MechanicalFileRemoveButton, "Remove linked file");
            this.MechanicalFileRemoveButton.UseVisualStyleBackColor = true;
            this.MechanicalFileRemoveButton.Click += new System.EventHandler(this.MechanicalFileRemoveButton_Click);
            // 
            // WorkplaceDescriptionPanel
            // 
            this.WorkplaceDescriptionPanel.Controls.Add(this.WorkplaceDescriptionTextBox);
            this.WorkplaceDescriptionPanel.Controls.Add(this.WorkplaceDescriptionLabel);
            this.WorkplaceDescriptionPanel.Location = new System.Drawing.Point(6, 310);
            this.WorkplaceDescriptionPanel.Name = "WorkplaceDescriptionPanel";
            this.WorkplaceDescriptionPanel.Size = new System.Drawing.Size(352, 100);
            this.WorkplaceDescriptionPanel.TabIndex = 0;
            // 
            // WorkplaceDescriptionLabel
            // 
            this.WorkplaceDescriptionLabel.AutoSize = true;
            this.WorkplaceDescriptionLabel.Location = new System.Drawing.Point(3, 3);
            this.WorkplaceDescriptionLabel.Name = "WorkplaceDescriptionLabel";
            this.WorkplaceDescriptionLabel.TabIndex = 0;
            this.WorkplaceDescriptionLabel.Text = "Workplace Description";
            // 
            // WorkplaceDescriptionTextBox
            // 
            this.WorkplaceDescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.WorkplaceDescriptionTextBox.Multiline = true;
            this.WorkplaceDescriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.WorkplaceDescriptionTextBox.Location = new System.Drawing.Point(3, 20);
            this.WorkplaceDescriptionTextBox.Name = "WorkplaceDescriptionTextBox";
            this.WorkplaceDescriptionTextBox.Size = new System.Drawing.Size(344, 76);
            this.WorkplaceDescriptionTextBox.TabIndex = 1;
            // 
            // FloorsPanel
            // 
            this.FloorsPanel.Controls.Add(this.FloorsTextBox);
            this.FloorsPanel.Controls.Add(this.FloorsLabel);
            this.FloorsPanel.Location = new System.Drawing.Point(359, 310);
            this.FloorsPanel.Name = "FloorsPanel";
            this.FloorsPanel.Size = new System.Drawing.Size(352, 100);
            this.FloorsPanel.TabIndex = 0;
            // 
            // FloorsLabel
            // 
            this.FloorsLabel.AutoSize = true;
            this.FloorsLabel.Location = new System.Drawing.Point(3, 3);
            this.FloorsLabel.Name = "FloorsLabel";
            this.FloorsLabel.TabIndex = 0;
            this.FloorsLabel.Text = "Floors";
            // 
            // FloorsTextBox
            // 
            this.FloorsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.FloorsTextBox.Multiline = true;
            this.FloorsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.FloorsTextBox.Location = new System.Drawing.Point(3, 20);
            this.FloorsTextBox.Name = "FloorsTextBox";
            this.FloorsTextBox.Size = new System.Drawing.Size(344, 76);
            this.FloorsTextBox.TabIndex = 1;
            // 
            // LightingPanel
            // 
            this.LightingPanel.Controls.Add(this.LightingTextBox);
            this.LightingPanel.Controls.Add(this.LightingLabel);
            this.LightingPanel.Location = new System.Drawing.Point(6, 411);
            this.LightingPanel.Name = "LightingPanel";
            this.LightingPanel.Size = new System.Drawing.Size(352, 100);
            this.LightingPanel.TabIndex = 0;
            // 
            // LightingLabel
            // 
            this.LightingLabel.AutoSize = true;
            this.LightingLabel.Location = new System.Drawing.Point(3, 3);
            this.LightingLabel.Name = "LightingLabel";
            this.LightingLabel.TabIndex = 0;
            this.LightingLabel.Text = "Lighting";
            // 
            // LightingTextBox
            // 
            this.LightingTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.LightingTextBox.Multiline = true;
            this.LightingTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LightingTextBox.Location = new System.Drawing.Point(3, 20);
            this.LightingTextBox.Name = "LightingTextBox";
            this.LightingTextBox.Size = new System.Drawing.Size(344, 76);
            this.LightingTextBox.TabIndex = 1;
            // 
            // HeatingPanel
            // 
            this.HeatingPanel.Controls.Add(this.HeatingTextBox);
            this.HeatingPanel.Controls.Add(this.HeatingLabel);
            this.HeatingPanel.Location = new System.Drawing.Point(359, 411);
            this.HeatingPanel.Name = "HeatingPanel";
            this.HeatingPanel.Size = new System.Drawing.Size(352, 100);
            this.HeatingPanel.TabIndex = 0;
            // 
            // HeatingLabel
            // 
            this.HeatingLabel.AutoSize = true;
            this.HeatingLabel.Location = new System.Drawing.Point(3, 3);
            this.HeatingLabel.Name = "HeatingLabel";
            this.HeatingLabel.TabIndex = 0;
            this.HeatingLabel.Text = "Heating";
            // 
            // HeatingTextBox
            // 
            this.HeatingTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.HeatingTextBox.Multiline = true;
            this.HeatingTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.HeatingTextBox.Location = new System.Drawing.Point(3, 20);
            this.HeatingTextBox.Name = "HeatingTextBox";
            this.HeatingTextBox.Size = new System.Drawing.Size(344, 76);
            this.HeatingTextBox.TabIndex = 1;
            // 
            // WorkplaceDataTabPage
            // 
            this.WorkplaceDataTabPage.Controls.Add(this.panel18);
            this.WorkplaceDataTabPage.Location = new System.Drawing.Point(4, 28);
            this.WorkplaceDataTabPage.Name = "WorkplaceDataTabPage";
            this.WorkplaceDataTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.WorkplaceDataTabPage.Size = new System.Drawing.Size(718, 621);
            this.WorkplaceDataTabPage.TabIndex = 0;
            this.WorkplaceDataTabPage.Text = "Workplace";
            this.WorkplaceDataTabPage.UseVisualStyleBackColor = true;
            // 
            // panel18
            // 
            this.panel18.AutoScroll = true;
            this.panel18.Controls.Add(this.WorkingEquipmentPanel);
            this.panel18.Controls.Add(this.ElectricalWorkingEquipmentPanel);
            this.panel18.Controls.Add(this.ChemicalAgentsPanel);
            this.panel18.Controls.Add(this.BiologicalAgentsPanel);
            this.panel18.Controls.Add(this.PhysicalFactorsPanel);
            this.panel18.Controls.Add(this.ErgonomicalFactorsPanel);
            this.panel18.Controls.Add(this.SanitaryFacilitiesPanel);
            this.panel18.Controls.Add(this.FirstAidPanel);
            this.panel18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel18.Location = new System.Drawing.Point(3, 3);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(712, 615);
            this.panel18.TabIndex = 0;
            // 
            // WorkingEquipmentPanel
            // 
            this.WorkingEquipmentPanel.Controls.Add(this.WorkingEquipmentTextBox);
            this.WorkingEquipmentPanel.Controls.Add(this.WorkingEquipmentLabel);
            this.WorkingEquipmentPanel.Location = new System.Drawing.Point(3, 3);
            this.WorkingEquipmentPanel.Name = "WorkingEquipmentPanel";
            this.WorkingEquipmentPanel.Size = new System.Drawing.Size(348, 120);
            this.WorkingEquipmentPanel.TabIndex = 0;
            // 
            // WorkingEquipmentLabel
            // 
            this.WorkingEquipmentLabel.AutoSize = true;
            this.WorkingEquipmentLabel.Location = new System.Drawing.Point(3, 3);
            this.WorkingEquipmentLabel.Name = "WorkingEquipmentLabel";
            this.WorkingEquipmentLabel.TabIndex = 0;
            this.WorkingEquipmentLabel.Text = "Working Equipment";
            // 
            // WorkingEquipmentTextBox
            // 
            this.WorkingEquipmentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.WorkingEquipmentTextBox.Multiline = true;
            this.WorkingEquipmentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.WorkingEquipmentTextBox.Location = new System.Drawing.Point(3, 20);
            this.WorkingEquipmentTextBox.Name = "WorkingEquipmentTextBox";
            this.WorkingEquipmentTextBox.Size = new System.Drawing.Size(340, 96);
            this.WorkingEquipmentTextBox.TabIndex = 1;
            // 
            // ElectricalWorkingEquipmentPanel
            // 
            this.ElectricalWorkingEquipmentPanel.Controls.Add(this.ElectricalWorkingEquipmentTextBox);
            this.ElectricalWorkingEquipmentPanel.Controls.Add(this.ElectricalWorkingEquipmentLabel);
            this.ElectricalWorkingEquipmentPanel.Location = new System.Drawing.Point(354, 3);
            this.ElectricalWorkingEquipmentPanel.Name = "ElectricalWorkingEquipmentPanel";
            this.ElectricalWorkingEquipmentPanel.Size = new System.Drawing.Size(348, 120);
            this.ElectricalWorkingEquipmentPanel.TabIndex = 0;
            // 
            // ElectricalWorkingEquipmentLabel
            // 
            this.ElectricalWorkingEquipmentLabel.AutoSize = true;
            this.ElectricalWorkingEquipmentLabel.Location = new System.Drawing.Point(3, 3);
            this.ElectricalWorkingEquipmentLabel.Name = "ElectricalWorkingEquipmentLabel";
            this.ElectricalWorkingEquipmentLabel.TabIndex = 0;
            this.ElectricalWorkingEquipmentLabel.Text = "Electrical Working Equipment";
            // 
            // ElectricalWorkingEquipmentTextBox
            // 
            this.ElectricalWorkingEquipmentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ElectricalWorkingEquipmentTextBox.Multiline = true;
            this.ElectricalWorkingEquipmentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ElectricalWorkingEquipmentTextBox.Location = new System.Drawing.Point(3, 20);
            this.ElectricalWorkingEquipmentTextBox.Name = "ElectricalWorkingEquipmentTextBox";
            this.ElectricalWorkingEquipmentTextBox.Size = new System.Drawing.Size(340, 96);
            this.ElectricalWorkingEquipmentTextBox.TabIndex = 1;
            // 
            // ChemicalAgentsPanel
            // 
            this.ChemicalAgentsPanel.Controls.Add(this.ChemicalAgentsTextBox);
            this.ChemicalAgentsPanel.Controls.Add(this.ChemicalAgentsLabel);
            this.ChemicalAgentsPanel.Location = new System.Drawing.Point(3, 126);
            this.ChemicalAgentsPanel.Name = "ChemicalAgentsPanel";
            this.ChemicalAgentsPanel.Size = new System.Drawing.Size(348, 120);
            this.ChemicalAgentsPanel.TabIndex = 0;
            // 
            // ChemicalAgentsLabel
            // 
            this.ChemicalAgentsLabel.AutoSize = true;
            this.ChemicalAgentsLabel.Location = new System.Drawing.Point(3, 3);
            this.ChemicalAgentsLabel.Name = "ChemicalAgentsLabel";
            this.ChemicalAgentsLabel.TabIndex = 0;
            this.ChemicalAgentsLabel.Text = "Chemical Agents";
            // 
            // ChemicalAgentsTextBox
            // 
            this.ChemicalAgentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ChemicalAgentsTextBox.Multiline = true;
            this.ChemicalAgentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ChemicalAgentsTextBox.Location = new System.Drawing.Point(3, 20);
            this.ChemicalAgentsTextBox.Name = "ChemicalAgentsTextBox";
            this.ChemicalAgentsTextBox.Size = new System.Drawing.Size(340, 96);
            this.ChemicalAgentsTextBox.TabIndex = 1;
            // 
            // BiologicalAgentsPanel
            // 
            this.BiologicalAgentsPanel.Controls.Add(this.BiologicalAgentsTextBox);
            this.BiologicalAgentsPanel.Controls.Add(this.BiologicalAgentsLabel);
            this.BiologicalAgentsPanel.Location = new System.Drawing.Point(354, 126);
            this.BiologicalAgentsPanel.Name = "BiologicalAgentsPanel";
            this.BiologicalAgentsPanel.Size = new System.Drawing.Size(348, 120);
            this.BiologicalAgentsPanel.TabIndex = 0;
            // 
            // BiologicalAgentsLabel
            // 
            this.BiologicalAgentsLabel.AutoSize = true;
            this.BiologicalAgentsLabel.Location = new System.Drawing.Point(3, 3);
            this.BiologicalAgentsLabel.Name = "BiologicalAgentsLabel";
            this.BiologicalAgentsLabel.TabIndex = 0;
            this.BiologicalAgentsLabel.Text = "Biological Agents";
            // 
            // BiologicalAgentsTextBox
            // 
            this.BiologicalAgentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.BiologicalAgentsTextBox.Multiline = true;
            this.BiologicalAgentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.BiologicalAgentsTextBox.Location = new System.Drawing.Point(3, 20);
            this.BiologicalAgentsTextBox.Name = "BiologicalAgentsTextBox";
            this.BiologicalAgentsTextBox.Size = new System.Drawing.Size(340, 96);
            this.BiologicalAgentsTextBox.TabIndex = 1;
            // 
            // PhysicalFactorsPanel
            // 
            this.PhysicalFactorsPanel.Controls.Add(this.PhysicalFactorsTextBox);
            this.PhysicalFactorsPanel.Controls.Add(this.PhysicalFactorsLabel);
            this.PhysicalFactorsPanel.Location = new System.Drawing.Point(3, 249);
            this.PhysicalFactorsPanel.Name = "PhysicalFactorsPanel";
            this.PhysicalFactorsPanel.Size = new System.Drawing.Size(348, 120);
            this.PhysicalFactorsPanel.TabIndex = 0;
            // 
            // PhysicalFactorsLabel
            // 
            this.PhysicalFactorsLabel.AutoSize = true;
            this.PhysicalFactorsLabel.Location = new System.Drawing.Point(3, 3);
            this.PhysicalFactorsLabel.Name = "PhysicalFactorsLabel";
            this.PhysicalFactorsLabel.TabIndex = 0;
            this.PhysicalFactorsLabel.Text = "Physical Factors";
            // 
            // PhysicalFactorsTextBox
            // 
            this.PhysicalFactorsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.PhysicalFactorsTextBox.Multiline = true;
            this.PhysicalFactorsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.PhysicalFactorsTextBox.Location = new System.Drawing.Point(3, 20);
            this.PhysicalFactorsTextBox.Name = "PhysicalFactorsTextBox";
            this.PhysicalFactorsTextBox.Size = new System.Drawing.Size(340, 96);
            this.PhysicalFactorsTextBox.TabIndex = 1;
            // 
            // ErgonomicalFactorsPanel
            // 
            this.ErgonomicalFactorsPanel.Controls.Add(this.ErgonomicalFactorsTextBox);
            this.ErgonomicalFactorsPanel.Controls.Add(this.ErgonomicalFactorsLabel);
            this.ErgonomicalFactorsPanel.Location = new System.Drawing.Point(354, 249);
            this.ErgonomicalFactorsPanel.Name = "ErgonomicalFactorsPanel";
            this.ErgonomicalFactorsPanel.Size = new System.Drawing.Size(348, 120);
            this.ErgonomicalFactorsPanel.TabIndex = 0;
            // 
            // ErgonomicalFactorsLabel
            // 
            this.ErgonomicalFactorsLabel.AutoSize = true;
            this.ErgonomicalFactorsLabel.Location = new System.Drawing.Point(3, 3);
            this.ErgonomicalFactorsLabel.Name = "ErgonomicalFactorsLabel";
            this.ErgonomicalFactorsLabel.TabIndex = 0;
            this.ErgonomicalFactorsLabel.Text = "Ergonomical Factors";
            // 
            // ErgonomicalFactorsTextBox
            // 
            this.ErgonomicalFactorsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ErgonomicalFactorsTextBox.Multiline = true;
            this.ErgonomicalFactorsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ErgonomicalFactorsTextBox.Location = new System.Drawing.Point(3, 20);
            this.ErgonomicalFactorsTextBox.Name = "ErgonomicalFactorsTextBox";
            this.ErgonomicalFactorsTextBox.Size = new System.Drawing.Size(340, 96);
            this.ErgonomicalFactorsTextBox.TabIndex = 1;
            // 
            // SanitaryFacilitiesPanel
            // 
            this.SanitaryFacilitiesPanel.Controls.Add(this.SanitaryFacilitiesTextBox);
            this.SanitaryFacilitiesPanel.Controls.Add(this.SanitaryFacilitiesLabel);
            this.SanitaryFacilitiesPanel.Location = new System.Drawing.Point(3, 372);
            this.SanitaryFacilitiesPanel.Name = "SanitaryFacilitiesPanel";
            this.SanitaryFacilitiesPanel.Size = new System.Drawing.Size(348, 120);
            this.SanitaryFacilitiesPanel.TabIndex = 0;
            // 
            // SanitaryFacilitiesLabel
            // 
            this.SanitaryFacilitiesLabel.AutoSize = true;
            this.SanitaryFacilitiesLabel.Location = new System.Drawing.Point(3, 3);
            this.SanitaryFacilitiesLabel.Name = "SanitaryFacilitiesLabel";
            this.SanitaryFacilitiesLabel.TabIndex = 0;
            this.SanitaryFacilitiesLabel.Text = "Sanitary Facilities";
            // 
            // SanitaryFacilitiesTextBox
            // 
            this.SanitaryFacilitiesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.SanitaryFacilitiesTextBox.Multiline = true;
            this.SanitaryFacilitiesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.SanitaryFacilitiesTextBox.Location = new System.Drawing.Point(3, 20);
            this.SanitaryFacilitiesTextBox.Name = "SanitaryFacilitiesTextBox";
            this.SanitaryFacilitiesTextBox.Size = new System.Drawing.Size(340, 96);
            this.SanitaryFacilitiesTextBox.TabIndex = 1;
            // 
            // FirstAidPanel
            // 
            this.FirstAidPanel.Controls.Add(this.FirstAidTextBox);
            this.FirstAidPanel.Controls.Add(this.FirstAidLabel);
            this.FirstAidPanel.Location = new System.Drawing.Point(354, 372);
            this.FirstAidPanel.Name = "FirstAidPanel";
            this.FirstAidPanel.Size = new System.Drawing.Size(348, 120);
            this.FirstAidPanel.TabIndex = 0;
            // 
            // FirstAidLabel
            // 
            this.FirstAidLabel.AutoSize = true;
            this.FirstAidLabel.Location = new System.Drawing.Point(3, 3);
            this.FirstAidLabel.Name = "FirstAidLabel";
            this.FirstAidLabel.TabIndex = 0;
            this.FirstAidLabel.Text = "First Aid Equipment";
            // 
            // FirstAidTextBox
            // 
            this.FirstAidTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.FirstAidTextBox.Multiline = true;
            this.FirstAidTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.FirstAidTextBox.Location = new System.Drawing.Point(3, 20);
            this.FirstAidTextBox.Name = "FirstAidTextBox";
            this.FirstAidTextBox.Size = new System.Drawing.Size(340, 96);
            this.FirstAidTextBox.TabIndex = 1;
            // 
            // RiskAssessmentTabPage
            // 
            this.RiskAssessmentTabPage.Controls.Add(this.DueDateCalendar);
            this.RiskAssessmentTabPage.Controls.Add(this.AddHazardButton);
            this.RiskAssessmentTabPage.Controls.Add(this.AssessmentBackPanel);
            this.RiskAssessmentTabPage.Controls.Add(this.panel27);
            this.RiskAssessmentTabPage.Location = new System.Drawing.Point(4, 28);
            this.RiskAssessmentTabPage.Name = "RiskAssessmentTabPage";
            this.RiskAssessmentTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.RiskAssessmentTabPage.Size = new System.Drawing.Size(718, 621);
            this.RiskAssessmentTabPage.TabIndex = 0;
            this.RiskAssessmentTabPage.Text = "Risk Assessment";
            this.RiskAssessmentTabPage.UseVisualStyleBackColor = true;
            // 
            // DueDateCalendar
            // 
            this.DueDateCalendar.Location = new System.Drawing.Point(400, 100);
            this.DueDateCalendar.MaxSelectionCount = 1;
            this.DueDateCalendar.Name = "DueDateCalendar";
            this.DueDateCalendar.TabIndex = 3;
            this.DueDateCalendar.Visible = false;
            this.DueDateCalendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.DueDateCalendar_DateSelected);
            // 
            // AddHazardButton
            // 
            this.AddHazardButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.AddHazardButton.Location = new System.Drawing.Point(36, 585);
            this.AddHazardButton.Name = "AddHazardButton";
            this.AddHazardButton.Size = new System.Drawing.Size(28, 28);
            this.AddHazardButton.TabIndex = 2;
            this.AddHazardButton.Text = "+";
            this.ToolTip1.SetToolTip(this.AddHazardButton, "Add Hazard");
            this.AddHazardButton.UseVisualStyleBackColor = true;
            this.AddHazardButton.Click += new System.EventHandler(this.AddHazardButton_Click);
            // 
            // AssessmentBackPanel
            // 
            this.AssessmentBackPanel.AutoScroll = true;
            this.AssessmentBackPanel.BackColor = System.Drawing.Color.White;
            this.AssessmentBackPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AssessmentBackPanel.Location = new System.Drawing.Point(3, 65);
            this.AssessmentBackPanel.Name = "AssessmentBackPanel";
            this.AssessmentBackPanel.Size = new System.Drawing.Size(712, 553);
            this.AssessmentBackPanel.TabIndex = 1;
            this.AssessmentBackPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.AssessmentBackPanel_Scroll);
            // 
            // panel27
            // 
            this.panel27.Controls.Add(this.ColumnSelectLabel);
            this.panel27.Controls.Add(this.aHazardLabel);
            this.panel27.Controls.Add(this.aHazardousFactorsLabel);
            this.panel27.Controls.Add(this.aHazardControlMeasuresLabel);
            this.panel27.Controls.Add(this.aMeasureNameLabel);
            this.panel27.Controls.Add(this.aMeasureImplementedLabel);
            this.panel27.Controls.Add(this.aMeasureDueDateLabel);
            this.panel27.Controls.Add(this.aMeasureCategoryLabel);
            this.panel27.Controls.Add(this.aMeasureResponsibleLabel);
            this.panel27.Controls.Add(this.aMeasureLegislationLabel);
            this.panel27.Controls.Add(this.aMeasureLinkedFileLabel);
            this.panel27.Controls.Add(this.aMeasureCommentsLabel);
            this.panel27.Controls.Add(this.aMeasureDeadlineLabel);
            this.panel27.Controls.Add(this.aRiskEvaluationLabel);
            this.panel27.Controls.Add(this.aEvaluationsPositionNameLabel);
            this.panel27.Controls.Add(this.aEvaluationsInitialLabel);
            this.panel27.Controls.Add(this.aEvaluationsFinalLabel);
            this.panel27.Controls.Add(this.aEvaluationsSeverityLabel);
            this.panel27.Controls.Add(this.aEvaluationsLikelihoodLabel);
            this.panel27.Controls.Add(this.aEvaluationsExposureLabel);
            this.panel27.Controls.Add(this.aEvaluationsRiskLabel);
            this.panel27.Controls.Add(this.aEvaluationsRAObjSeverityLabel);
            this.panel27.Controls.Add(this.aEvaluationsRAObjLikelihoodLabel);
            this.panel27.Controls.Add(this.aEvaluationsRAObjExposureLabel);
            this.panel27.Controls.Add(this.aEvaluationsRAObjectiveLabel);
            this.panel27.Controls.Add(this.aEvaluationsRiskLevelLabel);
            this.panel27.BackColor = System.Drawing.Color.White;
            this.panel27.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel27.Location = new System.Drawing.Point(3, 3);
            this.panel27.Name = "panel27";
            this.panel27.Size = new System.Drawing.Size(712, 62);
            this.panel27.TabIndex = 0;
            // 
            // ColumnSelectLabel
            // 
            this.ColumnSelectLabel.AutoSize = true;
            this.ColumnSelectLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ColumnSelectLabel.Location = new System.Drawing.Point(1090, 3);
            this.ColumnSelectLabel.Name = "ColumnSelectLabel";
            this.ColumnSelectLabel.TabIndex = 1;
            this.ColumnSelectLabel.Text = "Columns...";
            this.ToolTip1.SetToolTip(this.ColumnSelectLabel, "Select the measure columns");
            this.ColumnSelectLabel.Click += new System.EventHandler(this.ColumnSelectLabel_Click);
            // 
            // aHazardLabel
            // 
            this.aHazardLabel.BackColor = System.Drawing.Color.LightGray;
            this.aHazardLabel.Location = new System.Drawing.Point(3, 0);
            this.aHazardLabel.Multiline = true;
            this.aHazardLabel.Name = "aHazardLabel";
            this.aHazardLabel.ReadOnly = true;
            this.aHazardLabel.Size = new System.Drawing.Size(200, 62);
            this.aHazardLabel.TabIndex = 0;
            this.aHazardLabel.TabStop = false;
            this.aHazardLabel.Text = "Hazard";
            this.aHazardLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aHazardousFactorsLabel
            // 
            this.aHazardousFactorsLabel.BackColor = System.Drawing.Color.LightGray;
            this.aHazardousFactorsLabel.Location = new System.Drawing.Point(205, 0);
            this.aHazardousFactorsLabel.Multiline = true;
            this.aHazardousFactorsLabel.Name = "aHazardousFactorsLabel";
            this.aHazardousFactorsLabel.ReadOnly = true;
            this.aHazardousFactorsLabel.Size = new System.Drawing.Size(250, 62);
            this.aHazardousFactorsLabel.TabIndex = 0;
            this.aHazardousFactorsLabel.TabStop = false;
            this.aHazardousFactorsLabel.Text = "Hazardous Factors";
            this.aHazardousFactorsLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aHazardControlMeasuresLabel
            // 
            this.aHazardControlMeasuresLabel.BackColor = System.Drawing.Color.LightGray;
            this.aHazardControlMeasuresLabel.Location = new System.Drawing.Point(457, 0);
            this.aHazardControlMeasuresLabel.Multiline = true;
            this.aHazardControlMeasuresLabel.Name = "aHazardControlMeasuresLabel";
            this.aHazardControlMeasuresLabel.ReadOnly = true;
            this.aHazardControlMeasuresLabel.Size = new System.Drawing.Size(700, 21);
            this.aHazardControlMeasuresLabel.TabIndex = 0;
            this.aHazardControlMeasuresLabel.TabStop = false;
            this.aHazardControlMeasuresLabel.Text = "Control Measures";
            this.aHazardControlMeasuresLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureNameLabel
            // 
            this.aMeasureNameLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureNameLabel.Location = new System.Drawing.Point(457, 21);
            this.aMeasureNameLabel.Multiline = true;
            this.aMeasureNameLabel.Name = "aMeasureNameLabel";
            this.aMeasureNameLabel.ReadOnly = true;
            this.aMeasureNameLabel.Size = new System.Drawing.Size(223, 41);
            this.aMeasureNameLabel.TabIndex = 0;
            this.aMeasureNameLabel.TabStop = false;
            this.aMeasureNameLabel.Text = "Measure";
            this.aMeasureNameLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureImplementedLabel
            // 
            this.aMeasureImplementedLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureImplementedLabel.Location = new System.Drawing.Point(682, 21);
            this.aMeasureImplementedLabel.Multiline = true;
            this.aMeasureImplementedLabel.Name = "aMeasureImplementedLabel";
            this.aMeasureImplementedLabel.ReadOnly = true;
            this.aMeasureImplementedLabel.Size = new System.Drawing.Size(78, 41);
            this.aMeasureImplementedLabel.TabIndex = 0;
            this.aMeasureImplementedLabel.TabStop = false;
            this.aMeasureImplementedLabel.Text = "Implemented";
            this.aMeasureImplementedLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureDueDateLabel
            // 
            this.aMeasureDueDateLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureDueDateLabel.Location = new System.Drawing.Point(762, 21);
            this.aMeasureDueDateLabel.Multiline = true;
            this.aMeasureDueDateLabel.Name = "aMeasureDueDateLabel";
            this.aMeasureDueDateLabel.ReadOnly = true;
            this.aMeasureDueDateLabel.Size = new System.Drawing.Size(88, 41);
            this.aMeasureDueDateLabel.TabIndex = 0;
            this.aMeasureDueDateLabel.TabStop = false;
            this.aMeasureDueDateLabel.Text = "Due Date";
            this.aMeasureDueDateLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureCategoryLabel
            // 
            this.aMeasureCategoryLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureCategoryLabel.Location = new System.Drawing.Point(852, 21);
            this.aMeasureCategoryLabel.Multiline = true;
            this.aMeasureCategoryLabel.Name = "aMeasureCategoryLabel";
            this.aMeasureCategoryLabel.ReadOnly = true;
            this.aMeasureCategoryLabel.Size = new System.Drawing.Size(148, 41);
            this.aMeasureCategoryLabel.TabIndex = 0;
            this.aMeasureCategoryLabel.TabStop = false;
            this.aMeasureCategoryLabel.Text = "Category";
            this.aMeasureCategoryLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureResponsibleLabel
            // 
            this.aMeasureResponsibleLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureResponsibleLabel.Location = new System.Drawing.Point(1002, 21);
            this.aMeasureResponsibleLabel.Multiline = true;
            this.aMeasureResponsibleLabel.Name = "aMeasureResponsibleLabel";
            this.aMeasureResponsibleLabel.ReadOnly = true;
            this.aMeasureResponsibleLabel.Size = new System.Drawing.Size(98, 41);
            this.aMeasureResponsibleLabel.TabIndex = 0;
            this.aMeasureResponsibleLabel.TabStop = false;
            this.aMeasureResponsibleLabel.Text = "Responsible";
            this.aMeasureResponsibleLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureLegislationLabel
            // 
            this.aMeasureLegislationLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureLegislationLabel.Location = new System.Drawing.Point(1102, 21);
            this.aMeasureLegislationLabel.Multiline = true;
            this.aMeasureLegislationLabel.Name = "aMeasureLegislationLabel";
            this.aMeasureLegislationLabel.ReadOnly = true;
            this.aMeasureLegislationLabel.Size = new System.Drawing.Size(98, 41);
            this.aMeasureLegislationLabel.TabIndex = 0;
            this.aMeasureLegislationLabel.TabStop = false;
            this.aMeasureLegislationLabel.Text = "Legislation";
            this.aMeasureLegislationLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureLinkedFileLabel
            // 
            this.aMeasureLinkedFileLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureLinkedFileLabel.Location = new System.Drawing.Point(1202, 21);
            this.aMeasureLinkedFileLabel.Multiline = true;
            this.aMeasureLinkedFileLabel.Name = "aMeasureLinkedFileLabel";
            this.aMeasureLinkedFileLabel.ReadOnly = true;
            this.aMeasureLinkedFileLabel.Size = new System.Drawing.Size(148, 41);
            this.aMeasureLinkedFileLabel.TabIndex = 0;
            this.aMeasureLinkedFileLabel.TabStop = false;
            this.aMeasureLinkedFileLabel.Text = "Linked File";
            this.aMeasureLinkedFileLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureCommentsLabel
            // 
            this.aMeasureCommentsLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureCommentsLabel.Location = new System.Drawing.Point(1352, 21);
            this.aMeasureCommentsLabel.Multiline = true;
            this.aMeasureCommentsLabel.Name = "aMeasureCommentsLabel";
            this.aMeasureCommentsLabel.ReadOnly = true;
            this.aMeasureCommentsLabel.Size = new System.Drawing.Size(148, 41);
            this.aMeasureCommentsLabel.TabIndex = 0;
            this.aMeasureCommentsLabel.TabStop = false;
            this.aMeasureCommentsLabel.Text = "Comments";
            this.aMeasureCommentsLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aMeasureDeadlineLabel
            // 
            this.aMeasureDeadlineLabel.BackColor = System.Drawing.Color.LightGray;
            this.aMeasureDeadlineLabel.Location = new System.Drawing.Point(1502, 21);
            this.aMeasureDeadlineLabel.Multiline = true;
            this.aMeasureDeadlineLabel.Name = "aMeasureDeadlineLabel";
            this.aMeasureDeadlineLabel.ReadOnly = true;
            this.aMeasureDeadlineLabel.Size = new System.Drawing.Size(88, 41);
            this.aMeasureDeadlineLabel.TabIndex = 0;
            this.aMeasureDeadlineLabel.TabStop = false;
            this.aMeasureDeadlineLabel.Text = "Deadline";
            this.aMeasureDeadlineLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.aMeasureDeadlineLabel.Visible = false;
            // 
            // aRiskEvaluationLabel
            // 
            this.aRiskEvaluationLabel.BackColor = System.Drawing.Color.LightGray;
            this.aRiskEvaluationLabel.Location = new System.Drawing.Point(1159, 0);
            this.aRiskEvaluationLabel.Multiline = true;
            this.aRiskEvaluationLabel.Name = "aRiskEvaluationLabel";
            this.aRiskEvaluationLabel.ReadOnly = true;
            this.aRiskEvaluationLabel.Size = new System.Drawing.Size(700, 21);
            this.aRiskEvaluationLabel.TabIndex = 0;
            this.aRiskEvaluationLabel.TabStop = false;
            this.aRiskEvaluationLabel.Text = "Risk Evaluation";
            this.aRiskEvaluationLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsPositionNameLabel
            // 
            this.aEvaluationsPositionNameLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsPositionNameLabel.Location = new System.Drawing.Point(1159, 21);
            this.aEvaluationsPositionNameLabel.Multiline = true;
            this.aEvaluationsPositionNameLabel.Name = "aEvaluationsPositionNameLabel";
            this.aEvaluationsPositionNameLabel.ReadOnly = true;
            this.aEvaluationsPositionNameLabel.Size = new System.Drawing.Size(223, 41);
            this.aEvaluationsPositionNameLabel.TabIndex = 0;
            this.aEvaluationsPositionNameLabel.TabStop = false;
            this.aEvaluationsPositionNameLabel.Text = "Position";
            this.aEvaluationsPositionNameLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsInitialLabel
            // 
            this.aEvaluationsInitialLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsInitialLabel.Location = new System.Drawing.Point(1384, 21);
            this.aEvaluationsInitialLabel.Multiline = true;
            this.aEvaluationsInitialLabel.Name = "aEvaluationsInitialLabel";
            this.aEvaluationsInitialLabel.ReadOnly = true;
            this.aEvaluationsInitialLabel.Size = new System.Drawing.Size(184, 21);
            this.aEvaluationsInitialLabel.TabIndex = 0;
            this.aEvaluationsInitialLabel.TabStop = false;
            this.aEvaluationsInitialLabel.Text = "Initial";
            this.aEvaluationsInitialLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsFinalLabel
            // 
            this.aEvaluationsFinalLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsFinalLabel.Location = new System.Drawing.Point(1570, 21);
            this.aEvaluationsFinalLabel.Multiline = true;
            this.aEvaluationsFinalLabel.Name = "aEvaluationsFinalLabel";
            this.aEvaluationsFinalLabel.ReadOnly = true;
            this.aEvaluationsFinalLabel.Size = new System.Drawing.Size(154, 21);
            this.aEvaluationsFinalLabel.TabIndex = 0;
            this.aEvaluationsFinalLabel.TabStop = false;
            this.aEvaluationsFinalLabel.Text = "Final";
            this.aEvaluationsFinalLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsSeverityLabel
            // 
            this.aEvaluationsSeverityLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsSeverityLabel.Location = new System.Drawing.Point(1384, 42);
            this.aEvaluationsSeverityLabel.Multiline = true;
            this.aEvaluationsSeverityLabel.Name = "aEvaluationsSeverityLabel";
            this.aEvaluationsSeverityLabel.ReadOnly = true;
            this.aEvaluationsSeverityLabel.Size = new System.Drawing.Size(18, 20);
            this.aEvaluationsSeverityLabel.TabIndex = 0;
            this.aEvaluationsSeverityLabel.TabStop = false;
            this.aEvaluationsSeverityLabel.Text = "S";
            this.aEvaluationsSeverityLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsLikelihoodLabel
            // 
            this.aEvaluationsLikelihoodLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsLikelihoodLabel.Location = new System.Drawing.Point(1404, 42);
            this.aEvaluationsLikelihoodLabel.Multiline = true;
            this.aEvaluationsLikelihoodLabel.Name = "aEvaluationsLikelihoodLabel";
            this.aEvaluationsLikelihoodLabel.ReadOnly = true;
            this.aEvaluationsLikelihoodLabel.Size = new System.Drawing.Size(18, 20);
            this.aEvaluationsLikelihoodLabel.TabIndex = 0;
            this.aEvaluationsLikelihoodLabel.TabStop = false;
            this.aEvaluationsLikelihoodLabel.Text = "L";
            this.aEvaluationsLikelihoodLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsExposureLabel
            // 
            this.aEvaluationsExposureLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsExposureLabel.Location = new System.Drawing.Point(1424, 42);
            this.aEvaluationsExposureLabel.Multiline = true;
            this.aEvaluationsExposureLabel.Name = "aEvaluationsExposureLabel";
            this.aEvaluationsExposureLabel.ReadOnly = true;
            this.aEvaluationsExposureLabel.Size = new System.Drawing.Size(18, 20);
            this.aEvaluationsExposureLabel.TabIndex = 0;
            this.aEvaluationsExposureLabel.TabStop = false;
            this.aEvaluationsExposureLabel.Text = "E";
            this.aEvaluationsExposureLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsRiskLabel
            // 
            this.aEvaluationsRiskLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsRiskLabel.Location = new System.Drawing.Point(1444, 42);
            this.aEvaluationsRiskLabel.Multiline = true;
            this.aEvaluationsRiskLabel.Name = "aEvaluationsRiskLabel";
            this.aEvaluationsRiskLabel.ReadOnly = true;
            this.aEvaluationsRiskLabel.Size = new System.Drawing.Size(138, 20);
            this.aEvaluationsRiskLabel.TabIndex = 0;
            this.aEvaluationsRiskLabel.TabStop = false;
            this.aEvaluationsRiskLabel.Text = "Risk";
            this.aEvaluationsRiskLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsRAObjSeverityLabel
            // 
            this.aEvaluationsRAObjSeverityLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsRAObjSeverityLabel.Location = new System.Drawing.Point(1570, 42);
            this.aEvaluationsRAObjSeverityLabel.Multiline = true;
            this.aEvaluationsRAObjSeverityLabel.Name = "aEvaluationsRAObjSeverityLabel";
            this.aEvaluationsRAObjSeverityLabel.ReadOnly = true;
            this.aEvaluationsRAObjSeverityLabel.Size = new System.Drawing.Size(18, 20);
            this.aEvaluationsRAObjSeverityLabel.TabIndex = 0;
            this.aEvaluationsRAObjSeverityLabel.TabStop = false;
            this.aEvaluationsRAObjSeverityLabel.Text = "S";
            this.aEvaluationsRAObjSeverityLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsRAObjLikelihoodLabel
            // 
            this.aEvaluationsRAObjLikelihoodLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsRAObjLikelihoodLabel.Location = new System.Drawing.Point(1590, 42);
            this.aEvaluationsRAObjLikelihoodLabel.Multiline = true;
            this.aEvaluationsRAObjLikelihoodLabel.Name = "aEvaluationsRAObjLikelihoodLabel";
            this.aEvaluationsRAObjLikelihoodLabel.ReadOnly = true;
            this.aEvaluationsRAObjLikelihoodLabel.Size = new System.Drawing.Size(18, 20);
            this.aEvaluationsRAObjLikelihoodLabel.TabIndex = 0;
            this.aEvaluationsRAObjLikelihoodLabel.TabStop = false;
            this.aEvaluationsRAObjLikelihoodLabel.Text = "L";
            this.aEvaluationsRAObjLikelihoodLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsRAObjExposureLabel
            // 
            this.aEvaluationsRAObjExposureLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsRAObjExposureLabel.Location = new System.Drawing.Point(1610, 42);
            this.aEvaluationsRAObjExposureLabel.Multiline = true;
            this.aEvaluationsRAObjExposureLabel.Name = "aEvaluationsRAObjExposureLabel";
            this.aEvaluationsRAObjExposureLabel.ReadOnly = true;
            this.aEvaluationsRAObjExposureLabel.Size = new System.Drawing.Size(18, 20);
            this.aEvaluationsRAObjExposureLabel.TabIndex = 0;
            this.aEvaluationsRAObjExposureLabel.TabStop = false;
            this.aEvaluationsRAObjExposureLabel.Text = "E";
            this.aEvaluationsRAObjExposureLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsRAObjectiveLabel
            // 
            this.aEvaluationsRAObjectiveLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsRAObjectiveLabel.Location = new System.Drawing.Point(1630, 42);
            this.aEvaluationsRAObjectiveLabel.Multiline = true;
            this.aEvaluationsRAObjectiveLabel.Name = "aEvaluationsRAObjectiveLabel";
            this.aEvaluationsRAObjectiveLabel.ReadOnly = true;
            this.aEvaluationsRAObjectiveLabel.Size = new System.Drawing.Size(92, 20);
            this.aEvaluationsRAObjectiveLabel.TabIndex = 0;
            this.aEvaluationsRAObjectiveLabel.TabStop = false;
            this.aEvaluationsRAObjectiveLabel.Text = "Risk";
            this.aEvaluationsRAObjectiveLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // aEvaluationsRiskLevelLabel
            // 
            this.aEvaluationsRiskLevelLabel.BackColor = System.Drawing.Color.LightGray;
            this.aEvaluationsRiskLevelLabel.Location = new System.Drawing.Point(1724, 21);
            this.aEvaluationsRiskLevelLabel.Multiline = true;
            this.aEvaluationsRiskLevelLabel.Name = "aEvaluationsRiskLevelLabel";
            this.aEvaluationsRiskLevelLabel.ReadOnly = true;
            this.aEvaluationsRiskLevelLabel.Size = new System.Drawing.Size(90, 41);
            this.aEvaluationsRiskLevelLabel.TabIndex = 0;
            this.aEvaluationsRiskLevelLabel.TabStop = false;
            this.aEvaluationsRiskLevelLabel.Text = "Risk Level";
            this.aEvaluationsRiskLevelLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.aEvaluationsRiskLevelLabel.Visible = false;
            // 
            // TreeImageList
            // 
            this.TreeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.TreeImageList.Images.Add("Company", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.TreeImageList.Images.Add("System", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.TreeImageList.Images.Add("Subsystem", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.TreeImageList.Images.Add("Section", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.TreeImageList.Images.Add("RA", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.TreeImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // MenuImageList
            // 
            this.MenuImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.MenuImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // LinkedFileImageList
            // 
            this.LinkedFileImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.LinkedFileImageList.Images.Add("Open", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.LinkedFileImageList.Images.Add("Attach", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.LinkedFileImageList.Images.Add("Remove", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.LinkedFileImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // PDFFileImageList
            // 
            this.PDFFileImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.PDFFileImageList.Images.Add("OpenPDF", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.PDFFileImageList.Images.Add("DeleteRevision", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.PDFFileImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ToggleTreeViewImageList
            // 
            this.ToggleTreeViewImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ToggleTreeViewImageList.Images.Add("HideTree", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.ToggleTreeViewImageList.Images.Add("ShowTree", ((System.Drawing.Image)(resources.GetObject("BlankImage"))));
            this.ToggleTreeViewImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ToolTip1
            // 
            // 
            // DataSet1
            // 
            this.DataSet1.DataSetName = "DataSet1";
            this.DataSet1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // CompanyDataBindingSource
            // 
            this.CompanyDataBindingSource.DataMember = "CompanyData";
            this.CompanyDataBindingSource.DataSource = this.DataSet1;
            // 
            // RAHazardsBindingSource
            // 
            this.RAHazardsBindingSource.DataMember = "RAHazards";
            this.RAHazardsBindingSource.DataSource = this.DataSet1;
            // 
            // RAHazardsFactorsBindingSource
            // 
            this.RAHazardsFactorsBindingSource.DataMember = "RAHazardsFactors";
            this.RAHazardsFactorsBindingSource.DataSource = this.DataSet1;
            // 
            // RAHazardsMeasuresImplBindingSource
            // 
            this.RAHazardsMeasuresImplBindingSource.DataMember = "RAHazardsMeasuresImpl";
            this.RAHazardsMeasuresImplBindingSource.DataSource = this.DataSet1;
            // 
            // RAHazardsMeasuresPendBindingSource
            // 
            this.RAHazardsMeasuresPendBindingSource.DataMember = "RAHazardsMeasuresPend";
            this.RAHazardsMeasuresPendBindingSource.DataSource = this.DataSet1;
            // 
            // RATaskGenRiskBindingSource
            // 
            this.RATaskGenRiskBindingSource.DataMember = "RATaskGenRisk";
            this.RATaskGenRiskBindingSource.DataSource = this.DataSet1;
            // 
            // RARiskEvaluationsBindingSource
            // 
            this.RARiskEvaluationsBindingSource.DataMember = "RARiskEvaluations";
            this.RARiskEvaluationsBindingSource.DataSource = this.DataSet1;
            // 
            // reportViewer1
            // 
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            reportDataSource1.Name = "CompanyData";
            reportDataSource1.Value = this.CompanyDataBindingSource;
            reportDataSource2.Name = "RAHazards";
            reportDataSource2.Value = this.RAHazardsBindingSource;
            reportDataSource3.Name = "RAHazardsFactors";
            reportDataSource3.Value = this.RAHazardsFactorsBindingSource;
            reportDataSource4.Name = "RAHazardsMeasuresImpl";
            reportDataSource4.Value = this.RAHazardsMeasuresImplBindingSource;
            reportDataSource5.Name = "RAHazardsMeasuresPend";
            reportDataSource5.Value = this.RAHazardsMeasuresPendBindingSource;
            reportDataSource6.Name = "RATaskGenRisk";
            reportDataSource6.Value = this.RATaskGenRiskBindingSource;
            reportDataSource7.Name = "RARiskEvaluations";
            reportDataSource7.Value = this.RARiskEvaluationsBindingSource;
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource1);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource2);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource3);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource4);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource5);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource6);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource7);
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(892, 392);
            this.reportViewer1.TabIndex = 3;
            this.reportViewer1.Visible = false;
            // 
            // CompanyDataTableAdapter
            // 
            this.CompanyDataTableAdapter.ClearBeforeFill = true;
            // 
            // RAHazardsTableAdapter
            // 
            this.RAHazardsTableAdapter.ClearBeforeFill = true;
            // 
            // RAHazardsFactorsTableAdapter
            // 
            this.RAHazardsFactorsTableAdapter.ClearBeforeFill = true;
            // 
            // RAHazardsMeasuresImplTableAdapter
            // 
            this.RAHazardsMeasuresImplTableAdapter.ClearBeforeFill = true;
            // 
            // RAHazardsMeasuresPendTableAdapter
            // 
            this.RAHazardsMeasuresPendTableAdapter.ClearBeforeFill = true;
            // 
            // RATaskGenRiskTableAdapter
            // 
            this.RATaskGenRiskTableAdapter.ClearBeforeFill = true;
            // 
            // RARiskEvaluationsTableAdapter
            // 
            this.RARiskEvaluationsTableAdapter.ClearBeforeFill = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.reportViewer1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuToolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RAM";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackgroundLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HistoryDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyDataBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAHazardsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAHazardsFactorsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAHazardsMeasuresImplBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAHazardsMeasuresPendBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RATaskGenRiskBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RARiskEvaluationsBindingSource)).EndInit();
            this.panel27.ResumeLayout(false);
            this.FirstAidPanel.ResumeLayout(false);
            this.SanitaryFacilitiesPanel.ResumeLayout(false);
            this.ErgonomicalFactorsPanel.ResumeLayout(false);
            this.PhysicalFactorsPanel.ResumeLayout(false);
            this.BiologicalAgentsPanel.ResumeLayout(false);
            this.ChemicalAgentsPanel.ResumeLayout(false);
            this.ElectricalWorkingEquipmentPanel.ResumeLayout(false);
            this.WorkingEquipmentPanel.ResumeLayout(false);
            this.panel18.ResumeLayout(false);
            this.HeatingPanel.ResumeLayout(false);
            this.LightingPanel.ResumeLayout(false);
            this.FloorsPanel.ResumeLayout(false);
            this.WorkplaceDescriptionPanel.ResumeLayout(false);
            this.MechanicalElectricalInstallationsPanel.ResumeLayout(false);
            this.TaskDescriptionPanel.ResumeLayout(false);
            this.HistoryPanel.ResumeLayout(false);
            this.NoOfEmployeesPanel.ResumeLayout(false);
            this.ShiftPanel.ResumeLayout(false);
            this.SectionResponsibilityPanel.ResumeLayout(false);
            this.TaskPanel.ResumeLayout(false);
            this.ApprovedByPanel.ResumeLayout(false);
            this.PreparedByPanel.ResumeLayout(false);
            this.TaskGeneralRiskPanel.ResumeLayout(false);
            this.NextRevisionDatePanel.ResumeLayout(false);
            this.RevisionDatePanel.ResumeLayout(false);
            this.RevisionNumPanel.ResumeLayout(false);
            this.RiskAssessmentTabPage.ResumeLayout(false);
            this.WorkplaceDataTabPage.ResumeLayout(false);
            this.TaskDataTabPage.ResumeLayout(false);
            this.RAInformationDataTabPage.ResumeLayout(false);
            this.RATabControl.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.menuToolStrip.ResumeLayout(false);
            this.menuToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void ReadLangFile()
        {
            bool addedNewLanguage = false;
            bool addedNewLanguageOrig = false;
            var DicNewLabels = new Dictionary<string, string>();
            var DicNewMessages = new Dictionary<string, string>();
            var DicNewLanguages = new Dictionary<string, string>();

            var DicOldLabels = new Dictionary<string, string>();
            var DicOldMessages = new Dictionary<string, string>();
            var DicOldLanguages = new Dictionary<string, string>();

            FileInfo fi = new FileInfo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "chg.lng"));
            if ((fi != null) && fi.Exists)
            {
                FileInfo fiNew = new FileInfo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"));

                if ((fiNew != null) && fiNew.Exists && (fiNew.LastWriteTime != fi.LastWriteTime))
                {
                    addedNewLanguage = true;

                    string lngText = string.Empty;
                    using (FileStream stream = File.Open(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "chg.lng"), FileMode.Open))
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            lngText = reader.ReadToEnd();

                            if (lngText.Length > 0)
                            {
                                short iReadLNG = 0;
                                foreach (string line in lngText.Split((char)10))
                                {
                                    string tline = line.Trim();
                                    if (!tline.StartsWith("*") && tline != "")
                                    {
                                        if (tline == "[LANGUAGES]")
                                        {
                                            iReadLNG = 1;
                                            continue;
                                        }
                                        else if (tline == "[LABELS]")
                                        {
                                            iReadLNG = 2;
                                            continue;
                                        }
                                        else if (tline == "[MESSAGES]")
                                        {
                                            iReadLNG = 3;
                                            continue;
                                        }
                                        else
                                        {
                                            string[] props = tline.Split((char)61);
                                            if (props.Length >= 2)
                                            {
                                                try
                                                {
                                                    if (iReadLNG == 1)
                                                        DicNewLabels.Add(props[0], tline);
                                                    else
                                                    {
                                                        if (iReadLNG == 2)
                                                            DicNewMessages.Add(props[0], tline);
                                                        else
                                                            DicNewLanguages.Add(props[0], tline);
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    FileInfo fiOrig = new FileInfo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "orig.lng"));

                    if ((fiOrig != null) && fiOrig.Exists)
                    {
                        addedNewLanguageOrig = true;
                        string lngTextOrig = string.Empty;

                        using (FileStream streamOrig = File.Open(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "orig.lng"), FileMode.Open))
                        {
                            using (StreamReader reader = new StreamReader(streamOrig))
                            {
                                lngTextOrig = reader.ReadToEnd();

                                if (lngTextOrig.Length > 0)
                                {
                                    short iReadLNG = 0;
                                    foreach (string line in lngTextOrig.Split((char)10))
                                    {
                                        string tline = line.Trim();
                                        if (!tline.StartsWith("*") && tline != "")
                                        {
                                            if (tline == "[LANGUAGES]")
                                            {
                                                iReadLNG = 1;
                                                continue;
                                            }
                                            else if (tline == "[LABELS]")
                                            {
                                                iReadLNG = 2;
                                                continue;
                                            }
                                            else if (tline == "[MESSAGES]")
                                            {
                                                iReadLNG = 3;
                                                continue;
                                            }
                                            else
                                            {
                                                string[] props = tline.Split((char)61);
                                                if (props.Length >= 2)
                                                {
                                                    try
                                                    {
                                                        if (iReadLNG == 1)
                                                            DicOldLabels.Add(props[0], tline);
                                                        else
                                                        {
                                                            if (iReadLNG == 2)
                                                                DicOldMessages.Add(props[0], tline);
                                                            else
                                                                DicOldLanguages.Add(props[0], tline);
                                                        }
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            string lngTexts = string.Empty;
            using (FileStream stream = File.Open(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"), FileMode.Open))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    lngTexts = reader.ReadToEnd();
                }
            }

            Collection<RAMTypes.LanguageType> languages = null;
            if (DBHandler.isConnectedToDB())
            {
                languages = DBHandler.readLanguages(Globals.CurrentLanguage,false);
            }
            if (lngTexts.Length > 0)
            {
                Globals.ApplicationLabels.Clear();
                Globals.ApplicationMessages.Clear();
                Globals.AllLangs.Clear();
                bool addedLang = false;
                int langIndex = 0;
                bool inLabels = false;
                string newText = "";
                bool wasNew = false;
                string label = "";
                bool add = false;
                short langsRead = 0;
                foreach (string line in lngTexts.Split((char)10))
                {
                    label = "";
                    string tline = line.Trim();
                    if (tline.StartsWith("*") || tline == "")
                    {
                        if (addedLang && tline == "")
                            add = true;
                        else
                            newText = newText + tline + "\n";
                    }
                    if ((!tline.StartsWith("*") && tline != "") || add)
                    {
                        if (tline == "[LANGUAGES]")
                        {
                            addedLang = true;
                            newText = newText + tline + "\n";
                        }
                        else if (tline == "[LABELS]")
                        {
                            addedLang = false;
                            inLabels = true;
                            newText = newText + tline + "\n";
                        }
                        else
                        {
                            if (tline == "[MESSAGES]")
                            {
                                if (inLabels)
                                {
                                    inLabels = false;
                                }
                                newText = newText + tline + "\n";
                            }
                            else
                            {
                                string[] props = tline.Split((char)61);
                                if (props.Length < 2 && !add)
                                    newText = newText + tline + "\n";
                                else
                                {
                                    try
                                    {
                                        if (add)
                                        {
                                            int num = 0;
                                            foreach (var item in DicNewLabels)
                                            {
                                                if (num >= langsRead)
                                                {
                                                    newText = newText + DicNewLabels[item.Key] + "\n";
                                                    var propsi = DicNewLabels[item.Key].Split((char)61);
                                                    if (propsi.Length > 1)
                                                        label = propsi[1];
                                                    else
                                                        label = "";

                                                    AddLangToMenu(item.Key, label, languages, ref langIndex);
                                                    wasNew = true;
                                                }
                                                num++;
                                            }
                                            newText = newText + tline + "\n";
                                            add = false;
                                            continue;
                                        }
                                        label = props[1];

                                        if (addedLang)
                                        {
                                            langsRead++;

                                            if (addedNewLanguage)
                                            {
                                                if (addedNewLanguageOrig && DicNewLabels.ContainsKey(props[0]) && DicOldLabels.ContainsKey(props[0]) && DicNewLabels[props[0]] != DicOldLabels[props[0]] && tline != DicNewLabels[props[0]])
                                                {
                                                    var propsi = DicNewLabels[props[0]].Split((char)61);
                                                    if (propsi.Length > 1)
                                                        label = propsi[1];
                                                    else
                                                        label = "";
                                                    newText = newText + DicNewLabels[props[0]] + "\n";
                                                    wasNew = true;
                                                }
                                                else
                                                    newText = newText + tline + "\n";
                                            }

                                            AddLangToMenu(props[0], label, languages, ref langIndex);
                                        }
                                        else if (inLabels)
                                        {
                                            if (addedNewLanguage)
                                            {
                                                if (addedNewLanguageOrig && DicNewMessages.ContainsKey(props[0]) && DicOldMessages.ContainsKey(props[0]) && DicNewMessages[props[0]] != DicOldMessages[props[0]] && tline != DicNewMessages[props[0]])
                                                {
                                                    var propsi = DicNewMessages[props[0]].Split((char)61);
                                                    if (propsi.Length > 1)
                                                        label = propsi[1];
                                                    else
                                                        label = "";
                                                    newText = newText + DicNewMessages[props[0]] + "\n";
                                                    wasNew = true;
                                                }
                                                else
                                                    newText = newText + tline + "\n";

                                            }

                                            Globals.ApplicationLabels.Add(props[0].Trim(), label.Trim());
                                        }
                                        else
                                        {
                                            if (addedNewLanguage)
                                            {
                                                if (addedNewLanguageOrig && DicNewLanguages.ContainsKey(props[0]) && DicOldLanguages.ContainsKey(props[0]) && DicNewLanguages[props[0]] != DicOldLanguages[props[0]] && tline != DicNewLanguages[props[0]])
                                                {
                                                    var propsi = DicNewLanguages[props[0]].Split((char)61);
                                                    if (propsi.Length > 1)
                                                        label = propsi[1];
                                                    else
                                                        label = "";
                                                    newText = newText + DicNewLanguages[props[0]] + "\n";
                                                    wasNew = true;
                                                }
                                                else
                                                    newText = newText + tline + "\n";

                                            }

                                            Globals.ApplicationMessages.Add(props[0].Trim(), label.Trim());
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }

                if (Globals.CurrentLanguage != "ENG")
                {
                    Collection<RAMTypes.LanguageType> newLangs = new Collection<RAMTypes.LanguageType>();
                    var dictInternalLabelsENG = new Dictionary<string, string>();
                    var dictInternalMessagesENG = new Dictionary<string, string>();
                    ReadLangFile("ENG", out newLangs, out dictInternalLabelsENG, out dictInternalMessagesENG);
                    bool addedNewLangMenu = false;
                    bool addedNewLS = false;
                    bool addedNewMS = false;

                    foreach (var lang in newLangs)
                    {
                        bool wasIn = false;
                        foreach (var langold in Globals.AllLangs)
                        {
                            if (langold.Code == lang.Code)
                            {
                                wasIn = true;
                                break;
                            }
                        }
                        if (!wasIn)
                        {
                            addedNewLangMenu = true;
                            wasNew = true;
                            break;
                        }
                    }
                    foreach (var dpair in dictInternalLabelsENG)
                    {
                        if (!Globals.ApplicationLabels.ContainsKey(dpair.Key))
                        {
                            addedNewLS = true;
                            wasNew = true;
                            break;
                        }
                    }
                    foreach (var dpair in dictInternalMessagesENG)
                    {
                        if (!Globals.ApplicationMessages.ContainsKey(dpair.Key))
                        {
                            addedNewMS = true;
                            wasNew = true;
                            break;
                        }
                    }

                    if (addedNewLangMenu || addedNewLS || addedNewMS)
                    {
                        string lngTextsNew = string.Empty;
                        using (FileStream stream = File.Open(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", "ENG" + ".lng"), FileMode.Open))
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                lngTextsNew = reader.ReadToEnd();
                            }
                        }

                        if (lngTextsNew.Length > 0)
                        {
                            var lngLinesENG = lngTextsNew.Split((char)10);
                            newText = "";
                            short iReadLabels = 0;
                            foreach (string line in lngLinesENG)
                            {
                                label = "";
                                string tline = line.Trim();
                                if (tline.StartsWith("*") || tline.StartsWith("[") || tline == "")
                                {
                                    newText = newText + tline + "\n";
                                    if (tline == "[LANGUAGES]")
                                        iReadLabels = 1;
                                    else if (tline == "[LABELS]")
                                        iReadLabels = 2;
                                    else if (tline == "[MESSAGES]")
                                        iReadLabels = 3;
                                }
                                else
                                {
                                    var props = tline.Split((char)61);
                                    if (addedNewLangMenu && iReadLabels == 1)
                                    {
                                        bool foundNameLang = false;
                                        string nameLang = "";
                                        foreach (var langold in Globals.AllLangs)
                                        {//Search translated
                                            if (props[0] == langold.Code)
                                            {
                                                foundNameLang = true;
                                                nameLang = langold.Name + "," + langold.FlagFile;
                                                break;
                                            }
                                        }
                                        if (foundNameLang)
                                        {
                                            newText = newText + props[0] + "=" + nameLang + "\n";
                                            continue;
                                        }
                                    }
                                    if (addedNewLS && iReadLabels == 2)
                                    {
                                        if (Globals.ApplicationLabels.ContainsKey(props[0]))
                                        {//Search translated
                                            newText = newText + props[0] + "=" + Globals.ApplicationLabels[props[0]] + "\n";
                                            continue;
                                        }
                                    }
                                    if (addedNewMS && iReadLabels == 3)
                                    {
                                        if (Globals.ApplicationMessages.ContainsKey(props[0]))
                                        {//Search translated
                                            newText = newText + props[0] + "=" + Globals.ApplicationMessages[props[0]] + "\n";
                                            continue;
                                        }
                                    }

                                    newText = newText + tline + "\n";
                                }
                            }
                        }
                    }
                }

                if (addedNewLanguage)
                {
                    //Make backup only if file changed
                    File.Copy(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"), Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "orig.lng"), true);
                }

                if (wasNew)
                {
                    File.WriteAllText(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"), newText);
                    File.Copy(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"), Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "chg.lng"), true);
                }

                if (addedNewLanguage)
                {
                    FileInfo fiNew = new FileInfo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"));
                    File.SetLastWriteTime(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "chg.lng"), fiNew.LastWriteTime);

                }

            }
        }

        private bool InsertHazards()
        {
            bool ENGok = false;
            bool GREok = false;
            bool ROMok = false;
            bool ALBok = false;
            for (int i = 0; i < Globals.AllLangs.Count; i++)
            {
                if (Globals.AllLangs[i].Code == "ENG") 
                    ENGok = true;
                else if (Globals.AllLangs[i].Code == "GRE")
                    GREok = true; 
                else if (Globals.AllLangs[i].Code == "ROM")
                    ROMok = true; 
                else if (Globals.AllLangs[i].Code == "ALB")
                    ALBok = true; 
            }

            int id=0;
            bool success = true;
            List<string> hazards = new List<string>(RAM.Properties.Resources.Hazards.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            foreach (var hazard in hazards)
            {
                if (hazard.Length > 0)
                {
                    List<string> hDatas = new List<string>(hazard.Split('\t'));
                    if (ENGok)
                    {
                        if (success)
                            success = DBHandler.insertHazard(Convert.ToInt32(hDatas[0]), "ENG", hDatas[1], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (GREok)
                    {
                        if (success)
                            success = DBHandler.insertHazard(Convert.ToInt32(hDatas[0]), "GRE", hDatas[2], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ALBok)
                    {
                        if (success)
                            success = DBHandler.insertHazard(Convert.ToInt32(hDatas[0]), "ALB", hDatas[3], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ROMok)
                    {
                        if (success)
                            success = DBHandler.insertHazard(Convert.ToInt32(hDatas[0]), "ROM", hDatas[4], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                }
            }

            if (!success)
                return false;

            List<string> factors = new List<string>(RAM.Properties.Resources.Factors.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            for (int i = 0; i < factors.Count(); i++)
            {
                if (factors[i].Length > 0)
                {
                    List<string> hDatas = new List<string>(factors[i].Split('\t'));
                    if (ENGok)
                    {
                        if (success)
                            success = DBHandler.insertHazardFactor(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ENG", hDatas[2], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (GREok)
                    {
                        if (success)
                            success = DBHandler.insertHazardFactor(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "GRE", hDatas[3], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ALBok)
                    {
                        if (success)
                            success = DBHandler.insertHazardFactor(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ALB", hDatas[4], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ROMok)
                    {
                        if (success)
                            success = DBHandler.insertHazardFactor(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ROM", hDatas[5], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                }

                if (i % 30 == 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                }
            }

            if (!success)
                return false;

            List<string> measures = new List<string>(RAM.Properties.Resources.Measures.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            for (int i = 0; i < measures.Count(); i++)
            {
                if (measures[i].Length > 0)
                {
                    List<string> hDatas = new List<string>(measures[i].Split('\t'));
                    if (ENGok)
                    {
                        if (success)
                            success = DBHandler.insertHazardMeasure(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ENG", hDatas[2], -1, "", out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (GREok)
                    {
                        if (success)
                            success = DBHandler.insertHazardMeasure(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "GRE", hDatas[3], -1, "", out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ALBok)
                    {
                        if (success)
                            success = DBHandler.insertHazardMeasure(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ALB", hDatas[4], -1, "", out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ROMok)
                    {
                        if (success)
                            success = DBHandler.insertHazardMeasure(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ROM", hDatas[5], -1, "", out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                }

                if (i % 30 == 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                }
            }

            return success;
        }

        private bool InsertMethodology()
        {
            int id;
            int lastModified;
            bool success = true;
            List<string> severities;
            if (Globals.MethodologyParameters == 2)
               severities = new List<string>(RAM.Properties.Resources.Severity.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            else
                severities = new List<string>(RAM.Properties.Resources.Severity3.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            severities.ForEach(severity =>
            {
                if (severity.Length > 0)
                {
                    var aseprity = new List<string>(severity.Split('\t'));
                    for (int i = 0; i < Globals.AllLangs.Count; i++)
                    {
                        if ((Globals.AllLangs[i].Code == aseprity[0]) & success)
                        {
                            success = DBHandler.insertSeverity(Convert.ToInt32(aseprity[3]), aseprity[0], aseprity[2], aseprity[1], out id, out lastModified) == RAMTypes.RecordUpdateStateType.Successful;
                            break;
                        }
                    }
                }
            });

            List<string> likelihoods;
            if (Globals.MethodologyParameters == 2)
                likelihoods = new List<string>(RAM.Properties.Resources.Likelihood.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            else
                likelihoods = new List<string>(RAM.Properties.Resources.Likelihood3.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            likelihoods.ForEach(lhood =>
            {
                if (lhood.Length > 0)
                {
                    var hLike = new List<string>(lhood.Split('\t'));
                    for (int i = 0; i < Globals.AllLangs.Count; i++)
                    {
                        if ((Globals.AllLangs[i].Code == hLike[0]) & success)
                        {
                            success = DBHandler.insertLikelihood(Convert.ToInt32(hLike[3]), hLike[0], hLike[2], hLike[1], out id, out lastModified) == RAMTypes.RecordUpdateStateType.Successful;
                            break;
                        }
                    }
                }
            });

            List<string> exposures;
            if (Globals.MethodologyParameters == 2)
                exposures = new List<string>(RAM.Properties.Resources.Exposure.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            else
                exposures = new List<string>(RAM.Properties.Resources.Exposure3.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            exposures.ForEach(rExp =>
            {
                if (rExp.Length > 0)
                {
                    var hExps = new List<string>(rExp.Split('\t'));
                    for (int i = 0; i < Globals.AllLangs.Count; i++)
                    {
                        if ((Globals.AllLangs[i].Code == hExps[0]) & success)
                        {
                            success = DBHandler.insertExposure(Convert.ToInt32(hExps[3]), hExps[0], hExps[2], hExps[1], out id, out lastModified) == RAMTypes.RecordUpdateStateType.Successful;
                            break;
                        }
                    }
                }
            });

            Collection<RAMTypes.RiskRatingRangeType> fromTo = new Collection<RAMTypes.RiskRatingRangeType>();
            List<string> ratings;

            if (Globals.MethodologyParameters == 2)
                ratings = new List<string>(RAM.Properties.Resources.RiskRating.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            else
                ratings = new List<string>(RAM.Properties.Resources.RiskRating3.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            ratings.ForEach(rating =>
            {
                if (rating.Length > 0)
                {
                    var hRating = new List<string>(rating.Split('\t'));
                    for (int i = 0; i < Globals.AllLangs.Count; i++)
                    {
                        if ((Globals.AllLangs[i].Code == hRating[0]) & success)
                        {
                            success = DBHandler.insertRiskRating(hRating[0], Convert.ToInt32(hRating[1]), Convert.ToInt32(hRating[4]), Convert.ToInt32(hRating[5]), hRating[3], Convert.ToInt32(hRating[6]), hRating[2], out id, out lastModified) == RAMTypes.RecordUpdateStateType.Successful;
                            fromTo.Add(new RAMTypes.RiskRatingRangeType(Convert.ToInt32(hRating[4]), Convert.ToInt32(hRating[5]), Convert.ToInt32(hRating[1])));
                        }
                    }
                }

            });

            if (success && Globals.MethodologyParameters == 2)
            {
                DBHandler.calculateRiskResults(fromTo, Globals.CurrentLanguage);
            }

            return success;
        }

        private void LoadSubreport(string reportName)
        {
            //http://stackoverflow.com/questions/26156910/, http://stackoverflow.com/questions/24798260/
            string text = "";
            using (Stream verplan = assembly.GetManifestResourceStream("RAM." + reportName + ".rdlc"))
            using (StreamReader readerbl1 = new StreamReader(verplan))
            {
                text = readerbl1.ReadToEnd();
            }

            StringReader sr = new StringReader(text);
            reportViewer1.LocalReport.LoadSubreportDefinition(reportName, sr);
            sr.Close();
        }


    }
}
