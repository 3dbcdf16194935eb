/*
 * Keeps a favorites group in step between a TreeView and an XML file whose path comes from
 * GlobalData.FAVORITE_FILE. In the tree the group is a top-level node tagged "Favorite"; in the
 * file each favorite is an element named "DP" plus the item's tag, with Name and DataID
 * attributes, inside a per-group element under a Favorite element. ReadFavorite builds the tree
 * node from the file, while Add2Favorite and RemoveFavorite change the tree and then load, edit
 * and rewrite the whole file in UTF-16.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    class FavoriteDataItem
    {
        /// <summary>
        /// Captured once when the type is initialized.
        /// </summary>
        public static string FAVORITE_FILE = GlobalData.FAVORITE_FILE;
        const string FAVORITE_NODE_NAME = "Favorite";

        public static void ReadFavorite(string DataGroupName, TreeView CurTree)
        {
            try
            {
                // The group node is added before any file access, so it appears even when the file
                // or group is missing; the catch below swallows every error, leaving the node
                // empty if reading fails.
                TreeNode FavoriteNode = new TreeNode("====常用====");
                FavoriteNode.Tag = FAVORITE_NODE_NAME;
                CurTree.Nodes.Add(FavoriteNode);

                if (!File.Exists(FAVORITE_FILE))
                {
                    return;
                }
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(FAVORITE_FILE);

                // Matches the first element with this name anywhere in the document, not only
                // under Favorite.
                XmlNode fNode = xDoc.SelectSingleNode("//" + DataGroupName);
                if (fNode == null)
                {
                    return;
                }

                string[] itemlist = new string[0];
                string tempValue = "";
                // Each child adds "Name^DataID|"; the trailing '|' leaves an empty last entry that
                // the final loop skips, and with no children itemlist stays empty.
                foreach (XmlNode xdpNode in fNode.ChildNodes)
                {
                    if (xdpNode.Name != string.Empty)
                    {
                        tempValue += xdpNode.Attributes["Name"].Value + "^" + xdpNode.Attributes["DataID"].Value + "|";
                    }
                    itemlist = tempValue.Split('|');
                }
                // Entries start with the display name, so sorting orders them by name: "Cash^12"
                // comes before "Loans^7".
                if (GlobalData.DataItemOrdered)
                {
                    Array.Sort<string>(itemlist);
                }
                foreach (string item in itemlist)
                {
                    if (item != string.Empty)
                    {
                        string[] iteminfor = item.Split('^');
                        TreeNode thisNode = TreeviewHelper.CreateSimpleNode(iteminfor[1], iteminfor[0]);
                        FavoriteNode.Nodes.Add(thisNode);
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Checks direct children only, comparing tags as strings.
        /// </summary>
        private static bool FindNode(TreeNode CurNode, string SearchTag)
        {
            foreach (TreeNode node in CurNode.Nodes)
            {
                if ((string)node.Tag == SearchTag)
                { return true; }
            }
            return false;
        }

        /// <summary>
        /// 将用户常用的会计数据项添加到常用组
        /// </summary>
        /// <param name="FavoriteGroup"></param>
        /// <param name="SelectedNode"></param>
        public static void Add2Favorite(string FavoriteGroup, TreeNode SelectedNode)
        {
            // Untagged nodes and nodes already inside the favorites group are ignored.
            if (SelectedNode.Tag == null || (string)SelectedNode.Tag == string.Empty)
                return;

            if (SelectedNode.Parent != null)
                if ((string)SelectedNode.Parent.Tag == FAVORITE_NODE_NAME)
                    return;

            TreeNode FavoriteNode = new TreeNode(SelectedNode.Text);
            FavoriteNode.Tag = SelectedNode.Tag;

            //添加父节点信息
            string parentName = TreeviewHelper.GetNodeParentName(SelectedNode);
            // Example: item "Cash" under parent "Assets" becomes "Cash*Assets", and this text is
            // also what is saved as Name.
            if (parentName.Trim() != string.Empty)
                FavoriteNode.Text += "*" + parentName;

            // Only top-level nodes are searched for the group; if the tag is already there the
            // tree is left alone, but the file is still rewritten below.
            foreach (TreeNode oneNode in SelectedNode.TreeView.Nodes)
            {
                if ((string)oneNode.Tag == FAVORITE_NODE_NAME)
                {
                    if (FindNode(oneNode, (string)FavoriteNode.Tag))
                        break;

                    oneNode.Nodes.Add(FavoriteNode);
                    break;
                }
            }

            //将节点信息写到Favorite中
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            XmlNode baseRoot = null;
            if (File.Exists(FAVORITE_FILE))
            {
                xDoc.Load(FAVORITE_FILE);
                // When the file holds no Favorite element, the block below adds one under the
                // loaded document's root.
                baseRoot = xDoc.SelectSingleNode("//Favorite");
            }
            // With no file or no Favorite element, a new Favorite element with an empty Acct child
            // is appended to the root element, or becomes the root when the document is empty.
            if (baseRoot == null)
            {
                baseRoot = xDoc.CreateElement(FAVORITE_NODE_NAME);
                baseRoot.AppendChild(xDoc.CreateElement("Acct"));
                (xDoc.DocumentElement ?? (XmlNode)xDoc).AppendChild(baseRoot);
            }

            XmlNode fNode = xDoc.SelectSingleNode("//Favorite//" + FavoriteGroup);
            if (fNode == null)
            {
                fNode = xDoc.CreateElement(FavoriteGroup);
                baseRoot.AppendChild(fNode);
            }

            try
            {
                // Removing any earlier element for this tag keeps one saved entry per item; an
                // error in this lookup is swallowed and the new element is still appended.
                XmlNode thisNode = xDoc.SelectSingleNode("//" + FavoriteGroup + "//DP" + FavoriteNode.Tag);
                if (thisNode != null)
                {
                    fNode.RemoveChild(thisNode);
                }
            }
            catch { }

            // The tag becomes part of the element name, so it must form a valid XML name or
            // CreateElement throws.
            XmlElement xEle = xDoc.CreateElement("DP" + FavoriteNode.Tag);
            xEle.SetAttribute("Name", FavoriteNode.Text);
            xEle.SetAttribute("DataID", (string)FavoriteNode.Tag);
            fNode.AppendChild(xEle);

            //将信息写到xml中
            xDoc.PreserveWhitespace = true;
            // The file is overwritten in full, encoded as UTF-16.
            XmlTextWriter writer = new XmlTextWriter(FAVORITE_FILE, System.Text.Encoding.Unicode);
            xDoc.WriteTo(writer);
            writer.Close();

        }

        public static void RemoveFavorite(string FavoriteGroup, TreeNode DataNode)
        {
            if (DataNode.Parent == null)
                return;
            if ((string)DataNode.Parent.Tag != FAVORITE_NODE_NAME)
                return;

            // The tree node is removed before the file is checked, so the tree changes even when
            // the file is absent.
            DataNode.Parent.Nodes.Remove(DataNode);

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            if (File.Exists(FAVORITE_FILE))
            {
                xDoc.Load(FAVORITE_FILE);
            }
            else
            {
                return;
            }

            // If the group element is absent, fNode is null and RemoveChild throws inside the try,
            // so the file is rewritten unchanged.
            XmlNode fNode = xDoc.SelectSingleNode("//Favorite//" + FavoriteGroup);
            try
            {
                XmlNode thisNode = xDoc.SelectSingleNode("//" + FavoriteGroup + "//DP" + DataNode.Tag);
                if (thisNode != null)
                {
                    fNode.RemoveChild(thisNode);
                }
            }
            catch { }

            xDoc.PreserveWhitespace = true;
            XmlTextWriter writer = new XmlTextWriter(FAVORITE_FILE, System.Text.Encoding.Unicode);
            xDoc.WriteTo(writer);
            writer.Close();
        }

    }
}
