/*
 * Orders tree nodes for sorting, putting folder items before drawing file items and otherwise
 * comparing node text.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using FenroNor.ElriTor;

namespace FenroNor.PlantCommonUI
{
  public class DrawingFolderTreeNodeComparer : IComparer
  {
    #region IComparer Members

    public int Compare (Object x, Object y)
    {
      TreeNode tx = x as TreeNode;
      TreeNode ty = y as TreeNode;

      // Null or non-TreeNode arguments sort before real nodes.
      if (tx == null && ty == null)
        return 0;
      if (tx == null)
        return -1;
      if (ty == null)
        return 1;

      // The folder-first rule applies only when one tag is a folder and the other a drawing file.
      // Two folders, two files, or other tags fall through to the text comparison.
      if (tx.Tag != null && ty.Tag != null)
      {
        FolderProjectItem fptx = tx.Tag as FolderProjectItem;
        FolderProjectItem fpty = ty.Tag as FolderProjectItem;
        DrawingFileProjectItem dptx = tx.Tag as DrawingFileProjectItem;
        DrawingFileProjectItem dpty = ty.Tag as DrawingFileProjectItem;

        if (fptx != null && dpty != null)
          return -1;
        if (dptx != null && fpty != null)
          return 1;
      }

      // String.Compare is culture-sensitive and places a null Text first.
      return String.Compare(tx.Text, ty.Text);
    }

    #endregion IComparer Members
  }
}
