using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Autodesk.ProcessPower.ProjectManager;

using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.Utils.Serializing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;

using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;

using DialogResult = System.Windows.Forms.DialogResult;
using Property = System.Reflection.PropertyInfo;

namespace FenroNor.PlantProjectCollaboration
{
    public partial class SelectDownloadOrCheckOut : XtraFormWithHelpButton, IXtraSerializable
    {
        #region CheckIn Comments Class

        /// <summary>
        /// Backing object for the comment popup: the memo edit is data-bound to Comment, and the
        /// comment button's tooltip text comes from ToolTip.
        /// </summary>
        internal class CheckInComments
        {
            /// <summary>
            /// Updated as the user types, because the binding uses
            /// DataSourceUpdateMode.OnPropertyChanged; stays null until something is entered.
            /// </summary>
            public string Comment { get; set; } = null;

            /// <summary>
            /// Returns the raw comment when one exists. Otherwise it returns a gray italic
            /// placeholder written in DevExpress HTML tags, which is why UpdateCommentButtonTooltip
            /// turns AllowHtmlText on only when HasComment is false.
            /// </summary>
            public string ToolTip
            {
                get
                {
                    if (this.HasComment)
                    {
                        return (this.Comment);
                    }
                    else
                    {
                        // The gray comes from the system GrayText color, so the placeholder
                        // follows the Windows color settings; its R, G and B bytes are written as
                        // decimal numbers inside the color tag.
                        Color grayColor = System.Drawing.SystemColors.GrayText;
                        string comment = PlantToolsResources.CheckOut_NoComment;
                        return ($"<color={grayColor.R},{grayColor.G},{grayColor.B}><i>{comment}</i></color>");
                    }
                }
            }

            /// <summary>
            /// Whitespace-only text counts as no comment, so a comment of "   " still shows the
            /// placeholder in the tooltip.
            /// </summary>
            public bool HasComment { get { return (!string.IsNullOrWhiteSpace(this.Comment)); } }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Created in the constructor after the other initialization steps and null before that,
        /// which is why the count, size and selection accessors all check it.
        /// </summary>
        private readonly CollaborationTreeUtil _collaborationTreeUtil = null;

        /// <summary>
        /// Last values read from the tree util; these are returned unchanged while the util is
        /// still null, so both read as 0 during the early Localize call.
        /// </summary>
        private long _overallSelectedFileCount = 0;
        private long _overallSelectedDownloadSizes = 0;

        /// <summary>
        /// Single instance for the form's lifetime, because the memo edit's data binding points at
        /// this object.
        /// </summary>
        private readonly CheckInComments _checkInComments = new CheckInComments();

        /// <summary>
        /// Menu items of the check-out drop-down; each Tag holds the boxed bool downloadRequired
        /// that UpdateCheckOutDownloadButton copies onto the button.
        /// </summary>
        private BarButtonItem _biCheckOut = null;
        private BarButtonItem _biDownload = null;
        /// <summary>
        /// Check-out first, then download; the same array feeds the popup menu and the width
        /// measurement in FixCheckOutDownloadButtonSize.
        /// </summary>
        private BarItem[] _dbCheckOutBarItems = null;

        /// <summary>
        /// Replaced with new instances each time UpdateCommentButtonTooltip runs.
        /// </summary>
        private DevExpress.Utils.SuperToolTip _btnComment_SuperToolTip = null;
        private ToolTipTitleItem _btnComment_ToolTipTitleItem = null;
        private ToolTipItem _btnComment_ToolTipItem = null;

        /// <summary>
        /// Created in InitializePreviewControl and given a new image each time the tree focus moves
        /// to a non-null node.
        /// </summary>
        private PreviewImageCtrl _previewImgCtrl = null;

        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        #endregion

        #region Constructor and utils

