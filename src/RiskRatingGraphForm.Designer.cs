namespace RAM
{
    partial class RiskRatingGraphForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TasksCloseButton = new System.Windows.Forms.Button();
            this.SeverityLabel = new System.Windows.Forms.Label();
            this.LikelihoodLabel = new System.Windows.Forms.Label();
            this.RiskLevelComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // TasksCloseButton
            // 
            this.TasksCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TasksCloseButton.AutoSize = true;
            this.TasksCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.TasksCloseButton.Location = new System.Drawing.Point(247, 220);
            this.TasksCloseButton.Name = "TasksCloseButton";
            this.TasksCloseButton.Size = new System.Drawing.Size(118, 29);
            this.TasksCloseButton.TabIndex = 5;
            this.TasksCloseButton.Text = "Close";
            this.TasksCloseButton.UseVisualStyleBackColor = true;
            // 
            // SeverityLabel
            // 
            this.SeverityLabel.AutoSize = true;
            this.SeverityLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.SeverityLabel.Location = new System.Drawing.Point(244, 9);
            this.SeverityLabel.Name = "SeverityLabel";
            this.SeverityLabel.Size = new System.Drawing.Size(53, 13);
            this.SeverityLabel.TabIndex = 6;
            this.SeverityLabel.Text = "Severity";
            // 
            // LikelihoodLabel
            // 
            this.LikelihoodLabel.AutoSize = true;
            this.LikelihoodLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.LikelihoodLabel.Location = new System.Drawing.Point(12, 152);
            this.LikelihoodLabel.Name = "LikelihoodLabel";
            this.LikelihoodLabel.Size = new System.Drawing.Size(65, 13);
            this.LikelihoodLabel.TabIndex = 7;
            this.LikelihoodLabel.Text = "Likelihood";
            this.LikelihoodLabel.Visible = false;
            // 
            // RiskLevelComboBox
            // 
            this.RiskLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RiskLevelComboBox.FormattingEnabled = true;
            this.RiskLevelComboBox.Location = new System.Drawing.Point(262, 120);
            this.RiskLevelComboBox.Name = "RiskLevelComboBox";
            this.RiskLevelComboBox.Size = new System.Drawing.Size(121, 21);
            this.RiskLevelComboBox.TabIndex = 14;
            this.RiskLevelComboBox.Visible = false;
            this.RiskLevelComboBox.SelectedIndexChanged += new System.EventHandler(this.RiskLevelComboBox_SelectedIndexChanged);
            this.RiskLevelComboBox.Leave += new System.EventHandler(this.RiskLevelComboBox_Leave);
            // 
            // RiskRatingGraphForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 261);
            this.Controls.Add(this.RiskLevelComboBox);
            this.Controls.Add(this.LikelihoodLabel);
            this.Controls.Add(this.SeverityLabel);
            this.Controls.Add(this.TasksCloseButton);
            this.Name = "RiskRatingGraphForm";
            this.Text = "Risk Rating Graph";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RiskRatingGraphForm_FormClosing);
            this.Load += new System.EventHandler(this.Tasks_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.RiskRatingGraphForm_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button TasksCloseButton;
        private System.Windows.Forms.Label SeverityLabel;
        private System.Windows.Forms.Label LikelihoodLabel;
        private System.Windows.Forms.ComboBox RiskLevelComboBox;


    }
}
