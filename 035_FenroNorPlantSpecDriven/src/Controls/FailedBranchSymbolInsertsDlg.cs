/*
 * Shows the entries of SpecDrivenClassLink.FailedBranchSymbolInserts as a read-only X/Y/Z grid,
 * and double-clicking a row zooms the drawing to that entry. The constructor binds the shared list
 * and subscribes to language changes and document activation. The dialog closes itself when a
 * different document becomes active. On closing it restores the view of each distinct document in
 * the list if any zoom happened, removes both handlers and sets the shared list to null, so a
 * later dialog needs the list filled again.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.ApplicationServices;
using log4net;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantSpecDriven.Controls
{
    public partial class FailedBranchSymbolInsertsDlg : XtraFormWithHelpButton
    {
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        /// <summary>
        /// Set by the first double-click zoom; FormClosing restores views only when it is true.
        /// </summary>
        private bool _hasChangedView;
        /// <summary>
        /// Document active when the dialog was created; if another document becomes active, the
        /// dialog closes.
        /// </summary>
        private readonly Document _currentActiveDocument;

        public FailedBranchSymbolInsertsDlg(Document currentActiveDocument)
        {
            // The static event holds a reference to this dialog until FormClosing removes the
            // handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _currentActiveDocument = currentActiveDocument;

            InitializeComponent();

            // Must run after InitializeComponent, because it replaces the designer's placeholder
            // texts.
            Localize();

            // Columns read Position.X, Position.Y and Position.Z from each bound item.
            _grFailedList.DataSource = SpecDrivenClassLink.FailedBranchSymbolInserts;

            // Runs after binding so widths fit the loaded values; ColumnAutoWidth is off.
            _gridColumnX.BestFit();
            _gridColumnY.BestFit();
            _gridColumnZ.BestFit();

            Application.DocumentManager.DocumentActivationChanged -= OnDocumentActivationChangedEvent;
            Application.DocumentManager.DocumentActivationChanged += OnDocumentActivationChangedEvent;
        }

        private void Localize()
        {
            Text = PlantToolsResources.ApplicationPSD_Name;
            IconOptions.Icon = PlantToolsResources.ApplicationIconPSD;

            _btnClose.Text = PlantToolsResources.Close;
            _description.Text = PlantToolsResources.FailedBranchSymbolInsertsDlg_Info_Description;
            _header.Text = PlantToolsResources.FailedBranchSymbolInsertsDlg_Info_Header;

            groupControl1.Text = PlantToolsResources.FailedBranchSymbolInsertsDlg_GroupControl;

            // Axis captions are fixed and are not localized.
            _gridColumnX.Caption = "X";
            _gridColumnY.Caption = "Y";
            _gridColumnZ.Caption = "Z";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnBtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This hides the base Show rather than overriding it, so a call through a Form reference
        /// skips the topmost and centring steps.
        /// </summary>
        public void Show()
        {
            TopMost = true;

            CommonUiUtils.CenterToCursor(this);

            base.Show();
        }


        public void OnDocumentActivationChangedEvent(object sender, DocumentActivationChangedEventArgs e)
        {
            // For example, switching to another drawing makes MdiActiveDocument differ from the
            // stored document, so Close runs and FormClosing unsubscribes.
            if (Application.DocumentManager.MdiActiveDocument != _currentActiveDocument)
            {
                Close();
            }
        }

        private void OnFailedBranchSymbolInsertsDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_hasChangedView)
            {
                // restore views!

                var documents = SpecDrivenClassLink.FailedBranchSymbolInserts.Select(s => s.CurrentDocument).Distinct().ToList();

                // Distinct keeps each document's view from being restored more than once.
                foreach (var document in documents)
                {
                    ProjectUtils.RestoreView(document);
                }
            }

            Application.DocumentManager.DocumentActivationChanged -= OnDocumentActivationChangedEvent;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // Runs after the distinct documents have been read above, because the list is needed
            // for that step.
            SpecDrivenClassLink.FailedBranchSymbolInserts = null;
        }

        private void OnFailedList_DoubleClick(object sender, EventArgs e)
        {
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;

            // MousePosition is in screen coordinates; CalcHitInfo needs grid-client coordinates.
            var pt = view.GridControl.PointToClient(Control.MousePosition);

            var hitInfo = view.CalcHitInfo(pt);

            // Double-clicks on headers or empty space fall through and change nothing.
            if (hitInfo.InRow || hitInfo.InRowCell)
            {
                if (view.GetRow(hitInfo.RowHandle) is BranchSymbolPlacer placer)
                {
                    // If the symbol is gone or unusable, the view zooms to the stored Position
                    // with ZoomLength instead.
                    if (placer.BranchSymbol.IsValid && !placer.BranchSymbol.IsErased && !placer.BranchSymbol.IsEffectivelyErased)
                    {
                        ProjectUtils.ZoomToObject(placer.CurrentDocument, placer.BranchSymbol, true, true, -1, true);
                    }
                    else
                    {
                        ProjectUtils.ZoomToPoint(placer.CurrentDocument, placer.Position, placer.ZoomLength, -1d, true);
                    }

                    _hasChangedView = true;
                }

            }

        }
    }
}
