/*
 * Shows a dialog where the user picks a valve body class and an actuator class from two trees
 * built out of a class-definition hierarchy. It can also show a combined preview image for the
 * chosen pair. The constructor must run its steps in order. It builds the controls, localizes them
 * and decodes the symbol icons into a shared image list. Only then does it fill both trees,
 * because each appended node looks up its icon in that list. Focus changes in either tree store
 * the focused class only when it is a leaf, enable OK once both sides hold a leaf, and rebuild the
 * preview. After OK the caller reads SelectedBodyClass and SelectedActuatorClass; Cancel clears
 * both.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.SymbolImage;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
namespace FenroNor.PlantDataManager
{
    public class BodyActuatorSelectionForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Expression-bodied, so LogHelper.Log() is called again on every access rather than cached
        /// in a field.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();

        private readonly IClassDefinition m_rootClassDefinition;
        /// <summary>
        /// Non-null only while a leaf node of the body tree has focus; reset to null when a folder
        /// is focused or Cancel is clicked.
        /// </summary>
        private IClassDefinition m_selectedBodyClassDefinition;
        private IClassDefinition m_selectedActuatorClassDefinition;
        /// <summary>
        /// Filters only the direct children of HandValves and Actuators; deeper descendants added
        /// by ExploreTreeNode are not checked against this standard.
        /// </summary>
        private readonly StandardType m_prjStdType;

        private const int   NodeIconSize        = 20;
        private ImageList   m_symbolImageList;
        /// <summary>
        /// Maps a class/style key from MakeImageKey to its index in m_symbolImageList; when two
        /// specs share a key, the first one that is not skipped claims it.
        /// </summary>
        private readonly Dictionary<string, int> m_imageIndexByKey = new Dictionary<string, int>();
        /// <summary>
        /// Stays -1 until the image list is built; -1 as a node image index shows no image at all.
        /// </summary>
        private int         m_blankImageIndex   = -1;

        private PIDSymbolImages m_symbolImages;

        /// <summary>
        /// Multiplies source alpha in the tint matrix: a pixel with alpha 0.2 becomes 0.6, and any
        /// alpha above about 0.33 ends up fully opaque, because GDI+ clamps results to the valid
        /// range.
        /// </summary>
        private const float DarkThemeAlphaBoost = 3f;

        private IContainer components;
        private TableLayoutPanel m_mainTableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel2;
        private SimpleButton m_okBtn;
        private SimpleButton m_cancelBtn;
        private LabelControl m_selectBodyLbl;
        private LabelControl m_selectActuatorLbl;
        private LabelControl m_previewLbl;
        private TreeList m_bodyTreeList;
        private TreeListColumn m_bodyColumn;
        private TreeList m_actuatorTreeList;
        private TreeListColumn m_actuatorColumn;
        private PictureEdit m_previewPictureEdit;

        public BodyActuatorSelectionForm(IClassDefinition rootClassDefinition,
                                         StandardType projectStd,
                                         PIDSymbolImages symbolImages = null)
        {
            //Ensure single event subscription
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // The event is static, so it keeps a reference to this form until Dispose removes the
            // handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            m_rootClassDefinition = rootClassDefinition;
            m_prjStdType = projectStd;

            // Must come first; Localize, the image setup and tree population all touch controls
            // created here.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);

            Localize();

            // Has to run before the Populate calls, because AppendClassNode sets each node's icon
            // at creation and does nothing when m_symbolImageList is still null.
            InitializeSymbolImages(symbolImages);
            if (m_symbolImages == null || !m_symbolImages.HasControlValvePreviews)
            {
                HidePreviewColumn();
            }

            PopulateBodyTreeView();
            PopulateActuatorTreeView();

            // Runs after population because it decides by child count, which is only final once
            // the whole tree exists.
            HideFolderNodeIcons(m_bodyTreeList);
            HideFolderNodeIcons(m_actuatorTreeList);

            // Builds the preview from whatever selection exists once both trees are filled.
            UpdatePreview();
        }

        /// <summary>
        /// Null unless a leaf was focused when the dialog closed, and always null after the Cancel
        /// button's click handler runs.
        /// </summary>
        public IClassDefinition SelectedBodyClass => m_selectedBodyClassDefinition;
        public IClassDefinition SelectedActuatorClass => m_selectedActuatorClassDefinition;

        private void Localize()
        {
            Text = PlantToolResources.Resources.PlantToolsResources.BodyActuatorForm_Title;
            m_selectBodyLbl.Text = PlantToolResources.Resources.PlantToolsResources.BodyActuatorForm_SelectBody;
            m_selectActuatorLbl.Text = PlantToolResources.Resources.PlantToolsResources.BodyActuatorForm_SelectActuator;
            m_okBtn.Text = PlantToolResources.Resources.PlantToolsResources.OK;
            m_cancelBtn.Text = PlantToolResources.Resources.PlantToolsResources.Cancel;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateButtons()
        {
            // Both selections are set only for leaf nodes, so OK is enabled only when a leaf is
            // focused in each tree.
            m_okBtn.Enabled = (m_selectedBodyClassDefinition != null) && (m_selectedActuatorClassDefinition != null);
        }

        /// <summary>
        /// Shared by both trees; the sender tells which tree's focused node to bold.
        /// </summary>
        private void OnTreeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            var treeList = sender as TreeList;
            if (treeList != null && e.Node != null && e.Node == treeList.FocusedNode)
                e.Appearance.FontStyleDelta = FontStyle.Bold;
        }

        private TreeListNode AppendClassNode(TreeList tree, TreeListNode parent, IClassDefinition clsDef)
        {
            // The Tag holds the class definition; ExploreTreeNode and the focus handlers cast it
            // back to IClassDefinition.
            var node = tree.AppendNode(new object[] { clsDef.LocalizedDisplayName }, parent);
            node.Tag = clsDef;
            SetNodeImage(node, clsDef);
            return node;
        }

        /// <summary>
        /// Follows the fixed path EngineeringItems &gt; InLineAssets &gt; HandValves; if any level
        /// is missing, the tree keeps only the levels already added. Only direct children of
        /// HandValves pass the standard filter, and each passing child gets its full subtree.
        /// </summary>
        private void PopulateBodyTreeView()
        {
            var ei = m_rootClassDefinition.GetDerivedClassDefinition("EngineeringItems");
            TreeListNode firstLeafNode = null;

            if (ei != null)
            {
                var eiNode = AppendClassNode(m_bodyTreeList, null, ei);

                var inline = ei.GetDerivedClassDefinition("InLineAssets");
                if (inline != null)
                {
                    var inlineNode = AppendClassNode(m_bodyTreeList, eiNode, inline);

                    var vb = inline.GetDerivedClassDefinition("HandValves");
                    if (vb != null)
                    {
                        var vbNode = AppendClassNode(m_bodyTreeList, inlineNode, vb);

                        foreach (var derivedClsDef in vb.GetDerivedClasses())
                        {
                            if (derivedClsDef.IsStandardSupported(m_prjStdType))
                            {
                                var node = AppendClassNode(m_bodyTreeList, vbNode, derivedClsDef);
                                ExploreTreeNode(node);
                            }
                        }

                        // Focuses the first child of HandValves. That child is a real leaf only if
                        // it has no derived classes; otherwise the focus handler leaves the body
                        // selection null.
                        if (vbNode.Nodes.Count > 0)
                            firstLeafNode = vbNode.Nodes[0];
                    }
                }
            }

            m_bodyTreeList.ExpandAll();
            if (firstLeafNode != null)
                m_bodyTreeList.FocusedNode = firstLeafNode;
        }

        /// <summary>
        /// Mirrors PopulateBodyTreeView along the path NonEngineeringItems &gt; Actuators, with the
        /// same standard filter on direct children and the same first-child focus.
        /// </summary>
        private void PopulateActuatorTreeView()
        {
            TreeListNode firstLeafNode = null;
            var nei = m_rootClassDefinition.GetDerivedClassDefinition("NonEngineeringItems");
            if (nei != null)
            {
                var neiNode = AppendClassNode(m_actuatorTreeList, null, nei);

                var actuators = nei.GetDerivedClassDefinition("Actuators");
                if (actuators != null)
                {
                    var actuatorsNode = AppendClassNode(m_actuatorTreeList, neiNode, actuators);

                    foreach (var derivedClsDef in actuators.GetDerivedClasses())
                    {
                        if (derivedClsDef.IsStandardSupported(m_prjStdType))
                        {
                            var node = AppendClassNode(m_actuatorTreeList, actuatorsNode, derivedClsDef);
                            ExploreTreeNode(node);
                        }
                    }

                    if (actuatorsNode.Nodes.Count > 0)
                        firstLeafNode = actuatorsNode.Nodes[0];
                }
            }

            m_actuatorTreeList.ExpandAll();
            if (firstLeafNode != null)
                m_actuatorTreeList.FocusedNode = firstLeafNode;
        }

        /// <summary>
        /// Draws the source scaled to fill a size-by-size 32-bit ARGB bitmap, over a cleared
        /// background or transparency. With a tint, the pixels pass through BuildTintColorMatrix.
        /// The caller owns the returned bitmap and must dispose it.
        /// </summary>
        private static Bitmap CreateNodeIcon(
            Image source,
            int size,
            Color? tint,
            Color? background)
        {
            var dest = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(dest))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode     = SmoothingMode.HighQuality;
                g.PixelOffsetMode   = PixelOffsetMode.HighQuality;
                g.CompositingQuality= CompositingQuality.HighQuality;

                // A null background leaves the icon's empty areas transparent.
                g.Clear(background ?? Color.Transparent);

                var dst = new Rectangle(0, 0, size, size);

                if (tint.HasValue)
                {
                    using (var tintAttributes = new ImageAttributes())
                    {
                        tintAttributes.SetColorMatrix(BuildTintColorMatrix(tint.Value));
                        g.DrawImage(source, dst, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, tintAttributes);
                    }
                }
                else
                {
                    g.DrawImage(source, dst);
                }
            }
            return dest;
        }

        /// <summary>
        /// Zeroes the source RGB rows, scales alpha by DarkThemeAlphaBoost and adds the tint RGB as
        /// a constant, which turns the image into a single-colour silhouette. For example, a white
        /// tint gives r=g=b=1, and a source pixel with alpha 0.25 becomes white with alpha 0.75.
        /// </summary>
        private static ColorMatrix BuildTintColorMatrix(Color color)
        {
            float r = color.R / 255f;
            float g = color.G / 255f;
            float b = color.B / 255f;

            return new ColorMatrix(new[]
            {
                new float[] { 0f, 0f, 0f, 0f, 0f },
                new float[] { 0f, 0f, 0f, 0f, 0f },
                new float[] { 0f, 0f, 0f, 0f, 0f },
                new[]{ 0f, 0f, 0f, DarkThemeAlphaBoost, 0f },
                new[]{ r,  g,  b,  0f, 1f }
            });
        }

        /// <summary>
        /// Treats the skin's window colour as dark when its weighted luminance is below 128. For
        /// example, (30,30,30) gives 30 and counts as dark; (240,240,240) gives 240 and counts as
        /// light. Returns false with Color.Empty outputs on a light theme, a missing skin or any
        /// exception.
        /// </summary>
        private static bool TryGetDarkThemeColors(out Color background, out Color foreground)
        {
            background = Color.Empty;
            foreground = Color.Empty;
            try
            {
                var skin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
                if (skin == null) return false;

                var window = skin.TranslateColor(SystemColors.Window);
                // The weights are the standard Rec. 601 luma coefficients.
                double luminance = (0.299 * window.R) + (0.587 * window.G) + (0.114 * window.B);
                if (luminance >= 128.0) return false;

                background = window;
                foreground = skin.TranslateColor(SystemColors.WindowText);
                return true;
            }
            catch (Exception ex)
            {
                Log.Warn("[TryGetDarkThemeColors] - could not resolve theme; using untinted icons", ex);
                return false;
            }
        }

        /// <summary>
        /// Leaves that have no matching symbol get this blank image rather than index -1, so they
        /// still occupy an image slot.
        /// </summary>
        private static Bitmap CreateBlankIcon(int size)
        {
            var dest = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(dest))
                g.Clear(Color.Transparent);
            return dest;
        }

        /// <summary>
        /// Keeps the spec set even when it has no symbol images, because BuildCombinedPreview still
        /// reads previews from it. The blank icon goes in first at index 0. Specs with a missing
        /// field or an already-used key are skipped, and one that fails to decode is logged without
        /// stopping the loop.
        /// </summary>
        private void InitializeSymbolImages(PIDSymbolImages symbolImages)
        {
            try
            {
                m_symbolImages = symbolImages;
                if (symbolImages == null || !symbolImages.HasSymbolImages)
                    return;

                m_symbolImageList = new ImageList
                {
                    ImageSize  = new Size(NodeIconSize, NodeIconSize),
                    ColorDepth = ColorDepth.Depth32Bit
                };
                m_symbolImageList.Images.Add(CreateBlankIcon(NodeIconSize));
                m_blankImageIndex = m_symbolImageList.Images.Count - 1;

                // Resolved once for all icons. On a dark theme each icon becomes a
                // foreground-coloured silhouette on the window colour; otherwise icons are drawn
                // untinted on transparency.
                bool useDarkColors = TryGetDarkThemeColors(out Color backgroundColor, out Color foregroundColor);
                Color? tintColor       = useDarkColors ? foregroundColor : (Color?)null;
                Color? backgroundColor_ = useDarkColors ? backgroundColor : (Color?)null;

                foreach (var imgSpec in symbolImages.SymbolImages)
                {
                    if (imgSpec == null || string.IsNullOrEmpty(imgSpec.ClassName) ||
                        string.IsNullOrEmpty(imgSpec.StyleName) || string.IsNullOrEmpty(imgSpec.ImageData))
                        continue;

                    string key = MakeImageKey(imgSpec.ClassName, imgSpec.StyleName);
                    if (m_imageIndexByKey.ContainsKey(key))
                        continue;

                    try
                    {
                        // The decoded image is redrawn into a new bitmap inside the using blocks.
                        // GDI+ needs the stream kept open for the life of an image from
                        // Image.FromStream, so disposing the stream here is only fine because of
                        // that copy.
                        byte[] bytes = Convert.FromBase64String(imgSpec.ImageData);
                        using (var ms = new MemoryStream(bytes))
                        using (var src = Image.FromStream(ms))
                        {
                            var icon = CreateNodeIcon(src, NodeIconSize, tintColor, backgroundColor_);
                            m_symbolImageList.Images.Add(icon);
                            // The index is read right after Add, so Count - 1 is the icon just
                            // appended.
                            m_imageIndexByKey[key] = m_symbolImageList.Images.Count - 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"[InitializeSymbolImages] - failed to decode image for <{imgSpec.ClassName}>/<{imgSpec.StyleName}>", ex);
                    }
                }

                // The lists are attached only when at least one icon decoded; with none, nodes
                // still get index values but the trees show no images.
                if (m_imageIndexByKey.Count > 0)
                {
                    m_bodyTreeList.SelectImageList = m_symbolImageList;
                    m_actuatorTreeList.SelectImageList = m_symbolImageList;
                    m_bodyTreeList.OptionsView.RowImagesShowMode = RowImagesShowMode.InCell;
                    m_actuatorTreeList.OptionsView.RowImagesShowMode = RowImagesShowMode.InCell;
                }
            }
            catch (Exception e)
            {
                Log.Error("[InitializeSymbolImages] - caught away exception", e);
            }
        }

        /// <summary>
        /// Does nothing until InitializeSymbolImages has built the list. A class whose name and
        /// graphical style match no decoded spec, or that lacks either value, gets the blank icon.
        /// </summary>
        private void SetNodeImage(TreeListNode node, IClassDefinition clsDef)
        {
            if (node == null || clsDef == null || m_symbolImageList == null)
                return;

            string key = MakeImageKey(clsDef.Name, clsDef.GraphicalStyleName);
            if (!string.IsNullOrEmpty(key) && m_imageIndexByKey.TryGetValue(key, out int index))
            {
                node.ImageIndex = index;
                node.SelectImageIndex = index;
            }
            else
            {
                node.ImageIndex = m_blankImageIndex;
                node.SelectImageIndex = m_blankImageIndex;
            }
        }

        /// <summary>
        /// The NUL separator keeps pairs apart, so ("ab","c") and ("a","bc") give different keys. A
        /// null result means a class missing either part can never match.
        /// </summary>
        private static string MakeImageKey(string className, string styleName)
        {
            return (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(styleName))
                ? null
                : className + "\0" + styleName;
        }

        /// <summary>
        /// Folder nodes, meaning any node with children, get index -1 and so show no icon; only
        /// leaves keep a symbol or the blank image.
        /// </summary>
        private void HideFolderNodeIcons(TreeList tree)
        {
            if (m_symbolImageList == null || tree == null)
                return;

            foreach (var node in EnumerateNodes(tree.Nodes))
            {
                if (node.Nodes.Count > 0)
                {
                    node.ImageIndex = -1;
                    node.SelectImageIndex = -1;
                }
            }
        }

        /// <summary>
        /// Yields lazily in depth-first pre-order, each parent before its descendants.
        /// </summary>
        private static IEnumerable<TreeListNode> EnumerateNodes(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (var child in EnumerateNodes(node.Nodes))
                    yield return child;
            }
        }

        private void UpdatePreview()
        {
            if (m_previewPictureEdit == null)
                return;

            // The new image is assigned before the old one is disposed, so the control never holds
            // a disposed image.
            Image previous = m_previewPictureEdit.Image;
            m_previewPictureEdit.Image = BuildCombinedPreview();
            previous?.Dispose();
        }

        /// <summary>
        /// Returns null when there are no symbol specs, no selection on either side, no matching
        /// preview or a decode failure. The caller owns any bitmap returned.
        /// </summary>
        private Image BuildCombinedPreview()
        {
            if (m_symbolImages == null)
                return null;

            string bodyName      = m_selectedBodyClassDefinition?.Name;
            string actuatorName  = m_selectedActuatorClassDefinition?.Name;
            if (string.IsNullOrEmpty(bodyName) && string.IsNullOrEmpty(actuatorName))
                return null;

            // Lookup order is the exact body/actuator pair first, then body alone, then actuator
            // alone.
            var preview = m_symbolImages.GetControlValvePreview(bodyName, actuatorName)
                          ?? m_symbolImages.GetControlValvePreview(bodyName, null)
                          ?? m_symbolImages.GetControlValvePreview(null, actuatorName);

            if (string.IsNullOrEmpty(preview?.ImageData))
                return null;

            try
            {
                byte[] bytes = Convert.FromBase64String(preview.ImageData);
                using (var ms = new MemoryStream(bytes))
                using (var src = Image.FromStream(ms))
                {
                    bool useDarkColors = TryGetDarkThemeColors(out Color backgroundColor, out Color foregroundColor);
                    Color? tintColor = useDarkColors ? foregroundColor : (Color?)null;

                    // Passing src.Width as the size makes a square of the source's width. Unlike
                    // the tree icons, the preview is tinted on a dark theme but keeps a
                    // transparent background.
                    return CreateNodeIcon(src, src.Width, tintColor, null);
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"[BuildCombinedPreview] - failed to decode preview for <{bodyName}>/<{actuatorName}>", ex);
                return null;
            }
        }

        /// <summary>
        /// Collapses the third layout column to zero and narrows the form by 210 pixels, the
        /// absolute width the designer gives that column.
        /// </summary>
        private void HidePreviewColumn()
        {
            m_previewLbl.Visible = false;
            m_previewPictureEdit.Visible = false;

            if (m_mainTableLayoutPanel.ColumnStyles.Count > 2)
            {
                m_mainTableLayoutPanel.ColumnStyles[2].SizeType = SizeType.Absolute;
                m_mainTableLayoutPanel.ColumnStyles[2].Width = 0;
            }

            Width -= 210;
        }

        /// <summary>
        /// Recursively adds every derived class below the node with no standard filter, so the
        /// whole subtree appears. It relies on the node's Tag being an IClassDefinition.
        /// </summary>
        private void ExploreTreeNode(TreeListNode node)
        {
            var clsDef = (IClassDefinition)node.Tag;
            var derivedClasses = clsDef.GetDerivedClasses();
            foreach (var derivedClsDef in derivedClasses)
            {
                var derivedNode = AppendClassNode(node.TreeList, node, derivedClsDef);
                ExploreTreeNode(derivedNode);
            }
        }

        /// <summary>
        /// Focusing a folder clears the body selection, which disables OK and leaves the preview to
        /// the actuator-only fallback.
        /// </summary>
        private void OnBodyTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            TreeListNode focusedNode = m_bodyTreeList.FocusedNode;
            if (focusedNode != null && focusedNode.Nodes.Count == 0)
                m_selectedBodyClassDefinition = (IClassDefinition)focusedNode.Tag;
            else
                m_selectedBodyClassDefinition = null;

            UpdateButtons();
            UpdatePreview();
        }

        private void OnActuatorTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            TreeListNode focusedNode = m_actuatorTreeList.FocusedNode;
            if (focusedNode != null && focusedNode.Nodes.Count == 0)
                m_selectedActuatorClassDefinition = (IClassDefinition)focusedNode.Tag;
            else
                m_selectedActuatorClassDefinition = null;

            UpdateButtons();
            UpdatePreview();
        }

        /// <summary>
        /// Clearing both fields makes the public properties return null after a cancel, even if
        /// leaves were selected.
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            m_selectedBodyClassDefinition = null;
            m_selectedActuatorClassDefinition = null;
            Close();
        }

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // Repeats the UpdateButtons condition, so the dialog cannot close with OK unless both
            // selections are set.
            if ((m_selectedBodyClassDefinition == null) || (m_selectedActuatorClassDefinition == null))
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Help methods

        /// <summary>
        /// Handle the form's Help event
        /// </summary>
        private void OnBodyActuatorSelectionForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Handle the form's HelpButtonClicked event
        /// </summary>
        private void OnBodyActuatorSelectionForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Show the help
        /// </summary>
        private void ShowHelp()
        {
            string file = PlantToolResources.Resources.PlantToolsResources.PDMBodyActuatorSelectionForm_HelpSource;
            try
            {
                HelpViewer.ShowHelp(file);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(file) { UseShellExecute = true });
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion Help methods

        protected override void Dispose(bool disposing)
        {
            // Removes the static event handler so the language event no longer references a
            // disposed form.
            if (disposing)
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three columns, two equal tree columns and a 210-pixel preview column, and rows
        /// for the labels, the trees, a spacer and the OK/Cancel strip. It also wires the focus,
        /// cell-style, click and help handlers.
        /// </summary>
        private void InitializeComponent()
        {
            m_mainTableLayoutPanel = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            m_okBtn = new SimpleButton();
            m_cancelBtn = new SimpleButton();
            m_selectBodyLbl = new LabelControl();
            m_selectActuatorLbl = new LabelControl();
            m_previewLbl = new LabelControl();
            m_bodyTreeList = new TreeList();
            m_bodyColumn = new TreeListColumn();
            m_actuatorTreeList = new TreeList();
            m_actuatorColumn = new TreeListColumn();
            m_previewPictureEdit = new PictureEdit();
            m_mainTableLayoutPanel.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)m_bodyTreeList).BeginInit();
            ((ISupportInitialize)m_actuatorTreeList).BeginInit();
            ((ISupportInitialize)m_previewPictureEdit.Properties).BeginInit();
            SuspendLayout();
            //
            // m_mainTableLayoutPanel
            //
            m_mainTableLayoutPanel.ColumnCount = 3;
            m_mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            m_mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            m_mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
            m_mainTableLayoutPanel.Controls.Add(tableLayoutPanel2, 0, 3);
            m_mainTableLayoutPanel.Controls.Add(m_selectBodyLbl, 0, 0);
            m_mainTableLayoutPanel.Controls.Add(m_selectActuatorLbl, 1, 0);
            m_mainTableLayoutPanel.Controls.Add(m_previewLbl, 2, 0);
            m_mainTableLayoutPanel.Controls.Add(m_bodyTreeList, 0, 1);
            m_mainTableLayoutPanel.Controls.Add(m_actuatorTreeList, 1, 1);
            m_mainTableLayoutPanel.Controls.Add(m_previewPictureEdit, 2, 1);
            m_mainTableLayoutPanel.Dock = DockStyle.Fill;
            m_mainTableLayoutPanel.Location = new Point(0, 0);
            m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
            m_mainTableLayoutPanel.Padding = new Padding(10);
            m_mainTableLayoutPanel.RowCount = 4;
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            m_mainTableLayoutPanel.Size = new Size(679, 381);
            m_mainTableLayoutPanel.TabIndex = 0;
            //
            // tableLayoutPanel2
            //
            tableLayoutPanel2.AutoSize = true;
            tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel2.ColumnCount = 3;
            m_mainTableLayoutPanel.SetColumnSpan(tableLayoutPanel2, 3);
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.Controls.Add(m_okBtn, 1, 0);
            tableLayoutPanel2.Controls.Add(m_cancelBtn, 2, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(10, 341);
            tableLayoutPanel2.Margin = new Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new Size(659, 30);
            tableLayoutPanel2.TabIndex = 0;
            //
            // m_okBtn
            //
            m_okBtn.AutoSize = false;
            m_okBtn.Dock = DockStyle.Fill;
            m_okBtn.Location = new Point(450, 3);
            m_okBtn.MinimumSize = new Size(100, 24);
            m_okBtn.Name = "m_okBtn";
            m_okBtn.Size = new Size(100, 24);
            m_okBtn.TabIndex = 0;
            m_okBtn.Text = "OK";
            m_okBtn.Click += OnOkBtn_Click;
            //
            // m_cancelBtn
            //
            m_cancelBtn.AutoSize = false;
            m_cancelBtn.DialogResult = DialogResult.Cancel;
            m_cancelBtn.Dock = DockStyle.Fill;
            m_cancelBtn.Location = new Point(556, 3);
            m_cancelBtn.MinimumSize = new Size(100, 24);
            m_cancelBtn.Name = "m_cancelBtn";
            m_cancelBtn.Size = new Size(100, 24);
            m_cancelBtn.TabIndex = 1;
            m_cancelBtn.Text = "Cancel";
            m_cancelBtn.Click += OnCancelBtn_Click;
            //
            // m_selectBodyLbl
            //
            m_selectBodyLbl.Dock = DockStyle.Fill;
            m_selectBodyLbl.Location = new Point(13, 10);
            m_selectBodyLbl.Margin = new Padding(3, 3, 3, 3);
            m_selectBodyLbl.Name = "m_selectBodyLbl";
            m_selectBodyLbl.Size = new Size(223, 13);
            m_selectBodyLbl.TabIndex = 1;
            m_selectBodyLbl.Text = "Select body:";
            //
            // m_selectActuatorLbl
            //
            m_selectActuatorLbl.Dock = DockStyle.Fill;
            m_selectActuatorLbl.Location = new Point(242, 10);
            m_selectActuatorLbl.Margin = new Padding(3, 3, 3, 3);
            m_selectActuatorLbl.Name = "m_selectActuatorLbl";
            m_selectActuatorLbl.Size = new Size(223, 13);
            m_selectActuatorLbl.TabIndex = 2;
            m_selectActuatorLbl.Text = "Select actuator:";
            //
            // m_previewLbl
            //
            m_previewLbl.Dock = DockStyle.Fill;
            m_previewLbl.Location = new Point(471, 10);
            m_previewLbl.Margin = new Padding(3, 3, 3, 3);
            m_previewLbl.Name = "m_previewLbl";
            m_previewLbl.Size = new Size(204, 13);
            m_previewLbl.TabIndex = 5;
            m_previewLbl.Text = "Preview:";
            //
            // m_bodyTreeList
            //
            m_bodyTreeList.Columns.AddRange(new TreeListColumn[] { m_bodyColumn });
            m_bodyTreeList.Dock = DockStyle.Fill;
            m_bodyTreeList.Location = new Point(13, 26);
            m_bodyTreeList.Name = "m_bodyTreeList";
            m_bodyTreeList.OptionsBehavior.Editable = false;
            m_bodyTreeList.OptionsMenu.EnableColumnMenu = false;
            m_bodyTreeList.OptionsMenu.EnableFooterMenu = false;
            m_bodyTreeList.OptionsMenu.ShowExpandCollapseItems = false;
            m_bodyTreeList.OptionsView.FocusRectStyle = DrawFocusRectStyle.None;
            m_bodyTreeList.OptionsView.ShowColumns = false;
            m_bodyTreeList.OptionsView.ShowHorzLines = false;
            m_bodyTreeList.OptionsView.ShowIndicator = false;
            m_bodyTreeList.OptionsView.ShowVertLines = false;
            m_bodyTreeList.Size = new Size(223, 302);
            m_bodyTreeList.TabIndex = 3;
            m_bodyTreeList.FocusedNodeChanged += OnBodyTreeList_FocusedNodeChanged;
            m_bodyTreeList.NodeCellStyle += OnTreeList_NodeCellStyle;
            //
            // m_bodyColumn
            //
            m_bodyColumn.Caption = "Body";
            m_bodyColumn.FieldName = "Body";
            m_bodyColumn.Name = "m_bodyColumn";
            m_bodyColumn.Visible = true;
            m_bodyColumn.VisibleIndex = 0;
            //
            // m_actuatorTreeList
            //
            m_actuatorTreeList.Columns.AddRange(new TreeListColumn[] { m_actuatorColumn });
            m_actuatorTreeList.Dock = DockStyle.Fill;
            m_actuatorTreeList.Location = new Point(242, 26);
            m_actuatorTreeList.Name = "m_actuatorTreeList";
            m_actuatorTreeList.OptionsBehavior.Editable = false;
            m_actuatorTreeList.OptionsMenu.EnableColumnMenu = false;
            m_actuatorTreeList.OptionsMenu.EnableFooterMenu = false;
            m_actuatorTreeList.OptionsMenu.ShowExpandCollapseItems = false;
            m_actuatorTreeList.OptionsView.FocusRectStyle = DrawFocusRectStyle.None;
            m_actuatorTreeList.OptionsView.ShowColumns = false;
            m_actuatorTreeList.OptionsView.ShowHorzLines = false;
            m_actuatorTreeList.OptionsView.ShowIndicator = false;
            m_actuatorTreeList.OptionsView.ShowVertLines = false;
            m_actuatorTreeList.Size = new Size(223, 302);
            m_actuatorTreeList.TabIndex = 4;
            m_actuatorTreeList.FocusedNodeChanged += OnActuatorTreeList_FocusedNodeChanged;
            m_actuatorTreeList.NodeCellStyle += OnTreeList_NodeCellStyle;
            //
            // m_actuatorColumn
            //
            m_actuatorColumn.Caption = "Actuator";
            m_actuatorColumn.FieldName = "Actuator";
            m_actuatorColumn.Name = "m_actuatorColumn";
            m_actuatorColumn.Visible = true;
            m_actuatorColumn.VisibleIndex = 0;
            //
            // m_previewPictureEdit
            //
            m_previewPictureEdit.Dock = DockStyle.Fill;
            m_previewPictureEdit.Location = new Point(471, 26);
            m_previewPictureEdit.Name = "m_previewPictureEdit";
            m_previewPictureEdit.Properties.Appearance.BackColor = Color.Transparent;
            m_previewPictureEdit.Properties.Appearance.Options.UseBackColor = true;
            m_previewPictureEdit.Properties.AllowFocused = false;
            m_previewPictureEdit.Properties.ReadOnly = true;
            m_previewPictureEdit.Properties.ShowMenu = false;
            m_previewPictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            m_previewPictureEdit.Size = new Size(204, 302);
            m_previewPictureEdit.TabIndex = 6;
            m_previewPictureEdit.TabStop = false;
            //
            // BodyActuatorSelectionForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_cancelBtn;
            ClientSize = new Size(679, 381);
            Controls.Add(m_mainTableLayoutPanel);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.Sizable;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(620, 400);
            Name = "BodyActuatorSelectionForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Control Valve";
            HelpRequested += OnBodyActuatorSelectionForm_HelpRequested;
            HelpButtonClicked += OnBodyActuatorSelectionForm_HelpButtonClicked;
            m_mainTableLayoutPanel.ResumeLayout(false);
            m_mainTableLayoutPanel.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ((ISupportInitialize)m_bodyTreeList).EndInit();
            ((ISupportInitialize)m_actuatorTreeList).EndInit();
            ((ISupportInitialize)m_previewPictureEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
