using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.SymbolImage;
using FenroNor.DevExpressUtils;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using Drawing = System.Drawing;
using Imaging = System.Drawing.Imaging;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Dialog to add new Not Placed Objects.
    /// </summary>
    internal partial class AddNotPlacedObjectForm : XtraFormWithHelpButton
    {
        /// <summary>Log4Net instance.</summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Class definition of the root class.
        /// </summary>
        private readonly IClassDefinition _rootClassDefinition;

        /// <summary>
        /// Indicates if a graphical or non graphical object should be created.
        /// </summary>
        private readonly bool _isGraphicalObject;

        /// <summary>
        /// Defines the selected class.
        /// </summary>
        private IClassDefinition _selectedClassDefinition;

        /// <summary>
        /// Project part manager.
        /// </summary>
        private readonly ProjectPartManager _prjPartMng;

        /// <summary>
        /// Plant object id of the owner, if available.
        /// </summary>
        private readonly PlantObjectId _ownerId;

        /// <summary>
        /// ClassDefinition of the owner object, if available.
        /// </summary>
        private readonly IClassDefinition _ownerClassDefinition;

        /// <summary>
        /// List of relationship types which can support the creation of an owner&gt;owned relationship.
        /// Used in case an owner object is specified. 
        /// </summary>
        private readonly List<ACPRelationshipType> _supporttedRelTypes;

        /// <summary>
        /// Edge length of the node icons in pixels.
        /// </summary>
        private const int NodeIconSize = 20;

        /// <summary>
        /// Maps <c>"ClassName\0StyleName"</c> to its icon index in <see cref="_classImageList"/>.
        /// Classes without an entry fall through to <see cref="_blankImageIndex"/>.
        /// </summary>
        private readonly Dictionary<string, int> _imageIndexByKey = new Dictionary<string, int>();

        /// <summary>Per-class node icons for the class tree (null when no symbol images are available).</summary>
        private ImageList _classImageList;

        /// <summary>
        /// Factor by which the alpha channel of tinted icons is amplified.
        /// </summary>
        private const float DarkThemeAlphaBoost = 3f;

        /// <summary>
        /// Index of the blank 20x20 placeholder icon in <see cref="_classImageList"/> (set when any icon exists). 
        /// </summary>
        private int _blankImageIndex = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="prjPartMng">Current project part manager</param>
        /// <param name="ownerId">Plant object id of the owner. <see cref="PlantObjectId.InvalidId"/> if not existend. </param>
        /// <param name="isGraphicalObject">Indicates if a graphical or non graphical object should be created.</param>
        public AddNotPlacedObjectForm(ProjectPartManager prjPartMng, PlantObjectId ownerId, bool isGraphicalObject)
        {
            // Removing the handler before adding it keeps a single subscription. These are static
            // events, so the form stays referenced until the handlers are removed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _prjPartMng = prjPartMng;
            _rootClassDefinition = _prjPartMng.Database.GetRootClassDefinition();
            _ownerId = ownerId;
            _isGraphicalObject = isGraphicalObject;

            // With an invalid owner, _supporttedRelTypes and _ownerClassDefinition both stay null,
            // and CanDisplayClass relies on that null to skip the owner filter.
            if (_ownerId.IsValid)
            {
                // owner object is existend. 
                _supporttedRelTypes = new List<ACPRelationshipType>();

                string ownerClassName = _prjPartMng.Database.GetObjectClassName(_ownerId);
                _ownerClassDefinition = _prjPartMng.Database.GetClassDefinition(ownerClassName);

                // Retrieve list of supporttede relationship types from given owner object.
                foreach (ACPRelationshipType relType in _prjPartMng.Database.ACPDatabase.RelationshipTypes.RelationshipTypes)
                {
                    // Only relationship types that the owner's class can own are kept;
                    // CanDisplayClass later matches them against each candidate owned class.
                    if (_ownerClassDefinition.IsKindOf(relType.Owner))
                        _supporttedRelTypes.Add(relType);
                }
            }

            // The owner data above must be ready before PopulateTreeView runs, because the class
            // filter reads it.
            InitializeComponent();

            // This replaces the designer limit of 99999 with Int32.MaxValue. The minimum stays at
            // 1, so Count is never below 1.
            _speCounter.Properties.MaxValue = Int32.MaxValue;

            Localize();

            // Skin
            PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
            PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
            SetCurrentSkin();

            _chbJumpToNewObject.Checked = Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects;

            // Icons must exist before the tree is filled, because SetNodeImage reads the image
            // list while nodes are appended.
            InitializeClassImages();
            PopulateTreeView();

            _tlpOwner.Visible = _ownerId.IsValid;
            if (_ownerId.IsValid)
            {
                // The owner name is computed once; it is not refreshed when the language changes.
                _lblOwnerName.Text = PlantObjectNameGenerator.GenerateName(_ownerId, prjPartMng.Database, prjPartMng.ChangesManager, true);
            }
        }

        /// <summary>
        /// Gets the selected class definition. 
        /// </summary>
        public IClassDefinition SelectedClass
        {
            get { return _selectedClassDefinition; }
        }

        /// <summary>
        /// Gets the selected count to add.
        /// </summary>
        public decimal Count
        {
            get { return _speCounter.Value; }
        }

        /// <summary>
        /// Gets the flag indicating if after adding new object the newly added objects should be jumped or not.
        /// </summary>
        public bool JumpToNewlyCreatedObjects
        {
            get { return _chbJumpToNewObject.Checked; }
        }

        #region Localization and skins
        /// <summary>
        /// Localize the components.
        /// </summary>
        private void Localize()
        {
            // The dialog title depends on whether graphical or non-graphical objects are being
            // created.
            Text = _isGraphicalObject ? PlantToolsResources.AddNPOForm_Title_G : PlantToolsResources.AddNPOForm_Title_NG;
            _lbkOwner.Text = PlantToolsResources.AddNPOForm_Owner;
            _lblSelectClass.Text = PlantToolsResources.AddNPOForm_SelectClass;
            _lblCounter.Text = PlantToolsResources.AddNPOForm_Count;
            _chbJumpToNewObject.Text = PlantToolsResources.AddNPOForm_JumpToNewlyCreatedObjects;
            _btnAdd.Text = PlantToolsResources.AddNPOForm_Add;
            _btnAddAndClose.Text = PlantToolsResources.AddNPOForm_AddAndClose;
            _btnClose.Text = PlantToolsResources.Close;
        }

        /// <summary>
        /// Handles the <see cref="PlantToolResources.PlantToolResources.PlantToolsLanguageChanged"/> event.
        /// </summary>
        /// <param name="sender">Event caller</param>
        /// <param name="e">Empty event args</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Handles the <see cref="PlantToolSkins.PlantToolsSkinChanged"/> event.
        /// </summary>
        /// <param name="sender">Event caller</param>
        /// <param name="e">Empty event args</param>
        private void OnCurrentSkinChanged(object sender, PlantToolResources.SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// Set the given skin to the form.
        /// </summary>
        private void SetCurrentSkin()
        {
            // An empty preferred skin falls back to the DevExpress skin. This changes the
            // application-wide default look and feel, not only this form.
            if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
                UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
            else
                UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);

            Refresh();
        }
        #endregion

        /// <summary>
        /// Populate tree view.
        /// </summary>
        private void PopulateTreeView()
        {
            _tlvClasses.UseOnOffToggle = false;
            foreach (IClassDefinition clsDef in _rootClassDefinition.GetDerivedClasses())
            {
                if (CanDisplayClass(clsDef))
                {
                    TreeListNode node = _tlvClasses.AppendNode(new object[] { clsDef.LocalizedDisplayName }, null);
                    node.Tag = clsDef;
                    SetNodeImage(node, clsDef);
                    ExploreTreeNode(node);
                    // Only top-level nodes are expanded, and not recursively, so deeper levels
                    // start collapsed.
                    node.Expand(false);
                }
            }
            // Runs after the whole tree is built, because a node only counts as a folder once its
            // children have been added.
            HideFolderNodeIcons();
            // Selecting the first node raises SelectionChanged, which sets the initial state of
            // the Add buttons.
            if (_tlvClasses.Nodes.Count > 0)
                _tlvClasses.SelectNode(_tlvClasses.Nodes[0]);
        }

        /// <summary>
        /// Method to populate the tree view recursively.
        /// </summary>
        /// <param name="node">TreeListtNode</param>
        private void ExploreTreeNode(TreeListNode node)
        {
            foreach (IClassDefinition clsDef in ((IClassDefinition)node.Tag).GetDerivedClasses())
            {
                if (CanDisplayClass(clsDef))
                {
                    TreeListNode newNode = _tlvClasses.AppendNode(new object[] { clsDef.LocalizedDisplayName }, node);
                    newNode.Tag = clsDef;
                    SetNodeImage(newNode, clsDef);
                    ExploreTreeNode(newNode);
                }
            }
        }

        /// <summary>
        /// Makes a single node icon from the source image: high quality interpolation, optionally a
        /// tint that only affects the non-transparent pixels, and an optional opaque background.
        /// </summary>
        private static Drawing.Bitmap CreateNodeIcon(Drawing.Image source, int size, Drawing.Color? tint, Drawing.Color? background)
        {
            Drawing.Bitmap bmp = new Drawing.Bitmap(size, size, Imaging.PixelFormat.Format32bppArgb);
            using (Drawing.Graphics g = Drawing.Graphics.FromImage(bmp))
            {
                g.InterpolationMode = Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.PixelOffsetMode = Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.CompositingQuality = Drawing.Drawing2D.CompositingQuality.HighQuality;
                // On a dark theme the icon is filled with an opaque window color, so it matches
                // the row background instead of showing through.
                g.Clear(background ?? Drawing.Color.Transparent);

                Drawing.Rectangle dest = new Drawing.Rectangle(0, 0, size, size);
                if (tint != null)
                {
                    using (Imaging.ImageAttributes attrs = new Imaging.ImageAttributes())
                    {
                        attrs.SetColorMatrix(BuildTintColorMatrix(tint.Value));
                        // This source-rectangle overload is needed, because only DrawImage with
                        // ImageAttributes applies the color matrix.
                        g.DrawImage(source, dest, 0, 0, source.Width, source.Height, Drawing.GraphicsUnit.Pixel, attrs);
                    }
                }
                else
                {
                    g.DrawImage(source, dest);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Builds a 5x5 color matrix that forces every pixel to the RGB of <paramref name="color"/>
        /// while preserving the source alpha. Alpha is amplified (with clamping) so anti-aliased edge pixels
        /// above ~33 % coverage become fully opaque.
        /// </summary>
        private static Imaging.ColorMatrix BuildTintColorMatrix(Drawing.Color color)
        {
            float r = color.R / 255f;
            float g = color.G / 255f;
            float b = color.B / 255f;
            // The matrix clears RGB and adds r, g and b as constant offsets, so every pixel takes
            // the tint color. Alpha is multiplied by 3 and clamped to 1. For example, a source
            // alpha of 0.2 becomes 0.6, and 0.4 becomes 1.0.
            return new Imaging.ColorMatrix(new[]
            {
                new float[] {  0,  0,  0, 0f, 0f },   // R' = 0
                new float[] {  0,  0,  0, 0f, 0f },   // G' = 0
                new float[] {  0,  0,  0, 0f, 0f },   // B' = 0
                new float[] {  0,  0,  0,  3f, 0f },  // A' = clamp(DarkThemeAlphaBoost * A) = clamp(3A)
                new float[] {  r,  g,  b,  0f, 1f },  // offset: R = r, G = g, B = b
            });
        }

        /// <summary>
        /// Resolves the active DevExpress theme's window background and foreground colors, but only
        /// when the theme is dark (<see cref="Drawing.SystemColors.Window"/> has a low perceived
        /// luminance). Returns <c>false</c> for light themes - the icons are then drawn untinted
        /// on a transparent background.
        /// </summary>
        /// <remarks>
        /// Follows whichever skin is <i>active</i> at form-load time: the application's
        /// <see cref="UserLookAndFeel.Default"/>. Live skin switches after the form is open are not
        /// re-resolved, the images are loaded once when the form is constructed.
        /// </remarks>
        private static bool TryGetDarkThemeColors(out Drawing.Color background, out Drawing.Color foreground)
        {
            background = Drawing.Color.Empty;
            foreground = Drawing.Color.Empty;
            try
            {
                Skin currentSkin = CommonSkins.GetSkin(UserLookAndFeel.Default);
                if (currentSkin == null)
                    return false;

                // The skin maps the system Window color to its own palette, so the check follows
                // the skin rather than the Windows setting.
                Drawing.Color candidateBackground = currentSkin.TranslateColor(Drawing.SystemColors.Window);
                double luminance = (0.299 * candidateBackground.R)
                                 + (0.587 * candidateBackground.G)
                                 + (0.114 * candidateBackground.B);
                // Perceived luminance uses the weights 0.299, 0.587 and 0.114, on a scale of 0 to
                // 255. For example, a background of (30,30,30) gives 30, so the theme counts as
                // dark; white gives 255, so it counts as light.
                if (luminance >= 128)
                    return false;
                
                background = candidateBackground;
                foreground = currentSkin.TranslateColor(Drawing.SystemColors.WindowText);
                return true;
            }
            catch (Exception ex)
            {
                Log.Warn($"[{nameof(TryGetDarkThemeColors)}] - could not resolve theme; using untinted icons", ex);
                return false;
            }
        }

        /// <summary>
        /// Creates a fully transparent placeholder icon used for classes without a style image.
        /// </summary>
        private static Drawing.Bitmap CreateBlankIcon(int size)
        {
            Drawing.Bitmap blank = new Drawing.Bitmap(size, size, Imaging.PixelFormat.Format32bppArgb);
            using (Drawing.Graphics g = Drawing.Graphics.FromImage(blank))
            {
                g.Clear(Drawing.Color.Transparent);
            }
            return blank;
        }

        /// <summary>
        /// Decodes every unique <c>"ClassName\0StyleName"</c> entry from the cached PID symbol images into a
        /// 20x20 ImageList of node icons. On a dark theme the icons are tinted with the theme's text color
        /// on the theme's window color; on a light theme they are drawn untinted on a transparent background.
        /// Failures soft-log via <see cref="LogHelper.Log"/> but do NOT abort the dialog - the form still works,
        /// only icon display is degraded.
        /// </summary>
        private void InitializeClassImages()
        {
            try
            {
                PIDSymbolImages symbolImages = _prjPartMng?.Database?.PIDSymbolImages;
                if (symbolImages == null || !symbolImages.HasSymbolImages)
                    return;

                _classImageList = new ImageList { ImageSize = new Drawing.Size(NodeIconSize, NodeIconSize), ColorDepth = ColorDepth.Depth32Bit };
                // The blank icon is added first, so _blankImageIndex is 0 whenever the list
                // exists.
                _classImageList.Images.Add(CreateBlankIcon(NodeIconSize));
                _blankImageIndex = _classImageList.Images.Count - 1;

                // Resolve the active theme up-front (drives both the image tint and the background below)
                // (null when light scheme)
                Drawing.Color darkThemeBackground, darkThemeForeground;
                bool useDarkTheme = TryGetDarkThemeColors(out darkThemeBackground, out darkThemeForeground);
                Drawing.Color? tint = useDarkTheme ? (Drawing.Color?)darkThemeForeground : null;
                Drawing.Color? background = useDarkTheme ? (Drawing.Color?)darkThemeBackground : null;

                foreach (PIDSymbolImage row in symbolImages.SymbolImages)
                {
                    if (row == null || string.IsNullOrEmpty(row.ClassName) || string.IsNullOrEmpty(row.StyleName) || string.IsNullOrEmpty(row.ImageData))
                        continue;
                    string key = MakeImageKey(row.ClassName, row.StyleName);
                    // When several rows share a class and style, the first row that decodes wins;
                    // later duplicates are ignored.
                    if (key == null || _imageIndexByKey.ContainsKey(key))
                        continue; // de-dupe

                    try
                    {
                        // A bad Base64 string or bad image data only skips that row; the other
                        // icons still load.
                        byte[] bytes = Convert.FromBase64String(row.ImageData);
                        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes))
                        using (Drawing.Image original = Drawing.Image.FromStream(stream))
                        {
                            _classImageList.Images.Add(CreateNodeIcon(original, NodeIconSize, tint, background));
                            _imageIndexByKey[key] = _classImageList.Images.Count - 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"[{nameof(InitializeClassImages)}] - failed to decode image for <{row.ClassName}>/<{row.StyleName}>", ex);
                    }
                }

                // Icons are shown only if at least one real image decoded. Otherwise the tree
                // stays without images, even though the nodes still get the blank index.
                if (_imageIndexByKey.Count > 0)
                {
                    _tlvClasses.SelectImageList = _classImageList;
                    _tlvClasses.OptionsView.RowImagesShowMode = DevExpress.XtraTreeList.RowImagesShowMode.InCell;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"[{nameof(InitializeClassImages)}] - caught away exception", ex);
            }
        }
        
        /// <summary>
        /// Looks up the symbol image of the class's name and graphical style - if there is one, assigns it
        /// (and its matching SelectImageIndex) to the given node; otherwise uses the shared blank placeholder. 
        /// </summary>
        private void SetNodeImage(TreeListNode node, IClassDefinition clsDef)
        {
            // When no image list was built, nodes keep their default image index.
            if (node == null || clsDef == null || _classImageList == null) return;
            
            string key = MakeImageKey(clsDef.Name, clsDef.GraphicalStyleName);
            int imageIndex;
            if (string.IsNullOrEmpty(key) || !_imageIndexByKey.TryGetValue(key, out imageIndex))
                imageIndex = _blankImageIndex;
            
            node.ImageIndex = imageIndex;
            node.SelectImageIndex = imageIndex;
        }

        /// <summary>
        /// Builds the <see cref="_imageIndexByKey"/> lookup key from a class name + style name pair.
        /// Returns <c>null</c> if either part is missing.
        /// </summary>
        private static string MakeImageKey(string className, string styleName)
        {
            if (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(styleName))
                return null;
            // The NUL separator keeps pairs such as "AB"+"C" and "A"+"BC" from producing the same
            // key.
            return className + "\0" + styleName;
        }

        /// <summary>
        /// Blanks the icon on every node that has at least one child class, leaving them as pure
        /// folders, so only the leaf (class) rows show their symbol image. Both
        /// <c>ImageIndex</c> and <c>SelectImageIndex</c> are set to <c>-1</c> so a folder draws
        /// no icon in either state.
        /// </summary>
        private void HideFolderNodeIcons()
        {
            // Without an image list there are no icons to hide.
            if (_classImageList == null) return; // nothing loaded, every leaf will already be the blank
            foreach (TreeListNode node in EnumerateNodes(_tlvClasses.Nodes))
            {
                if (node.Nodes.Count > 0)
                {
                    // -1 means no image, so a folder row draws no icon in either its normal or
                    // selected state.
                    node.ImageIndex = -1;
                    node.SelectImageIndex = -1;
                }
            }
        }

        /// <summary>
        /// Depth-first enumeration of every node in the tree (each node is yielded before
        /// any of its descendants).
        /// </summary>
        private static IEnumerable<TreeListNode> EnumerateNodes(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (TreeListNode child in EnumerateNodes(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// Check if given class definition can be shown in the class choose list.  
        /// </summary>
        /// <param name="clsDef">ClassDefinition</param>
        /// <returns><c>true</c> - can be shown, otherwise <c>false</c>. </returns>
        private bool CanDisplayClass(IClassDefinition clsDef)
        {
            bool canDisplayClass = false;

            bool isGraphicalClass = _prjPartMng.Database.IsGraphicalClass(clsDef);
            // For non-graphical objects no derived class needs checking, so this starts as true
            // and the recursive scan below is skipped.
            bool atLeastOneDerivedClassDisplayable = !_isGraphicalObject;

            // This recursion visits the whole subtree below each class, and PopulateTreeView calls
            // it again for every node, so deep class trees are evaluated many times over.
            if ((_isGraphicalObject) && (clsDef.HasDerivedClasses))
            {
                foreach (IClassDefinition derivedClsDef in clsDef.GetDerivedClasses())
                {
                    if (CanDisplayClass(derivedClsDef))
                    {
                        atLeastOneDerivedClassDisplayable = true;
                        break;
                    }
                }
            }

            // When the owner is a line group, other line groups are never offered as owned
            // classes.
            bool areLinesOwnerClass = _ownerClassDefinition != null && (_ownerClassDefinition.IsKindOf("PipeLineGroup") ||
                                                                        _ownerClassDefinition.IsKindOf("SignalLineGroup"));

            // In graphical mode, a class that is not graphical itself is shown only when at least
            // one of its derived classes is displayable. In non-graphical mode the flag starts as
            // true, so this branch never hides a class.
            if ((_isGraphicalObject) && (!isGraphicalClass) && (!atLeastOneDerivedClassDisplayable))
            {
                canDisplayClass = false;
            }
            else
            {
                if (areLinesOwnerClass)
                {
                    // no owned nodes for Lines owner node
                    if (clsDef.IsKindOf("PipeLineGroup") || clsDef.IsKindOf("SignalLineGroup"))
                    {
                        return false;
                    }
                }

                // Without a valid owner every class passes. With an owner, a class passes if some
                // relationship type from the owner allows it as owned, or if any of its derived
                // classes passes, so folder nodes stay visible above the allowed leaves.
                if ((!_ownerId.IsValid) || (_supporttedRelTypes == null))
                {
                    canDisplayClass = true;
                }
                else
                {
                    // at least one Owner Rel can have a owned object of this ClassDefintion
                    foreach (ACPRelationshipType relType in _supporttedRelTypes)
                    {
                        if (clsDef.IsKindOf(relType.Owned))
                        {
                            canDisplayClass = true;
                            break;
                        }
                    }

                    if (!canDisplayClass)
                    {
                        // at least one derived ClassDefinition can be accepted
                        foreach (IClassDefinition derivedClsDef in clsDef.GetDerivedClasses())
                        {
                            if (CanDisplayClass(derivedClsDef))
                            {
                                canDisplayClass = true;
                                break;
                            }
                        }
                    }
                }
            }

            return canDisplayClass;
        }

        /// <summary>
        /// Update the Add buttons state.
        /// </summary>
        private void UpdateAddButtonsState()
        {
            // Both operands reduce to _selectedClassDefinition != null, so the graphical flag has
            // no effect on the button state.
            _btnAdd.Enabled = (_selectedClassDefinition != null && _isGraphicalObject) || _selectedClassDefinition != null;
            _btnAddAndClose.Enabled = (_selectedClassDefinition != null && _isGraphicalObject) || _selectedClassDefinition != null;
        }

        /// <summary>
        /// Add the given NPO(s).
        /// </summary>
        /// <returns><c>true</c> - added successfully, otherwise <c>false</c>.</returns>
        private bool AddObjectInternal()
        {
            if (_selectedClassDefinition == null)
                return false;

            List<PlantObjectId> addedNPOs;

            try
            {
                if (_ownerId.IsValid)
                {
                    // owner object is existend.
                    addedNPOs = NPOUtils.AddOwnedNPO(_prjPartMng,
                                _isGraphicalObject,
                                _selectedClassDefinition,
                                _ownerId,
                                this.Count);
                }
                else
                {
                    // Count is a decimal, limited to whole numbers from 1 to Int32.MaxValue by the
                    // spin edit.
                    addedNPOs = NPOUtils.AddNPO(_prjPartMng,
                                _isGraphicalObject,
                                _selectedClassDefinition,
                                this.Count);
                }
            }
            catch (Exception ex)
            {
                // Both exception branches show and log the error the same way; only the error code
                // passed to the dialog differs.
                if ((ex is AcPlantException) || (ex is PDMException))
                {
                    GenericDialog.ShowError((int)GenericError.AddNPOFormAddInternal1, this, PlantToolsResources.ErrorText, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }
                else
                {
                    GenericDialog.ShowError((int)GenericError.AddNPOFormAddInternal2, this, PlantToolsResources.ErrorText, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }

                return false;
            }

            // A call that returns null or an empty list counts as a failure, so Add and Close then
            // keeps the dialog open.
            return addedNPOs != null && addedNPOs.Count > 0;
        }

        #region On ... Changed

        /// <summary>
        /// Handles the <see cref="Control.Click"/>-Event of the close button and closes the dialog.
        /// </summary>
        /// <param name="sender">Button instance</param>
        /// <param name="e">Empty event args</param>
        private void OnCloseBtn_Click(object sender, EventArgs e)
        {
            // The Close button already has DialogResult.Cancel and is the form's CancelButton;
            // setting it here as well keeps the result the same when Close is called.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Handles the <see cref="Control.Click"/>-Event of the add button.
        /// </summary>
        /// <param name="sender">Button instance</param>
        /// <param name="e">Empty event args</param>
        private void OnAddObjectBtn_Click(object sender, EventArgs e)
        {
            AddObjectInternal();
        }

        /// <summary>
        /// Handles the <see cref="Control.Click"/>-Event of the add and close button.
        /// </summary>
        /// <param name="sender">Button instance</param>
        /// <param name="e">Empty event args</param>
        private void OnAddAndCloseBtn_Click(object sender, EventArgs e)
        {
            // The dialog closes with OK only when at least one object was added; on failure it
            // stays open after the error is shown.
            if (AddObjectInternal())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Check and store user selection value - 'Jump to newly created objects'.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The setting is already saved on every checkbox change, so this comparison normally
            // finds no difference and saves nothing.
            if (Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects != _chbJumpToNewObject.Checked)
            {
                // Store user selection
                try
                {
                    Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects = _chbJumpToNewObject.Checked;
                    // A failed save is only logged, so closing the form is never blocked.
                    Manager.Instance.Settings.Save(false);
                }
                catch (Exception ex)
                {
                    Log.Warn($"[{nameof(OnFormClosing)}] - caught away exception", ex);
                }
            }
        }

        private void OnJumpToNewObjectChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Store changed value
            if (Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects != _chbJumpToNewObject.Checked)
            {
                try
                {
                    // Saving right away makes the choice persist even if the form is not closed
                    // normally.
                    Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects = _chbJumpToNewObject.Checked;
                    Manager.Instance.Settings.Save(false);
                }
                catch (Exception ex)
                {
                    Log.Warn($"[{nameof(OnJumpToNewObjectChkBox_CheckedChanged)}] - caught away exception", ex);
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="Control.MouseDoubleClick"/>-Event of the Tree.
        /// </summary>
        /// <param name="sender">Tree instance</param>
        /// <param name="e">Event args</param>
        private void OnTreeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TreeListNode selectedNode = _tlvClasses.CalcHitInfo(e.Location).Node;

            if (selectedNode != null)
            {
                // if node do have any child nodes then do not add and add if it do not have any child nodes
                if (selectedNode.Nodes.Count > 0)
                {
                    if (selectedNode.Expanded)
                        selectedNode.Collapse(false);
                    else
                        selectedNode.Expand(false);
                }
                else
                {
                    AddObjectInternal();
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="DevExpress.XtraTreeList.TreeList.SelectionChanged"/>-Event of the Tree.
        /// </summary>
        /// <param name="sender">Tree instance</param>
        /// <param name="e">Event args</param>
        private void OnClassTreeView_SelectionChanged(object sender, EventArgs e)
        {
            // Only leaf rows become the selected class; selecting a row that has child classes
            // clears the selection, so the Add buttons are disabled for folder nodes.
            if (_tlvClasses.Selection != null && _tlvClasses.Selection.Count > 0 && _tlvClasses.Selection[0].Nodes.Count == 0)
            {
                _selectedClassDefinition = (IClassDefinition)_tlvClasses.Selection[0].Tag;
            }
            else
            {
                _selectedClassDefinition = null;
            }

            UpdateAddButtonsState();
        }
        #endregion

        #region Help request
        /// <summary>
        /// Handles the <see cref="Control.HelpRequested"/>-Event of the form.
        /// </summary>
        /// <param name="sender">Form instance</param>
        /// <param name="hlpevent">Empty event args</param>
        private void OnAddNotPlacedObjectForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Handles the <see cref="XtraFormWithHelpButton.HelpButtonClicked"/>-Event of the form.
        /// </summary>
        /// <param name="sender">Form instance</param>
        /// <param name="e">Empty event args</param>
        private void OnAddNotPlacedObjectForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Opens the help.
        /// </summary>
        private void ShowHelp()
        {
            string helpSource = PlantToolsResources.PDMAddNotPlacedObjectForm_HelpSource;

            try
            {
                // If the help viewer throws, the help source is passed to the shell instead. If
                // that also fails, the error is swallowed and no help is shown.
                HelpViewer.ShowHelp(helpSource);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(helpSource);
                }
                catch (Exception) { /* Help could not be shown, exception is swallowed */ }
            }
        }
        #endregion

        #region Overrides of Control's methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
