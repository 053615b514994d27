/*
 * Builds a tree of an object's public properties by reflection. ShowTree makes a root node named
 * after the object's type and hands it to AddProperties. AddProperties recurses into every
 * property value that is not a simple type and lists the items of collections as numbered
 * branches. One visited set serves the whole walk, and recursion stops at MAX_DEPTH, which bounds
 * the tree for cyclic or deep object graphs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Shows the structure of a job, image or workflow as a tree: every public property with its value,
    /// objects and collections as branches.
    /// </summary>
    public class TreeParseDlg : Form
    {
        /// <summary>
        /// Root properties are at depth 0; a value reached at depth 8 gets a node but no children.
        /// </summary>
        private const int MAX_DEPTH = 8;

        private TreeView _treeView;

        public TreeParseDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the tree with the element's properties.
        /// </summary>
        public void SetTreeView(ICPSystem cpSystem, IJobElement element)
        {
            ShowTree(element);
        }

        /// <summary>
        /// Fills the tree with the workflow's properties.
        /// </summary>
        public void SetTreeView(QUARORIO.Types.IWorkflow workflow)
        {
            ShowTree(workflow);
        }

        private void ShowTree(object element)
        {
            _treeView.BeginUpdate();
            _treeView.Nodes.Clear();
            if (element != null)
            {
                TreeNode root = new TreeNode(element.GetType().Name);
                // A new visited set is made for each call, so filling the tree again expands
                // everything again.
                AddProperties(root, element, 0, new HashSet<object>());
                _treeView.Nodes.Add(root);
                root.Expand();
            }
            _treeView.EndUpdate();
        }

        private static void AddProperties(TreeNode parent, object value, int depth, HashSet<object> visited)
        {
            // The depth test comes before visited.Add, so an object cut off at the limit is not
            // marked and can still be expanded where it is reached higher up. An object already
            // expanded anywhere else in the tree leaves this node empty.
            if (value == null || depth >= MAX_DEPTH || !visited.Add(value))
            {
                return;
            }

            IEnumerable collection = value as IEnumerable;
            // Strings enumerate their characters, so they are kept out of the collection branch.
            if (collection != null && !(value is string))
            {
                int index = 0;
                foreach (object item in collection)
                {
                    // Items are numbered from 0 and labelled with their runtime type, for example
                    // [0] String; a null item gets a childless node labelled null.
                    TreeNode itemNode = new TreeNode(string.Format("[{0}] {1}", index++, item == null ? "null" : item.GetType().Name));
                    AddProperties(itemNode, item, depth + 1, visited);
                    parent.Nodes.Add(itemNode);
                }
                return;
            }

            foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers take arguments and cannot be read without them.
                if (property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                object propertyValue;
                try
                {
                    propertyValue = property.GetValue(value, null);
                }
                catch (Exception ex)
                {
                    // GetValue wraps a getter's exception in a TargetInvocationException, so the
                    // innermost message is shown in place of the value.
                    parent.Nodes.Add(new TreeNode(property.Name + ": " + ex.GetBaseException().Message));
                    continue;
                }

                // These types are shown inline through ToString; any other value, including a
                // struct such as Point, becomes a branch.
                if (propertyValue == null || propertyValue is string || propertyValue.GetType().IsPrimitive
                    || propertyValue is Enum || propertyValue is Guid || propertyValue is DateTime || propertyValue is decimal)
                {
                    parent.Nodes.Add(new TreeNode(property.Name + ": " + (propertyValue == null ? "null" : propertyValue.ToString())));
                }
                else
                {
                    TreeNode node = new TreeNode(property.Name);
                    AddProperties(node, propertyValue, depth + 1, visited);
                    parent.Nodes.Add(node);
                }
            }
        }

        private void InitializeComponent()
        {
            _treeView = new TreeView();
            SuspendLayout();

            _treeView.Dock = DockStyle.Fill;
            _treeView.Name = "_treeView";

            ClientSize = new Size(500, 600);
            Controls.Add(_treeView);
            Name = "TreeParseDlg";
            Text = "Job tree";
            ResumeLayout(false);
        }
    }
}
