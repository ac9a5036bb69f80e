/*
 * Places a branch symbol through the base ObjectPlacer and drives the EXECUTETOOL command by
 * feeding it the stored insert position. When the editor prompts for a point during EXECUTETOOL,
 * it unhooks the editor event and sends the coordinates as typed input. On command end it cleans
 * up and raises success. If EXECUTETOOL is cancelled it cleans up and raises cancellation, while a
 * cancelled other command starts _tool again.
 */
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSpecDriven
{
    internal class BranchSymbolObjectPlacer : ObjectPlacer
    {
        #region static
        public static log4net.ILog Log => LogHelper.Log();
        #endregion

        #region constructors
        public BranchSymbolObjectPlacer(Autodesk.AutoCAD.ApplicationServices.Document doc, Autodesk.ProcessPower.DataLinks.DataLinksManager dlm, string objectClassName,
            string symbolName, Autodesk.AutoCAD.Geometry.Point3d insertPosition, bool scaleOnInsert, bool assignCatalogData = true) :
            base(doc, dlm, objectClassName, symbolName, insertPosition, scaleOnInsert, assignCatalogData)
        { }
        #endregion

        #region overrides
        public override void OnEditor_PromptingForPoint(object sender, Autodesk.AutoCAD.EditorInput.PromptPointOptionsEventArgs e)
        {
            var editor = sender as Autodesk.AutoCAD.EditorInput.Editor;

            if (editor == null)
                return;

            // Invariant culture keeps a point as the decimal separator. Example: X=10.5, Y=2 gives
            // "10.5,2\n", and with _scaleOnInsert set, "10.5,2\n\n" adds a second Enter for the
            // next prompt.
            var insertLoc = string.Empty;
            if (_scaleOnInsert)
                insertLoc = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}\n\n", _insertPosition.X, _insertPosition.Y);
            else
                insertLoc = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}\n", _insertPosition.X, _insertPosition.Y);


            // Point prompts raised by any command other than EXECUTETOOL are left to the user.
            if (!(Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CMDNAMES") as string).Equals("EXECUTETOOL", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }
            // The handler is unhooked before sending input, so later point prompts do not send the
            // position again.
            DisconnectEditorEvent();
            editor.Document.SendStringToExecute(insertLoc, false, false, true);
        }

        public override void OnDoc_CommandEnded(object sender, Autodesk.AutoCAD.ApplicationServices.CommandEventArgs e)
        {
            // Only the end of EXECUTETOOL with an inserted object continues. CleanUp runs before
            // the disposed check, so cleanup happens even on a disposed placer.
            if (!e.GlobalCommandName.Equals("EXECUTETOOL", System.StringComparison.InvariantCultureIgnoreCase)
                || !_insertedObjId.HasValue)
            {
                return;
            }
            CleanUp();
            if (_isDisposed)
            {
                return;
            }
            if ((sender as Autodesk.AutoCAD.ApplicationServices.Document) == null)
            {
                return;
            }
            if (_insertedObjId.HasValue)
            {
                this.RaiseInsertSucceeded(_insertedObjId.Value);
            }
            else
            {
                this.RaiseInsertFailed();
            }
        }

        public override void OnDoc_CommandCancelled(object sender, Autodesk.AutoCAD.ApplicationServices.CommandEventArgs e)
        {
            // When another command is cancelled, the tool is executed again against the document
            // window, keeping placement going.
            if (!e.GlobalCommandName.Equals("EXECUTETOOL", System.StringComparison.InvariantCultureIgnoreCase))
            {
                _tool.Execute(0,
                  (System.Windows.Forms.IWin32Window)_doc.Window,
                  new System.Drawing.Point(0, 0),
                  0);
                return;
            }
            CleanUp();
            RaiseInsertCancelled();

        }
        #endregion
    }
}
