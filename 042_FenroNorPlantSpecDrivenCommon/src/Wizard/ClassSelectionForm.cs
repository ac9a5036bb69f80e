/*
 * Two validators check property names, and a dialog lets the user pick a class from the project
 * database's class hierarchy. Each validator's Validate throws on bad input, and its TryValidate
 * turns any exception into false. The form builds its tree one level ahead of what is shown:
 * top-level classes and their children are loaded at startup, and each expansion loads the next
 * level down. Selecting a node stores the class's internal Name in SelectedClassName. OK and
 * Cancel only set DialogResult and close, so the caller reads SelectedClassName after ShowDialog
 * returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantSpecDrivenCommon.Properties;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDrivenCommon.Wizard
{
	public class PropertyDisplayNameValidator: IValidator
	{
        /// <summary>
        /// A 255-character display name passes and a 256-character one throws ValidationException.
        /// </summary>
        private const Int32 MaxLength = 255;

		/// <exception cref="ArgumentNullException">obj is null.</exception>
		/// <exception cref="ValidationException">Validation has failed.</exception>
		public void Validate(object obj)
		{
			String propDisplayName = obj as String;

			// Null, a non-string object and "" all throw ArgumentNullException here.
			if (String.IsNullOrEmpty(obj as String))
				throw new ArgumentNullException("obj");

			if (propDisplayName.Length > MaxLength)
				throw new ValidationException(PlantToolsResources.DisplayNameTooLong);
		}

		/// <summary>
		/// Returns false for every failure, including null or empty input, because the
		/// ArgumentNullException is caught too.
		/// </summary>
		public Boolean TryValidate(object obj)
		{
			try
			{
				Validate(obj);

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class NewPropertyNameValidator: IValidator
	{
		private const Int32 MaxLength = 255;
		/// <summary>
		/// The class the new name must not collide with; it is used for the in-use check and for
		/// the error message's class name.
		/// </summary>
		private readonly IClassDefinition _clsDef;

		public NewPropertyNameValidator(IClassDefinition clsDef)
		{
			_clsDef = clsDef;
		}

		/// <exception cref="ArgumentNullException">obj is null.</exception>
		/// <exception cref="ValidationException">Validation has failed.</exception>
		public void Validate(object obj)
		{
			String propName = obj as String;

			if (String.IsNullOrEmpty(propName))
				throw new ArgumentNullException("obj");

			//Check length
			if (propName.Length > MaxLength)
                throw new ValidationException(PlantToolsResources.PropertyNameTooLong);

			//Check characters
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9_]+$");

			// Only ASCII letters, digits and underscore are allowed, with at least one character:
			// "Line_Size2" passes, while "Line Size" fails on the space.
			if (!regex.IsMatch(propName))
                throw new ValidationException(PlantToolsResources.AcceptedCharactersForPropertyName);

			//Check that property does not exists
			if (_clsDef.IsPropertyNameInUse(propName))
                throw new ValidationException(String.Format(PlantToolsResources.PropertyAlreadyExistsInClassOrDerivedClasses, _clsDef.LocalizedDisplayName));
		}

		public Boolean TryValidate(object obj)
		{
			try
			{
				Validate(obj);

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

    public partial class ClassSelectionForm : XtraFormWithHelpButton
    {
        private static ILog Log { get { return LogHelper.Log(); } }

        #region Private Variables
        private readonly IPlantProject_ _project;
        #endregion

        public ClassSelectionForm(IPlantProject_ project)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing before adding keeps the language-change handler attached only once, so
            // Localize runs once per language change. The static event holds a reference to this
            // form until it is disposed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // Detaching on Disposed releases the form from the static event once it is disposed.
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            //Skin colors
            PlantToolsCommon.SkinColorHelper.ApplySkinColors(this);

            //Localize
            Localize();

            // PopulateClassTree needs _project assigned first; with a null project the tree stays
            // empty.
            _project = project;

            PopulateClassTree();
        }

        #region Public Properties
        public string SelectedClassName { get; private set; }
        #endregion

        /// <summary>
        /// Runs after InitializeComponent because it writes into the designer-created controls, and
        /// runs again on each language change.
        /// </summary>
        private void Localize()
        {
            _selectClassLbl.Text = PlantToolsResources.ClassSelectionForm_SelectClass;

            _selectedClassLbl.Text = PlantToolsResources.ClassSelectionForm_SelectedClass;

            _okBtn.Text = PlantToolResources.Resources.PlantToolsResources.OKBtn;

            _cancelBtn.Text = PlantToolResources.Resources.PlantToolsResources.CancelBtn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        #region Private Functions

        private TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            // The node text is the localized display name, and Tag keeps the definition so the
            // expand and select handlers can read it back.
            return new TreeNode(_project.PnIdProjectPart.Database.GetLocalizedClassDisplayName(clsDef.Name)) { Tag = clsDef };
        }

        /// <summary>
        /// A node that already has children is left alone, so expanding a node twice adds no
        /// duplicates. A class with no derived classes has zero children, so it is queried again
        /// each time its parent expands.
        /// </summary>
        private void ExploreNode(TreeNode node)
        {
            //Lazy load
            if (node.Nodes.Count > 0)
                return;

            //Expand child classes
            IClassDefinition clsDef = node.Tag as IClassDefinition;
            if (clsDef != null)
            {
                foreach (IClassDefinition childClsDef in clsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(childClsDef));
                }
            }
        }

        /// <summary>
        /// Clears the tree, then adds the root's derived classes as top-level nodes. The root
        /// itself is not shown. Each top-level node is explored at once, so nodes with children
        /// show an expand glyph before the user opens them.
        /// </summary>
        private void PopulateClassTree()
        {
            if (_project == null)
                return;

            _classesTreeView.Nodes.Clear();

            IClassDefinition rootClsDef = _project.PnIdProjectPart.Database.GetRootClassDefinition();
            if (rootClsDef != null)
            {
                foreach (IClassDefinition childClsDef in rootClsDef.GetDerivedClasses())
                {
                    TreeNode newNode = CreateClassTreeNode(childClsDef);
                    _classesTreeView.Nodes.Add(newNode);
                    ExploreNode(newNode);
                }
            }
        }
        #endregion

        #region Event Handlers

        private void OnClassesTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Both values are reset first, so a node with no class definition in its Tag clears
            // the selection and the text box.
            SelectedClassName = null; string selName = null;
            if (e.Node != null)
            {
                IClassDefinition clsDef = e.Node.Tag as IClassDefinition;
                if (clsDef != null)
                {
                    // The internal Name is kept for the caller, while the text box shows the
                    // localized node text.
                    SelectedClassName = clsDef.Name;
                    selName = e.Node.Text;
                }
            }

            _selectedClassNameTextBox.Text = selName;
        }

        /// <summary>
        /// Expanding a node loads its children's children, so those children show expand glyphs
        /// only when they have subclasses.
        /// </summary>
        private void OnClassesTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode childNode in e.Node.Nodes)
            {
                ExploreNode(childNode);
            }
        }

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;

            Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            Close();
        }

        /// <summary>
        /// Help errors are logged here rather than raised, so a failing help viewer cannot break
        /// the dialog.
        /// </summary>
        private void OnClassSelectionForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnClassSelectionForm_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex); 
            }
        }
        #endregion

        #region Help

        internal void ShowHelp()
        {
            try
            {
                ShowHelp(PlantToolsResources.PSDClassSelectionForm_HelpSource);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Tries the built-in help viewer first and falls back to handing the URL to the operating
        /// system. A failure of the fallback is ignored without logging.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion
    }
}
