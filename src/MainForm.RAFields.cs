/*
 * Manages the risk-assessment part of the main form, which covers the company structure tree, the
 * dialogs for master lists and the risk-assessment (RA) header fields. Tree clicks set the shared
 * selectedNode and adjust that node's context menu to the user's access rights. Drag and drop
 * moves a node under a new parent in the database. InitializeRAFields and FillRAFields load the
 * form fields. InsertRA and UpdateRA read the fields back, check them with CheckRARequiredFields
 * and write them through DBHandler. Four pieces of form state connect these steps: currentRAId,
 * currentRALastModified, raChangesExist and registerRAChanges. On close, column widths and user
 * preferences are saved to the application's config file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Configuration;
using Microsoft.Reporting.WinForms;
using static RAM.RAMTypes;

namespace RAM {
    public partial class MainForm : Form {

        // System tree events

        private void CompanyTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            // A click on the indent area (the expand/collapse glyph zone) toggles the node, and
            // the click then goes on to select the node as normal.
            if (e.Node.TreeView.HitTest(e.Location).Location == TreeViewHitTestLocations.Indent) {
                if (e.Node.IsExpanded) {
                    e.Node.Collapse();
                } else {
                    e.Node.Expand();
                }
            }

            // The node is selected by hand, and the click handler is what sets the shared
            // selectedNode field. Later operations such as InsertRA, UpdateRA and GetRAFieldValues
            // read that field.
            CompanyTree.SelectedNode = e.Node;
            selectedNode = CompanyTree.SelectedNode;

            // Access defaults to granted when no numeric structure id can be parsed from the tag.
            // The access check is only made when a tag yields an int.
            bool currentUserHasAccessToSelectedNode = true;
            // RA node tags have the form "id_taskId_lastModified" (for example "12_5_3"), so they
            // never parse as an int. Access for an RA node is therefore checked against its parent
            // structure node's numeric tag.
            if (selectedNode.Level == (int)StructureLevelType.RA) {
                int structureNodeId = 0;
                if ((selectedNode.Parent != null) && (selectedNode.Parent.Tag != null) && int.TryParse(selectedNode.Parent.Tag.ToString(), out structureNodeId)) {
                    currentUserHasAccessToSelectedNode = DBHandler.UserHasAccessToNode(Globals.CurrentUserName, structureNodeId, false);
                }
            } else {
                int structureNodeId = 0;
                if ((selectedNode.Tag != null) && int.TryParse(selectedNode.Tag.ToString(), out structureNodeId)) {
                    currentUserHasAccessToSelectedNode = DBHandler.UserHasAccessToNode(Globals.CurrentUserName, structureNodeId, false);
                }
            }

            // A right-click adjusts the selected node's own context menu by fixed item positions
            // before showing it, so the item indices must match the menu built for each level.
            if (e.Button == MouseButtons.Right) {                
                // At company level, only menu item 1 depends on access. Here it is only ever
                // disabled, never re-enabled.
                if (selectedNode.Level == (int)StructureLevelType.Company) {
                    if (!currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[1].Enabled = false;
                    }

                // Disable editing functionality if the active user does not have access to this node (and all its children)
                } else if (selectedNode.Level == (int)StructureLevelType.System) {
                    // Item 3 is hidden for every system, subsystem and section node. Items 0–2 are
                    // disabled when the user lacks access to the node.
                    selectedNode.ContextMenuStrip.Items[3].Visible = false;
                    if (!currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[0].Enabled = false;
                        selectedNode.ContextMenuStrip.Items[1].Enabled = false;
                        selectedNode.ContextMenuStrip.Items[2].Enabled = false;
                    }

                    // Item 6 is enabled only when a node of this same level has been copied
                    // (copySystemNode is set) and the user has access. Otherwise it is disabled.
                    // It is set both ways on each right-click.
                    if ((copySystemNode == null)  || !currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[6].Enabled = false;
                    } else {
                        selectedNode.ContextMenuStrip.Items[6].Enabled = true;
                    }
                } else if (selectedNode.Level == (int)StructureLevelType.Subsystem) {
                    selectedNode.ContextMenuStrip.Items[3].Visible = false;
                    if (!currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[0].Enabled = false;
                        selectedNode.ContextMenuStrip.Items[1].Enabled = false;
                        selectedNode.ContextMenuStrip.Items[2].Enabled = false;
                    }

                    if ((copySubsystemNode == null) || !currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[6].Enabled = false;
                    } else {
                        selectedNode.ContextMenuStrip.Items[6].Enabled = true;
                    }
                } else if (selectedNode.Level == (int)StructureLevelType.Section) {
                    selectedNode.ContextMenuStrip.Items[3].Visible = false;
                    if (!currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[0].Enabled = false;
                        selectedNode.ContextMenuStrip.Items[1].Enabled = false;
                        selectedNode.ContextMenuStrip.Items[2].Enabled = false;
                    }

                    if ((copySectionNode == null) || !currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[6].Enabled = false;
                    } else {
                        selectedNode.ContextMenuStrip.Items[6].Enabled = true;
                    }

                    // Section nodes have a second copy-dependent item at position 7, tied to a
                    // copied RA node rather than a copied section.
                    if ((copyRANode == null) || !currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[7].Enabled = false;
                    } else {
                        selectedNode.ContextMenuStrip.Items[7].Enabled = true;
                    }
                } else if (selectedNode.Level == (int)StructureLevelType.RA) {
                    // For RA nodes, access comes from the parent structure node (see above). Items
                    // 1 and 7 also require the current user to be an admin.
                    if (!currentUserHasAccessToSelectedNode) {
                        selectedNode.ContextMenuStrip.Items[0].Enabled = false;
                    }

                    if (Globals.CurrentUserIsAdmin == false) {
                        selectedNode.ContextMenuStrip.Items[1].Enabled = false;
                        selectedNode.ContextMenuStrip.Items[7].Enabled = false;
                    }
                }                

                selectedNode.ContextMenuStrip.Show();
            }
        }

        private void CompanyTree_ItemDrag(object sender, ItemDragEventArgs e) {
            // Any tree node can start a drag. The node itself is the drag payload, and DragEnter
            // decides whether a Move is allowed.
            DoDragDrop(e.Item, DragDropEffects.Move);
        }
        
        private void CompanyTree_DragEnter(object sender, DragEventArgs e) {
            TreeNode draggingNode = (TreeNode)e.Data.GetData(typeof(TreeNode));

            // Only subsystem and section nodes get the Move effect. Any other node leaves the
            // effect at None, so dropping it does nothing.
            if ((draggingNode != null) && ((draggingNode.Level == (int)StructureLevelType.Subsystem) || (draggingNode.Level == (int)StructureLevelType.Section))) {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void CompanyTree_DragDrop(object sender, DragEventArgs e) {
            // Drop coordinates arrive in screen space and must be converted to tree client space
            // before GetNodeAt can find the node under the cursor.
            Point targetPoint = CompanyTree.PointToClient(new Point(e.X, e.Y));
            TreeNode targetNode = CompanyTree.GetNodeAt(targetPoint);
            TreeNode draggingNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            // A drop on empty tree space, or with no TreeNode payload, is ignored.
            if ((targetNode == null) || (draggingNode == null)) {
                return;
            }
            String draggingLevelName = ((StructureLevelType)draggingNode.Level).ToString();
            String targetLevelName = ((StructureLevelType)targetNode.Level).ToString();

            // The move is accepted only when the dragged node sits exactly one level below the
            // target and the target is not already its parent. For example, a section can be
            // dropped onto a different subsystem, but not onto a system or its own subsystem.
            if (((draggingNode.Level == targetNode.Level + 1) && (draggingNode.Parent.Equals(targetNode) == false) && (targetNode != null))) {
                if (MessageBox.Show(string.Format(Utils.AppMessage("94"), draggingNode.Text, targetNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK) {

                    // Try to update node's parent id in DB moving node from System to Selected (target) node.
                    StructureNodeType movedNode = str.GetNodeById(Convert.ToInt32(draggingNode.Tag));
                    // The target's tag is its numeric structure id, which becomes the moved node's
                    // new parent id.
                    movedNode.ParentId = Convert.ToInt32(targetNode.Tag);
                    // The update returns an outcome and, on success, a new last-modified stamp.
                    // The stamp is stored on the node object so later updates pass the concurrency
                    // check.
                    var recordUpdateState = DBHandler.updateCompanyNode(movedNode, out int lastModified);
                    switch (recordUpdateState){
                        case RecordUpdateStateType.Successful:
                            movedNode.LastModified = lastModified;
                            // The tree node is re-parented locally to match the database before
                            // the tree is rebuilt.
                            draggingNode.Remove();
                            targetNode.Nodes.Add(draggingNode);
                            // Refresh tree...
                            BuildCompanyTree(false);
                            break;
                        case RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(string.Format(Utils.AppMessage("95"), draggingNode.Text, targetNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        // Another user changed this record since it was loaded, so the tree is
                        // rebuilt to show the current state rather than the stale one.
                        case RecordUpdateStateType.UpdatedByOtherUser:
                            MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            BuildCompanyTree(false);
                            break;
                        // The message text takes four format arguments, with the dragged and
                        // target names each passed twice.
                        case RecordUpdateStateType.RecordAlreadyExists:
                            MessageBox.Show(string.Format(Utils.AppMessage("96"), draggingNode.Text, targetNode.Text, draggingNode.Text, targetNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                    }
                }
            }
        }

        private void ShiftsButton_Click(object sender, EventArgs e) {
            if (DBHandler.isConnectedToDB()) {
                ShiftsForm shiftsForm = new ShiftsForm();
                shiftsForm.ShowDialog();
                // The selected item's Value, which is its id, is remembered before refilling. The
                // dialog may have changed the shift list, and the refill would otherwise lose the
                // selection; -1 means nothing was selected.
                int index = -1;
                if (ShiftsComboBox.SelectedIndex != -1) {
                    index = ((KeyValuePair<string, int>)ShiftsComboBox.SelectedItem).Value;
                }
                // The list is refilled with its current enabled state kept, and the earlier
                // selection is then restored by id.
                FillShiftsComboBox(ShiftsComboBox.Enabled);
                ShiftsComboBox.SelectedValue = index;
            } else {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e) {
            try {
                // Each setting is overwritten through the indexer, which needs the key to exist
                // already. If any key is missing, the exception ends the block, so later settings
                // are not written and nothing is saved.
                configManager.AppSettings.Settings["Lang"].Value = Globals.CurrentLanguage;
                configManager.AppSettings.Settings["FontSize"].Value = ((int)Globals.CurrentFontSize).ToString();
                configManager.AppSettings.Settings["SplitDistance"].Value = splitterDistance.ToString();
                configManager.AppSettings.Settings["LastOpenDir"].Value = Globals.LastOpenDir;
                configManager.AppSettings.Settings["LogRecordsDisplayed"].Value = Globals.LogRecordsDisplayed.ToString();
                configManager.AppSettings.Settings["LastLinkFileDir"].Value = Globals.LastLinkFileDir;
                configManager.AppSettings.Settings["RAHazardNameWidth"].Value = raHazardNameWidth.ToString();
                configManager.AppSettings.Settings["RAFactorNameWidth"].Value = raFactorNameWidth.ToString();
                configManager.AppSettings.Settings["RAMeasuresPanelWidth"].Value = raMeasuresPanelWidth.ToString();
                configManager.AppSettings.Settings["RAMeasureNameWidth"].Value = raMeasureNameWidth.ToString();
                configManager.AppSettings.Settings["RAImplementedWidth"].Value = raImplementedWidth.ToString();
                configManager.AppSettings.Settings["RADueDateWidth"].Value = raDueDateWidth.ToString();
                configManager.AppSettings.Settings["RACategoryNameWidth"].Value = raCategoryNameWidth.ToString();
                configManager.AppSettings.Settings["RAResponsibleWidth"].Value = raResponsibleWidth.ToString();
                configManager.AppSettings.Settings["RALegislationWidth"].Value = raLegislationWidth.ToString();
                configManager.AppSettings.Settings["RALinkedFileNameWidth"].Value = raLinkedFileNameWidth.ToString();
                configManager.AppSettings.Settings["RACommentsWidth"].Value = raCommentsWidth.ToString();

                // The deadline column exists only in the Custom2 product customization. Its key
                // may be absent from older config files, so it is added when missing instead of
                // being indexed.
                if (Globals.productCustomization == ProductCustomizationType.Custom2) {
                    if (configManager.AppSettings.Settings.AllKeys.Contains("RADeadlineWidth")) {
                        configManager.AppSettings.Settings["RADeadlineWidth"].Value = raDeadlineWidth.ToString();
                    } else {
                        configManager.AppSettings.Settings.Add(new KeyValueConfigurationElement("RADeadlineWidth", raDeadlineWidth.ToString()));
                    }
                }

                configManager.AppSettings.Settings["RARiskEvaluationsPanelWidth"].Value = raRiskEvaluationsPanelWidth.ToString();
                configManager.AppSettings.Settings["RAPositionNameWidth"].Value = raPositionNameWidth.ToString();
                configManager.AppSettings.Settings["RASeverityWidth"].Value = raSeverityWidth.ToString();
                configManager.AppSettings.Settings["RALikelihoodWidth"].Value = raLikelihoodWidth.ToString();
                configManager.AppSettings.Settings["RAExposureWidth"].Value = raExposureWidth.ToString();
                configManager.AppSettings.Settings["RARiskWidth"].Value = raRiskWidth.ToString();
                configManager.AppSettings.Settings["RAObjSeverityWidth"].Value = raObjSeverityWidth.ToString();
                configManager.AppSettings.Settings["RAObjLikelihoodWidth"].Value = raObjLikelihoodWidth.ToString();
                configManager.AppSettings.Settings["RAObjExposureWidth"].Value = raObjExposureWidth.ToString();
                configManager.AppSettings.Settings["RAObjectiveWidth"].Value = raObjectiveWidth.ToString();
                // Only modified settings are written to the file. The appSettings section is then
                // refreshed so ConfigurationManager reads the new values and not its cached copy.
                configManager.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            } catch { }
        }       

        private void TasksButton_Click(object sender, EventArgs e) {
            if (DBHandler.isConnectedToDB()) {
                TasksForm tasksForm = new TasksForm();
                tasksForm.ShowDialog();
                int index = -1;
                // As with shifts, the task id is captured before the list is refilled after the
                // dialog and restored afterwards.
                if (TasksComboBox.SelectedIndex != -1) {
                    index = ((KeyValuePair<string, int>)TasksComboBox.SelectedItem).Value;
                }
                FillTasksComboBox(TasksComboBox.Enabled);
                TasksComboBox.SelectedValue = index;
            } else {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        private void PositionsButton_Click(object sender, EventArgs e) {
            if (DBHandler.isConnectedToDB()) {
                PositionsForm positionsForm = new PositionsForm();
                positionsForm.ShowDialog();
            } else {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        private void UsersButton_Click(object sender, EventArgs e) {
            if (DBHandler.isConnectedToDB()) {
                UsersForm usersForm = new UsersForm();
                usersForm.ShowDialog();
            } else {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }        

        private void HazardsButton_Click(object sender, EventArgs e) {
            if (DBHandler.isConnectedToDB()) {
                HazardsForm hazardsForm = new HazardsForm();
                hazardsForm.ShowDialog();
            } else {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        private void MethodologyButton_Click(object sender, EventArgs e) {
            if (DBHandler.isConnectedToDB()) {
                MethodologyForm methodologyForm = new MethodologyForm();
                methodologyForm.ShowDialog();
                // With three parameters the dialog keeps no results of its own: each severity x
                // likelihood x exposure gets the level whose range holds its product.
                if (Globals.MethodologyParameters == 3)
                    DBHandler.calculateRiskResults(new System.Collections.ObjectModel.Collection<RiskRatingRangeType>(DBHandler.readRiskRating(Globals.CurrentLanguage)
                        .Select(r => new RiskRatingRangeType(r.FromRisk, r.ToRisk, r.LevelId)).ToList()), Globals.CurrentLanguage);
                // The cached results and ratings are reloaded after the dialog, which may have
                // changed them, so later risk lookups on this form use the current methodology.
                riskResults = DBHandler.readRiskResults(Globals.CurrentLanguage);
                riskRatings = DBHandler.readRiskRating(Globals.CurrentLanguage);
            } else {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        private void FontSizeButton_ButtonClick(object sender, EventArgs e) {

        }
        
        private void NoOfEmployeesLabelTextBox_TextChanged(object sender, EventArgs e) {

        }

        private void RACancelButton_Click(object sender, EventArgs e) {
            // Cancelling an unsaved new RA just hides the RA tabs and the tree toggle button. No
            // field values are reset here.
            RATabControl.Visible = false;
            ToggleShowTreeButton.Visible = false;
        }

        private void InitializeRAFields(bool enabled) {
            // registerRAChanges is lowered while fields are written from code and raised again
            // when finished, so these programmatic edits are kept apart from user edits.
            registerRAChanges = false;
            // When the fields are editable, and an existing RA (id > -1) has pending edits, those
            // edits are saved first. If the save fails, the flag is restored and the method
            // returns with the fields untouched, so no user input is lost.
            if (enabled && raChangesExist && (currentRAId > -1)) {
                if (!UpdateRA()) {
                    registerRAChanges = true;
                    return;
                }
            }

            // An id of -1 marks the form as holding no stored RA, which is the state that InsertRA
            // builds from. Stamp 0 means no concurrency stamp has been loaded.
            currentRAId = -1;
            currentRALastModified = 0;
            // A new assessment starts at revision 0 with today's revision date. The next-revision
            // picker is unchecked, which GetRAFieldValues and InsertRA read as "no date"
            // (Globals.MinDate).
            RevisionNumText.Text = "0";
            RevisionDateDateTimePicker.Value = DateTime.Now;
            RevisionDateDateTimePicker.Enabled = enabled;
            NextRevisionDateDateTimePicker.Value = DateTime.Now;
            NextRevisionDateDateTimePicker.Checked = false;
            NextRevisionDateDateTimePicker.Enabled = enabled;
            TaskGeneralRiskValueLabel.Text = "";
            PreparedByTextBox.Text = "";
            PreparedByTextBox.ReadOnly = !enabled;
            ApprovedByTextBox.Text = "";
            ApprovedByTextBox.ReadOnly = !enabled; 
            FillTasksComboBox(enabled);
            SectionResponsibilityTextBox.Text = "";
            SectionResponsibilityTextBox.ReadOnly = !enabled;
            FillShiftsComboBox(enabled);
            NoOfEmployeesTextBox.Text = "";
            NoOfEmployeesTextBox.ReadOnly = !enabled;
            TaskDescriptionTextBox.Text = "";
            TaskDescriptionTextBox.ReadOnly = !enabled;
            TaskDescriptionFileTextBox.Text = "";
            TaskDescriptionTextBox.ReadOnly = !enabled;
            MechanicalElectricalInstallationsTextBox.Text = "";
            MechanicalElectricalInstallationsTextBox.ReadOnly = !enabled;
            MechanicalFileTextBox.Text = "";
            MechanicalFileTextBox.ReadOnly = !enabled;
            WorkplaceDescriptionTextBox.Text = "";
            WorkplaceDescriptionTextBox.ReadOnly = !enabled;
            FloorsTextBox.Text = "";
            FloorsTextBox.ReadOnly = !enabled;
            LightingTextBox.Text = "";
            LightingTextBox.ReadOnly = !enabled;
            HeatingTextBox.Text = "";
            HeatingTextBox.ReadOnly = !enabled;
            WorkingEquipmentTextBox.Text = "";
            WorkingEquipmentTextBox.ReadOnly = !enabled;
            ElectricalWorkingEquipmentTextBox.Text = "";
            ElectricalWorkingEquipmentTextBox.ReadOnly = !enabled;
            ChemicalAgentsTextBox.Text = "";
            ChemicalAgentsTextBox.ReadOnly = !enabled;
            BiologicalAgentsTextBox.Text = "";
            BiologicalAgentsTextBox.ReadOnly = !enabled;
            PhysicalFactorsTextBox.Text = "";
            PhysicalFactorsTextBox.ReadOnly = !enabled;
            ErgonomicalFactorsTextBox.Text = "";
            ErgonomicalFactorsTextBox.ReadOnly = !enabled;
            SanitaryFacilitiesTextBox.Text = "";
            SanitaryFacilitiesTextBox.ReadOnly = !enabled;
            FirstAidTextBox.Text = "";
            FirstAidTextBox.ReadOnly = !enabled;
            // Change tracking is restored once the text fields are reset. The remaining steps only
            // change visuals and buttons.
            registerRAChanges = true;

            // The general risk level is reset to 0, shown by the grey label background.
            currentRAGeneralLevel = 0;
            TaskGeneralRiskValueLabel.BackColor = Color.LightGray;
            // The file buttons take images 0, 1 and 2 of LinkedFileImageList for open, attach and
            // remove, matching the button names.
            TaskDescriptionFileOpenButton.BackgroundImage = LinkedFileImageList.Images[0];
            TaskDescriptionFileAttachButton.BackgroundImage = LinkedFileImageList.Images[1];
            TaskDescriptionFileRemoveButton.BackgroundImage = LinkedFileImageList.Images[2];
            MechanicalFileOpenButton.BackgroundImage = LinkedFileImageList.Images[0];
            MechanicalFileAttachButton.BackgroundImage = LinkedFileImageList.Images[1];
            MechanicalFileRemoveButton.BackgroundImage = LinkedFileImageList.Images[2];

            // Showing Insert and Cancel puts the form into new-RA mode. FillRAFields hides them
            // again for a stored RA.
            RAInsertButton.Visible = true;
            RACancelButton.Visible = true;
            AddHazardButton.Visible = enabled;
        }

        private void FillRAFields(RAType ra, bool enabled) {
            // Change tracking is off while a stored RA is copied into the controls, and turned
            // back on at the end.
            registerRAChanges = false;
            currentRAId = ra.Id;
            currentRALastModified = ra.LastModified;
            RevisionNumText.Text = ra.RevisionNum.ToString();
            RevisionDateDateTimePicker.Value = ra.RevisionDate;
            // Globals.MinDate is the sentinel for "no next revision date". In that case the picker
            // shows today but stays unchecked, so saving writes the sentinel back.
            if (ra.NextRevisionDate != Globals.MinDate) {
                NextRevisionDateDateTimePicker.Checked = true;
                NextRevisionDateDateTimePicker.Value = ra.NextRevisionDate;
            } else {
                NextRevisionDateDateTimePicker.Value = DateTime.Now.Date;
                NextRevisionDateDateTimePicker.Checked = false;
            }
            TaskGeneralRiskValueLabel.Text = "";
            PreparedByTextBox.Text = ra.PreparedBy;
            ApprovedByTextBox.Text = ra.ApprovedBy;
            // Each combo box is refilled before its SelectedValue is set, so the stored task or
            // shift id can match an item in the fresh list.
            FillTasksComboBox(enabled);
            TasksComboBox.SelectedValue = ra.TaskId;
            SectionResponsibilityTextBox.Text = ra.Responsibility;
            FillShiftsComboBox(enabled);
            ShiftsComboBox.SelectedValue = ra.ShiftId;
            NoOfEmployeesTextBox.Text = ra.NumOfEmployees.ToString();
            WorkplaceDescriptionTextBox.Text = ra.WorkplaceDescription;
            TaskDescriptionTextBox.Text = ra.TaskDescription;
            TaskDescriptionFileTextBox.Text = ra.TaskDescriptionFileName;
            // Attach is offered only when editing. Open appears whenever a file name is stored,
            // and Remove only when there is a file and the form is editable.
            TaskDescriptionFileAttachButton.Visible = enabled;
            if (TaskDescriptionFileTextBox.Text == "") {
                TaskDescriptionFileOpenButton.Visible = false;
                TaskDescriptionFileRemoveButton.Visible = false;
            } else {
                TaskDescriptionFileOpenButton.Visible = true;
                TaskDescriptionFileRemoveButton.Visible = enabled;
            }
            MechanicalElectricalInstallationsTextBox.Text= ra.MechanicalElectrical;
            MechanicalFileTextBox.Text = ra.MechanicalElectricalFileName;
            MechanicalFileAttachButton.Visible = enabled;
            if (MechanicalFileTextBox.Text == "") {
                MechanicalFileOpenButton.Visible = false;
                MechanicalFileRemoveButton.Visible = false;
            } else {
                MechanicalFileOpenButton.Visible = true;
                MechanicalFileRemoveButton.Visible = enabled;
            }            
            FloorsTextBox.Text = ra.Floors;
            LightingTextBox.Text = ra.Lighting;
            HeatingTextBox.Text = ra.Heating;
            WorkingEquipmentTextBox.Text = ra.WorkingEquipment;
            ElectricalWorkingEquipmentTextBox.Text = ra.ElectricalWorkingEquipment;
            ChemicalAgentsTextBox.Text = ra.ChemicalAgents;
            BiologicalAgentsTextBox.Text = ra.BiologicalAgents;
            PhysicalFactorsTextBox.Text = ra.PhysicalFactors;
            ErgonomicalFactorsTextBox.Text = ra.ErgonomicalFactors;
            SanitaryFacilitiesTextBox.Text = ra.SanitaryFacilities;
            FirstAidTextBox.Text = ra.FirstAidEquipment;
            registerRAChanges = true;

            // A stored RA is changed through UpdateRA, not inserted, so the new-RA buttons are
            // hidden.
            RAInsertButton.Visible = false;
            RACancelButton.Visible = false;           
        }

        /// <summary>
        /// Builds an RAType from the form for an update. The parent id comes from
        /// selectedNode.Parent, because the selected node is the RA node and its parent's tag is
        /// the numeric structure id. Returns null if any numeric conversion in the constructor call
        /// fails.
        /// </summary>
        private RAType GetRAFieldValues() {
            RAType raReg = null;
            DateTime nextRevisionDate = Globals.MinDate;
            if (NextRevisionDateDateTimePicker.Checked) {
                nextRevisionDate = NextRevisionDateDateTimePicker.Value;
            }
            // These unboxing casts sit outside the try and need a selected item in each combo box.
            // UpdateRA makes sure of this by calling CheckRARequiredFields first.
            var taskSelectedItem = (KeyValuePair<string, int>)TasksComboBox.SelectedItem;
            var shiftsSelectedItem = (KeyValuePair<string, int>)ShiftsComboBox.SelectedItem;
            try {
                // currentRALastModified is passed so the database can detect whether another user
                // changed the record since it was loaded (the UpdatedByOtherUser outcome).
                raReg = new RAType(currentRAId, Convert.ToInt32(selectedNode.Parent.Tag), Convert.ToInt32(RevisionNumText.Text), RevisionDateDateTimePicker.Value, nextRevisionDate, PreparedByTextBox.Text, ApprovedByTextBox.Text, taskSelectedItem.Value, SectionResponsibilityTextBox.Text,
                    shiftsSelectedItem.Value, Convert.ToInt32(NoOfEmployeesTextBox.Text), TaskDescriptionTextBox.Text, TaskDescriptionFileTextBox.Text, MechanicalElectricalInstallationsTextBox.Text, MechanicalFileTextBox.Text, WorkplaceDescriptionTextBox.Text, FloorsTextBox.Text, LightingTextBox.Text,
                    HeatingTextBox.Text, WorkingEquipmentTextBox.Text, ElectricalWorkingEquipmentTextBox.Text, ChemicalAgentsTextBox.Text, BiologicalAgentsTextBox.Text, PhysicalFactorsTextBox.Text,
                    ErgonomicalFactorsTextBox.Text, SanitaryFacilitiesTextBox.Text, FirstAidTextBox.Text, currentRALastModified, Globals.CurrentLanguage, null, null, "");
            } catch {
                // A FormatException or overflow from Convert.ToInt32, for example on the revision
                // number or a non-numeric employee count, ends up here and yields null, so
                // UpdateRA skips the database call.
                raReg = null;
            }

            return raReg;
        }

        private void RAInsertButton_Click(object sender, EventArgs e) {
            InsertRA();
        }

        private bool CheckRARequiredFields() {
            // Checks run in a fixed order and stop at the first missing value after showing its
            // message. Only exactly empty text counts as missing, so whitespace-only entries pass.
            if (PreparedByTextBox.Text == "") {
                MessageBox.Show(Utils.AppMessage("97"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (ApprovedByTextBox.Text == "") {
                MessageBox.Show(Utils.AppMessage("98"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Combo boxes count as missing when SelectedIndex is -1, meaning no item is selected.
            if (TasksComboBox.SelectedIndex == -1) {
                MessageBox.Show(Utils.AppMessage("99"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (SectionResponsibilityTextBox.Text == "") {
                MessageBox.Show(Utils.AppMessage("100"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (ShiftsComboBox.SelectedIndex == -1) {
                MessageBox.Show(Utils.AppMessage("101"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (NoOfEmployeesTextBox.Text == "") {
                MessageBox.Show(Utils.AppMessage("102"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        private void InsertRA() {
            if (!CheckRARequiredFields()) {
                return;
            }

            // The employee count is required by the previous check and must also parse as an int.
            // For example "12" passes, while "12a" or "" shows message 103 and nothing is
            // inserted.
            int numOfEmployees = 0;
            if (!int.TryParse(NoOfEmployeesTextBox.Text, out numOfEmployees)) {
                MessageBox.Show(Utils.AppMessage("103"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The next-revision date is replaced with the MinDate sentinel when the picker is
            // unchecked.
            DateTime nextRevisionDate = NextRevisionDateDateTimePicker.Value;
            var taskSelectedItem = new KeyValuePair<string, int>("", -1);
            if (TasksComboBox.SelectedIndex > -1) {
                taskSelectedItem = (KeyValuePair<string, int>)TasksComboBox.SelectedItem;
            }
            var shiftsSelectedItem = new KeyValuePair<string, int>("", -1);
            if (ShiftsComboBox.SelectedIndex > -1) {
                shiftsSelectedItem = (KeyValuePair<string, int>)ShiftsComboBox.SelectedItem;
            }
            if (!NextRevisionDateDateTimePicker.Checked) {
                nextRevisionDate = Globals.MinDate;
            }
                        
            // A new RA is created with id -1 and revision 0. Its parent is selectedNode's own tag,
            // because the new RA is inserted from a section node and not from an RA node as in an
            // update.
            var raReg = DBHandler.insertRA(new RAType(-1, Convert.ToInt32(selectedNode.Tag), 0, RevisionDateDateTimePicker.Value, nextRevisionDate, PreparedByTextBox.Text, ApprovedByTextBox.Text,
                taskSelectedItem.Value, SectionResponsibilityTextBox.Text, shiftsSelectedItem.Value, numOfEmployees, Globals.CurrentLanguage));
            switch (raReg){                        
                case RecordUpdateStateType.Unsuccessful:
                    MessageBox.Show(Utils.AppMessage("104"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case RecordUpdateStateType.RecordAlreadyExists:
                    // RecordAlreadyExists is reported with the task's display text taken from the
                    // combo box item key.
                    MessageBox.Show(string.Format(Utils.AppMessage("105"), taskSelectedItem.Key), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case RecordUpdateStateType.Successful:
                    // insertRA returns only an outcome, so the new record is read back by
                    // structure node id and task id to get its id and last-modified stamp.
                    RAType ra = DBHandler.getRA(-1, Globals.CurrentLanguage, Convert.ToInt32(selectedNode.Tag), taskSelectedItem.Value);
                    if (ra != null){                    
                        TreeNode newNode = new TreeNode(taskSelectedItem.Key);
                        // RA node tags combine id, task id and stamp. For example RA 12 for task 5
                        // with stamp 3 gets "12_5_3", which is why numeric parsing of RA tags
                        // fails elsewhere.
                        newNode.Tag = ra.Id.ToString() + "_" + ra.TaskId.ToString() + "_" + ra.LastModified.ToString();
                        newNode.ContextMenuStrip = AddRAMenu(ra.Id.ToString());                        
                        newNode.ImageIndex = (int)StructureLevelType.RA;
                        newNode.SelectedImageIndex = newNode.ImageIndex;
                        // Inserting at index Count appends the new RA node as the last child. The
                        // node is then expanded and the new last child selected.
                        selectedNode.Nodes.Insert(selectedNode.Nodes.Count, newNode);
                        if (!selectedNode.IsExpanded) {
                            selectedNode.Expand();
                        }
                        CompanyTree.SelectedNode = selectedNode.Nodes[selectedNode.Nodes.Count-1];
                    }                    
                    break;
                // No message is shown here for a concurrent change, unlike UpdateRA.
                case RecordUpdateStateType.UpdatedByOtherUser:
                    break;
            }
        }

        private bool UpdateRA() {
            if (!CheckRARequiredFields()) {
                return false;
            }
            
            // A non-numeric employee count stops the save with message 106, before
            // GetRAFieldValues could return null on the same conversion.
            int numOfEmployees = 0;
            if (!int.TryParse(NoOfEmployeesTextBox.Text, out numOfEmployees)) {
                MessageBox.Show(Utils.AppMessage("106"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The cast cannot fail here, because CheckRARequiredFields has already confirmed that
            // a task is selected.
            var taskSelectedItem = (KeyValuePair<string, int>)TasksComboBox.SelectedItem;
            bool res = false;

            // A null result (a failed conversion) skips the database call, and the method returns
            // false.
            var raReg = GetRAFieldValues();
            if (raReg != null) {
                switch (DBHandler.updateRA(raReg, out int lastModified)){                                               
                    case RecordUpdateStateType.Unsuccessful:
                        MessageBox.Show(Utils.AppMessage("107"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case RecordUpdateStateType.RecordAlreadyExists:
                        MessageBox.Show(string.Format(Utils.AppMessage("108"), taskSelectedItem.Key), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case RecordUpdateStateType.Successful:
                        // On success the pending-changes flag is cleared, and the new stamp is kept
                        // for the next update's concurrency check and rebuilt into the node's tag.
                        raChangesExist = false;
                        currentRALastModified = lastModified;
                        // The RA node's text and tag are refreshed from the chosen task, so a
                        // changed task shows in the tree and the tag keeps the id_taskId_stamp
                        // layout.
                        selectedNode.Text = taskSelectedItem.Key.Trim();
                        selectedNode.Tag = currentRAId.ToString() + "_" + taskSelectedItem.Value.ToString() + "_" + lastModified.ToString();
                        res = true;
                        break;
                    case RecordUpdateStateType.UpdatedByOtherUser:
                        MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                }
            }

            // Returns true only on a successful update. InitializeRAFields depends on this to
            // decide whether it may discard the current fields.
            return res;
        }
    }
}
