/*
 * Lets a user edit an expression in the DevExpress expression editor dialog while seeing column
 * display names instead of internal column names. Each constructor fills the private column list
 * from an explicit list, a class definition's properties or categorized properties, and
 * AddColumnInfo can extend it. ShowDialog converts the stored expression to display names, lists
 * the columns and an extra IgnoreException entry, runs the modal view, and on OK maps the edited
 * text back to names. The OK button and both help routes are handled here, with help falling back
 * to starting the help source directly.
 */
namespace FenroNor.DevExpressUtils
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using DevExpress.Data;
    using DevExpress.Data.Controls.ExpressionEditor;

    using FenroNor.PlantToolResources.Resources;

    using DevExpress.DataAccess.UI.ExpressionEditor;
    using FenroNor.ElriTor;
    using FenroNor.PlantToolsCommon;
    using FenroNor.PlantToolsCommon.HelpViewer;
    using ColumnInfo = DevExpress.Data.Controls.ExpressionEditor.ColumnInfo;

    /// <summary>
    /// Expression editor support.
    /// See also http://documentation.devexpress.com/#WindowsForms/CustomDocument11213.
    /// </summary>
    public class ExpressionEditor
    {
        #region Protected Data Members

        /// <summary>
        /// Holds the expression.
        /// </summary>
        private string _expression;

        /// <summary>
        /// Holds a list of columns.
        /// </summary>
        private List<ExpressionColumnInfo> _columns;

        #endregion // Protected Data Members

        #region Constructor, Destructor
        
        /// <summary>
        /// Initializes a new instance of the ExpressionEditor class.
        /// </summary>
        /// <param name="expression">Expression text.</param>
        /// <param name="columns">List of available columns to use within expression.</param>
        public ExpressionEditor(string expression, List<ExpressionColumnInfo> columns)
        {
            // The caller's list is stored as the same reference, so later AddColumnInfo calls also
            // add to that list.
            _expression = expression;
            _columns = columns;
        }

        /// <summary>
        /// Initializes a new instance of the ExpressionEditor class.
        /// </summary>
        /// <param name="expression">Expression text.</param>
        /// <param name="clsDef">Class definition with columns.</param>
        public ExpressionEditor(string expression, IClassDefinition clsDef)
        {
            _expression = expression;
            _columns = new List<ExpressionColumnInfo>();
            // Each property becomes one column in the order given; a null clsDef makes this loop
            // throw.
            foreach (IClassPropertyDefinition clsProp in clsDef.Properties)
            {
                ExpressionColumnInfo colInfo = new ExpressionColumnInfo(clsProp.Name, clsProp.LocalizedDisplayName, clsProp.DataType, clsProp.Description);
                _columns.Add(colInfo);
            }
        }

        /// <summary>
        /// Initializes a new instance of the ExpressionEditor class.
        /// </summary>
        /// <param name="expression">Expression text.</param>
        /// <param name="properties">Categorized properties with columns.</param>
        public ExpressionEditor(string expression, List<CategorizedProperty> properties)
        {
            _expression = expression;
            _columns = new List<ExpressionColumnInfo>();
            foreach (CategorizedProperty catProp in properties)
            {
                // Qualified names and display names are used here, so the bracketed tokens in the
                // expression must use the qualified form.
                ExpressionColumnInfo colInfo = new ExpressionColumnInfo(catProp.QualifiedName, catProp.QualifiedDisplayName, catProp.DataType, catProp.Description);
                _columns.Add(colInfo);
            }
        }
        #endregion // Constructor, Destructor

        #region Public Methods

        /// <summary>
        /// Expression text.
        /// </summary>
        public string Expression
        {
            get { return _expression; }
        }

        /// <summary>
        /// Adds a column info.
        /// </summary>
        /// <param name="colInfo"></param>
        public void AddColumnInfo(ExpressionColumnInfo colInfo)
        {
            // Only the first constructor can leave the list null, when it is passed null.
            if ( _columns == null )
            {
                _columns = new List<ExpressionColumnInfo>();
            }
            _columns.Add(colInfo);
        }

        /// <summary>
        /// Shows the expression editor and allows the user to edit the expression including the DisplayName of the columns.
        /// </summary>
        /// <param name="owner">This parameter identifies a window that owns the modal dialog box.</param>
        /// <param name="dlgTitle">Optional dialog title.</param>
        /// <returns>This method returns one of the  DialogResult values.</returns>
        public DialogResult ShowDialog(IWin32Window owner, string dlgTitle = null)
        {
            using (ExpressionEditorControl ctrl = new ExpressionEditorControl())
            {
                // A fresh context is created on each call, so columns and functions added below
                // never build up across calls.
                ctrl.Context = ExpressionEditorContextHelperUI.CreateContext();
                ctrl.Expression = NamesToDisplayNames(_expression);
                if (_columns != null)
                {
                    foreach (ExpressionColumnInfo col in _columns)
                    {
                        // The control's column Name is set to the display name, so picking a
                        // column inserts "[DisplayName]", which DisplayNamesToNames can map back.
                        ColumnInfo colInfo = new ColumnInfo()
                        {
                            Name = col.DisplayName,
                            Type = col.Type,
                            Description = col.Description
                        };
                        ctrl.Context.Columns.Add(colInfo);
                    }
                }

                // Do not capitalize a function name.
                ctrl.Context.OptionsBehavior.CapitalizeFunctionNames = false;

                // Adds an extra function-list entry whose DisplayName and UsageSample wrap an
                // IgnoreException marker in a comment block, with no argument types and no custom
                // operator.
                FunctionInfo ignoreExceptionInfo = new FunctionInfo();
                ignoreExceptionInfo.ArgumentTypes = null;
                ignoreExceptionInfo.CaretOffset = 6;
                ignoreExceptionInfo.Category = PlantToolsResources.ExpressionEditor_Options_Category;
                ignoreExceptionInfo.CustomFunctionOperator = null;
                ignoreExceptionInfo.Description = PlantToolsResources.ExpressionEditor_Options_Description;
                ignoreExceptionInfo.DisplayName = Environment.NewLine + "/* IgnoreException:  */" + Environment.NewLine;
                ignoreExceptionInfo.FunctionCategory = PlantToolsResources.ExpressionEditor_Options_FunctionCategory;
                ignoreExceptionInfo.Name = "IgnoreException";
                ignoreExceptionInfo.UsageSample = "/* IgnoreException: System.ArgumentOutOfRangeException */";
                ctrl.Context.Functions.Add(ignoreExceptionInfo);

                // The view takes the control's LookAndFeel and hosts the control that holds the
                // context set up above.
                using (ExpressionEditorView dlg = new ExpressionEditorView(ctrl.LookAndFeel, ctrl))
                {
                    CommonUiUtils.CenterToCursor(dlg);
                    // OnView_Ok is what sets the OK result and closes the view.
                    dlg.Ok += this.OnView_Ok;
                    dlg.HelpButton = true;
                    dlg.MaximizeBox = false;
                    dlg.MinimizeBox = false;
                    // Both help routes are redirected to ShowHelp.
                    dlg.HelpButtonClicked += OnExpressionEditor_HelpButtonClicked;
                    dlg.HelpRequested += OnExpressionEditor_HelpRequested;
                    
                    // A null or empty title keeps the view's default caption.
                    if (string.IsNullOrEmpty(dlgTitle) == false)
                    {
                        dlg.Text = dlgTitle;
                    }

                    // Execute dialog
                    DialogResult rslt = dlg.ShowDialog(owner);
                    // On any result other than OK the stored expression is left as it was.
                    if (rslt == DialogResult.OK)
                    {
                        _expression = DisplayNamesToNames(ctrl.Expression);
                    }

                    // The dialog is closed before returning, and the using blocks then dispose
                    // both the view and the control.
                    dlg.Close();
                    return rslt;
                }
            }
        }

        /// <summary>
        /// Convert DisplayNames to Names.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public string DisplayNamesToNames(string expression)
        {
            // Null or empty input comes back unchanged, as it does when there are no columns.
            if (string.IsNullOrEmpty(expression) == true)
            {
                return expression;
            }

            if (_columns == null)
            {
                return expression;
            }

            // Replacements run in list order with ordinal, case-sensitive string.Replace on the
            // bracketed form, so a bare name without brackets is never touched; for a column with
            // Name "P1" and DisplayName "Pressure", "[Pressure] > 5" becomes "[P1] > 5".
            foreach (ExpressionColumnInfo col in _columns)
            {
                string name = string.Format("[{0}]", col.Name);
                string pattern = string.Format("[{0}]", col.DisplayName);
                expression = expression.Replace(pattern, name);
            }
            return expression;
        }

        /// <summary>
        /// Converts Names to DisplayNames.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public string NamesToDisplayNames(string expression)
        {
            if (string.IsNullOrEmpty(expression) == true)
            {
                return expression;
            }

            if (_columns == null)
            {
                return expression;
            }

            // The reverse of DisplayNamesToNames: for Name "P1" and DisplayName "Pressure", "[P1]
            // > 5" becomes "[Pressure] > 5"; each column's result is fed into the next
            // replacement.
            foreach (ExpressionColumnInfo col in _columns)
            {
                string name = string.Format("[{0}]", col.Name);
                string pattern = string.Format("[{0}]", col.DisplayName);
                expression = expression.Replace(name, pattern);
            }
            return expression;
        }
        #endregion // Public Methods

        #region Private Methods
        private void OnView_Ok(object sender, EventArgs e)
        {
            // The cast protects against a sender that is not the view, in which case nothing
            // happens.
            ExpressionEditorView ctrl = sender as ExpressionEditorView;
            if (ctrl != null)
            {
                ctrl.DialogResult = DialogResult.OK;
                ctrl.Close();
            }
        }

        private void OnExpressionEditor_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Setting Cancel stops the form's default help-button handling so that only ShowHelp
            // runs.
            e.Cancel = true;
            ShowHelp();
        }

        private void OnExpressionEditor_HelpRequested(object sender, HelpEventArgs e)
        {
            // Marking the event handled keeps it from passing to parent controls after ShowHelp
            // runs.
            e.Handled = true;
            ShowHelp();
        }

        private static void ShowHelp()
        {
            // The help source comes from the resources and is used for both the help viewer and
            // the fallback.
            string url = PlantToolsResources.PETCalculations_Editor_HelpSource;
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch ( Exception )
            {
                try
                {
                    // If the help viewer throws, the help source is handed to Process.Start; a
                    // failure there is swallowed, so asking for help never raises an exception to
                    // the dialog.
                    Process.Start(url);
                }
                catch ( Exception)
                {
                    // NOOP
                }
            }
        }
        #endregion // Private Methods
    }
}
