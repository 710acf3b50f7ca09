// Stand-in for CL_cobra_windream_Connector_Shared.DlgWMPath: picks a folder on the windream drive.
using System;
using System.IO;
using System.Windows.Forms;
using WINDREAMLib;

namespace CL_cobra_windream_Connector_Shared
{
    /// <summary>
    /// Shows the folders under the windream root. On OK, _commit is true and _path is the chosen windream path
    /// without drive letter ("\Akten\2024"; the root is "\").
    /// </summary>
    public class DlgWMPath : Form
    {
        public bool _commit;
        public string _path;

        private readonly TreeView _tree;

        public DlgWMPath(WindreamHelper helper)
        {
            Text = "windream Pfad auswählen";
            Width = 400;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;

            _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            var rootNode = new TreeNode("\\") { Tag = "\\" };
            AddFolders(rootNode, WMSession.Root);
            _tree.Nodes.Add(rootNode);
            rootNode.Expand();
            _tree.SelectedNode = rootNode;

            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var btnCancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            btnOK.Click += BtnOK_Click;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);

            Controls.Add(_tree);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (_tree.SelectedNode == null)
                return;
            _path = (string)_tree.SelectedNode.Tag;
            _commit = true;
            Close();
        }

        private static void AddFolders(TreeNode node, string folder)
        {
            if (!Directory.Exists(folder))
                return;
            var names = Directory.GetDirectories(folder);
            Array.Sort(names, StringComparer.OrdinalIgnoreCase);
            foreach (var dir in names)
            {
                var name = System.IO.Path.GetFileName(dir);
                var parent = (string)node.Tag;
                var child = new TreeNode(name) { Tag = (parent == "\\" ? "" : parent) + "\\" + name };
                AddFolders(child, dir);
                node.Nodes.Add(child);
            }
        }
    }
}
