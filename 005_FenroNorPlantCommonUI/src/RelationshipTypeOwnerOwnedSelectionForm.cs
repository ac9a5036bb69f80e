using System;
using System.Collections.Specialized;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.Skins;
using DevExpress.LookAndFeel;

using log4net;

using FenroNor.ElriTor;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using System.Drawing;
using DevExpress.Utils.Drawing;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantCommonUI
{
    public partial class RelationshipTypeOwnerOwnedSelectionForm : XtraFormWithHelpButton
    {
        private const string OwnerOwnedSelectionFormRegAlias = "OwnerOwnedSelectionForm";

        private readonly IClassDefinition _rootClassDefinition;
        private IClassDefinition _selectedOwnerClass;
        private IClassDefinition _selectedOwnedClass;
        private readonly IClassDefinition _baseSelectedOwnerClass;
        private readonly IClassDefinition _baseSelectedOwnedClass;
        private readonly FenroNor.ElriTor.ACP.IACPRelationshipTypes _relationshipTypes;
        private readonly bool _initializing;
        private readonly string _appName;
        private readonly bool _isEdit;

        private static ILog Log => LogHelper.Log();

        private readonly int _dialogId = 99999;
        private readonly bool _isInsideExe = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipTypeOwnerOwnedSelectionForm"/> class.
        /// </summary>
        /// <param name="rootClassDefinition"></param>
        /// <param name="ownerClass"></param>
        /// <param name="ownedClass"></param>
        /// <param name="relationshipTypes"></param>
        /// <param name="isEdit"></param>
        public RelationshipTypeOwnerOwnedSelectionForm(IClassDefinition rootClassDefinition, IClassDefinition ownerClass, IClassDefinition ownedClass, string appName,
            FenroNor.ElriTor.ACP.IACPRelationshipTypes relationshipTypes, bool isEdit = false, bool isInsideExe = true)
        {
            // Removing before adding keeps the handler attached exactly once on this instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            this.InitializeComponent();

            _rootClassDefinition = rootClassDefinition;
            _baseSelectedOwnerClass = ownerClass;
            _baseSelectedOwnedClass = ownedClass;
            _selectedOwnerClass = ownerClass;
            _selectedOwnedClass = ownedClass;
            _relationshipTypes = relationshipTypes;
            _appName = appName;
            _isEdit = isEdit;
            _isInsideExe = isInsideExe;

            // The same unsubscribe-then-subscribe pattern applies here. Activated fires on every
            // focus return, and its handler also re-subscribes the skin event each time.
            Activated -= RelationshipTypeForm_Activated;
            Activated += RelationshipTypeForm_Activated;

            const int dialogId = 1268;
            _dialogId = dialogId;

            SetCurrentSkin();

            SetVisualStyle();

            // Before anything else
            Localize();

            try
            {
                // While this flag is set, the tree focus handler does nothing. It is reset in
                // finally so a failure in Initialize cannot leave the handler silenced.
                _initializing = true;

                Initialize();
            }
            finally
            {
                // Because the flag is readonly, it can only be cleared here in the constructor.
                _initializing = false;
            }
        }

        /// <summary>
        /// Initializes the form
        /// </summary>
        public void Initialize()
        {
            _tlvOwner.AfterFocusNode -= OnTreeView_AfterFocusNode;
            _tlvOwner.AfterFocusNode += OnTreeView_AfterFocusNode;

            _tlvOwned.AfterFocusNode -= OnTreeView_AfterFocusNode;
            _tlvOwned.AfterFocusNode += OnTreeView_AfterFocusNode;

            // Populate the treeView lists
            PopulateTreeView(_tlvOwner, false);
            PopulateTreeView(_tlvOwned, true);

            // A null initial class leaves that tree without focus, and UpdateButtonsState then
            // keeps OK disabled.
            if (_selectedOwnerClass != null)
            {
                // Select initial class node
                SelectClassNode(_tlvOwner, _selectedOwnerClass);
            }

            if (_selectedOwnedClass != null)
            {
                // Select initial class node
                SelectClassNode(_tlvOwned, _selectedOwnedClass);
                // The owned tree's cell colours depend on the owner node focused just above, so it
                // is redrawn after both selections.
                _tlvOwned.Refresh();
            }

            UpdateButtonsState();
        }

        /// <summary>
        /// Sets the visual style
        /// </summary>
        private void SetVisualStyle()
        {
            Skin currentSkin = CommonSkins.GetSkin(UserLookAndFeel.Default);
            _pnlHeader.BackColor = LookAndFeelHelper.GetSystemColor(LookAndFeel, SystemColors.Window);
            _lbMainInstruction.Appearance.ForeColor = LookAndFeelHelper.GetSystemColor(LookAndFeel, SystemColors.HotTrack);
            _imgHeader.ImageOptions.Image = GenericDialogForm.GetSysIcon(GenericDialogIcons.QuestionInfo,
                _imgHeader.Size.Width);
        }

        /// <summary>
        /// Localize
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.RelationshipTypeForm_Title;

            _imgHeader.Text = string.Empty;

            if (_isEdit)
            {
                _lbMainInstruction.Text = PlantToolsResources.RelationshipTypes_OwnerOwnedSelection_Form_Edit_MainInstruction;

                _lbContent.Text = string.Format(PlantToolsResources.RelationshipTypes_OwnerOwnedSelection_Form_Edit_Description,
                    _selectedOwnerClass.LocalizedDisplayName, _selectedOwnedClass.LocalizedDisplayName);
            }
            else
            {
                _lbMainInstruction.Text = PlantToolsResources.RelationshipTypes_OwnerOwnedSelection_Form_New_MainInstruction;

                _lbContent.Text = PlantToolsResources.RelationshipTypes_OwnerOwnedSelection_Form_New_Description;
            }

            _grbOwner.Text = PlantToolsResources.RelationshipTypeForm_OwnerClass;
            _grbOwned.Text = PlantToolsResources.RelationshipTypeForm_OwnedClass;

            _btnOk.Text = PlantToolsResources.OK;
            _btnCancel.Text = PlantToolsResources.Cancel;

            // This zero-pads the dialog id to five digits, so 1268 is shown as "#01268".
            _lblFooter.Text = string.Format("#{0:00000}", _dialogId);
        }

        /// <summary>
        /// On Current Language Culture changed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Custom Event argument</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// OwnerClass Accessor
        /// </summary>
        internal IClassDefinition OwnerClass => _selectedOwnerClass;

        /// <summary>
        /// OwnedClass Accessor
        /// </summary>
        internal IClassDefinition OwnedClass => _selectedOwnedClass;

        /// <summary>
        /// Populates the treeView
        /// </summary>
        /// <param name="treeView"></param>        
        /// <param name="includeNonEngItems"></param>
        private void PopulateTreeView(TreeList treeView, bool includeNonEngItems)
        {
            foreach (IClassDefinition rootClass in _rootClassDefinition.GetDerivedClasses())
            {
                // The owner tree hides the "NonEngineeringItems" root, while the owned tree shows
                // it.
                if (includeNonEngItems || rootClass.Name != "NonEngineeringItems")
                {
                    // Each node stores its class definition in Tag, which every lookup and check
                    // in this form reads.
                    TreeListNode classdefNode = treeView.AppendNode(null, null);
                    classdefNode[0] = rootClass.LocalizedDisplayName;
                    classdefNode.Tag = rootClass;

                    ExploreTreeNode(treeView, classdefNode);
                    classdefNode.Expand();
                }
            }
        }

        /// <summary>
        /// Explore the classes in a treeview node and add them if necessary
        /// </summary>
        /// <param name="parentNode"></param>
        private void ExploreTreeNode(TreeList treeView, TreeListNode parentNode)
        {
            foreach (IClassDefinition classDef in ((IClassDefinition)(parentNode.Tag)).GetDerivedClasses())
            {
                TreeListNode classdefNode = treeView.AppendNode(null, parentNode);
                classdefNode[0] = classDef.LocalizedDisplayName;
                classdefNode.Tag = classDef;

                // This recurses through the whole derived-class hierarchy, so every class is
                // loaded up front. Only root nodes are expanded.
                ExploreTreeNode(treeView, classdefNode);
            }
        }

        /// <summary>
        /// This scrolls the tree so the given node sits about in the middle of the visible rows.
        /// For example, with node index 30 and 10 visible rows, the top index becomes 25. Indices
        /// below 0 are clamped.
        /// </summary>
        private void CenterTreeListNode(TreeList treeView, TreeListNode foundNode)
        {
            // The tree is scrolled to the first node before rows are counted and the visible index
            // is read from there.
            treeView.MakeNodeVisible(treeView.Nodes[0]);

            var indexInTree = treeView.GetVisibleIndexByNode(foundNode);

            var old = treeView.TopVisibleNodeIndex;

            var topNodeCount = treeView.ViewInfo.RowsInfo.Rows.Count;

            // The division is integer division, so Math.Floor has no further effect. For 9 rows,
            // the offset is 4.
            int indexNext = indexInTree - (int)Math.Floor((double)(topNodeCount / 2));
            if (indexNext < 0)
            {
                indexNext = 0;
            }

            treeView.TopVisibleNodeIndex = indexNext;
        }


        /// <summary>
        /// Select the class node
        /// </summary>
        /// <param name="classDef"></param>
        private void SelectClassNode(TreeList treeView, IClassDefinition classDef)
        {
            // The class path is walked from the root one name per level. If a name is not found,
            // the same level is searched again with the next name. The node is only focused when
            // the last name matches.
            StringCollection names = classDef.GetClassPath();

            TreeListNodes currentNodes = treeView.Nodes;
            for (int indexName = 0; indexName < names.Count; indexName++)
            {
                string className = names[indexName];
                TreeListNode foundNode = SelectClassNode(currentNodes, className);
                if (foundNode != null)
                {
                    // Found it.  If we are at the end, we are done
                    if (indexName == (names.Count - 1))
                    {
                        treeView.FocusedNode = foundNode;

                        CenterTreeListNode(treeView, foundNode);
                        break;
                    }

                    // Not done yet, keep looking
                    currentNodes = foundNode.Nodes;
                    continue;
                }
            }
        }

        /// <summary>
        /// Select the class node
        /// </summary>
        /// <param name="currentNodes"></param>
        /// <param name="className"></param>
        private TreeListNode SelectClassNode(TreeListNodes currentNodes, string className)
        {
            TreeListNode foundNode = null;

            foreach (TreeListNode node in currentNodes)
            {
                // Nodes are matched by class Name, not by display text, so localized labels do not
                // affect lookup.
                if (node.Tag != null && (((IClassDefinition)(node.Tag)).Name).Equals(className))
                {
                    foundNode = node;
                    break;
                }
            }

            return foundNode;
        }
        
        /// <summary>
        /// Updates the button states
        /// </summary>
        private void UpdateButtonsState()
        {
            // OK is enabled only when both trees have a focused node and the focused owned node
            // does not form a defined pair with the focused owner.
            _btnOk.Enabled = _tlvOwner.FocusedNode != null && _tlvOwned.FocusedNode != null &&
                !IsRelationshipUsed(GetSelectedClass(_tlvOwned));
        }

        /// <summary>
        /// Save the currently selected items
        /// </summary>
        private void UpdateSelectedClasses()
        {
            _selectedOwnerClass = GetSelectedClass(_tlvOwner);
            _selectedOwnedClass = GetSelectedClass(_tlvOwned);
        }

        /// <summary>
        /// Gets the selected class on a treeview
        /// </summary>
        /// <param name="treeView"></param>
        /// <returns></returns>
        private IClassDefinition GetSelectedClass(TreeList treeView)
        {
            IClassDefinition selectedClass = null;

            if (treeView.FocusedNode != null)
            {
                selectedClass = treeView.FocusedNode.Tag as IClassDefinition;
            }

            return selectedClass;
        }

        #region Window events

        /// <summary>
        /// Ok Button click
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // Only OK closes explicitly. Cancel relies on the designer's DialogResult and
            // CancelButton to close.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Control events handlers

        /// <summary>
        /// Cancel button OnClick
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// OnTreeView_AfterFocusNode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTreeView_AfterFocusNode(object sender, NodeEventArgs e)
        {
            // Focus events raised while the constructor builds and preselects the trees are
            // ignored. This keeps the initial classes from being overwritten before the form is
            // shown.
            if (!_initializing)
            {
                UpdateButtonsState();
                UpdateSelectedClasses();

                if (sender as TreeList == _tlvOwner)
                {
                    // When the owner changes, every owned node's taken state can change, so the
                    // owned tree is repainted to update the greying.
                    _tlvOwned.Refresh();
                }
            }
        }

        /// <summary>
        /// Before node focused on the owned selection area, we need to check if
        /// there is a relationship defined between the two.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOwned_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            IClassDefinition owneClass = e.Node.Tag as IClassDefinition;
            // Refusing focus here keeps the owned tree from ever landing on a pair that already
            // has a relationship. A node with no class tag counts as free.
            e.CanFocus = !IsRelationshipUsed(owneClass);
        }

        /// <summary>
        /// On form load. Get the saved form settings and if exists restore them
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOwnerOwnedSelectionForm_Load(object sender, EventArgs e)
        {
            // The window layout is restored on load and saved on close under the same alias and
            // registry path, so the two must stay matching.
            RegistrySettings.LoadFormSettings(_appName, OwnerOwnedSelectionFormRegAlias, this,
                "Software\\FenroNor\\PlantTools\\");
        }

        private void OwnerOwnedSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            RegistrySettings.SaveFormSettings(_appName, OwnerOwnedSelectionFormRegAlias, this,
                "Software\\FenroNor\\PlantTools\\");

            // The skin and language handlers are detached on close because they are attached to
            // static events. Activation attaches them again.
            PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }

        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        private void SetCurrentSkin()
        {
            // Outside the exe, the DevExpress skin is always used and any preferred skin is
            // ignored.
            if (_isInsideExe)
            {
                if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
                {
                    UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
                }
                else
                {
                    UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
                }
            }
            else
            {
                UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
            }

            Refresh();
        }

        private void RelationshipTypeForm_Activated(object sender, EventArgs e)
        {
            // The handler is dropped first and re-added only inside the exe, so repeated
            // activations never stack skin subscriptions and outside the exe none remains.
            PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            if (_isInsideExe)
            {
                string currentSkinName = LookAndFeel.SkinName;

                // for cross checking external change
                string registrySkinName = SkinStyleManager.GetSkinNameFromRegistry();
                if (!string.IsNullOrEmpty(registrySkinName))
                {
                    // If the registry holds a different skin than the one in use, the change was
                    // made outside this form. The form adopts it and makes it the preferred skin.
                    if (!currentSkinName.Equals(registrySkinName))
                    {
                        SkinStyleManager.Instance.PreferedSkin = registrySkinName;
                        UserLookAndFeel.Default.SetSkinStyle(registrySkinName);
                    }
                }

                PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;

            }
            else
            {
                UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
            }

            Refresh();
        }

        private void RelationshipTypeForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void RelationshipTypeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            string formPath = null;
            GenericDialogForm.ShowHelpRequested(_dialogId, ref formPath);
        }

        private void RelationshipTypeOwnerOwnedSelectionForm_Shown(object sender, EventArgs e)
        {
            if (_isEdit)
            {
                // If the treeviews are bigger than the belonging panel, the focused node colud not be visible.
                // We need to make visible
                CenterTreeListNode(_tlvOwner, _tlvOwner.FocusedNode);
                CenterTreeListNode(_tlvOwned, _tlvOwned.FocusedNode);
            }

        }
        #endregion

        /// <summary>
        /// On event for change the color of de cell when is not posible to do the relationship
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOwned_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // This paints taken pairs in the theme's grey text colour so they match what
            // BeforeFocusNode refuses to focus. Both depend on the owner that is focused at draw
            // time.
            if (IsRelationshipUsed((IClassDefinition)(e.Node.Tag)))
            {
                Color themedColorFromLookAndFeel = LookAndFeelHelper.GetSystemColor(LookAndFeel, SystemColors.GrayText);
                e.Appearance.ForeColor = themedColorFromLookAndFeel;
            }
        }

        /// <summary>
        /// Set if the relationship between the classes is defined for use or not
        /// </summary>
        /// <param name="owneClass"></param>
        /// <returns></returns>
        private bool IsRelationshipUsed(IClassDefinition owneClass)
        {
            bool relationshipUsed = false;

            if (owneClass != null)
            {
                // IsRelationshipUsed reads the owner tree's focused node; with no focused owner
                // node, no pair counts as used. The constructor selects the owner
                // node before the owned node, and the owned tree's draw and focus handlers call
                // this method, so that order matters.
                IClassDefinition ownerClass = _tlvOwner.FocusedNode?.Tag as IClassDefinition;
                if (ownerClass != null)
                {
                    bool relationshipEquals = false;
                    if (_isEdit)
                    {
                        // In edit mode, the pair being edited is itself a defined relationship.
                        // Without this match it would be greyed out and could not be refocused.
                        // Names are compared, not references.
                        relationshipEquals = _baseSelectedOwnerClass.Name.Equals(ownerClass.Name) &&
                            _baseSelectedOwnedClass.Name.Equals(owneClass.Name);

                    }
                    if (!relationshipEquals)
                    {
                        // Only a pair that differs from the one being edited, or any pair in new
                        // mode, is checked against the defined relationship types.
                        if (_relationshipTypes.IsRelationshipTypeDefined(ownerClass.Name, owneClass.Name))
                        {
                            relationshipUsed = true;
                        }
                    }
                }
            }
            return relationshipUsed;
        }
    }
}
