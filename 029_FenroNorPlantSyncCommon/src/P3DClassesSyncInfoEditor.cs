/*
 * Shows and edits the sync options of a P3DClassesSyncInfo object as DevExpress check boxes,
 * grouped under classes, properties, annotations and tags. SetSyncInfo stores the object in
 * _syncInfo and copies its flags into the boxes. Each CheckedChanged handler then writes its box's
 * state back into that same object, so a user's edits change it directly. Localize fills every
 * caption from PlantToolsResources, both at construction and whenever the shared language-changed
 * event fires. Dispose unsubscribes from that event. Until an object is set, the handlers write
 * nothing.
 */
using FenroNor.PlantToolLogger ;
using FenroNor.PlantToolResources ;
using FenroNor.PlantToolResources.Resources ;
using DevExpress.XtraEditors ;
using log4net ;
using System ;
using System.Windows.Forms ;

namespace FenroNor.PlantSyncCommon
{
  /// <summary>
  /// Holds no state besides the designer controls and the one options object. There is no Apply or
  /// Cancel step: the owner reads the edited flags from the object it passed to SetSyncInfo.
  /// </summary>
  public class P3DClassesSyncInfoEditor : XtraUserControl
  {
    #region Properties
    private static ILog Log => LogHelper.Log() ;
    #endregion