        /// <summary>
        /// The order of steps matters here. The drop-down items must exist before Localize writes
        /// their captions. The tree util is created only after Localize, so that first Localize
        /// falls back to the cached zero count and size.
        /// </summary>
        public SelectDownloadOrCheckOut(
            Autodesk.ProcessPower.ProjectManager.PlantProject plantProject,
            string part,
            CollaborationDataNodeBase mainItem,
            List<PnPProjectItem> pnpProjectItems,
            string header,
            ICategorySettings categorySettings,
            bool forceDownload)
        {
            // Removing the handler before adding it keeps a single subscription. Dispose removes
            // it again, so the static event does not keep a reference to a closed form.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            InitializePreviewControl();
            InitializeCommentButton();
            InitializeCheckOutDownloadButton();

            // Setting this also sets the static CollaborationTreeUtil.IsInDownloadMode flag, and
            // it happens before the tree util is created below.
            this.DownloadRequired = forceDownload;

            this.Icon = PlantToolsResources.ApplicationIconPET;

            Localize();

            // The tree util owns the tree contents and the selection state; this form only reacts
            // to its SelectionChanged and FocusChanged events.
            _collaborationTreeUtil = new CollaborationTreeUtil(
                this,
                _tlSelectFiles,
                _keyTreeListColumn,
                plantProject,
                mainItem,
                pnpProjectItems,
                categorySettings);
            // The same remove-then-add pattern is used for every handler so that each one is
            // attached exactly once.
            _collaborationTreeUtil.SelectionChanged -= OnSelectionChanged;
            _collaborationTreeUtil.SelectionChanged += OnSelectionChanged;

            _collaborationTreeUtil.FocusChanged -= OnTreeFocusChanged;
            _collaborationTreeUtil.FocusChanged += OnTreeFocusChanged;

            _tlSelectFiles.NodeCellStyle -= this.OnSelectFiles_NodeCellStyle;
            _tlSelectFiles.NodeCellStyle += this.OnSelectFiles_NodeCellStyle;

            this.Shown -= this.OnSelectDownloadOrCheckOut_Shown;
            this.Shown += this.OnSelectDownloadOrCheckOut_Shown;
            this.FormClosing -= this.OnSelectDownloadOrCheckOut_FormClosing;
            this.FormClosing += this.OnSelectDownloadOrCheckOut_FormClosing;
            _btnCancel.Click -= OnBtnCancel_Click;
            _btnCancel.Click += OnBtnCancel_Click;

            // Syncs the button text and Tag with DownloadRequired. The call made inside
            // InitializeCheckOutDownloadButton ran before forceDownload was applied.
            UpdateCheckOutDownloadButton();
        }

        /// <summary>
        /// Runs once from the constructor and again on every language change. It sets captions from
        /// the resources, blanks the designer placeholder texts and finishes by clearing the detail
        /// rows.
        /// </summary>
        private void Localize()
        {
            bool dialogIdFlag = false;
            // The flag is passed by reference to the formatter; its value afterwards is not used
            // here.
            _bsiDialogId.Caption = GenericDialogForm.FormatDialogId(1297, ref dialogIdFlag);

            Text = PlantToolsResources.CheckOut_Dialog_Title;

            _header.Text = PlantToolsResources.CheckOut_Info_Header;
            _description.Text = PlantToolsResources.CheckOut_Info_Description;

            _gcSelectFiles.Text = PlantToolsResources.CheckOut_Group_SelectFiles;
            _gcDetails.Text = PlantToolsResources.CheckOut_Group_Details;
            _gcPreview.Text = PlantToolsResources.CheckOut_Group_Preview;

            _dbCheckOut.Text = PlantToolsResources.CheckOut_Action_CheckOut;
            _biCheckOut.Caption = PlantToolsResources.CheckOut_Action_CheckOut;
            _biDownload.Caption = PlantToolsResources.CheckOut_Action_Download;

            _btnCancel.Text = PlantToolsResources.CancelBtn;

            // Rebuilds the count/size label in the new language from the current selection totals.
            this.SetFileCountAndSizeText();

            // These designer captions are never shown to the user, so they are cleared instead of
            // localized.
            _mainTreeListColumn.Caption = string.Empty;
            _keyTreeListColumn.Caption = string.Empty;
            _scWorkArea.Panel1.Text = string.Empty;
            _scWorkArea.Panel2.Text = string.Empty;
            _scPreviewAndDetails.Panel1.Text = string.Empty;
            _scPreviewAndDetails.Panel2.Text = string.Empty;

            // Passing null hides all six detail labels; they stay hidden until the next focus
            // change fills them again.
            UpdateFileDetailInfo(null);
        }
        #endregion
        #region Localization support
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        #endregion

        #region CheckOut / Download - Button

