/*
 * A tree list control that adds Ctrl-click toggling of node selection, reduces a multi-selection
 * to the focused node on a plain click, paints selected cells in the skin's highlight colors, and
 * sorts nodes by the display text of their first column. The two mouse handlers share the node
 * under a Ctrl-press through _node, which MouseDown sets and MouseUp clears.
 */
#region

using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using DevExpress.Skins;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

#endregion

namespace FenroNor.PlantExpressTools.InsertByRules
{
    public sealed class RulesTree : TreeList
    {
        /// <summary>
        /// Set only while Ctrl alone is held at MouseDown; MouseUp flips the node's selection again
        /// and resets this field to null.
        /// </summary>
        private TreeListNode _node;

        public RulesTree()
        {
            OptionsMenu.ShowExpandCollapseItems = false;

            MouseDown += (sender, e) =>
                         {
                             TreeList tree = (TreeList)sender;
                             TreeListHitInfo hitInfo = tree.CalcHitInfo(e.Location);

                             // This is an exact comparison, so Ctrl together with Shift or Alt
                             // does not match.
                             if (ModifierKeys == (Keys.Control))
                             {
                                 _node = hitInfo.Node;

                                 if (_node != null)
                                 {
                                     _node.Selected = !_node.Selected;
                                 }
                             }
                         };

            MouseUp += (sender, e) =>
                       {
                           TreeList tree = (TreeList)sender;

                           // A release with neither Ctrl alone nor Shift alone held, while several
                           // nodes are selected, leaves only the focused node selected.
                           if (ModifierKeys != Keys.Control && ModifierKeys != Keys.Shift && tree.Selection.Count > 1)
                           {
                               tree.Selection.Clear();
                               tree.Selection.Add(tree.FocusedNode);
                           }

                           if (ModifierKeys == Keys.Control && _node != null)
                           {
                               _node.Selected = !_node.Selected;
                               _node = null;
                           }
                       };

            // The skin is looked up each time a selected cell is drawn, so the colors follow
            // changes to the control's look and feel.
            CustomDrawNodeCell += (sender, e) =>
                                  {
                                      if (e.Node.Selected)
                                      {
                                          Skin skin = CommonSkins.GetSkin(this.LookAndFeel);
                                          e.Appearance.BackColor = skin.Colors[CommonColors.Highlight];
                                          e.Appearance.ForeColor = skin.Colors[CommonColors.HighlightText];
                                      }
                                  };
        }

        public void Sort()
        {
            // Orders nodes by StringUtils.NaturalCompare of the display text in column 0.
            Sort(Nodes.FirstNode, new NodeTextComparer(), true);
        }

        private sealed class NodeTextComparer : IComparer<TreeListNode>
        {
            public int Compare(TreeListNode x, TreeListNode y)
            {
                // Null nodes sort before any other node.
                if (x == null && y == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                return StringUtils.NaturalCompare(x.GetDisplayText(0), y.GetDisplayText(0));
            }
        }
    }
}
