/*
 * Builds WinForms tree nodes from a delimited item string, searches the resulting tree, and
 * selects nodes in a multi-select TreeViewMS. Sections are separated by '#', a section's own entry
 * is split from its children by '*', and each entry is written as 'ID^Name'; nested sections use
 * '&', '$' and '!' in turn, and a subsection is split from its leaves by '|'. The
 * CreateTreeviewNodes overloads split on '#' and hand each section to AddSectionNode, which
 * recurses one delimiter level at a time and passes plain children to AddSubSectionNode. Search
 * and selection helpers skip top-level nodes tagged Favorite, All or Search, and the static
 * vShowID flag decides whether node text starts with the ID.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// All members are static; apart from vShowID the class keeps no state between calls.
    /// </summary>
    class TreeviewHelper
    {
        /// <summary>
        /// When true, ParseNodeIDName and CreateSimpleNode put the ID and a space in front of each
        /// node's text. It is read when a node is created, so changing it later does not relabel
        /// nodes that already exist.
        /// </summary>
        public static bool vShowID = true; 

        /// <summary>
        /// Tag values that mark the special top-level nodes; IsSpecialNode compares Tag against
        /// these three strings, and search and select-all skip such nodes.
        /// </summary>
        private const string FAVORITE_NODE = "Favorite";
        private const string ALL_NODE = "All";
        private const string SEARCH_NODE = "Search";

        #region 递归创建树视图节点

        /// <summary>
        /// 递归创建树视图节点
        /// </summary>
        /// <param name="CurTree">树对象</param>
        /// <param name="ItemStr">节点字符</param>
        public static void CreateTreeviewNodes(TreeView CurTree, string ItemStr)
        {
            // IgnoreSubSection false, so subsection nodes are created as well as their leaves.
            CreateTreeviewNodes(CurTree, ItemStr, false);
        }

        /// <summary>
        /// 递归创建树视图节点
        /// </summary>
        /// <param name="CurTree">树对象</param>
        /// <param name="ItemStr">节点字符</param>
        /// <param name="IgnoreSubSection">是否不用创建子节点</param>
        public static void CreateTreeviewNodes(
            TreeView CurTree,
            string ItemStr,
            bool IgnoreSubSection
            )
        {
            // Each '#'-separated section becomes one top-level node with its children; blank
            // sections, such as the empty piece after a trailing '#', are skipped. Unlike the
            // TreeNode overload, exceptions from a section are not caught here.
            foreach (string SectionStr in ItemStr.Split('#'))
            {
                if (SectionStr.Trim() != string.Empty)
                {
                    AddSectionNode(CurTree, null, SectionStr, IgnoreSubSection, false);
                }
            }
        }

        /// <summary>
        /// 递归创建树视图节点
        /// </summary>
        /// <param name="MasterNode">结点对象</param>
        /// <param name="ItemStr">节点字符</param>
        public static void CreateTreeviewNodes(TreeNode MasterNode, string ItemStr)
        {
            CreateTreeviewNodes(MasterNode, ItemStr, false);
        }

        /// <summary>
        /// 递归创建树视图节点
        /// </summary>
        /// <param name="MasterNode">结点对象</param>
        /// <param name="ItemStr">节点字符</param>
        /// <param name="IgnoreSubSection">是否不用创建子节点</param>
        public static void CreateTreeviewNodes(
            TreeNode MasterNode,
            string ItemStr,
            bool IgnoreSubSection
            )
        {
            // IgnoreSection false, so every section gets its own node under MasterNode.
            CreateTreeviewNodes(MasterNode, ItemStr, IgnoreSubSection, false);
        }
        /// <summary>
        /// 递归创建树视图节点
        /// </summary>
        /// <param name="MasterNode">结点对象</param>
        /// <param name="ItemStr">节点字符</param>
        /// <param name="IgnoreSubSection">是否不用创建子节点</param>
        /// <param name="IgnoreSection">是否不用创建节点</param>
        public static void CreateTreeviewNodes(
            TreeNode MasterNode,
            string ItemStr,
            bool IgnoreSubSection,
            bool IgnoreSection
            )
        {
            foreach (string SectionStr in ItemStr.Split('#'))
            {
                if (SectionStr.Trim() != string.Empty)
                {
                    // An exception from one malformed section is swallowed so the remaining
                    // sections are still added.
                    try
                    {
                        AddSectionNode(null, MasterNode, SectionStr, IgnoreSubSection, IgnoreSection);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="CurTree">树对象</param>
        /// <param name="CurNode">节点</param>
        /// <param name="SectionStr">节点字符</param>
        /// <param name="IgnoreSubSection">是否不用创建子节点</param>
        /// <param name="IgnoreSection">是否不用创建节点</param>
        private static void AddSectionNode(
            TreeView CurTree,
            TreeNode CurNode,
            string SectionStr,
            bool IgnoreSubSection,
            bool IgnoreSection
            )
        {
            // Starts at delimiter level 0, where '*' separates the section's own entry from its
            // children.
            AddSectionNode(CurTree, CurNode, SectionStr, IgnoreSubSection, IgnoreSection, 0);
        }

        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="CurTree">树对象</param>
        /// <param name="CurNode">节点</param>
        /// <param name="SectionStr">节点字符</param>
        /// <param name="IgnoreSubSection">是否不用创建子节点</param>
        /// <param name="IgnoreSection">是否不用创建节点</param>
        /// <param name="DelimiterType">分隔符类型</param>
        private static void AddSectionNode(
            TreeView CurTree, 
            TreeNode CurNode,
            string SectionStr,
            bool IgnoreSubSection, 
            bool IgnoreSection,
            int DelimiterType  //0 *, 1 &, 2 $, 3 !
            )
        {
            char[] SplitChar;
            string DelimiterChar;

            // Each level picks the character that splits this string and the character that marks
            // a child as a nested section: level 0 splits on '*' and nests on '&', level 1 splits
            // on '&' and nests on '$', level 2 splits on '$' and nests on '!', and level 3 or more
            // splits on '!' and tests for '#', which the top-level split on '#' has already
            // removed.
            switch (DelimiterType)
            {
                case 0:
                    SplitChar = new char[] {'*'};
                    DelimiterChar = "&";
                    break;
                case 1:
                    SplitChar = new char[] { '&' };
                    DelimiterChar = "$";
                    break;
                case 2:
                    SplitChar = new char[] { '$' };
                    DelimiterChar = "!";
                    break;
                default:
                    SplitChar = new char[] { '!' };
                    DelimiterChar = "#";
                    break;
            }

            // Element 0 is this section's own entry and the rest are its children. Example:
            // 'A^Assets*A1^Cash|1001^Bank' gives ['A^Assets', 'A1^Cash|1001^Bank'].
            string[] SectionArr = SectionStr.Split(SplitChar);
            string ID = "";
            string Name = "";

            //是否创建结点
            TreeNode CreatedNode;
            // When IgnoreSection is true no node is made at this level and children attach to
            // CurNode directly.
            if (!IgnoreSection)
            {
                //结点
                ParseNodeIDName(SectionArr[0].Trim(), ref ID, ref Name);
                // A node named 'all' is not created; its children go to CurNode instead. Name is
                // the composed text, so when vShowID is true it starts with the ID and this test
                // compares that whole text.
                if (Name.ToLower() == "all")
                {
                    CreatedNode = CurNode;
                }
                else
                {
                    // An entry lacking an ID or a name, such as text without '^', is dropped
                    // together with all of its children.
                    if (!IsValidNode(ID, Name)) return;

                    CreatedNode = new TreeNode(Name);
                    CreatedNode.Tag = ID;
                    // CurNode is null only on the TreeView entry path, where the node goes into
                    // the tree's root collection.
                    if (CurNode != null)
                    {
                        CurNode.Nodes.Add(CreatedNode);
                    }
                    else
                    {
                        CurTree.Nodes.Add(CreatedNode);
                    }
                }
            }
            else
            {
                CreatedNode = CurNode;
            }
            //递归结点
            int StartPos = 1;
            // A section without the current level's delimiter has no children.
            if (SectionArr.Length == 1) return;  //判断是否有子结点

            // A child that contains the next level's delimiter is itself a section and is parsed
            // one level deeper; any other child is a subsection with '|'-separated leaves.
            for (int i = StartPos; i < SectionArr.Length; i++)
            {
                //递归
                if (SectionArr[i].IndexOf(DelimiterChar) >= 0)
                {
                    AddSectionNode(CurTree, CreatedNode, SectionArr[i], IgnoreSubSection, IgnoreSection, DelimiterType + 1);
                    continue;
                }

                // CreatedNode is the parent here, so with IgnoreSubSection true the leaves land
                // directly under the section node.
                AddSubSectionNode(null, CreatedNode, SectionArr[i], IgnoreSubSection);
            }
        }

        /// <summary>
        /// Both ID and name must be non-empty; ParseNodeIDName leaves Name empty when the entry has
        /// no '^'.
        /// </summary>
        private static bool IsValidNode(string NodeID, string NodeName)
        {
            if (NodeID == string.Empty) return false;
            if (NodeName == string.Empty) return false;

            return true;
        }

        /// <summary>
        /// Returns true for every string, so the call in AddSubSectionNode lets all leaves through.
        /// </summary>
        private static bool ShouldShowNode(string NodeStr)
        {
            return true;
        }

        /// <summary>
        /// 创建子节点
        /// </summary>
        /// <param name="CurTree">树对象</param>
        /// <param name="SectionNode">节点</param>
        /// <param name="SubSectionStr">子节点字符</param>
        /// <param name="IgnoreSubSection">是否不用创建子节点</param>
        private static void AddSubSectionNode(
            TreeView CurTree, 
            TreeNode SectionNode, 
            string SubSectionStr, 
            bool IgnoreSubSection
            )
        {
            // Element 0 is the subsection entry and elements 1 onward are leaves. Example with
            // vShowID: 'A1^Cash|1001^Bank|1002^Petty' gives a subsection 'A1 Cash' holding '1001
            // Bank' and '1002 Petty'.
            string[] Arr = SubSectionStr.Split('|');
            string ID = "";
            string Name = "";

            //子结点
            string NodeStr;
            TreeNode SubSectionNode;

            // With IgnoreSubSection the element-0 entry is not parsed and leaves attach to
            // SectionNode, which is null for the CreateSimpleTreeviewNodes TreeView overload;
            // leaves then go to CurTree's root collection.
            if (IgnoreSubSection)
            {
                SubSectionNode = SectionNode;
            }
            else
            {
                NodeStr = Arr[0].Trim();
                ParseNodeIDName(NodeStr, ref ID, ref Name);
                if (!IsValidNode(ID, Name)) return;

                SubSectionNode = new TreeNode(Name);
                SubSectionNode.Tag = ID;
                // Sorting runs only on this branch, after element 0 has been used; SortLeafNode
                // keeps element 0 in place and reorders only the leaves.
                SectionNode.Nodes.Add(SubSectionNode);

                //Order
                if (GlobalData.DataItemOrdered == true) Arr = SortLeafNode(Arr);
            }

            //叶子结点
            for (int i = 1; i < Arr.Length; i++)
            {
                // Each leaf has its own try, so a failing leaf is reported through
                // MsgBox.ShowError and the loop carries on with the next one.
                try
                {
                    // SortLeafNode leaves null slots at the end when it drops entries without '^',
                    // so nulls are skipped here.
                    if (Arr[i] == null || Arr[i] == "") continue;

                    NodeStr = Arr[i];
                    ParseNodeIDName(NodeStr, ref ID, ref Name);
                    if (!IsValidNode(ID, Name)) continue;

                    if (!ShouldShowNode(NodeStr)) continue;

                    TreeNode FilterNode = new TreeNode(Name);
                    FilterNode.Tag = ID;

                    if (SubSectionNode == null)
                    {
                        CurTree.Nodes.Add(FilterNode);
                    }
                    else
                    {
                        SubSectionNode.Nodes.Add(FilterNode);
                    }
                }
                catch (Exception ex)
                {
                    MsgBox.ShowError(ex.Message);
                }
            }
        }

        /// <summary>
        /// Flattens every leaf of an item string into one flat-list string, walking sections ('#'),
        /// children after the first '*', pieces after the first '!' when present, and '|' elements
        /// from index 1. Example: 'A^Assets*A1^Cash|1001^Bank' gives 'All*|1001^Bank'.
        /// </summary>
        private static string GetLeafItemStr(string ItemStr)
        {
            string LeafStr = "";

            string[] Sections = ItemStr.Split('#');

            foreach (string SectionStr in Sections)
            {
                if (SectionStr == string.Empty) continue;
                string[] SubArr = SectionStr.Split('*');

                int StartPos = 0;
                // With no '*' the whole section is scanned; otherwise element 0, the section's own
                // entry, is skipped.
                if (SubArr.Length > 1) StartPos = 1;

                for (int i = StartPos; i < SubArr.Length; i++)
                {
                    //分支
                    string SubSectionStr = SubArr[i];

                    if (SubSectionStr.Trim() == string.Empty) continue;
                    string[] LeafArray = SubSectionStr.Split('!');

                    int LeafPos = 0;
                    // Same rule one level down for '!': element 0 is skipped only when a '!' is
                    // present.
                    if (LeafArray.Length > 1) LeafPos = 1;

                    for (int j = LeafPos; j < LeafArray.Length; j++)
                    {
                        //叶子
                        string Leaf = LeafArray[j];

                        if (Leaf.Trim() == string.Empty) continue;

                        string[] Arr = Leaf.Split('|');

                        if (Arr.Length > 1)
                        {
                            // k starts at 1, so the subsection entry before the first '|' is never
                            // copied; each leaf is appended with a leading '|'.
                            for (int k = 1; k < Arr.Length; k++)
                            {
                                string NodeStr = Arr[k];

                                if (NodeStr.Trim() != string.Empty)
                                    LeafStr = LeafStr + "|" + NodeStr;
                            }
                        }

                    }
                }
            }
            // After a '|' split, 'All*' becomes element 0, which AddSubSectionNode ignores when
            // given the result as a flat list.
            return "All*" + LeafStr;
        }

        /// <summary>
        /// Returns an array of the original length with element 0 kept and the other entries
        /// ordered by the text after '^'. Entries without '^' are dropped, leaving nulls at the
        /// end. Example: ['A1^Cash', '2^Zeta', 'x', '3^Alpha'] becomes ['A1^Cash', '3^Alpha',
        /// '2^Zeta', null].
        /// </summary>
        private static string[] SortLeafNode(string[] SourceNodeStr)
        {
            DataTable SortItems = new DataTable("SortItem");
            SortItems.Columns.Add("ID", Type.GetType("System.String"));
            SortItems.Columns.Add("Description", Type.GetType("System.String"));

            for (int i = 1; i < SourceNodeStr.Length; i++)
            {
                int pos = SourceNodeStr[i].IndexOf("^");
                // Only the first '^' splits ID from description, so a description may itself
                // contain '^'.
                if (pos >= 0)
                {
                    DataRow dr = SortItems.NewRow();
                    dr[0] = SourceNodeStr[i].Substring(0, pos);
                    dr[1] = SourceNodeStr[i].Substring(pos + 1);
                    SortItems.Rows.Add(dr);
                }
            }

            DataView dv = SortItems.DefaultView;
            // Order is by the description string, not by ID.
            dv.Sort = "Description";

            string[] result = new string[SourceNodeStr.Length];

            result[0] = SourceNodeStr[0];

            int count = 1;
            foreach (DataRowView drv in dv)
            {
                // Entries are rebuilt as 'ID^Description', the form ParseNodeIDName reads.
                result[count] = drv[0] + "^" + drv[1];
                count++;
            }

            return result;

        }

        /// <summary>
        /// Builds one node tagged with ID. Every 'ID ' inside NodeName is removed first so the ID
        /// is not doubled. Example: ID '1001' and NodeName '1001 Bank' give '1001 Bank' with
        /// vShowID and 'Bank' without.
        /// </summary>
        public static TreeNode CreateSimpleNode(string ID, string NodeName)
        {
            TreeNode node = new TreeNode();
            node.Tag = ID;
            if (vShowID == true)
                node.Text = ID + " " + NodeName.Replace(ID + " ", "");
            else
                node.Text = NodeName.Replace(ID + " ", "");

            return node;
        }

        /// <summary>
        /// 从结点字符中重新分解出结点IDName
        /// </summary>
        private static void ParseNodeIDName(string NodeStr, ref string ID, ref string Name)
        {
            string strTemp;
            string[] Arr;

            // Only the text before the first '#', '*', '&', '$' or '|' is parsed, so a whole
            // section string can be passed and only its leading entry is read.
            strTemp = NodeStr.Split('#', '*', '&', '$', '|')[0];
            ID = "";
            Name = "";

            // Element 0 of the '^' split is the ID and element 1 the name. Without a '^', Arr[1]
            // throws and the catch leaves ID set but Name empty, which IsValidNode rejects.
            try
            {
                Arr = strTemp.Split('^');
                ID = Arr[0];
                if (vShowID == true)
                    Name = ID + " " + Arr[1];
                else
                    Name = Arr[1];
            }
            catch { }
        }
        #endregion 

        #region 创建简要树视图节点

        /// <summary>
        /// 递归创建树视图节点
        /// </summary>
        /// <param name="CurTree">树对象</param>
        /// <param name="ItemStr">节点字符</param>
        public static void CreateSimpleTreeviewNodes(TreeView CurTree, string ItemStr)
        {
            // Clears the tree before adding by default.
            CreateSimpleTreeviewNodes(CurTree, ItemStr, true);
        }

        public static void CreateSimpleTreeviewNodes(
            TreeView CurTree,
            string ItemStr,
            bool ClearNodes
            )
        {
            if (ClearNodes == true)
                CurTree.Nodes.Clear();

            // IgnoreSubSection true makes ItemStr a flat list: the part before the first '|' is
            // ignored and every later 'ID^Name' becomes a root node.
            AddSubSectionNode(CurTree, null, ItemStr, true);
        }

        public static void CreateSimpleTreeviewNodes(
            TreeNode CurNode,
            string ItemStr,
            bool ClearNodes
            )
        {
            if (ClearNodes == true)
                CurNode.Nodes.Clear();

            // Same flat list, added under CurNode instead of the tree root.
            AddSubSectionNode(null, CurNode, ItemStr, true);
        }

        #endregion

        #region 搜索树视图节点

        /// <summary>
        /// 树节点搜索
        /// </summary>
        /// <param name="TV">树对象</param>
        /// <param name="SearchText">搜索文本</param>
        public static void SearchTreeView(TreeView TV, string SearchText)
        {
            // A previous result node is removed first; the loop breaks right after Remove because
            // the collection must not change while it is being enumerated.
            foreach (TreeNode N in TV.Nodes)
            {
                if (N.Tag.ToString() == SEARCH_NODE)
                {
                    TV.Nodes.Remove(N);
                    break;
                }
            }

            // Tagged SEARCH_NODE so IsSpecialNode recognises it and later searches and selections
            // skip it.
            TreeNode SearchNode = new TreeNode();
            SearchNode.Text = "====搜索结果====";
            SearchNode.Tag = SEARCH_NODE;
            ArrayList SearchResult = new ArrayList();

            // Only non-special top-level nodes are searched, and matching leaves are collected
            // into SearchResult.
            foreach (TreeNode Node in TV.Nodes)
            {
                if (TreeviewHelper.IsSpecialNode(Node)) continue;
                NodeSearch(Node, SearchText, ref SearchResult);
            }

            if (SearchResult.Count > 0)
            {
                foreach (TreeNode Node in SearchResult)
                {
                    // Clones go under the result node so the original leaves stay where they are.
                    // Each clone's text gets its parent chain appended, e.g. '1001 Bank * A1 Cash
                    // * A Assets'.
                    TreeNode SearchCopy = (TreeNode)Node.Clone();
                    string parentName = GetNodeParentName(Node);
                    if (parentName != string.Empty)
                        SearchCopy.Text = SearchCopy.Text + " * " + parentName;
                    SearchNode.Nodes.Add(SearchCopy);
                }
            }

            // The result node is added even when nothing matched, so an empty search still
            // replaces the old results.
            TV.Nodes.Add(SearchNode);
            TV.SelectedNode = SearchNode;
            SearchNode.Expand();
        }

        /// <summary>
        /// Walks up to the root and joins the ancestors' texts nearest-first with ' * '; a root
        /// node gives an empty string.
        /// </summary>
        public static string GetNodeParentName(TreeNode CurNode)
        {
            string Parents = "";
            while (CurNode.Parent != null)
            {
                CurNode = CurNode.Parent;
                if (Parents != string.Empty)
                    Parents = Parents + " * " + CurNode.Text;
                else
                    Parents = CurNode.Text;
            }
            return Parents;
        }

        public static string GetNodeFullName(TreeNode CurNode)
        {
            string FullName = "";
            // The parent chain is reversed to root-first and joined with '-', then the node's own
            // text is added. Example: leaf '1001 Bank' under 'A1 Cash' under 'A Assets' gives 'A
            // Assets-A1 Cash-1001 Bank'.
            string[] NodeNames = TreeviewHelper.GetNodeParentName(CurNode).Split(new string[] { " * " }, StringSplitOptions.None);
            Array.Reverse(NodeNames);
            foreach (string NodeName in NodeNames)
            {
                if (FullName == "")
                    FullName = NodeName;
                else
                    FullName = FullName + "-" + NodeName;
            }
            // For a root node the split yields one empty string, so FullName stays empty and only
            // the node's text is returned.
            if (FullName == "")
                FullName = CurNode.Text;
            else
                FullName = FullName + "-" + CurNode.Text;

            return FullName;
        }

        /// <summary>
        /// An empty SearchText adds nothing. Only leaves are compared; a node with children is only
        /// descended into, and special children are skipped.
        /// </summary>
        private static void NodeSearch(TreeNode CurNode, string SearchText, ref ArrayList SearchResult)
        {
            if (SearchText == "") return;

            if (CurNode.Nodes.Count == 0)
            {
                // Only the node text is upper-cased and trimmed; SearchText is used as given, so
                // letters in it must already be upper-case to match.
                if (CurNode.Text.ToUpper().Trim().IndexOf(SearchText) >= 0)
                {
                    SearchResult.Add(CurNode);
                }
            }
            else
            {
                foreach (TreeNode Node in CurNode.Nodes)
                {
                    if (TreeviewHelper.IsSpecialNode(Node)) continue;
                    NodeSearch(Node, SearchText, ref SearchResult);
                }
            }
        }

        /// <summary>
        /// Returns the first leaf, depth-first from the top, whose Tag string equals SearchTag,
        /// skipping special nodes; null when none matches.
        /// </summary>
        public static TreeNode NodeSearch(TreeView CurTree, string SearchTag)
        {
            TreeNode TargetNode = null;
            foreach (TreeNode Node in CurTree.Nodes)
            {
                if (TreeviewHelper.IsSpecialNode(Node)) continue;
                TargetNode = NodeSearch(Node, SearchTag);
                if (TargetNode != null) break;
            }
            return TargetNode;
        }

        private static TreeNode NodeSearch(TreeNode CurNode, string SearchTag)
        {
            TreeNode ReturnNode = null;
            // A node with children is never matched itself, only searched through.
            if (CurNode.Nodes.Count == 0)
            {
                if (CurNode.Tag.ToString() == SearchTag)
                {
                    ReturnNode = CurNode;
                }
            }
            else
            {
                foreach (TreeNode Node in CurNode.Nodes)
                {
                    if (TreeviewHelper.IsSpecialNode(Node)) continue;
                    ReturnNode = NodeSearch(Node, SearchTag);
                    if (ReturnNode != null) break;
                }
            }

            return ReturnNode;
        }

        #endregion

        #region 选取树视图节点

        /// <summary>
        /// Tag is cast to string, so a node is special only when its Tag is exactly 'Favorite',
        /// 'All' or 'Search'; a null Tag is not special.
        /// </summary>
        public static bool IsSpecialNode(TreeNode CurNode)
        {
            string Tag = (string)CurNode.Tag;
            if (Tag == FAVORITE_NODE || Tag == ALL_NODE || Tag == SEARCH_NODE) return true;
            return false;
        }

        /// <summary>
        /// Drops special nodes from a TreeViewMS multi-selection: painting is removed, the list is
        /// pruned, and what remains is painted again.
        /// </summary>
        public static void ExcludeSpecialNode(TreeViewMS TvAcct)
        {
            if (TvAcct.SelectedNodes.Count == 0) return;

            TvAcct.removePaintFromNodes();
            TreeNode tnOld = TvAcct.SelectedNode;
            // Walks backwards so removing an item does not shift the indexes still to be visited.
            for (int i = TvAcct.SelectedNodes.Count - 1; i >= 0; i--)
            {
                TreeNode Selected = (TreeNode)TvAcct.SelectedNodes[i];
                if (IsSpecialNode(Selected))
                {
                    TvAcct.SelectedNodes.Remove(Selected);
                }
            }
            // If every selected node was special, the node that had focus before is set back as
            // SelectedNode.
            if (TvAcct.SelectedNodes.Count == 0)
                TvAcct.SelectedNode = tnOld;
            TvAcct.paintSelectedNodes();
        }

        /// <summary>
        /// Adds CurNode and all of its descendants to the TreeViewMS selection and then paints it;
        /// CurNode must belong to a TreeViewMS or the cast fails.
        /// </summary>
        public static void SelectChildNodes(TreeNode CurNode)
        {
            TreeViewMS Tv = (TreeViewMS)CurNode.TreeView;
            // A special CurNode is not selected itself, but its descendants still are.
            if (!TreeviewHelper.IsSpecialNode(CurNode))
            {
                if (Tv.SelectedNodes.Contains(CurNode))
                    Tv.SelectedNodes.Remove(CurNode);
                // Removing before adding keeps each node in the list only once.
                Tv.SelectedNodes.Add(CurNode);
            }

            foreach (TreeNode SubNode in CurNode.Nodes)
            {
                SelectSubNodes(SubNode);
            }

            Tv.paintSelectedNodes();
        }

        /// <summary>
        /// Recursive helper with no special-node check; painting is left to the caller.
        /// </summary>
        private static void SelectSubNodes(TreeNode CurNode)
        {
            TreeViewMS Tv = (TreeViewMS)CurNode.TreeView;
            if (Tv.SelectedNodes.Contains(CurNode))
                Tv.SelectedNodes.Remove(CurNode);
            Tv.SelectedNodes.Add(CurNode);

            foreach (TreeNode SubNode in CurNode.Nodes)
            {
                SelectSubNodes(SubNode);
            }
        }

        /// <summary>
        /// Clears the selection, then selects every node under each non-special top-level node and
        /// paints once at the end.
        /// </summary>
        public static void SelectAllNodes(TreeViewMS TvAcct)
        {
            TvAcct.SelectedNodes.Clear();
            TvAcct.removePaintFromNodes();

            foreach (TreeNode SectionNode in TvAcct.Nodes)
            {
                if (TreeviewHelper.IsSpecialNode(SectionNode)) continue;
                SelectSubNodes(SectionNode);
            }

            TvAcct.paintSelectedNodes();
        }
        #endregion
    }
}