        /// <summary>
        /// Builds the two menu items, attaches them as the drop-down menu, syncs the button with
        /// the current mode and, unless fixSize is false, pins the button width. The false case is
        /// used by FixCheckOutDownloadButtonSize so the two methods do not call each other
        /// endlessly.
        /// </summary>
        private void InitializeCheckOutDownloadButton(bool fixSize = true)
        {
            _biCheckOut = CreateCheckOutDownloadButtonBarButtonItem(
                PlantToolsResources.CheckOut_Action_CheckOut, "_checkOut", false);
            _biDownload = CreateCheckOutDownloadButtonBarButtonItem(
                PlantToolsResources.CheckOut_Action_Download, "_download", true);
            _dbCheckOutBarItems = new BarItem[] { _biCheckOut, _biDownload };

            PopupMenu pmCheckOutDownloadMenu = CreateCheckOutDownloadButtonPopupMenu(
                _dbCheckOutBarItems, _barManager);
            _dbCheckOut.DropDownControl = pmCheckOutDownloadMenu;

            UpdateCheckOutDownloadButton();
            if (fixSize)
            {
                FixCheckOutDownloadButtonSize();
            }

            // A click on the main part of the button accepts the dialog, while picking a menu item
            // only switches the mode. Because the button is also the form's AcceptButton, pressing
            // Enter does the same as a click.
            _dbCheckOut.Click += new EventHandler(OnCheckOutDownloadButton_Click);
        }

        /// <summary>
        /// Copies the caption and the bool Tag of the item that matches DownloadRequired onto the
        /// button; OnCheckOutDownloadButton_Click unboxes that Tag later.
        /// </summary>
        private void UpdateCheckOutDownloadButton()
        {
            _dbCheckOut.Text = this.DownloadRequired ?
                _biDownload.Caption : _biCheckOut.Caption;
            _dbCheckOut.Tag = this.DownloadRequired ?
                _biDownload.Tag : _biCheckOut.Tag;
        }

        /// <summary>
        /// GetNewItemId gives each new item a unique id within the bar manager.
        /// </summary>
        private BarButtonItem CreateCheckOutDownloadButtonBarButtonItem(
            string caption, string name, bool downloadRequired)
        {
            var bi = new BarButtonItem();
            bi.Caption = caption;
            bi.Id = _barManager.GetNewItemId();
            bi.Name = name;
            // Stored as a boxed bool; OnCheckOutDownloadButtonItem_Click casts it straight back
            // with (bool).
            bi.Tag = downloadRequired;
            bi.ItemClick += new ItemClickEventHandler(OnCheckOutDownloadButtonItem_Click);

            return (bi);
        }

        /// <summary>
        /// Measures the button with each menu caption so that switching between check out and
        /// download never changes its width. For example, best sizes of 90 and 110 px at a height
        /// of 28 give widths of 118 and 138, so the button is pinned at 138 by 28.
        /// </summary>
        private void FixCheckOutDownloadButtonSize()
        {
            // Creates the items lazily, without resizing, if this method runs before
            // InitializeCheckOutDownloadButton.
            if (_dbCheckOutBarItems == null)
            {
                InitializeCheckOutDownloadButton(fixSize: false);
            }

            if (_dbCheckOutBarItems != null)
            {
                string currentText = _dbCheckOut.Text;
                object currentTag = _dbCheckOut.Tag;
                int height = _dbCheckOut.Height;
                int maxWidth = 0;

                // AutoSize is switched on for the measurement, and Update repaints after each text
                // change so that CalcBestSize sees the new caption.
                _dbCheckOut.AutoSize = true;
                foreach (BarButtonItem bi in _dbCheckOutBarItems)
                {
                    _dbCheckOut.Text = bi.Caption;
                    _dbCheckOut.Update();

                    // The width for each caption is its best width plus the button height.
                    int width = _dbCheckOut.CalcBestSize().Width + _dbCheckOut.Height;
                    maxWidth = Math.Max(maxWidth, width);
                }

                // Puts back the text and Tag that were overwritten during the measurement, then
                // sets equal minimum and maximum sizes so the layout cannot stretch or shrink the
                // button.
                _dbCheckOut.AutoSize = false;
                _dbCheckOut.Text = currentText;
                _dbCheckOut.Tag = currentTag;
                _dbCheckOut.Width = maxWidth;
                _dbCheckOut.MaximumSize = new Size(maxWidth, height);
                _dbCheckOut.MinimumSize = new Size(maxWidth, height);
                _dbCheckOut.Update();
            }
        }

        /// <summary>
        /// The menu belongs to the given bar manager, which handles showing it and routing item
        /// clicks.
        /// </summary>
        private PopupMenu CreateCheckOutDownloadButtonPopupMenu(BarItem[] items, BarManager manager)
        {
            var pmCheckOutDownloadMenu = new PopupMenu(manager);

            pmCheckOutDownloadMenu.Name = "_pmCheckOutDownloadMenu";
            pmCheckOutDownloadMenu.AddItems(items);

            return (pmCheckOutDownloadMenu);
        }

