using System.Runtime;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;

namespace FenroNor.PlantSpecDriven.Tree
{
   internal partial class TreeUserControl : XtraUserControlWithHelp
   {
      /// <summary>
      /// Renderer for the tree control's menu tool strip; it keeps system rendering but never draws
      /// the strip border.
      /// </summary>
      public class ToolStripCustomRenderer : ToolStripSystemRenderer
      {
         public ToolStripCustomRenderer()
         {

         }

         /// <summary>
         /// Left empty so no border is drawn around the menu strip and its button area.
         /// </summary>
         protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
         {
            //Not allow to render border because otherwise we would see a border around the menu toolstrip and its button area.
         }
      }

   }
}