    #region Ctor
    public P3DClassesSyncInfoEditor()
    {
      // Removing the handler before adding it keeps it from being attached twice. For a new
      // instance the removal finds nothing and does nothing. The static event keeps a reference to
      // this control until Dispose removes it.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged ;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged ;

      // Must run before Localize, because Localize writes Text on controls that only exist once
      // this method has created them.
      InitializeComponent() ;

      Localize() ;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Passing null clears and disables every box. Passing an object enables every box, including
    /// the ones the designer starts disabled, and checks each box to match the object's flag.
    /// </summary>
    public void SetSyncInfo(P3DClassesSyncInfo syncInfo)
    {
      // The reference is stored first, so the CheckedChanged events raised by the assignments
      // below already see the new value. With null, the handlers skip writing, and the previous
      // object keeps its flags instead of being cleared to false.
      _syncInfo = syncInfo ;

      if ( _syncInfo == null )
      {
        _overwriteClassAttributesChkBox.Checked = _overwriteClassAttributesChkBox.Enabled = false ;

        _addMissingPropertiesChkBox.Checked = _addMissingPropertiesChkBox.Enabled = false ;
        _removePropNotInSourceChkBox.Checked = _removePropNotInSourceChkBox.Enabled = false ;
        _overwritePropChkBox.Checked = _overwritePropChkBox.Enabled = false ;

        _addMissingAnnotationsChkBox.Checked = _addMissingAnnotationsChkBox.Enabled = false ;
        _removeAnnNotInSourceChkBox.Checked = _removeAnnNotInSourceChkBox.Enabled = false ;
        _overwriteAnnotationsBlocksChkBox.Checked = _overwriteAnnotationsBlocksChkBox.Enabled = false ;
        _overwriteExistingAnnotationsAttribChkBox.Checked = _overwriteExistingAnnotationsAttribChkBox.Enabled = false ;

        _addMissingTagsChkBox.Checked = _addMissingTagsChkBox.Enabled = false ;
        _overwriteTagsChkBox.Checked = _overwriteTagsChkBox.Enabled = false ;
        _removeTagsNotInSourceChkBox.Checked = _removeTagsNotInSourceChkBox.Enabled = false ;
        return ;
      }

      // Classes
      _overwriteClassAttributesChkBox.Enabled = true ;
      // Setting Checked can raise CheckedChanged. The handler then writes back the same value that
      // was just read, so loading the boxes leaves the object's flags as they were.
      _overwriteClassAttributesChkBox.Checked = _syncInfo.Classes.OverwriteExistingItems ;

      // Properties
      _addMissingPropertiesChkBox.Enabled = true ;
      _addMissingPropertiesChkBox.Checked = _syncInfo.Properties.AddMissingItems ;

      _removePropNotInSourceChkBox.Enabled = true ;
      _removePropNotInSourceChkBox.Checked = _syncInfo.Properties.RemoveItemsNotInSource ;

      _overwritePropChkBox.Enabled = true ;
      _overwritePropChkBox.Checked = _syncInfo.Properties.OverwriteExistingItems ;

      // Annotations
      _addMissingAnnotationsChkBox.Enabled = true ;
      _addMissingAnnotationsChkBox.Checked = _syncInfo.Annotations.AddMissingItems ;

      _removeAnnNotInSourceChkBox.Enabled = true ;
      _removeAnnNotInSourceChkBox.Checked = _syncInfo.Annotations.RemoveItemsNotInSource ;

      _overwriteExistingAnnotationsAttribChkBox.Enabled = true ;
      // Annotations carry four flags, one more than properties or tags. Existing-item attributes
      // and blocks are overwritten under separate settings: OverwriteExistingItems and
      // OverwriteBlocks.
      _overwriteExistingAnnotationsAttribChkBox.Checked = _syncInfo.Annotations.OverwriteExistingItems ;

      _overwriteAnnotationsBlocksChkBox.Enabled = true ;
      _overwriteAnnotationsBlocksChkBox.Checked = _syncInfo.Annotations.OverwriteBlocks ;

      // Tags
      _addMissingTagsChkBox.Enabled = true ;
      _addMissingTagsChkBox.Checked = _syncInfo.Tags.AddMissingItems ;

      _removeTagsNotInSourceChkBox.Enabled = true ;
      _removeTagsNotInSourceChkBox.Checked = _syncInfo.Tags.RemoveItemsNotInSource ;

      _overwriteTagsChkBox.Enabled = true ;
      _overwriteTagsChkBox.Checked = _syncInfo.Tags.OverwriteExistingItems ;
    }

    /// <summary>
    /// Public, so an owner can refresh the captions on its own. It changes only Text and leaves
    /// Checked and Enabled untouched. The resource strings replace the captions set in
    /// InitializeComponent.
    /// </summary>
    public void Localize()
    {
      _mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text ;
      _classesLbl.Text = PlantToolsResources.ClassesText ;
      _overwriteClassAttributesChkBox.Text = PlantToolsResources.OverwriteClassAttributesText ;
      
      _propLbl.Text = PlantToolsResources.PropertiesText ;
      _addMissingPropertiesChkBox.Text = PlantToolsResources.AddMissingPropertiesText ;
      _removePropNotInSourceChkBox.Text = PlantToolsResources.RemovePropertiesNotInSourceText ;
      _overwritePropChkBox.Text = PlantToolsResources.OverwriteExistingPropertiesText ;

      _annotattionsLbl.Text = PlantToolsResources.AnnotationsText ;
      _addMissingAnnotationsChkBox.Text = PlantToolsResources.AddMissingAnnotationsText ;
      _removeAnnNotInSourceChkBox.Text = PlantToolsResources.RemoveAnnotationsNotInSourceText ;
      _overwriteExistingAnnotationsAttribChkBox.Text = PlantToolsResources.OverwriteExistingAnnotationsText ;
      _overwriteAnnotationsBlocksChkBox.Text = PlantToolsResources.OverwriteBlocksText ;

      _tagsLbl.Text = PlantToolsResources.TagsText ;
      _addMissingTagsChkBox.Text = PlantToolsResources.AddMissingTagsText ;
      _removeTagsNotInSourceChkBox.Text = PlantToolsResources.RemoveTagsNotInSourceText ;
      _overwriteTagsChkBox.Text = PlantToolsResources.OverwriteExistingTagsText ;
    }
    #endregion

    #region Private methods
    #region Event handlers
    /// <summary>
    /// Subscribed in the constructor and unsubscribed in Dispose. It re-reads every caption for the
    /// current language.
    /// </summary>
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize() ;
    }
    #endregion
    #endregion