        /// <summary>
        /// Switches the mode from the menu without closing the dialog, then refreshes the tree so
        /// it reflects the new IsInDownloadMode value.
        /// </summary>
        private void OnCheckOutDownloadButtonItem_Click(object sender, ItemClickEventArgs e)
        {
            var bi = e.Item;
            this.DownloadRequired = (bool)bi.Tag;
            UpdateCheckOutDownloadButton();

            _collaborationTreeUtil.Refresh();
        }

        private void OnCheckOutDownloadButton_Click(object sender, EventArgs e)
        {
            var dropDownButton = sender as DropDownButton;
            bool isCheckOut = (bool)dropDownButton.Tag;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Comment (CheckIn)

        /// <summary>
        /// The button shows only an image, and its text lives in the tooltip. The binding to
        /// Comment is set up once here, with formatting enabled and updates on every property
        /// change.
        /// </summary>
        private void InitializeCommentButton()
        {
            _btnComment.Text = string.Empty;
            _btnComment.ImageOptions.Image = PlantToolsResources.CheckOutComment;

            _meComment.Properties.NullValuePrompt = PlantToolsResources.CheckOut_Comment_NullValuePrompt;

            _gcComment.Text = PlantToolsResources.CheckOut_Group_Comment;
            _meComment.DataBindings.Add(
                "EditValue", _checkInComments, nameof(CheckInComments.Comment), true, DataSourceUpdateMode.OnPropertyChanged);

            UpdateCommentButtonTooltip();

            // CloseUp rebuilds the tooltip so it shows the text just typed; Popup moves focus into
            // the memo so the user can start typing straight away.
            _puComment.CloseUp += OnComment_CloseUp;
            _puComment.Popup += OnComment_Popup;
        }

        /// <summary>
        /// Builds a new SuperToolTip, with the comment group caption as title and the current
        /// comment or placeholder as body, instead of editing the previous one.
        /// </summary>
        private void UpdateCommentButtonTooltip()
        {
            _btnComment_SuperToolTip = new DevExpress.Utils.SuperToolTip();
            _btnComment.SuperTip = _btnComment_SuperToolTip;
            _btnComment_ToolTipTitleItem = new ToolTipTitleItem() { Text = PlantToolsResources.CheckOut_Group_Comment };
            _btnComment_SuperToolTip.Items.Add(_btnComment_ToolTipTitleItem);
            // HTML is enabled only for the placeholder, so a user comment that contains tag-like
            // text is shown literally.
            _btnComment_ToolTipItem = new ToolTipItem()
            {
                LeftIndent = 6,
                AllowHtmlText = _checkInComments.HasComment ? DefaultBoolean.False : DefaultBoolean.True,
                Text = _checkInComments.ToolTip,
            };
            _btnComment_SuperToolTip.Items.Add(_btnComment_ToolTipItem);
        }

        private void OnComment_Popup(object sender, EventArgs e)
        {
            _meComment.Focus();
        }

        private void OnComment_CloseUp(object sender, EventArgs e)
        {
            UpdateCommentButtonTooltip();
        }

        #endregion

        /// <summary>
        /// Null when nothing was typed; otherwise the text exactly as entered, including
        /// whitespace-only text.
        /// </summary>
        public string Comments => _checkInComments.Comment;

        #region CheckOut - Details  
        
        /// <summary>
        /// Unwraps the tree util's event arguments and passes the node data on to the overload
        /// below.
        /// </summary>
        public void OnTreeFocusChanged(object sender, CollaborationTreeUtilFocusChangedEventArgs e)
        {
            OnTreeFocusChanged(e.NodeData);
        }

        /// <summary>
        /// Also called directly from the Shown handler, so the first focused node gets its details
        /// and preview without waiting for a focus event.
        /// </summary>
        public void OnTreeFocusChanged(CollaborationDataNodeBase nodeData)
        {
            this.UpdateFileDetailInfo(nodeData);

            // Update Preview Image of nodeData
            this.UpdatePreviewImage(nodeData);
        }

        /// <summary>
        /// Update the file detail information 
        /// </summary>
        /// <param name="nodeData"></param>
        private void UpdateFileDetailInfo(CollaborationDataNodeBase nodeData)
        {
            // All six labels are cleared and hidden first, so rows from a previously focused node
            // never remain; each branch below then shows only the rows it fills.
            _lbDetails1Description.Text = string.Empty; _lbDetails1Value.Text = string.Empty;
            _lbDetails2Description.Text = string.Empty; _lbDetails2Value.Text = string.Empty;
            _lbDetails3Description.Text = string.Empty; _lbDetails3Value.Text = string.Empty;
            _lbDetails1Description.Visible = false; _lbDetails1Value.Visible = false;
            _lbDetails2Description.Visible = false; _lbDetails2Value.Visible = false;
            _lbDetails3Description.Visible = false; _lbDetails3Value.Visible = false;

            if (nodeData == null)
                return;

            // Category nodes get a single row: the name appears in the description column and the
            // value column stays hidden.
            if (nodeData.NodeType == DataNodeType.Category) // for category setting
            {
                _lbDetails1Description.Text = nodeData.DisplayName;
                _lbDetails1Description.Visible = true;
                _lbDetails1Value.Visible = false;
            }
            else if (nodeData.NodeType == DataNodeType.DocFile || nodeData.NodeType == DataNodeType.OutputDWFFile || nodeData.NodeType == DataNodeType.Setting)    // Add local file info
            {
                // When the local file exists, rows 1 and 3 show its last write time and its
                // length. Otherwise they fall back to the check-in time and size text stored on
                // the node.
                bool localFileExists = File.Exists(nodeData.FilePath);
                FileInfo fileInfo = null;

                // show modified at for the local file
                if (localFileExists)
                {
                    fileInfo = new FileInfo(nodeData.FilePath);
                    string modifiedAt = StringUtils.FormatDateTimeByCurrentCulture(fileInfo.LastWriteTime, withDate: true, withTime: true);
                    _lbDetails1Description.Text = PlantToolsResources.IDS_CALGARY_XREF_DETAILS_INFO1;
                    _lbDetails1Value.Text = modifiedAt;
                }
                else
                {
                    // show checkin at time for BIM360 file
                    string checkinTime = nodeData.DocFile_CheckInTime;
                    _lbDetails1Description.Text = PlantToolsResources.IDS_CALGARY_XREF_DETAILS_INFO11;
                    _lbDetails1Value.Text = checkinTime;
                }
                _lbDetails1Description.Visible = true;
                _lbDetails1Value.Visible = true;

                // Set file check status
                _lbDetails2Description.Text = "Status:";
                // The status text is built without secondary info; see the static helper below.
                _lbDetails2Value.Text = SelectDownloadOrCheckOut.VaultFileStatusEnumToHumanReadableTextInternal(nodeData, false);
                _lbDetails2Description.Visible = true;
                _lbDetails2Value.Visible = true;


                // Add file size info
                string fileSize = null;
                if (localFileExists && fileInfo != null)
                {
                    fileSize = StringUtils.FormatByteSize(fileInfo.Length);
                }
                else
                {
                    // could be bim360 info property "Size"
                    fileSize = nodeData.DocFile_Size;
                }
                // The size row appears only when the size text is non-blank, so a node without
                // size information shows just two rows.
                if (!string.IsNullOrWhiteSpace(fileSize))
                {
                    _lbDetails3Description.Text = PlantToolsResources.IDS_CALGARY_XREF_DETAILS_INFO3;
                    _lbDetails3Value.Text = fileSize;
                    _lbDetails3Description.Visible = true;
                    _lbDetails3Value.Visible = true;
                }
            }
            else    // for output category number
            {
                // For every other node type, the only row shows how many project files belong to
                // the node; the list returned through the out parameter is discarded.
                int count = CollaborationUtils.GetFilesInProject(nodeData.Project, nodeData, out _).Count;
                _lbDetails1Description.Text = PlantToolsResources.IDS_CALGARY_XREF_DETAILS_INFO_FOR_FOLDER;
                _lbDetails1Value.Text = count.ToString();
                _lbDetails1Description.Visible = true;
                _lbDetails1Value.Visible = true;
            }
        }

        /// <summary>
        /// Get the last modified time of the local file
        /// </summary>
        /// <param name="strFilePath">file path</param>
        /// <returns>last modified time</returns>
        public DateTime GetFileSaveStatus(string strFilePath)
        {
            // Returns DateTime.MinValue for a missing file, which compares earlier than any real
            // write time.
            if (File.Exists(strFilePath) == true)
            {
                FileInfo info = new FileInfo(strFilePath);
                return info.LastWriteTime;
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Get a human readable text for the file status of the given node.
        /// </summary>
        public static string VaultFileStatusEnumToHumanReadableTextInternal(
            CollaborationDataNodeBase nodeData,
            bool hasSecondaryInfo)
        {
            string txt = string.Empty;

            // Combines the node's stored status and checked-out-by name with a live existence
            // check on the resolved path of the project file. The formatter turns all of these
            // into the displayed text.
            CollaborationDataNodeBase.VaultFileStatus status = nodeData.Bim360FileStatus;
            string checkedOutBy = nodeData.DocFile_CheckedOutBy;
            var fileExists = true;

            // The resolved path and the value 3000 are handed to the existence checker; its result
            // overrides the initial true.
            fileExists = Autodesk.ProcessPower.Common.FileExistsChecker.FileExists(CollaborationUtils.GetResolvedFilePath(nodeData.ProjectFile), 3000);

            txt = VaultFileStatusMethods.HumanReadableText(status, checkedOutBy, hasSecondaryInfo, fileExists);
            return txt;
        }

        #endregion

        #region CheckOut - Preview

        /// <summary>
        /// Create the file preview control
        /// </summary>
        private void InitializePreviewControl()
        {
            // These location and size values only apply before the first layout, because
            // DockStyle.Fill then sizes the control to the preview group's client area.
            const int Indent = 5;
            const int TopIndent = 23;
            const int Width = 302;
            const int Height = 202;

            _previewImgCtrl = new PreviewImageCtrl();
            _gcPreview.Controls.Add(_previewImgCtrl);
            _previewImgCtrl.Dock = DockStyle.Fill;
            _previewImgCtrl.Location = new Point(Indent, TopIndent);
            _previewImgCtrl.Name = "_previewImgCtrl";
            _previewImgCtrl.Size = new Size(Width, Height);
            _previewImgCtrl.TabIndex = 0;

            _gcPreview.Controls.Add(_previewImgCtrl);
        }

        /// <summary>
        /// Update preview image based on the focused node in the treeList
        /// </summary>
        /// <param name="nodeData"> the focused node</param>
        private void UpdatePreviewImage(CollaborationDataNodeBase nodeData)
        {
            // A null node or a missing control leaves the preview unchanged instead of clearing
            // it.
            if (_previewImgCtrl != null && nodeData != null)
            {
                PnPProjectFile fileToPreview = nodeData.ProjectFile;
                Project project = nodeData.Project;
                _previewImgCtrl.SetPreviewImage(fileToPreview, project);
            }
        }

        #endregion

        #region PreviewCtrl, UpdatePreview

        /// <summary>
        /// Set file count and size
        /// </summary>
        private void SetFileCountAndSizeText()
        {
            // The label shows the file count, a slash, then the formatted total size; a leading
            // ">" is added when the tree util sets OverallSelectedDownloadSizesIsBigger.
            _lbFileCountAndSize.Text = string.Format("{0} files / {1}", OverallSelectedFileCount, OverallSelectedDownloadSizesString);
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Hidden from designer serialization. Every write is mirrored into the static
        /// CollaborationTreeUtil.IsInDownloadMode, so the tree util reads the mode from there
        /// rather than from this form.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DownloadRequired
        {
            get { return (_downloadRequired); }
            set
            {
                _downloadRequired = value;
                CollaborationTreeUtil.IsInDownloadMode = _downloadRequired;
            }
        }
        private bool _downloadRequired = false;

        /// <summary>
        /// False while the tree util does not exist yet or while no file is selected; it drives the
        /// enabled state of the comment and check-out buttons.
        /// </summary>
        public bool HasSelection { get { return ((_collaborationTreeUtil != null) && (_collaborationTreeUtil.OverallSelectedFileCount > 0)); } }

        public StringCollection ToCheckOutFiles
        {
            get
            {
                return (this.DownloadRequired ? new StringCollection() : this.SelectFilesStringCollection);
            }
        }

        public StringCollection ToDownloadFiles => this.SelectFilesStringCollection;

        /// <summary>
        /// Lazily built list of selected project item GUIDs, cached until OnSelectionChanged or
        /// FormClosing resets it to null. With no selection it is empty rather than null.
        /// </summary>
        public System.Collections.Specialized.StringCollection SelectFilesStringCollection
        {
            get
            {
                if (_selectFilesStringCollection == null)
                {
                    _selectFilesStringCollection = new StringCollection();
                    if (this.HasSelection)
                    {
                        // One GUID string per selected file, in the order the tree util returns
                        // them.
                        string[] xrefStatus = _collaborationTreeUtil.SelectedFiles.Select(item => item.ProjectItem.Guid).ToArray();
                         _selectFilesStringCollection.AddRange(xrefStatus);
                    }
                }
                return (_selectFilesStringCollection);
            }
        }
        private System.Collections.Specialized.StringCollection _selectFilesStringCollection = null;

        /// <summary>
        /// Reads the live count from the tree util when there is one and caches it, so later reads
        /// still work if the util is missing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long OverallSelectedFileCount
        {
            get
            {
                if (_collaborationTreeUtil != null)
                {
                    _overallSelectedFileCount = _collaborationTreeUtil.OverallSelectedFileCount;
                }

                return _overallSelectedFileCount;
            }
        }

        /// <summary>
        /// Same caching pattern as the file count, applied to the summed download size in bytes.
        /// </summary>
        public long OverallSelectedDownloadSizes
        {
            get
            {
                if (_collaborationTreeUtil != null)
                {
                    _overallSelectedDownloadSizes = _collaborationTreeUtil.OverallSelectedDownloadSizes;
                }

                return _overallSelectedDownloadSizes;
            }
        }

        /// <summary>
        /// Prefixes "&gt;" when the tree util sets OverallSelectedDownloadSizesIsBigger, then
        /// appends the byte total formatted by StringUtils.FormatByteSize.
        /// </summary>
        public string OverallSelectedDownloadSizesString
        {
            get { return ((_collaborationTreeUtil != null && _collaborationTreeUtil.OverallSelectedDownloadSizesIsBigger ? ">" : string.Empty) + StringUtils.FormatByteSize(OverallSelectedDownloadSizes)); }
        }

        #endregion

        #region XrefAttachmentReloader - Events

        /// <summary>
        /// Event handler for the selection changed of the file tree
        /// </summary>
        /// <param name="sender">the sender object</param>
        /// <param name="e">the event argument</param>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Every selection change updates the label, enables or disables both the comment and
            // check-out buttons, and drops the cached GUID list so it is rebuilt on the next read.
            SetFileCountAndSizeText();
            _btnComment.Enabled = this.HasSelection;
            _dbCheckOut.Enabled = this.HasSelection;
            _selectFilesStringCollection = null;
        }

        /// <summary>
        /// Event handler for the shown of form
        /// </summary>
        /// <param name="sender">the sender object</param>
        /// <param name="e">the event argument</param>
        private void OnSelectDownloadOrCheckOut_Shown(object sender, EventArgs e)
        {
            // Set file count and size statistics
            SetFileCountAndSizeText();

            // The tree is focused before FocusedNode is set. The handler is then called directly,
            // so the details and preview are filled even if no FocusChanged event fires for the
            // initial node.
            _tlSelectFiles.Focus();
            _tlSelectFiles.FocusedNode = _collaborationTreeUtil.BaseNodeToFocus;
            CollaborationDataNodeBase collaborationDataNodeFocused = CollaborationTreeUtil.GetCollaborationDataNodeBaseFromTreeNode(_tlSelectFiles.FocusedNode);
            OnTreeFocusChanged(collaborationDataNodeFocused);

            // AutoSize is switched off once the form is shown, so later size changes come only
            // from the user or from the restored workspace.
            this.AutoSize = false;
        }

        /// <summary>
        /// Event handler for the click of cancel button
        /// </summary>
        /// <param name="sender">the sender object</param>
        /// <param name="e">the event argument</param>
        private void OnBtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Event handler for the closing of form
        /// </summary>
        /// <param name="sender">the sender object</param>
        /// <param name="e">the event argument</param>
        private void OnSelectDownloadOrCheckOut_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the cache while closing, so a caller reading the file lists after close gets
            // them rebuilt from the tree util's final selection.
            _selectFilesStringCollection = null;
        }

        /// <summary>
        /// Nodes whose data reports IsSetting are drawn in italics; all other nodes keep the
        /// default font.
        /// </summary>
        private void OnSelectFiles_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            var nodeData = CollaborationTreeUtil.GetCollaborationDataNodeBaseFromTreeNode(e.Node);
            if ((nodeData != null) && (nodeData.IsSetting))
            {
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
            }
        }

        /// <summary>
        /// The skin is reapplied on each activation. The info panel colors are then mapped from the
        /// system window colors through the active skin so the header area matches the theme.
        /// </summary>
        private void OnSelectDownloadOrCheckOut_Activated(object sender, EventArgs e)
        {
            SetCurrentSkin();

            var skins = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
            _lpInfo.BackColor = skins.TranslateColor(System.Drawing.SystemColors.Window);
            _lpInfo.ForeColor = skins.TranslateColor(System.Drawing.SystemColors.WindowText);
        }

        #endregion

        #region Skin/theme handling

        /// <summary>
        /// When running inside the host application, the skin name comes from its color scheme; in
        /// the standalone exe, the stock DevExpress skin is used. UserLookAndFeel.Default is
        /// global, so this affects every control that follows the default look and feel.
        /// </summary>
        private void SetCurrentSkin()
        {
            if (base.LookAndFeel != null)
            {
                string schemeName;

                if (!AllModuleSettings.IsInsideExe)
                {
                    schemeName = FenroNor.AcPlant.AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                }
                else
                {
                    schemeName = DevExpress.LookAndFeel.SkinStyle.DevExpress;
                }

                DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(schemeName);
                _barAndDockingController.LookAndFeel.ParentLookAndFeel = base.LookAndFeel;
                Refresh();
            }
        }

        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Hides the base Location so the workspace manager saves this property. The setter drops
        /// any restored point that FormPositionUtils reports as off screen, and the form then keeps
        /// its CenterParent position.
        /// </summary>
        [XtraSerializableProperty()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point Location
        {
            get { return (base.Location); }
            set { if (FormPositionUtils.IsOnScreen(value)) { base.Location = value; } }
        }

        [XtraSerializableProperty()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size Size
        {
            get { return (base.Size); }
            set { base.Size = value; }
        }

        /// <summary>
        /// These are the IXtraSerializable callbacks; no extra work is needed around loading or
        /// saving the workspace.
        /// </summary>
        public void OnEndDeserializing(string restoredVersion) { }
        public void OnEndSerializing() { }
        public void OnStartDeserializing(LayoutAllowEventArgs e) { }
        public void OnStartSerializing() { }

        //The part of the WorkspaceManager filename which identifies the module
        private string WorkspaceModulKey => "PET";

        /// <summary>
        /// The file path of XML file where the workspace info saved
        /// </summary>
        private string WorkspaceFilePath => Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath,
                    WorkspaceModulKey + "." + this.Name + ".xml");

        /// <summary>
        /// The saved "Compact" workspace is applied only when the XML file loads successfully, so
        /// on the first run the designer layout is used.
        /// </summary>
        private void OnSelectDownloadOrCheckOut_Load(object sender, EventArgs e)
        {
            if (_workspaceManager.LoadWorkspace("Compact", this.WorkspaceFilePath, true))
            {
                _workspaceManager.ApplyWorkspace("Compact");
            }
        }

        /// <summary>
        /// Captures the current layout and saves it. CreateDirectory makes the folder on first use
        /// and does nothing if it already exists.
        /// </summary>
        private void OnSelectDownloadOrCheckOut_FormClosed(object sender, FormClosedEventArgs e)
        {
            _workspaceManager.CaptureWorkspace("Compact", true);
            Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
            _workspaceManager.SaveWorkspace("Compact", this.WorkspaceFilePath, true);
        }

        /// <summary>
        /// Whitelist for workspace saving: split containers keep only SplitterPosition, the form
        /// keeps Location, Size and SurfaceMaterial, and every other component and property is
        /// cancelled.
        /// </summary>
        private void OnWorkspaceManager_PropertySerializing(object sender, PropertyCancelEventArgs e)
        {
            if (e.Component is SplitContainerControl)
            {
                e.Cancel = !e.PropertyName.Equals(nameof(SplitContainerControl.SplitterPosition));
            }
            else if (e.Component is SelectDownloadOrCheckOut)
            {
                e.Cancel = !(e.PropertyName.Equals(nameof(base.Location)) ||
                             e.PropertyName.Equals(nameof(base.Size)) ||
                             e.PropertyName.Equals(nameof(base.SurfaceMaterial)));
            }
            else
            {
                e.Cancel = true;
            }
        }

        #endregion
        #region Helpviewer support
        /// <summary>
        /// The title-bar help button and F1 both open the same help source.
        /// </summary>
        private void OnSelectDownloadOrCheckOut_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        private void OnSelectDownloadOrCheckOut_HelpRequested(object sender, HelpEventArgs e)
        {
            ShowHelp();
        }

        internal void ShowHelp()
        {
            ShowHelp(PlantToolsResources.PETSelectDownloadOrCheckOut_Editor_HelpSource);
        }

        /// <summary>
        /// Tries the in-app help viewer first and, if it throws, opens the URL through the shell. A
        /// failure there is swallowed, so a help request never raises an exception out of the event
        /// handler.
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
