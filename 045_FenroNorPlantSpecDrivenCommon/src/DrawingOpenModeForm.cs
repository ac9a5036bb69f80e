/*
 * Modal dialog that asks the user to switch, open read-only or cancel, and returns that choice.
 * Show is the only way to create it. It builds the form, sets the title, shows the form modally
 * and reads the result that the clicked button's handler set, before the form is disposed. Texts
 * are localized at construction and again whenever the tool language changes. Both help events
 * call ShowHelp, which logs failures instead of letting them escape.
 */
using System;
using System.Diagnostics;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;

namespace FenroNor.PlantSpecDrivenCommon
{
    public partial class DrawingOpenModeForm : XtraFormWithHelpButton
    {
        public enum Result
        {
            Switch,
            OpenReadonly,
            Cancel
        }

        /// <summary>
        /// Subscribes to the static language-changed event and detaches again on Disposed, so the
        /// static event stops referencing the form once it is disposed. Removing the handler before
        /// adding it keeps the subscription to at most one.
        /// </summary>
        private DrawingOpenModeForm()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new System.EventHandler<FenroNor.PlantToolResources.LanguageCultureEventArgs>(this.OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new System.EventHandler<FenroNor.PlantToolResources.LanguageCultureEventArgs>(this.OnCurrentLanguageChanged);
            this.Disposed += ( s, e ) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new System.EventHandler<FenroNor.PlantToolResources.LanguageCultureEventArgs>(this.OnCurrentLanguageChanged);
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            _iconPicBox.Image = System.Drawing.SystemIcons.Question.ToBitmap();
        }

        /// <summary>
        /// Starts as Cancel, so closing the window without using any of the three buttons reports
        /// Cancel.
        /// </summary>
        private Result _result = Result.Cancel;


        private void Localize()
        {
            _msgLbl.Text = PlantToolsResources.Msg_DocInEditModeOpenReadOnly;
            _switchBtn.Text = PlantToolsResources.Switch;
            _openReadOnlyBtn.Text = PlantToolsResources.OpenReadOnly;
            _cancelBtn.Text = PlantToolsResources.Cancel;
        }


        private void OnCurrentLanguageChanged( object sender, EventArgs e )
        {
            Localize();
        }


        public static Result Show( string title )
        {
            using( var dlg = new DrawingOpenModeForm() )
            {
                dlg.Text = title;
                // The return value of ShowDialog is not used. The choice comes from _result, which
                // each button handler sets before calling Close.
                dlg.ShowDialog();

                return dlg._result;
            }
        }

        private void OnSwitchBtn_Click( object sender, EventArgs e )
        {
            _result = Result.Switch;
            Close();
        }

        private void OnOpenReadOnlyBtn_Click( object sender, EventArgs e )
        {
            _result = Result.OpenReadonly;
            Close();
        }

        private void OnCancelBtn_Click( object sender, EventArgs e )
        {
            _result = Result.Cancel;
            Close();
        }

        #region HELP

        private void OnDrawingOpenModeForm_HelpButtonClicked( object sender, System.ComponentModel.CancelEventArgs e )
        {
            try
            {
                ShowHelp();
            }
            catch( Exception ex )
            {
                Log.Error( ex.Message, ex );
            }
        }

        private void OnDrawingOpenModeForm_HelpRequested( object sender, System.Windows.Forms.HelpEventArgs e )
        {
            try
            {
                ShowHelp();
            }
            catch( Exception ex )
            {
                Log.Error( ex.Message, ex );
            }
        }

        #endregion

        #region HELP

        internal void ShowHelp()
        {
            try
            {
                ShowHelp( PlantToolsResources.PSDDrawingOpenModeForm_HelpSource );
            }
            catch( Exception exc )
            {
                Log.Error( exc.Message, exc );
            }
        }

        /// <summary>
        /// Tries the in-product help viewer first. If that throws, it passes the URL to
        /// Process.Start for the system to open. A failure there is swallowed, so the call returns
        /// quietly.
        /// </summary>
        internal void ShowHelp( string url )
        {
            try
            {
                HelpViewer.ShowHelp( url );
            }
            catch( Exception )
            {
                try
                {
                    Process.Start( url );
                }
                catch( Exception )
                {
                }
            }
        }

        #endregion

        /// <summary>
        /// Resolved through LogHelper on every access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }
    }
} // end of namespace