    #region Overridden Methods
    /// <summary>
    /// Each handler in this group first checks _syncInfo for null. Toggling a box, or clearing the
    /// boxes in SetSyncInfo(null), therefore writes nothing when no object is set. Otherwise each
    /// handler copies its box's Checked value into the matching flag of the classes, properties,
    /// annotations or tags section.
    /// </summary>
    private void OnOverwriteClassAttributesChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Classes.OverwriteExistingItems = _overwriteClassAttributesChkBox.Checked ;
    }

    private void OnAddMissingPropertiesChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Properties.AddMissingItems = _addMissingPropertiesChkBox.Checked ;
    }

    private void OnRemovePropNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Properties.RemoveItemsNotInSource = _removePropNotInSourceChkBox.Checked ;
    }

    private void OnOverwritePropChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Properties.OverwriteExistingItems = _overwritePropChkBox.Checked ;
    }

    private void OnAddMissingAnnotationsChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Annotations.AddMissingItems = _addMissingAnnotationsChkBox.Checked ;
    }

    private void OnOverwriteExistingAnnotationsAttribChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Annotations.OverwriteExistingItems = _overwriteExistingAnnotationsAttribChkBox.Checked ;
    }

    /// <summary>
    /// Writes OverwriteBlocks, not OverwriteExistingItems. The attributes box next to it handles
    /// that other flag.
    /// </summary>
    private void OnOverwriteAnnotationsBlocksChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Annotations.OverwriteBlocks = _overwriteAnnotationsBlocksChkBox.Checked ;
    }

    private void OnRemoveAnnNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Annotations.RemoveItemsNotInSource = _removeAnnNotInSourceChkBox.Checked ;
    }

    private void OnAddMissingTagsChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Tags.AddMissingItems = _addMissingTagsChkBox.Checked ;
    }

    private void OnOverwriteTagsChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Tags.OverwriteExistingItems = _overwriteTagsChkBox.Checked ;
    }

    /// <summary>
    /// The last handler in the group: it maps the remove-tags box to Tags.RemoveItemsNotInSource.
    /// </summary>
    private void OnRemoveTagsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
    {
      if ( _syncInfo != null )
        _syncInfo.Tags.RemoveItemsNotInSource = _removeTagsNotInSourceChkBox.Checked ;
    }

    /// <summary>
    /// Disposes the designer components container and removes the language event registration.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Without this removal, the static event would keep the disposed control alive. Later
      // language changes would also run Localize against controls that have already been disposed.
      if ( disposing )
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged ;
      // components stays null unless the designer creates non-visual components, so the null check
      // is needed before disposing it.
      if ( disposing && components != null )
      {
        components.Dispose() ;
      }
      base.Dispose(disposing) ;
    }
    #endregion

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._mainGroupBox = new DevExpress.XtraEditors.GroupControl() ;
      this._removeAnnNotInSourceChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._removeTagsNotInSourceChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._overwriteTagsChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._classesLbl = new DevExpress.XtraEditors.LabelControl() ;
      this._overwriteClassAttributesChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._overwriteExistingAnnotationsAttribChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._overwritePropChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._removePropNotInSourceChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._tagsLbl = new DevExpress.XtraEditors.LabelControl() ;
      this._annotattionsLbl = new DevExpress.XtraEditors.LabelControl() ;
      this._propLbl = new DevExpress.XtraEditors.LabelControl() ;
      this._addMissingPropertiesChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._addMissingTagsChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._addMissingAnnotationsChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      this._overwriteAnnotationsBlocksChkBox = new DevExpress.XtraEditors.CheckEdit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._mainGroupBox ) ).BeginInit() ;
      this._mainGroupBox.SuspendLayout() ;
      ( (System.ComponentModel.ISupportInitialize)( this._removeAnnNotInSourceChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._removeTagsNotInSourceChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwriteTagsChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwriteClassAttributesChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwriteExistingAnnotationsAttribChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwritePropChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._removePropNotInSourceChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._addMissingPropertiesChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._addMissingTagsChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._addMissingAnnotationsChkBox.Properties ) ).BeginInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwriteAnnotationsBlocksChkBox.Properties ) ).BeginInit() ;
      this.SuspendLayout() ;
      // 
      // _mainGroupBox
      // 
      this._mainGroupBox.Controls.Add( this._removeAnnNotInSourceChkBox ) ;
      this._mainGroupBox.Controls.Add( this._removeTagsNotInSourceChkBox ) ;
      this._mainGroupBox.Controls.Add( this._overwriteTagsChkBox ) ;
      this._mainGroupBox.Controls.Add( this._classesLbl ) ;
      this._mainGroupBox.Controls.Add( this._overwriteClassAttributesChkBox ) ;
      this._mainGroupBox.Controls.Add( this._overwriteExistingAnnotationsAttribChkBox ) ;
      this._mainGroupBox.Controls.Add( this._overwritePropChkBox ) ;
      this._mainGroupBox.Controls.Add( this._removePropNotInSourceChkBox ) ;
      this._mainGroupBox.Controls.Add( this._tagsLbl ) ;
      this._mainGroupBox.Controls.Add( this._annotattionsLbl ) ;
      this._mainGroupBox.Controls.Add( this._propLbl ) ;
      this._mainGroupBox.Controls.Add( this._addMissingPropertiesChkBox ) ;
      this._mainGroupBox.Controls.Add( this._addMissingTagsChkBox ) ;
      this._mainGroupBox.Controls.Add( this._addMissingAnnotationsChkBox ) ;
      this._mainGroupBox.Controls.Add( this._overwriteAnnotationsBlocksChkBox ) ;
      this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill ;
      this._mainGroupBox.Location = new System.Drawing.Point( 0, 0 ) ;
      this._mainGroupBox.MinimumSize = new System.Drawing.Size( 450, 450 ) ;
      this._mainGroupBox.Name = "_mainGroupBox" ;
      this._mainGroupBox.Size = new System.Drawing.Size( 460, 450 ) ;
      this._mainGroupBox.TabIndex = 2 ;
      this._mainGroupBox.Text = "3D Classes" ;
      // 
      // _removeAnnNotInSourceChkBox
      // 
      this._removeAnnNotInSourceChkBox.Location = new System.Drawing.Point( 20, 216 ) ;
      this._removeAnnNotInSourceChkBox.Name = "_removeAnnNotInSourceChkBox" ;
      this._removeAnnNotInSourceChkBox.Properties.Caption = "Remove annotations not in the source" ;
      this._removeAnnNotInSourceChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._removeAnnNotInSourceChkBox.TabIndex = 61 ;
      this._removeAnnNotInSourceChkBox.CheckedChanged += new System.EventHandler( this.OnRemoveAnnNotInSourceChkBox_CheckedChanged ) ;
      // 
      // _removeTagsNotInSourceChkBox
      // 
      this._removeTagsNotInSourceChkBox.Location = new System.Drawing.Point( 20, 326 ) ;
      this._removeTagsNotInSourceChkBox.Name = "_removeTagsNotInSourceChkBox" ;
      this._removeTagsNotInSourceChkBox.Properties.Caption = "Remove tags not in the source" ;
      this._removeTagsNotInSourceChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._removeTagsNotInSourceChkBox.TabIndex = 60 ;
      this._removeTagsNotInSourceChkBox.CheckedChanged += new System.EventHandler( this.OnRemoveTagsNotInSourceChkBox_CheckedChanged ) ;
      // 
      // _overwriteTagsChkBox
      // 
      this._overwriteTagsChkBox.Enabled = false ;
      this._overwriteTagsChkBox.Location = new System.Drawing.Point( 20, 344 ) ;
      this._overwriteTagsChkBox.Name = "_overwriteTagsChkBox" ;
      this._overwriteTagsChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent ;
      this._overwriteTagsChkBox.Properties.Appearance.Options.UseBackColor = true ;
      this._overwriteTagsChkBox.Properties.Caption = "Overwrite existings tags" ;
      this._overwriteTagsChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._overwriteTagsChkBox.TabIndex = 58 ;
      this._overwriteTagsChkBox.CheckedChanged += new System.EventHandler( this.OnOverwriteTagsChkBox_CheckedChanged ) ;
      // 
      // _classesLbl
      // 
      this._classesLbl.Appearance.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) ) ;
      this._classesLbl.Appearance.Options.UseFont = true ;
      this._classesLbl.Location = new System.Drawing.Point( 9, 36 ) ;
      this._classesLbl.Name = "_classesLbl" ;
      this._classesLbl.Size = new System.Drawing.Size( 43, 13 ) ;
      this._classesLbl.TabIndex = 56 ;
      this._classesLbl.Text = "Classes" ;
      // 
      // _overwriteClassAttributesChkBox
      // 
      this._overwriteClassAttributesChkBox.Location = new System.Drawing.Point( 20, 56 ) ;
      this._overwriteClassAttributesChkBox.Name = "_overwriteClassAttributesChkBox" ;
      this._overwriteClassAttributesChkBox.Properties.Caption = "Overwrite existing classes attributes" ;
      this._overwriteClassAttributesChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._overwriteClassAttributesChkBox.TabIndex = 55 ;
      this._overwriteClassAttributesChkBox.CheckedChanged += new System.EventHandler( this.OnOverwriteClassAttributesChkBox_CheckedChanged ) ;
      // 
      // _overwriteExistingAnnotationsAttribChkBox
      // 
      this._overwriteExistingAnnotationsAttribChkBox.Location = new System.Drawing.Point( 20, 236 ) ;
      this._overwriteExistingAnnotationsAttribChkBox.Name = "_overwriteExistingAnnotationsAttribChkBox" ;
      this._overwriteExistingAnnotationsAttribChkBox.Properties.Caption = "Overwrite existing annotations attributes" ;
      this._overwriteExistingAnnotationsAttribChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._overwriteExistingAnnotationsAttribChkBox.TabIndex = 54 ;
      this._overwriteExistingAnnotationsAttribChkBox.CheckedChanged += new System.EventHandler( this.OnOverwriteExistingAnnotationsAttribChkBox_CheckedChanged ) ;
      // 
      // _overwritePropChkBox
      // 
      this._overwritePropChkBox.Location = new System.Drawing.Point( 20, 146 ) ;
      this._overwritePropChkBox.Name = "_overwritePropChkBox" ;
      this._overwritePropChkBox.Properties.Caption = "Overwrite existing properties attributes" ;
      this._overwritePropChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._overwritePropChkBox.TabIndex = 52 ;
      this._overwritePropChkBox.CheckedChanged += new System.EventHandler( this.OnOverwritePropChkBox_CheckedChanged ) ;
      // 
      // _removePropNotInSourceChkBox
      // 
      this._removePropNotInSourceChkBox.Location = new System.Drawing.Point( 20, 126 ) ;
      this._removePropNotInSourceChkBox.Name = "_removePropNotInSourceChkBox" ;
      this._removePropNotInSourceChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent ;
      this._removePropNotInSourceChkBox.Properties.Appearance.Options.UseBackColor = true ;
      this._removePropNotInSourceChkBox.Properties.Caption = "Remove properties not in source project (including Acquitions)" ;
      this._removePropNotInSourceChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._removePropNotInSourceChkBox.TabIndex = 51 ;
      this._removePropNotInSourceChkBox.CheckedChanged += new System.EventHandler( this.OnRemovePropNotInSourceChkBox_CheckedChanged ) ;
      // 
      // _tagsLbl
      // 
      this._tagsLbl.Appearance.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) ) ;
      this._tagsLbl.Appearance.Options.UseFont = true ;
      this._tagsLbl.Location = new System.Drawing.Point( 9, 286 ) ;
      this._tagsLbl.Name = "_tagsLbl" ;
      this._tagsLbl.Size = new System.Drawing.Size( 28, 13 ) ;
      this._tagsLbl.TabIndex = 50 ;
      this._tagsLbl.Text = "Tags" ;
      // 
      // _annotattionsLbl
      // 
      this._annotattionsLbl.Appearance.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) ) ;
      this._annotattionsLbl.Appearance.Options.UseFont = true ;
      this._annotattionsLbl.Location = new System.Drawing.Point( 9, 176 ) ;
      this._annotattionsLbl.Name = "_annotattionsLbl" ;
      this._annotattionsLbl.Size = new System.Drawing.Size( 67, 13 ) ;
      this._annotattionsLbl.TabIndex = 49 ;
      this._annotattionsLbl.Text = "Annotations" ;
      // 
      // _propLbl
      // 
      this._propLbl.Appearance.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) ) ;
      this._propLbl.Appearance.Options.UseFont = true ;
      this._propLbl.Location = new System.Drawing.Point( 9, 86 ) ;
      this._propLbl.Name = "_propLbl" ;
      this._propLbl.Size = new System.Drawing.Size( 57, 13 ) ;
      this._propLbl.TabIndex = 47 ;
      this._propLbl.Text = "Properties" ;
      // 
      // _addMissingPropertiesChkBox
      // 
      this._addMissingPropertiesChkBox.Location = new System.Drawing.Point( 20, 106 ) ;
      this._addMissingPropertiesChkBox.Name = "_addMissingPropertiesChkBox" ;
      this._addMissingPropertiesChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent ;
      this._addMissingPropertiesChkBox.Properties.Appearance.Options.UseBackColor = true ;
      this._addMissingPropertiesChkBox.Properties.Caption = "Add missing properties (including Acquitions)" ;
      this._addMissingPropertiesChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._addMissingPropertiesChkBox.TabIndex = 41 ;
      this._addMissingPropertiesChkBox.CheckedChanged += new System.EventHandler( this.OnAddMissingPropertiesChkBox_CheckedChanged ) ;
      // 
      // _addMissingTagsChkBox
      // 
      this._addMissingTagsChkBox.Enabled = false ;
      this._addMissingTagsChkBox.Location = new System.Drawing.Point( 20, 306 ) ;
      this._addMissingTagsChkBox.Name = "_addMissingTagsChkBox" ;
      this._addMissingTagsChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent ;
      this._addMissingTagsChkBox.Properties.Appearance.Options.UseBackColor = true ;
      this._addMissingTagsChkBox.Properties.Caption = "Add missing tags" ;
      this._addMissingTagsChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._addMissingTagsChkBox.TabIndex = 46 ;
      this._addMissingTagsChkBox.CheckedChanged += new System.EventHandler( this.OnAddMissingTagsChkBox_CheckedChanged ) ;
      // 
      // _addMissingAnnotationsChkBox
      // 
      this._addMissingAnnotationsChkBox.Enabled = false ;
      this._addMissingAnnotationsChkBox.Location = new System.Drawing.Point( 20, 196 ) ;
      this._addMissingAnnotationsChkBox.Name = "_addMissingAnnotationsChkBox" ;
      this._addMissingAnnotationsChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent ;
      this._addMissingAnnotationsChkBox.Properties.Appearance.Options.UseBackColor = true ;
      this._addMissingAnnotationsChkBox.Properties.Caption = "Add missing annotations" ;
      this._addMissingAnnotationsChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._addMissingAnnotationsChkBox.TabIndex = 44 ;
      this._addMissingAnnotationsChkBox.CheckedChanged += new System.EventHandler( this.OnAddMissingAnnotationsChkBox_CheckedChanged ) ;
      // 
      // _overwriteAnnotationsBlocksChkBox
      // 
      this._overwriteAnnotationsBlocksChkBox.Enabled = false ;
      this._overwriteAnnotationsBlocksChkBox.Location = new System.Drawing.Point( 20, 256 ) ;
      this._overwriteAnnotationsBlocksChkBox.Name = "_overwriteAnnotationsBlocksChkBox" ;
      this._overwriteAnnotationsBlocksChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent ;
      this._overwriteAnnotationsBlocksChkBox.Properties.Appearance.Options.UseBackColor = true ;
      this._overwriteAnnotationsBlocksChkBox.Properties.Caption = "Overwrite blocks" ;
      this._overwriteAnnotationsBlocksChkBox.Size = new System.Drawing.Size( 440, 20 ) ;
      this._overwriteAnnotationsBlocksChkBox.TabIndex = 45 ;
      this._overwriteAnnotationsBlocksChkBox.CheckedChanged += new System.EventHandler( this.OnOverwriteAnnotationsBlocksChkBox_CheckedChanged ) ;
      // 
      // P3DClassesSyncInfoEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F ) ;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font ;
      this.Controls.Add( this._mainGroupBox ) ;
      this.DoubleBuffered = true ;
      this.MinimumSize = new System.Drawing.Size( 460, 450 ) ;
      this.Name = "P3DClassesSyncInfoEditor" ;
      this.Size = new System.Drawing.Size( 460, 450 ) ;
      ( (System.ComponentModel.ISupportInitialize)( this._mainGroupBox ) ).EndInit() ;
      this._mainGroupBox.ResumeLayout( false ) ;
      this._mainGroupBox.PerformLayout() ;
      ( (System.ComponentModel.ISupportInitialize)( this._removeAnnNotInSourceChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._removeTagsNotInSourceChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwriteTagsChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwriteClassAttributesChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwriteExistingAnnotationsAttribChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwritePropChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._removePropNotInSourceChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._addMissingPropertiesChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._addMissingTagsChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._addMissingAnnotationsChkBox.Properties ) ).EndInit() ;
      ( (System.ComponentModel.ISupportInitialize)( this._overwriteAnnotationsBlocksChkBox.Properties ) ).EndInit() ;
      this.ResumeLayout( false ) ;

    }


    #region Private members
    #region Controls
    /// <summary>
    /// Created, placed and wired to their CheckedChanged handlers in InitializeComponent. Each
    /// check box corresponds to exactly one flag on the options object.
    /// </summary>
    private DevExpress.XtraEditors.GroupControl _mainGroupBox ;
    private DevExpress.XtraEditors.LabelControl _classesLbl ;
    private DevExpress.XtraEditors.CheckEdit _overwriteClassAttributesChkBox ;
    private DevExpress.XtraEditors.CheckEdit _overwriteExistingAnnotationsAttribChkBox ;
    private DevExpress.XtraEditors.CheckEdit _overwritePropChkBox ;
    private DevExpress.XtraEditors.CheckEdit _removePropNotInSourceChkBox ;
    private DevExpress.XtraEditors.LabelControl _tagsLbl ;
    private DevExpress.XtraEditors.LabelControl _annotattionsLbl ;
    private DevExpress.XtraEditors.LabelControl _propLbl ;
    private DevExpress.XtraEditors.CheckEdit _addMissingPropertiesChkBox ;
    private DevExpress.XtraEditors.CheckEdit _addMissingTagsChkBox ;
    private DevExpress.XtraEditors.CheckEdit _addMissingAnnotationsChkBox ;
    private DevExpress.XtraEditors.CheckEdit _overwriteAnnotationsBlocksChkBox ;
    private DevExpress.XtraEditors.CheckEdit _overwriteTagsChkBox ;
    private DevExpress.XtraEditors.CheckEdit _removeTagsNotInSourceChkBox ;
    private DevExpress.XtraEditors.CheckEdit _removeAnnNotInSourceChkBox ;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null ;
    #endregion
    #endregion

    #region Private Fields
    /// <summary>
    /// The options object being edited. It is set only through SetSyncInfo, is null until then, and
    /// is read and written by every CheckedChanged handler.
    /// </summary>
    private P3DClassesSyncInfo _syncInfo ;
    #endregion
    #endregion
  }
}
