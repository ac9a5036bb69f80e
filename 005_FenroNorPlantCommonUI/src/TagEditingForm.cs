/*
 * Builds, edits and assigns the tag of one plant object according to a tag format, as a modal
 * dialog. The constructor creates one row per format part, each with a label, a text or combo box,
 * and sometimes a side button. Every edit writes the part value into the shared TagValueBuilder,
 * and UpdateTagValue then rebuilds the combined tag shown in the read-only tag box. Side buttons
 * can autogenerate a number, open a nested tag dialog for another object, or switch a part between
 * acquire and override. On Assign the form checks uniqueness, writes part properties, the tag,
 * changed acquisition modes and autogen counters, and then closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PlantCommonUI
{
    /// <summary>
    /// Callers read ResultTagValue after the dialog closes with OK; it holds the tag string last
    /// assembled by the builder.
    /// </summary>
    public class TagEditingForm : XtraFormWithHelpButton
    {
        private readonly IProjectPart_ _prjPart;
        private readonly TagFormat _tagFormat;
        private readonly PlantObjectId _plantObjId;
        /// <summary>
        /// Cache for the object's first drawing guid, filled lazily by GetObjectDrawingGuid; the
        /// flag makes the database lookup happen at most once, even when it finds no drawing and
        /// the guid stays null.
        /// </summary>
        private string _objDwgGuid;
        private bool _objDwgGuidRetrieved;

        /// <summary>
        /// Holds one entry per format part, in format order, so a list index equals the part's
        /// TagPartIndex; OnTagPartBtn_Click and OnAssignBtn_Click rely on that ordering.
        /// </summary>
        private readonly List<TagPartControlInfo> _tagPartControlInfoList = new List<TagPartControlInfo>();
        /// <summary>
        /// Row style for non-graphical, not-placed objects in the existing-tags grid; the
        /// constructor gives it an italic font, which Dispose releases.
        /// </summary>
        private readonly DataGridViewCellStyle _npoCellStyle = new DataGridViewCellStyle();
        /// <summary>
        /// Row style for graphical, not-placed objects; nothing in this form changes its settings,
        /// so such rows use the default look.
        /// </summary>
        private readonly DataGridViewCellStyle _gnpoCellStyle = new DataGridViewCellStyle();
        private readonly string _initialTagValue;
        private readonly TagValueBuilder _tagBuilder;
        /// <summary>
        /// Refreshed by every UpdateTagValue call; this is the value checked for uniqueness and
        /// written as the object's "Tag" property on Assign.
        /// </summary>
        private string _resultTagValue;
        private readonly string _objClassName;
        /// <summary>
        /// Tag table name derived from the object's class; it selects which existing tags fill the
        /// grid and which class name the header shows.
        /// </summary>
        private readonly string _existingTagsClassName;
        private readonly IObjectDataAccessor _objectDataAccessor;
        private readonly ITagManager _tagMng;
        private readonly IAcquisitionManager _acqMng;

        private IContainer components;
        private SimpleButton m_assignBtn;
        private SimpleButton m_cancelBtn;
        private TableLayoutPanel m_tagPartsTableLayoutPanel;
        private Label m_tagNameLbl;
        private Label m_tagLbl;
        private TextBox m_tagValueTextBox;
        private Label m_tagName;
        private Panel m_panel;
        private TableLayoutPanel m_buttonsTableLayoutPanel;
        private DataGridView m_existingTagsDataGridView;
        private Label m_existingTagsLbl;
        private DataGridViewTextBoxColumn m_tagColumn;
        private DataGridViewTextBoxColumn m_classColumn;
        private DataGridViewTextBoxColumn m_dwgColumn;
        private Label m_classLbl;
        private Label m_classNameLbl;
        private TableLayoutPanel m_mainTableLayoutPanel;
        private ContextMenuStrip m_acqContextMenuStrip;
        private ToolStripMenuItem m_acquireToolStripMenuItem;
        private ToolStripMenuItem m_overrideToolStripMenuItem;

        /// <summary>
        /// Resolved through LogHelper on each access rather than stored in a static field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// How a part's value is produced; GetTagPartGenerateValueType picks one per part, and the
        /// choice decides the editor's side button and how that button behaves.
        /// </summary>
        private enum GenerateValueType
        {
            None,
            Autogenerate,
            GenerateNextNumber,
            Acquisition,
            TagEdit
        }

        /// <summary>
        /// Binds a format part index to its editor control, optional side button and acquisition
        /// modes. The editor's Tag points to this object and the side button's Tag points to the
        /// editor, so handlers can reach it from either control.
        /// </summary>
        private class TagPartControlInfo
        {
            public TagPartControlInfo()
            {
                OriginalAcquisitionMode = AcquisitionMode.None;
                CurrentAcquisitionMode = AcquisitionMode.None;
            }

            public Control Control { get; set; }
            public int TagPartIndex { get; set; }
            public SimpleButton Button { get; set; }
            public GenerateValueType AutoGenValueType { get; set; }
            /// <summary>
            /// OriginalAcquisitionMode is read once while the rows are built; Assign persists
            /// CurrentAcquisitionMode only when the two differ.
            /// </summary>
            public AcquisitionMode OriginalAcquisitionMode { get; set; }
            public AcquisitionMode CurrentAcquisitionMode { get; set; }
            public bool IsTagProperty { get { return AutoGenValueType == GenerateValueType.TagEdit; } }
            /// <summary>
            /// Filled with the object/property pairs returned by the acquisition manager when a
            /// part switches to Acquire.
            /// </summary>
            public List<ObjectPropertyPair> SourceObjectPropertiesList { get; set; }
        }

        /// <summary>
        /// Order matters here: InitializeComponent must run before Localize sets control texts, the
        /// fields must be set before the builder is created, and InitializeTagPartControls needs
        /// the builder. The editors get their text before their TextChanged handlers are attached,
        /// so the builder is not written during construction and UpdateTagValue has to be called
        /// explicitly.
        /// </summary>
        internal TagEditingForm(
            IProjectPart_ prjPart, 
            ITagManager tagMng,
            IAcquisitionManager acqMng,
            PlantObjectId plantObjectId, 
            IObjectDataAccessor objectDataAccessor, 
            TagFormat tagFormat,
            string initialTagValue)
        {
            // Removing before adding keeps this handler from being subscribed twice on this
            // instance. Dispose unsubscribes it, so the static event does not keep a reference
            // to the form after it is disposed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            
            InitializeComponent();
            Localize();

            _prjPart = prjPart;
            _plantObjId = plantObjectId;
            _tagFormat = tagFormat;
            _initialTagValue = initialTagValue;
            // The class name comes from the object id, and the tag table name from that class;
            // both are used for display names, picklists and the grid.
            _objClassName = _prjPart.Database.GetObjectClassName(_plantObjId);
            _existingTagsClassName = _prjPart.Database.GetTagTableName(_objClassName);
            _objectDataAccessor = objectDataAccessor;
            _tagMng = tagMng;
            _acqMng = acqMng;
            // The builder starts from the initial tag value, and all part value reads and writes
            // go through it.
            _tagBuilder = new TagValueBuilder(_plantObjId, _tagFormat, _initialTagValue, _tagMng.TagPartValueProvider,
                prjPart, _objectDataAccessor, tagMng.AutogenPropertyProvider);

            ControlUtils.SetControlDoubleBuffer(this);
            ControlUtils.SetControlDoubleBuffer(m_panel);
            ControlUtils.SetControlDoubleBuffer(m_tagPartsTableLayoutPanel);
            ControlUtils.SetControlDoubleBuffer(m_buttonsTableLayoutPanel);
            
            // Creates a new italic Font from the grid font; this form owns it and disposes it in
            // Dispose.
            _npoCellStyle.Font = new Font(m_existingTagsDataGridView.Font, FontStyle.Italic);
            // Together with the double-buffer calls above, this cuts flicker while rows are added
            // and the tag box is redrawn on each keystroke.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | 
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);

            // Builds the part rows first so the tag box reflects the builder's state, then fills
            // the existing-tags grid.
            InitializeTagPartControls();
            UpdateTagValue();
            PopulateExistingTagsGrid();
            
            SkinColorHelper.ApplySkinColors(this);
        }

        public string ResultTagValue
        {
            get { return _resultTagValue; }
        }

        /// <summary>
        /// Any mode other than Acquire, None included, shows the override image. The old image is
        /// disposed only after the new one is set, so the button never points at a disposed image.
        /// </summary>
        private static void UpdateAcquisitionBtnImageIndex(SimpleButton btn, AcquisitionMode acqMode)
        {
            var prevImage = btn.ImageOptions.Image;
            btn.ImageOptions.Image = acqMode == AcquisitionMode.Acquire
                ? MakeTransparentImage(PlantToolsResources.AcqAcquireBmp)
                : MakeTransparentImage(PlantToolsResources.AcqOverrideBmp);

            prevImage?.Dispose();
        }

        /// <summary>
        /// Copies the shared resource bitmap first so the resource itself is not changed; the
        /// caller owns the returned copy. White pixels become transparent.
        /// </summary>
        private static Image MakeTransparentImage(Image source)
        {
            var transparentBmp = new Bitmap(source);
            transparentBmp.MakeTransparent(Color.White); // Assume background is white
            return transparentBmp;
        }

        /// <summary>
        /// Runs at construction and on each language change event; resource strings are read at
        /// call time, so they follow the current culture.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.TagAssign_DialogTitle;
            m_classLbl.Text = PlantToolsResources.TagAssign_Class;
            m_tagNameLbl.Text = PlantToolsResources.TagAssign_TagFormatName;
            m_tagLbl.Text = PlantToolsResources.TagAssign_Tag;
            m_existingTagsLbl.Text = PlantToolsResources.TagAssign_ExistingTags;
            m_tagColumn.HeaderText = PlantToolsResources.TagAssign_Tag;
            m_classColumn.HeaderText = PlantToolsResources.TagAssign_ClassName;
            m_dwgColumn.HeaderText = PlantToolsResources.TagAssign_Drawing;
            m_assignBtn.Text = PlantToolsResources.TagAssign_Assign;
            m_cancelBtn.Text = PlantToolsResources.Cancel;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Returns currentValue unchanged unless the part is Autogenerate and the provider supplies
        /// a counter. The next value is the larger of the stored counter and the number typed in
        /// the editor, plus the increment. Example: counter 41, increment 1, editor "57" gives
        /// 57+1=58; editor "abc" does not parse, so the result is 41+1=42. Formatting such as zero
        /// padding comes from GenerateFormattedValue.
        /// </summary>
        private string AutogenerateTagPartValue(int index, GenerateValueType generateValueType, string currentValue)
        {
            if (generateValueType != GenerateValueType.Autogenerate)
                return currentValue;

            var part = _tagFormat.Parts[index];
            int? curNumber = null;

            int parsedNumber;
            if (int.TryParse(currentValue, out parsedNumber))
                curNumber = parsedNumber;

            if (part.AutoGenPropertyType == AutoGenPropertyType.Project)
            {
                int prjAutogenValue, increment;
                if (_tagMng.AutogenPropertyProvider.GetProjectAutogenPropertyValue(
                    part.AutoGenProperty, out prjAutogenValue, out increment))
                {
                    var propValue = prjAutogenValue;
                    if (curNumber.HasValue 
                        && curNumber.Value > prjAutogenValue)
                        {
                        propValue = curNumber.Value;
                    }
                    propValue += increment;
                    return part.GenerateFormattedValue(propValue);
                }
            }
            else if (part.AutoGenPropertyType == AutoGenPropertyType.Drawing)
            {
                // A drawing counter needs the object's drawing; if the object has none, the guid
                // is empty and the current value is returned.
                var drwGuid = GetObjectDrawingGuid();
                int drwAutogenValue, increment;
                if (!string.IsNullOrEmpty(drwGuid) &&
                    _tagMng.AutogenPropertyProvider.GetDrawingAutogenPropertyValue(
                    drwGuid, part.AutoGenProperty, out drwAutogenValue, out increment))
                {
                    var propValue = drwAutogenValue;
                    if (curNumber.HasValue
                        && curNumber.Value > drwAutogenValue)
                    {
                        propValue = curNumber.Value;
                    }
                    propValue += increment;
                    return part.GenerateFormattedValue(propValue);
                }
            }

            return currentValue;
        }

        /// <summary>
        /// Only the first guid the database returns is used, so an object on several drawings draws
        /// its numbers from the first one.
        /// </summary>
        private string GetObjectDrawingGuid()
        {
            if (!_objDwgGuidRetrieved)
            {
                _objDwgGuidRetrieved = true;
                var dwgs = _prjPart.Database.GetObjectDrawingGuids(_plantObjId);
                if (dwgs != null && dwgs.Count > 0)
                {
                    _objDwgGuid = dwgs[0];
                }
            }

            return _objDwgGuid;
        }

        /// <summary>
        /// Adds one read-only row per existing tag in the order the tag manager returns them; rows
        /// for objects that are not placed get the italic or the second style to set them apart.
        /// </summary>
        private void PopulateExistingTagsGrid()
        {
            var tags = _tagMng.GetExistingTags(_existingTagsClassName, _plantObjId);
            foreach (var tag in tags)
            {
                var rowIndex = m_existingTagsDataGridView.Rows.Add(
                    new object[] { tag.Tag, tag.ClassDisplayName, tag.DwgNumber });
                if (tag.ObjectId.IsNotPlaced)
                {
                    var row = m_existingTagsDataGridView.Rows[rowIndex];
                    if (tag.ObjectId.IsNonGraphicalNotPlaced)
                    {
                        row.DefaultCellStyle = _npoCellStyle;
                    }
                    else if (tag.ObjectId.IsGraphicalNotPlaced)
                    {
                        row.DefaultCellStyle = _gnpoCellStyle;
                    }
                }
            }
        }

        /// <summary>
        /// The designer table starts with three header rows (class, format name, tag) plus one
        /// spare last row. Each part goes into the current last row, which is then set to AutoSize,
        /// and a new 100% filler row is appended. Example: the first part lands in row 3 and
        /// RowCount becomes 5. GrowStyle is FixedSize, so RowCount must be raised by hand.
        /// </summary>
        private void InitializeTagPartControls()
        {
            m_tagPartsTableLayoutPanel.SuspendLayout();
            m_classNameLbl.Text = _prjPart.Database.GetLocalizedClassDisplayName(_existingTagsClassName);
            m_tagName.Text = _tagFormat.Name;
            var tagPartIndex = 0;
            foreach (var tagPart in _tagFormat.Parts)
            {
                var row = m_tagPartsTableLayoutPanel.RowCount - 1;
                var label = new Label
                {
                    Text = GenerateDisplayNameForTagPart(tagPart),
                    Dock = DockStyle.Fill,
                    AutoSize = true,
                    BackColor = Color.Transparent,
                    TextAlign = ContentAlignment.MiddleLeft,
                    Font = new Font(Font, FontStyle.Bold)
                };
                m_tagPartsTableLayoutPanel.Controls.Add(label, 0, row);
                // The info is added to the list before its control exists, which keeps list order
                // equal to part order.
                var tagPartControlInfo = new TagPartControlInfo {TagPartIndex = tagPartIndex};
                _tagPartControlInfoList.Add(tagPartControlInfo);
                Control control;
                var tagPartValue = _tagBuilder.GetTagPartValue(tagPartIndex);
                var generateValueType = GetTagPartGenerateValueType(tagPart);
                tagPartControlInfo.AutoGenValueType = generateValueType;
                var acqMode = AcquisitionMode.None;
                if (generateValueType == GenerateValueType.Acquisition)
                {
                    // The acquisition mode is read only when the part resolves to a valid source
                    // object and a property name; otherwise it stays None and no acquisition
                    // button is created.
                    if (tagPartValue.SourceObject.IsValid && !string.IsNullOrEmpty(tagPartValue.PropertyName))
                    {
                        acqMode = _objectDataAccessor.GetAcquisitionMode(
                            tagPartValue.SourceObject, tagPartValue.PropertyName);
                        tagPartControlInfo.OriginalAcquisitionMode = acqMode;
                        tagPartControlInfo.CurrentAcquisitionMode = acqMode;
                    }
                }

                // A part that edits another object's tag always gets a read-only text box, even if
                // its property is a picklist.
                if (!tagPartControlInfo.IsTagProperty && IsComboBoxNeeded(tagPart))
                {
                    var picklist = GetPicklist(tagPart);
                    var comboBox = new ComboBox
                    {
                        Text = _tagBuilder.GetTagPartValueAsString(tagPartIndex),
                        Dock = DockStyle.Fill,
                        Tag = tagPartControlInfo,
                        Margin = new Padding(3, 3, 0, 3)
                    };
                    // The leading empty item lets the user clear a picklist part.
                    comboBox.Items.Add(String.Empty);
                    foreach (var listItem in picklist)
                        comboBox.Items.Add(listItem);

                    comboBox.TextChanged += OnTagPartCmbBox_TextChanged;
                    comboBox.GotFocus += OnTagPartControl_GotFocus;
                    comboBox.LostFocus += OnTagPartControl_LostFocus;
                    m_tagPartsTableLayoutPanel.Controls.Add(comboBox, 1, row);
                    control = comboBox;
                }
                else
                {
                    var textBox = new TextBox
                    {
                        Text = _tagBuilder.GetTagPartValueAsString(tagPartIndex),
                        Dock = DockStyle.Fill,
                        Tag = tagPartControlInfo,
                        Margin = new Padding(3, 3, 0, 3)
                    };
                    textBox.TextChanged += OnTagPartTxtBox_TextChanged;
                    textBox.GotFocus += OnTagPartControl_GotFocus;
                    textBox.LostFocus += OnTagPartControl_LostFocus;
                    if (tagPartControlInfo.IsTagProperty)
                        textBox.ReadOnly = true;

                    m_tagPartsTableLayoutPanel.Controls.Add(textBox, 1, row);
                    control = textBox;
                }

                tagPartControlInfo.Control = control;
                // The autogenerate and tag-edit buttons start hidden and appear when the editor
                // gets focus, while the acquisition button is always visible. Each button's Tag
                // holds the editor, which the click handlers follow to reach the part info.
                if (generateValueType == GenerateValueType.Autogenerate)
                {
                    var btn = new SimpleButton
                    {
                        Dock = DockStyle.Fill,
                        Size = new Size(20, 20),
                        Visible = false,
                        Margin = new Padding(0, 3, 0, 3),
                        Tag = control
                    };
                    btn.ImageOptions.Image = MakeTransparentImage(
                            PlantToolsResources.AutogenerateValueBmp);
                    tagPartControlInfo.Button = btn;
                    btn.LostFocus += OnTagPartBtn_LostFocus;
                    btn.Click += OnTagPartBtn_Click;
                    m_tagPartsTableLayoutPanel.Controls.Add(btn, 2, row);
                }
                else if (generateValueType == GenerateValueType.Acquisition &&
                    acqMode != AcquisitionMode.None)
                {
                    var btn = new SimpleButton
                    {
                        Dock = DockStyle.Fill,
                        Size = new Size(20, 20),
                        Visible = true,
                        Margin = new Padding(0, 3, 0, 3),
                        Tag = control
                    };
                    tagPartControlInfo.Button = btn;
                    UpdateAcquisitionBtnImageIndex(btn, acqMode);
                    btn.Click += OnAcquisitionBtn_Click;
                    m_tagPartsTableLayoutPanel.Controls.Add(btn, 2, row);
                }
                else if (generateValueType == GenerateValueType.TagEdit)
                {
                    var btn = new SimpleButton
                    {
                        Dock = DockStyle.Fill,
                        Size = new Size(20, 20),
                        Visible = false,
                        Margin = new Padding(0, 3, 0, 3),
                        Tag = control
                    };
                    btn.ImageOptions.Image = MakeTransparentImage(
                                PlantToolsResources.TagEditBmp);
                    tagPartControlInfo.Button = btn;
                    btn.LostFocus += OnTagPartBtn_LostFocus;
                    btn.Click += OnTagPartBtn_Click;
                    m_tagPartsTableLayoutPanel.Controls.Add(btn, 2, row);
                }

                // In Acquire mode the value comes from the source, so the editor is disabled;
                // Override leaves it editable, which matches HandleNewAcquisistionModeRequest.
                if (acqMode == AcquisitionMode.Acquire)
                {
                    control.Enabled = false;
                }

                m_tagPartsTableLayoutPanel.RowStyles[row].SizeType = SizeType.AutoSize;
                m_tagPartsTableLayoutPanel.RowCount++;
                m_tagPartsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                tagPartIndex++;
            }

            // Passing true makes the table lay out at once with all the rows just added.
            m_tagPartsTableLayoutPanel.ResumeLayout(true);
        }

        /// <summary>
        /// Only the assembled string is used here; the project value pairs returned by the builder
        /// are ignored.
        /// </summary>
        private void UpdateTagValue()
        {
            List<ObjectPropertyPair> newPrjValues;
            _resultTagValue = _tagBuilder.GetTagValue(out newPrjValues);
            m_tagValueTextBox.Text = _resultTagValue;
        }

        /// <summary>
        /// Builds the row label for a part. Each localized name falls back to the raw class,
        /// category or property name when localization returns null or empty. Other-object parts
        /// read "Class.Property", and project and drawing parts are prefixed with a localized word.
        /// Part types not handled below throw ArgumentOutOfRangeException.
        /// </summary>
        private string GenerateDisplayNameForTagPart(TagPart part)
        {
            switch (part.TagPartType)
            {
                case TagPartType.Empty:
                    return PlantToolsResources.TagPartEmptyExpression;
                case TagPartType.FormatOnly:
                    return string.Format(PlantToolsResources.TagPartExpression, part.Formatting.FormatString);
                case TagPartType.TargetObject:
                    string prjPropCurrentName = _prjPart.Database.ProjectLocalizationManager
                        .GetClassPropertyDisplayName(_objClassName, part.Property, _prjPart.Database.IsPiping);
                    if (string.IsNullOrEmpty(prjPropCurrentName))
                        prjPropCurrentName = part.Property;
                    return prjPropCurrentName;
                case TagPartType.OtherObject:
                    string clsCurrentName = _prjPart.Database.ProjectLocalizationManager
                        .GetClassDisplayName(part.ClassOrCategory, _prjPart.Database.IsPiping);
                    if (string.IsNullOrEmpty(clsCurrentName))
                        clsCurrentName = part.ClassOrCategory;

                    prjPropCurrentName = _prjPart.Database.ProjectLocalizationManager
                        .GetClassPropertyDisplayName(part.ClassOrCategory, part.Property, _prjPart.Database.IsPiping);
                    if (string.IsNullOrEmpty(prjPropCurrentName))
                        prjPropCurrentName = part.Property;

                    return $"{clsCurrentName}.{prjPropCurrentName}";
                case TagPartType.Project:
                    string prjCatCurrentName = _prjPart.Database.ProjectLocalizationManager
                        .GetProjectCategoryDisplayName(part.ClassOrCategory);
                    if (string.IsNullOrEmpty(prjCatCurrentName))
                        prjCatCurrentName = part.ClassOrCategory;
                    prjPropCurrentName = _prjPart.Database.ProjectLocalizationManager
                        .GetProjectPropertyDisplayName(part.Property);
                    if (string.IsNullOrEmpty(prjPropCurrentName))
                        prjPropCurrentName = part.Property;
                    return $"{PlantToolsResources.Project}.{prjCatCurrentName}.{prjPropCurrentName}";
                case TagPartType.Drawing:
                    // The drawing category name is shown as stored; only the property name is
                    // localized.
                    var drwNumCurrentName = part.ClassOrCategory;
                    var drwPropCurrentName = _prjPart.Database.ProjectLocalizationManager
                        .GetDrawingPropertyDisplayName(part.ClassOrCategory, part.Property);
                    if (string.IsNullOrEmpty(drwPropCurrentName))
                        drwPropCurrentName = part.Property;
                    return $"{PlantToolsResources.Drawing}.{drwNumCurrentName}.{drwPropCurrentName}";
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        /// <summary>
        /// Only target-object and other-object parts can be acquired. Target parts use the edited
        /// object's class, and other-object parts use the part's ClassOrCategory.
        /// </summary>
        private bool IsAcquisitionProperty(TagPart part)
        {
            if (part.TagPartType == TagPartType.TargetObject)
            {
                return _prjPart.Database.IsAcquisitionProperty(_objClassName, part.Property);
            
            }
            else if (part.TagPartType == TagPartType.OtherObject)
            {
                return _prjPart.Database.IsAcquisitionProperty(part.ClassOrCategory, part.Property);
            }

            return false;
        }

        /// <summary>
        /// Uses the same class choice as IsAcquisitionProperty; any other part type gets a text
        /// box.
        /// </summary>
        private bool IsComboBoxNeeded(TagPart part)
        {
            if (part.TagPartType == TagPartType.TargetObject)
            {
                return _prjPart.Database.IsPicklistProperty(_objClassName, part.Property);
            }
            else if (part.TagPartType == TagPartType.OtherObject)
            {
                return _prjPart.Database.IsPicklistProperty(part.ClassOrCategory, part.Property);
            }

            return false;
        }

        /// <summary>
        /// Called only after IsComboBoxNeeded returned true, so one of the two class branches
        /// applies.
        /// </summary>
        private IEnumerable<PicklistItem> GetPicklist(TagPart part)
        {
            if (part.TagPartType == TagPartType.TargetObject)
            {
                return _prjPart.Database.GetPickListValues(_objClassName, part.Property);
            }
            else if (part.TagPartType == TagPartType.OtherObject)
            {
                return _prjPart.Database.GetPickListValues(part.ClassOrCategory, part.Property);
            }

            return null;
        }

        /// <summary>
        /// Ignores a null info, an unchanged mode, or a part without a valid source object and
        /// property name. On Acquire, the acquired value goes into the editor; setting Text fires
        /// TextChanged, which updates the builder and the tag. On Override, the current text stays
        /// and the editor becomes editable.
        /// </summary>
        private void HandleNewAcquisistionModeRequest(
            TagPartControlInfo tagPartInfo, AcquisitionMode newAcqMode)
        {
            if (tagPartInfo == null ||
                tagPartInfo.CurrentAcquisitionMode == newAcqMode)
                return;

            var tagValue = _tagBuilder.GetTagPartValue(tagPartInfo.TagPartIndex);
            if (!tagValue.SourceObject.IsValid || 
                string.IsNullOrEmpty(tagValue.PropertyName))
                return;

            tagPartInfo.CurrentAcquisitionMode = newAcqMode;
            if (newAcqMode == AcquisitionMode.Acquire)
            {
                List<ObjectPropertyPair> objPropPairs;
                var acquiredValue = _acqMng.GetAcquisitionValue(
                    tagValue.SourceObject, tagValue.PropertyName, out objPropPairs);
                // A null acquired value becomes an empty string instead of throwing on ToString.
                var strValue = string.Empty;
                if (acquiredValue != null)
                    strValue = acquiredValue.ToString();
                tagPartInfo.Control.Text = strValue;

                tagPartInfo.SourceObjectPropertiesList = objPropPairs;
            }

            tagPartInfo.CurrentAcquisitionMode = newAcqMode;
            UpdateAcquisitionBtnImageIndex(tagPartInfo.Button, newAcqMode);
            // The editor is enabled only in Override mode; in Acquire it shows the acquired value
            // read-only.
            tagPartInfo.Control.Enabled = newAcqMode == AcquisitionMode.Override;
        }

        private GenerateValueType GetTagPartGenerateValueType(TagPart part)
        {
            if (part.TagPartType == TagPartType.OtherObject &&
                part.Property == "Tag")
            {
                return GenerateValueType.TagEdit;
            }

            if (IsAcquisitionProperty(part))
                return GenerateValueType.Acquisition;

            if (part.AutoGenPropertyType != AutoGenPropertyType.None)            
                return GenerateValueType.Autogenerate;

            return GenerateValueType.None;
        }

        /// <summary>
        /// The part info was stored in the menu's Tag by OnAcquisitionBtn_Click just before the
        /// menu opened.
        /// </summary>
        private void OnAcquireToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var acqCntxMenuTag = m_acqContextMenuStrip.Tag;
            var tagPartInfo = acqCntxMenuTag as TagPartControlInfo;
            HandleNewAcquisistionModeRequest(tagPartInfo, AcquisitionMode.Acquire);
        }

        private void OnOverrideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var acqCntxMenuTag = m_acqContextMenuStrip.Tag;
            var tagPartInfo = acqCntxMenuTag as TagPartControlInfo;
            HandleNewAcquisistionModeRequest(tagPartInfo, AcquisitionMode.Override);
        }

        /// <summary>
        /// Menu texts are set on every opening so they follow the current language. The check marks
        /// show the part's current mode, and the menu does not open if no part info is attached.
        /// </summary>
        private void OnAcquisitionContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            m_acquireToolStripMenuItem.Text = PlantToolsResources.AcqMenu_Acquire;
            m_overrideToolStripMenuItem.Text = PlantToolsResources.AcqMenu_Override;

            var tagPartInfo = m_acqContextMenuStrip.Tag as TagPartControlInfo;
            if (tagPartInfo != null)
            {
                m_acquireToolStripMenuItem.Checked =
                    tagPartInfo.CurrentAcquisitionMode == AcquisitionMode.Acquire;
                m_overrideToolStripMenuItem.Checked =
                    tagPartInfo.CurrentAcquisitionMode == AcquisitionMode.Override;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Hides the side button when focus leaves the editor, except when the button itself took
        /// focus (the user is about to click it) or the part has an acquisition mode, whose button
        /// stays visible.
        /// </summary>
        private static void OnTagPartControl_LostFocus(object sender, EventArgs e)
        {
            var control = sender as Control;
            if (control != null && control.Tag != null)
            {
                var tagPartInfo = control.Tag as TagPartControlInfo;
                if (tagPartInfo != null && tagPartInfo.Button != null &&
                    !tagPartInfo.Button.Focused &&
                    tagPartInfo.CurrentAcquisitionMode == AcquisitionMode.None)
                {
                    tagPartInfo.Button.Visible = false;
                }
            }
        }

        /// <summary>
        /// Refreshes the acquisition image before showing the button so it matches the current
        /// mode.
        /// </summary>
        private static void OnTagPartControl_GotFocus(object sender, EventArgs e)
        {
            var control = sender as Control;
            if (control != null && control.Tag != null)
            {
                var tagPartInfo = control.Tag as TagPartControlInfo;
                if (tagPartInfo != null && tagPartInfo.Button != null)
                {
                    if (tagPartInfo.AutoGenValueType == GenerateValueType.Acquisition &&
                        tagPartInfo.CurrentAcquisitionMode != AcquisitionMode.None)
                    {
                        UpdateAcquisitionBtnImageIndex(tagPartInfo.Button, tagPartInfo.CurrentAcquisitionMode);
                    }

                    tagPartInfo.Button.Visible = true;
                }
            }
        }

        /// <summary>
        /// Only autogenerate and tag-edit buttons subscribe, so acquisition buttons are never
        /// hidden this way.
        /// </summary>
        private static void OnTagPartBtn_LostFocus(object sender, EventArgs e)
        {
            var button = sender as SimpleButton;
            if (button != null)
                button.Visible = false;
        }

        /// <summary>
        /// Every text change, keystrokes included, writes the part into the builder and rebuilds
        /// the displayed tag.
        /// </summary>
        private void OnTagPartTxtBox_TextChanged(object sender, EventArgs e)
        {
            var txtBox = sender as TextBox;
            if (txtBox != null && txtBox.Tag != null)
            {
                var tagPartInfo = txtBox.Tag as TagPartControlInfo;
                if (tagPartInfo != null)
                {
                    _tagBuilder.SetTagPartValue(tagPartInfo.TagPartIndex, txtBox.Text);
                    UpdateTagValue();
                }
            }
        }

        /// <summary>
        /// A selected picklist item contributes its Value, which may differ from the text shown.
        /// The leading empty-string item and typed text are not PicklistItem, so the raw text is
        /// used.
        /// </summary>
        private void OnTagPartCmbBox_TextChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null && comboBox.Tag != null)
            {
                var tagPartInfo = comboBox.Tag as TagPartControlInfo;
                if (tagPartInfo != null)
                {
                    string newValue;
                    if (comboBox.SelectedItem != null)
                    {
                        var item = comboBox.SelectedItem as PicklistItem;
                        if (item != null)
                            newValue = item.Value;
                        else
                            newValue = comboBox.Text;
                    }
                    else
                        newValue = comboBox.Text;

                    _tagBuilder.SetTagPartValue(tagPartInfo.TagPartIndex, newValue);
                    UpdateTagValue();
                }
            }
        }

        /// <summary>
        /// Opens the acquire/override menu at the button's horizontal centre and half the editor's
        /// height, in screen coordinates. The part info is stored in the menu's Tag for the item
        /// handlers.
        /// </summary>
        private void OnAcquisitionBtn_Click(object sender, EventArgs e)
        {
            var button = sender as SimpleButton;
            if (button != null)
            {
                var control = button.Tag as Control;
                if (control != null && control.Tag is TagPartControlInfo tagPartInfo)
                {
                    var location = button.PointToScreen(new Point(button.Width / 2, control.Height / 2));
                    m_acqContextMenuStrip.Tag = tagPartInfo;
                    m_acqContextMenuStrip.Show(location);
                }
            }
        }

        /// <summary>
        /// Autogenerate writes the next number into the editor, and its TextChanged updates the
        /// builder. Tag-edit opens a nested tag dialog for the source object. If that returns OK,
        /// every target-object and other-object part is re-read from the accessor, since the nested
        /// dialog may have changed those properties.
        /// </summary>
        private void OnTagPartBtn_Click(object sender, EventArgs e)
        {
            var button = sender as SimpleButton;
            if (button != null)
            {
                var control = button.Tag as Control;
                if (control != null && control.Tag is TagPartControlInfo tagPartInfo)
                {
                    if (tagPartInfo.AutoGenValueType == GenerateValueType.Autogenerate)
                    {
                        control.Text = AutogenerateTagPartValue(tagPartInfo.TagPartIndex,
                            tagPartInfo.AutoGenValueType, control.Text);
                    }
                    else if (tagPartInfo.IsTagProperty)
                    {
                        var tagPartValue = _tagBuilder.GetTagPartValue(tagPartInfo.TagPartIndex);
                        if (tagPartValue != null)
                        {
                            if (tagPartValue.SourceObject.IsValid && 
                                TagUIUtils.LaunchTagDialog(_prjPart, _tagMng, _acqMng, _objectDataAccessor, tagPartValue.SourceObject) == DialogResult.OK)
                            {
                                // Starting at -1 and incrementing first keeps tagPartIndex equal
                                // to the format index, which also indexes _tagPartControlInfoList.
                                var tagPartIndex = -1;
                                foreach (var tagPart in _tagFormat.Parts)
                                {
                                    tagPartIndex++;
                                    if (tagPart.TagPartType == TagPartType.OtherObject ||
                                        tagPart.TagPartType == TagPartType.TargetObject)
                                    {
                                        var tagPartVal = _tagBuilder.GetTagPartValue(tagPartIndex);
                                        var updatedValue = _objectDataAccessor.GetObjectProperty(
                                            tagPartVal.SourceObject, tagPart.Property);
                                        var valueStr = string.Empty;
                                        if (updatedValue != null)
                                            valueStr = updatedValue.ToString();

                                        // Setting Text fires TextChanged even on a read-only text
                                        // box, so the builder and the tag pick up the re-read
                                        // values.
                                        _tagPartControlInfoList[tagPartIndex].Control.Text = valueStr;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Steps run in this order: uniqueness check, part properties, the object's tag, changed
        /// acquisition modes, autogen counters, then close with OK. Uniqueness is checked only when
        /// TagUtils reports the tag complete. Any exception keeps the dialog open, shows an error
        /// and logs it.
        /// </summary>
        private void OnAssignBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (TagUtils.IsComplete(_resultTagValue) && !_tagMng.IsTagUnique(_plantObjId, _resultTagValue))
                {
                    // If tag is not unique we are not allowed to assign it to an object.
                    // Show appropriate message and tag won't be assigned
                    GenericDialog.ShowWarning(
                        63,
                        this,
                        PlantToolsResources.TagAssign_DialogTitle,
                        PlantToolsResources.Msg_TagNotUnique);
                    return;
                }

                // Target-object parts are written to the edited object and other-object parts to
                // their source object if it is valid; other part types have no property to write
                // back.
                for (int index = 0; index < _tagFormat.Parts.Count; ++index)
                {
                    var part = _tagFormat.Parts[index];
                    var tagPartVal = _tagBuilder.GetTagPartValue(index);
                    if (part.TagPartType == TagPartType.TargetObject)
                    {
                        // Set tag part property to the object 
                        _objectDataAccessor.SetObjectProperty(_plantObjId, part.Property, tagPartVal.Value);
                    }
                    else if (part.TagPartType == TagPartType.OtherObject)
                    {
                        // Set tag part property to the source object
                        if (tagPartVal.SourceObject.IsValid)
                            _objectDataAccessor.SetObjectProperty(tagPartVal.SourceObject, part.Property, tagPartVal.Value);
                    }
                }

                // Set the final tag value
                _objectDataAccessor.SetObjectProperty(_plantObjId, "Tag", _resultTagValue);
                
                // Save changed acquisition modes, if any
                foreach (TagPartControlInfo tagInfo in _tagPartControlInfoList)
                {
                    // Only modes the user changed are saved, and only where the part still
                    // resolves to a source object and property name.
                    if (tagInfo.OriginalAcquisitionMode != tagInfo.CurrentAcquisitionMode)
                    {
                        var tagPartVal = _tagBuilder.GetTagPartValue(tagInfo.TagPartIndex);
                        if (tagPartVal.SourceObject.IsValid && !string.IsNullOrEmpty(tagPartVal.PropertyName))
                        {
                            _objectDataAccessor.SetAcquisitionMode(tagPartVal.SourceObject, tagPartVal.PropertyName, tagInfo.CurrentAcquisitionMode);
                        }
                    }
                }

                // The user has the possibility to set a value in autogeneration text box, if exists
                // but most of the time we will get the new numbers automatically
                for (int index = 0; index < _tagFormat.Parts.Count; ++index)
                {
                    var part = _tagFormat.Parts[index];
                    if (part.AutoGenPropertyType != AutoGenPropertyType.None)
                    {
                        var tagPartVal = _tagBuilder.GetTagPartValue(index);
                        var tagValueStr = tagPartVal.Value;
                        // The autogen counter is set to the part's numeric value; non-numeric or
                        // empty values are skipped. Example: "058" parses to 58, so the next
                        // autogenerate with increment 1 proposes 59.
                        if (tagValueStr != null && !string.IsNullOrEmpty(tagValueStr.ToString()))
                        {
                            int tagValue;
                            if (int.TryParse(tagValueStr.ToString(), out tagValue))
                            {
                                if (part.AutoGenPropertyType == AutoGenPropertyType.Project)
                                    _tagMng.AutogenPropertyProvider.SetProjectAutogenPropertyValue(
                                        part.AutoGenProperty, tagValue);
                                else if (part.AutoGenPropertyType == AutoGenPropertyType.Drawing)
                                {
                                    // Drawing counters use the same first-drawing guid that
                                    // AutogenerateTagPartValue read from.
                                    var drwGuid = GetObjectDrawingGuid();
                                    if (drwGuid != null)
                                    {
                                        _tagMng.AutogenPropertyProvider.SetDrawingAutogenPropertyValue(
                                            drwGuid, part.AutoGenProperty, tagValue);
                                    }
                                }
                            }
                        }

                    }
                }

                // Setting DialogResult before Close lets the caller of ShowDialog see OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                // Resetting to None keeps the modal dialog open after an error so the user can
                // correct the tag.
                DialogResult = DialogResult.None;
                var plantEx = exception as AcPlantException;
                if (plantEx != null &&
                    (plantEx.ErrorType == ErrorType.NotUniqueTagDialog ||
                     plantEx.ErrorType == ErrorType.TagFormatMalformed))
                {
                    // The message is well formed, nothing else to change, just show
                    GenericDialog.ShowError(
                        64, 
                        this, 
                        PlantToolsResources.TagAssign_DialogTitle, 
                        exception.Message);
                    Log.Error(exception.Message, exception);
                }
                else
                {
                    // Every other error that we do not handle...
                    GenericDialog.ShowError(
                        65,
                        this,
                        PlantToolsResources.TagAssign_DialogTitle,
                        exception.Message,
                        exception);
                    Log.Error(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// The designer also sets this button's DialogResult and makes it the form's CancelButton,
        /// so Esc ends here as well.
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Besides the designer components, this unsubscribes from the static language event so the
        /// form can be collected, and disposes the italic font made in the constructor. Any
        /// exception from that font disposal is swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                try
                {
                    _npoCellStyle.Font.Dispose();
                }
                catch (Exception)
                {
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The tag-parts table begins with three header rows and one spare row
        /// that InitializeTagPartControls fills and extends. The scrolling panel that holds it is
        /// capped at 200 pixels high, so long formats scroll. Assign is the AcceptButton, so Enter
        /// triggers it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            m_assignBtn = new SimpleButton();
            m_cancelBtn = new SimpleButton();
            m_tagPartsTableLayoutPanel = new TableLayoutPanel();
            m_tagNameLbl = new Label();
            m_tagLbl = new Label();
            m_tagValueTextBox = new TextBox();
            m_tagName = new Label();
            m_classLbl = new Label();
            m_classNameLbl = new Label();
            m_panel = new Panel();
            m_buttonsTableLayoutPanel = new TableLayoutPanel();
            m_existingTagsDataGridView = new DataGridView();
            m_tagColumn = new DataGridViewTextBoxColumn();
            m_classColumn = new DataGridViewTextBoxColumn();
            m_dwgColumn = new DataGridViewTextBoxColumn();
            m_existingTagsLbl = new Label();
            m_mainTableLayoutPanel = new TableLayoutPanel();
            m_acqContextMenuStrip = new ContextMenuStrip(components);
            m_acquireToolStripMenuItem = new ToolStripMenuItem();
            m_overrideToolStripMenuItem = new ToolStripMenuItem();
            m_tagPartsTableLayoutPanel.SuspendLayout();
            m_panel.SuspendLayout();
            m_buttonsTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)m_existingTagsDataGridView).BeginInit();
            m_mainTableLayoutPanel.SuspendLayout();
            m_acqContextMenuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // m_assignBtn
            // 
            m_assignBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_assignBtn.Location = new Point(88, 3);
            m_assignBtn.Name = "m_assignBtn";
            m_assignBtn.Size = new Size(125, 23);
            m_assignBtn.TabIndex = 0;
            m_assignBtn.Text = "Assign";
            m_assignBtn.Click += OnAssignBtn_Click;
            // 
            // m_cancelBtn
            // 
            m_cancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_cancelBtn.DialogResult = DialogResult.Cancel;
            m_cancelBtn.Location = new Point(219, 3);
            m_cancelBtn.Name = "m_cancelBtn";
            m_cancelBtn.Size = new Size(125, 23);
            m_cancelBtn.TabIndex = 1;
            m_cancelBtn.Text = "Cancel";
            m_cancelBtn.Click += OnCancelBtn_Click;
            // 
            // m_tagPartsTableLayoutPanel
            // 
            m_tagPartsTableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_tagPartsTableLayoutPanel.AutoSize = true;
            m_tagPartsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_tagPartsTableLayoutPanel.ColumnCount = 3;
            m_tagPartsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_tagPartsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_tagPartsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            m_tagPartsTableLayoutPanel.Controls.Add(m_tagNameLbl, 0, 1);
            m_tagPartsTableLayoutPanel.Controls.Add(m_tagLbl, 0, 2);
            m_tagPartsTableLayoutPanel.Controls.Add(m_tagValueTextBox, 1, 2);
            m_tagPartsTableLayoutPanel.Controls.Add(m_tagName, 1, 1);
            m_tagPartsTableLayoutPanel.Controls.Add(m_classLbl, 0, 0);
            m_tagPartsTableLayoutPanel.Controls.Add(m_classNameLbl, 1, 0);
            m_tagPartsTableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            m_tagPartsTableLayoutPanel.Location = new Point(0, 0);
            m_tagPartsTableLayoutPanel.Margin = new Padding(0);
            m_tagPartsTableLayoutPanel.Name = "m_tagPartsTableLayoutPanel";
            m_tagPartsTableLayoutPanel.RowCount = 4;
            m_tagPartsTableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tagPartsTableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tagPartsTableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tagPartsTableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tagPartsTableLayoutPanel.Size = new Size(429, 82);
            m_tagPartsTableLayoutPanel.TabIndex = 2;
            // 
            // m_tagNameLbl
            // 
            m_tagNameLbl.AutoSize = true;
            m_tagNameLbl.Dock = DockStyle.Fill;
            m_tagNameLbl.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            m_tagNameLbl.Location = new Point(3, 35);
            m_tagNameLbl.Margin = new Padding(3, 7, 3, 7);
            m_tagNameLbl.Name = "m_tagNameLbl";
            m_tagNameLbl.Size = new Size(105, 13);
            m_tagNameLbl.TabIndex = 0;
            m_tagNameLbl.Text = "Tag format name";
            m_tagNameLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_tagLbl
            // 
            m_tagLbl.AutoSize = true;
            m_tagLbl.Dock = DockStyle.Fill;
            m_tagLbl.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            m_tagLbl.Location = new Point(3, 58);
            m_tagLbl.Margin = new Padding(3);
            m_tagLbl.Name = "m_tagLbl";
            m_tagLbl.Size = new Size(105, 21);
            m_tagLbl.TabIndex = 2;
            m_tagLbl.Text = "Tag";
            m_tagLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_tagValueTextBox
            // 
            m_tagValueTextBox.Dock = DockStyle.Fill;
            m_tagValueTextBox.Location = new Point(114, 58);
            m_tagValueTextBox.Margin = new Padding(3, 3, 0, 3);
            m_tagValueTextBox.Name = "m_tagValueTextBox";
            m_tagValueTextBox.ReadOnly = true;
            m_tagValueTextBox.Size = new Size(295, 21);
            m_tagValueTextBox.TabIndex = 3;
            // 
            // m_tagName
            // 
            m_tagName.AutoSize = true;
            m_tagName.Dock = DockStyle.Fill;
            m_tagName.Location = new Point(114, 35);
            m_tagName.Margin = new Padding(3, 7, 3, 7);
            m_tagName.Name = "m_tagName";
            m_tagName.Size = new Size(292, 13);
            m_tagName.TabIndex = 4;
            m_tagName.Text = "Name";
            // 
            // m_classLbl
            // 
            m_classLbl.AutoSize = true;
            m_classLbl.Dock = DockStyle.Fill;
            m_classLbl.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            m_classLbl.Location = new Point(3, 7);
            m_classLbl.Margin = new Padding(3, 7, 3, 8);
            m_classLbl.Name = "m_classLbl";
            m_classLbl.Size = new Size(105, 13);
            m_classLbl.TabIndex = 5;
            m_classLbl.Text = "Class";
            // 
            // m_classNameLbl
            // 
            m_classNameLbl.AutoSize = true;
            m_classNameLbl.Dock = DockStyle.Fill;
            m_classNameLbl.Location = new Point(114, 7);
            m_classNameLbl.Margin = new Padding(3, 7, 3, 7);
            m_classNameLbl.Name = "m_classNameLbl";
            m_classNameLbl.Size = new Size(292, 14);
            m_classNameLbl.TabIndex = 6;
            m_classNameLbl.Text = "Class name";
            // 
            // m_panel
            // 
            m_panel.AutoScroll = true;
            m_panel.AutoSize = true;
            m_panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_panel.BackColor = Color.Transparent;
            m_panel.Controls.Add(m_tagPartsTableLayoutPanel);
            m_panel.Dock = DockStyle.Fill;
            m_panel.Location = new Point(0, 0);
            m_panel.Margin = new Padding(0);
            m_panel.MaximumSize = new Size(2500, 200);
            m_panel.Name = "m_panel";
            m_panel.Size = new Size(429, 82);
            m_panel.TabIndex = 3;
            // 
            // m_buttonsTableLayoutPanel
            // 
            m_buttonsTableLayoutPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_buttonsTableLayoutPanel.BackColor = Color.Transparent;
            m_buttonsTableLayoutPanel.ColumnCount = 4;
            m_buttonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            m_buttonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_buttonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_buttonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            m_buttonsTableLayoutPanel.Controls.Add(m_assignBtn, 1, 0);
            m_buttonsTableLayoutPanel.Controls.Add(m_cancelBtn, 2, 0);
            m_buttonsTableLayoutPanel.Location = new Point(12, 399);
            m_buttonsTableLayoutPanel.Margin = new Padding(0);
            m_buttonsTableLayoutPanel.Name = "m_buttonsTableLayoutPanel";
            m_buttonsTableLayoutPanel.RowCount = 1;
            m_buttonsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            m_buttonsTableLayoutPanel.Size = new Size(432, 29);
            m_buttonsTableLayoutPanel.TabIndex = 4;
            // 
            // m_existingTagsDataGridView
            // 
            m_existingTagsDataGridView.AllowUserToAddRows = false;
            m_existingTagsDataGridView.AllowUserToDeleteRows = false;
            m_existingTagsDataGridView.AllowUserToResizeRows = false;
            m_existingTagsDataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_existingTagsDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_existingTagsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            m_existingTagsDataGridView.Columns.AddRange(new DataGridViewColumn[] { m_tagColumn, m_classColumn, m_dwgColumn });
            m_existingTagsDataGridView.Location = new Point(0, 115);
            m_existingTagsDataGridView.Margin = new Padding(0);
            m_existingTagsDataGridView.MinimumSize = new Size(0, 50);
            m_existingTagsDataGridView.Name = "m_existingTagsDataGridView";
            m_existingTagsDataGridView.ReadOnly = true;
            m_existingTagsDataGridView.RowHeadersVisible = false;
            m_existingTagsDataGridView.RowTemplate.Height = 20;
            m_existingTagsDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_existingTagsDataGridView.Size = new Size(429, 269);
            m_existingTagsDataGridView.TabIndex = 5;
            // 
            // m_tagColumn
            // 
            m_tagColumn.HeaderText = "Tag";
            m_tagColumn.Name = "m_tagColumn";
            m_tagColumn.ReadOnly = true;
            // 
            // m_classColumn
            // 
            m_classColumn.HeaderText = "Class name";
            m_classColumn.Name = "m_classColumn";
            m_classColumn.ReadOnly = true;
            // 
            // m_dwgColumn
            // 
            m_dwgColumn.HeaderText = "Drawing";
            m_dwgColumn.Name = "m_dwgColumn";
            m_dwgColumn.ReadOnly = true;
            // 
            // m_existingTagsLbl
            // 
            m_existingTagsLbl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_existingTagsLbl.AutoSize = true;
            m_existingTagsLbl.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            m_existingTagsLbl.Location = new Point(0, 102);
            m_existingTagsLbl.Margin = new Padding(0);
            m_existingTagsLbl.Name = "m_existingTagsLbl";
            m_existingTagsLbl.Size = new Size(429, 13);
            m_existingTagsLbl.TabIndex = 6;
            m_existingTagsLbl.Text = "Existing tags:";
            // 
            // m_mainTableLayoutPanel
            // 
            m_mainTableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_mainTableLayoutPanel.BackColor = Color.Transparent;
            m_mainTableLayoutPanel.ColumnCount = 1;
            m_mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_mainTableLayoutPanel.Controls.Add(m_existingTagsLbl, 0, 2);
            m_mainTableLayoutPanel.Controls.Add(m_panel, 0, 0);
            m_mainTableLayoutPanel.Controls.Add(m_existingTagsDataGridView, 0, 3);
            m_mainTableLayoutPanel.Location = new Point(12, 12);
            m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
            m_mainTableLayoutPanel.RowCount = 4;
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            m_mainTableLayoutPanel.Size = new Size(429, 384);
            m_mainTableLayoutPanel.TabIndex = 7;
            // 
            // m_acqContextMenuStrip
            // 
            m_acqContextMenuStrip.Items.AddRange(new ToolStripItem[] { m_acquireToolStripMenuItem, m_overrideToolStripMenuItem });
            m_acqContextMenuStrip.Name = "m_acqContextMenuStrip";
            m_acqContextMenuStrip.Size = new Size(120, 48);
            m_acqContextMenuStrip.Opening += OnAcquisitionContextMenuStrip_Opening;
            // 
            // m_acquireToolStripMenuItem
            // 
            m_acquireToolStripMenuItem.Name = "m_acquireToolStripMenuItem";
            m_acquireToolStripMenuItem.Size = new Size(119, 22);
            m_acquireToolStripMenuItem.Text = "Acquire";
            m_acquireToolStripMenuItem.Click += OnAcquireToolStripMenuItem_Click;
            // 
            // m_overrideToolStripMenuItem
            // 
            m_overrideToolStripMenuItem.Name = "m_overrideToolStripMenuItem";
            m_overrideToolStripMenuItem.Size = new Size(119, 22);
            m_overrideToolStripMenuItem.Text = "Override";
            m_overrideToolStripMenuItem.Click += OnOverrideToolStripMenuItem_Click;
            // 
            // TagEditingForm
            // 
            AcceptButton = m_assignBtn;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_cancelBtn;
            ClientSize = new Size(453, 434);
            Controls.Add(m_mainTableLayoutPanel);
            Controls.Add(m_buttonsTableLayoutPanel);
            DoubleBuffered = true;
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(350, 400);
            HelpButton = true;
            Name = "TagEditingForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Assign Tag";
            m_tagPartsTableLayoutPanel.ResumeLayout(false);
            m_tagPartsTableLayoutPanel.PerformLayout();
            m_panel.ResumeLayout(false);
            m_panel.PerformLayout();
            m_buttonsTableLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)m_existingTagsDataGridView).EndInit();
            m_mainTableLayoutPanel.ResumeLayout(false);
            m_mainTableLayoutPanel.PerformLayout();
            m_acqContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
