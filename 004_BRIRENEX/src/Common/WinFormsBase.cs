/*
 * Fills a TreeView from a cloud folder collection by walking the items of its first folder
 * depth-first, adding one node per item and recursing into folders.
 */
using System.Windows.Forms;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Common
{
    public static class WinFormsBase
    {
        public static void FillTreeView(TreeView treeView, ICloudStorageFolderCollection folders)
        {
            // The tree is always cleared, so a null or empty collection leaves it empty.
            treeView.Nodes.Clear();
            if (null != folders && folders.Count > 0)
            {
                int hIdx = 0;

                ICloudStorageFolder hPar = folders[hIdx];
                FillTreeView(treeView, null, hPar.Items);
            }
        }

        private static void FillTreeView(TreeView treeView, TreeNode parentNode, ICloudStorageItemCollection items)
        {
            TreeNode node;
            foreach (ICloudStorageItem item in items)
            {
                if (parentNode == null)
                {
                    node = treeView.Nodes.Add(item.Name);
                }
                else
                {
                    node = parentNode.Nodes.Add(item.Name);
                }
                // The node's Tag holds the item, so selection handlers can get back to it.
                node.Tag = item;
                // Image indexes are set only when an ImageList is attached: 0 for folders and 1
                // for anything else, with the same index used for the selected state.
                if (treeView.ImageList != null)
                {
                    if (item.ItemType == ItemType.Folder)
                    {
                        node.ImageIndex = 0;
                    }
                    else
                    {
                        node.ImageIndex = 1;
                    }
                    node.SelectedImageIndex = node.ImageIndex;
                }
                if (item.ItemType == ItemType.Folder)
                {
                    FillTreeView(treeView, node, item.Items);
                }
            }
        }
    }
}
