/*
 * Shows the company structure as a checkable tree for one user, keeps the ids of checked nodes in
 * selectedNodes, and writes them as that user's privileges when the form closes. BuildCompanyTree
 * checks the nodes the user can already reach and seeds selectedNodes with them.
 * CompanyTree_AfterCheck keeps selectedNodes in step when a box changes: checking applies to the
 * whole subtree, and unchecking also unchecks every ancestor. SaveData deletes the user's stored
 * privileges and inserts one for each id in the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace RAM
{
    public partial class UserPriviledgesForm : Form
    {
        string userName;
        /// <summary>
        /// Set while AfterCheck changes other nodes' boxes, so the events those changes raise are
        /// ignored and the list is updated only by this form's own code.
        /// </summary>
        bool processingTree;
        /// <summary>
        /// Structure node ids that are checked; each node's Tag holds its id as text.
        /// </summary>
        Collection<int> selectedNodes = new Collection<int>();

        public UserPriviledgesForm(string userNam)
        {
            InitializeComponent();
            userName = userNam;
        }

        private void BuildCompanyTree()
        {
            CompanyStructure cs = new CompanyStructure();
            cs.SetCompanyStructure(DBHandler.readCompanyStructure(Globals.CurrentLanguage, -1));
            Collection<RAMTypes.StructureNodeType> csNodes = cs.GetCompanyStructure();

            CompanyTree.Nodes.Clear();

            foreach (RAMTypes.StructureNodeType n in csNodes)
            {
                TreeNode tn = new TreeNode(n.Name);
                tn.Tag = n.Id.ToString();

                if (DBHandler.UserHasAccessToNode(userName, n.Id, true))
                {
                    tn.Checked = true;
                    selectedNodes.Add(n.Id);
                }

                // The Company node becomes the root; System nodes go under the first root, and
                // Subsystem and Section nodes go under the node whose Tag equals their ParentId,
                // so a parent must be added before its children.
                switch (n.Level)
                {
                    case RAMTypes.StructureLevelType.Company:
                        CompanyTree.Nodes.Add(tn);
                        break;
                    case RAMTypes.StructureLevelType.System:
                        CompanyTree.Nodes[0].Nodes.Add(tn);
                        break;
                    case RAMTypes.StructureLevelType.Subsystem:
                        Utils.FindTreeNode(CompanyTree.Nodes[0], n.ParentId.ToString()).Nodes.Add(tn);
                        break;
                    case RAMTypes.StructureLevelType.Section:
                        Utils.FindTreeNode(CompanyTree.Nodes[0], n.ParentId.ToString()).Nodes.Add(tn);
                        break;
                }
            }
            CompanyTree.ExpandAll();
        }

        private void SetFont()
        {
            Utils.SetFont(this);

            // Row height is the measured height of the top node's text plus 5, and needs the tree
            // to have at least one node.
            float h = TextRenderer.MeasureText(CompanyTree.TopNode.Text, CompanyTree.Font).Height + 5;
            CompanyTree.ItemHeight = (int)h;
            CompanyTree.ExpandAll();
        }

        private void UserPriviledgesForm_Load(object sender, EventArgs e)
        {
            Text = String.Format(Utils.AppLabel("User {0}'s Priviledges", "113"), userName);
            UsersCloseButton.Text = Utils.AppLabel("Close", "104");
            BuildCompanyTree();
            SetFont();
        }

        private bool SaveData()
        {
            // The user's stored privileges are cleared by passing node -1, then one privilege is
            // inserted per listed id. The first Unsuccessful insert stops the loop and leaves the
            // earlier inserts in place.
            DBHandler.deleteUserPriviledge(new RAMTypes.UserPriviledgeType(userName, -1, 0));
            for (int n = 0; n < selectedNodes.Count; n++)
            {
                if (DBHandler.insertUserPriviledge(userName, selectedNodes[n], true) == RAMTypes.RecordUpdateStateType.Unsuccessful)
                {
                    MessageBox.Show(String.Format(Utils.AppMessage("72a"), userName),
                                    Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        private void UsersSaveButton_Click(object sender, EventArgs e)
        {
            if (SaveData())
            {
                Close();
            }
        }

        /// <summary>
        /// Copies a node's check state to all its descendants, adding each newly checked id once
        /// and removing each unchecked id.
        /// </summary>
        public void CheckNodeChildren(TreeNode node)
        {
            foreach (TreeNode cn in node.Nodes)
            {
                cn.Checked = node.Checked;

                int search = Convert.ToInt32(cn.Tag);
                if (cn.Checked)
                {
                    bool itemExists = false;
                    for (int i = 0; i < selectedNodes.Count; i++)
                    {
                        if (selectedNodes[i] == search)
                        {
                            itemExists = true;
                            break;
                        }
                    }
                    if (!itemExists)
                    {
                        selectedNodes.Add(search);
                    }
                }
                else
                {
                    for (int i = 0; i < selectedNodes.Count; i++)
                    {
                        if (selectedNodes[i] == search)
                        {
                            selectedNodes.RemoveAt(i);
                            break;
                        }
                    }
                }
                CheckNodeChildren(cn);
            }
        }

        /// <summary>
        /// Unchecks every ancestor up to the root level, since a parent cannot stay checked with an
        /// unchecked child, and removes each ancestor's id from the list.
        /// </summary>
        public void UncheckNodeParent(TreeNode node)
        {
            if (node.Level == 0)
            {
                return;
            }

            TreeNode parentNode = node.Parent;
            if (parentNode != null)
            {
                parentNode.Checked = false;
                UncheckNodeParent(parentNode);

                int search = Convert.ToInt32(parentNode.Tag);
                for (int i = 0; i < selectedNodes.Count; i++)
                {
                    if (selectedNodes[i] == search)
                    {
                        selectedNodes.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        private void CompanyTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (processingTree)
            {
                return;
            }
            processingTree = true;

            int search = Convert.ToInt32(e.Node.Tag);
            if (e.Node.Checked)
            {
                // The id is added without a search, as a node being checked was unchecked and so
                // was not listed.
                selectedNodes.Add(search);
            }
            else
            {
                for (int i = 0; i < selectedNodes.Count; i++)
                {
                    if (selectedNodes[i] == search)
                    {
                        selectedNodes.RemoveAt(i);
                        break;
                    }
                }
                UncheckNodeParent(e.Node);
            }

            CheckNodeChildren(e.Node);

            processingTree = false;
        }

        private void UserPriviledgesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Privileges are saved on every close, including through the Close button; a failure
            // is reported by SaveData but does not stop the form from closing.
            SaveData();
        }
    }
}
