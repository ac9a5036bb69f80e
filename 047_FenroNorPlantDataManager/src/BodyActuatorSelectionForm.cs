/*
 * Shows a dialog in which the user picks a valve body class and an actuator class from two trees
 * built out of the project's class-definition hierarchy. Only classes that support the project
 * standard are offered at the first level under each branch. When symbol images are supplied, it
 * decodes them into a shared icon list before the trees are filled, because each node looks up its
 * icon as it is appended. Each focus change stores the focused leaf class, or null for a folder,
 * then enables OK only when both are set and rebuilds the combined preview picture. Callers read
 * SelectedBodyClass and SelectedActuatorClass after an OK result; Cancel clears both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using FenroNor.PlantDataManager;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor;
using FenroNor.ElriTor.SymbolImage;
using DevExpress.LookAndFeel;
using DevExpress.Skins;


namespace FenroNor.PlantDataManager
{
	/// <summary>
	/// Form for selecting the body and actuator that together make up a control valve
	/// </summary>
	public class BodyActuatorSelectionForm : XtraFormWithHelpButton
	{
		/// <summary>
		/// Resolved through LogHelper on every access rather than cached in a field.
		/// </summary>
		private static ILog Log
		{
			get
			{
				return LogHelper.Log();
			}
		}

		#region -- Private data members --


		/// <summary>
		/// Starting point for both trees; the body and actuator branches are looked up beneath it
		/// by fixed class names.
		/// </summary>
		private readonly IClassDefinition m_rootClassDefinition;
		/// <summary>
		/// Set only from a focused leaf node and reset to null when a folder gets focus; OK stays
		/// disabled while this or the actuator field is null.
		/// </summary>
		private IClassDefinition m_selectedBodyClassDefinition = null;
		private IClassDefinition m_selectedActuatorClassDefinition = null;
		/// <summary>
		/// Filters only the direct children of HandValves and Actuators; deeper descendants added
		/// by ExploreTreeNode are not checked against it.
		/// </summary>
		private readonly StandardType m_prjStdType;


		/// <summary>
		/// Display size (px) of the per-leaf graphic symbol shown in the tree.
		/// </summary>
		private const int NodeIconSize = 20;

		/// <summary>
		/// Image list of per-class graphic symbols, one 20 px 32-bit tinted icon per leaf (plus a blank
		/// placeholder at index 0), shared by both tree lists; null when no symbol images were supplied.
		/// </summary>
		private ImageList m_symbolImageList;
		/// <summary>
		/// Raw symbol images, kept so the combined control-valve preview can be rebuilt when the selection changes.
		/// </summary>
		private PIDSymbolImages m_symbolImages;
		/// <summary>
		/// Image index of each leaf class node's icon, keyed on the class name + graphic style.
		/// </summary>
		private readonly Dictionary<string, int> m_imageIndexByKey = new Dictionary<string, int>();
		/// <summary>
		/// Index of the blank icon used for folder nodes and leaves with no symbol.
		/// </summary>
		private int m_blankImageIndex = -1;
		/// <summary>
		/// Alpha boost applied when re-coloring icons for the dark theme.
		/// </summary>
		private const float DarkThemeAlphaBoost = 3f;
		/// <summary>
		/// Designer component container, disposed in Dispose when it is non-null.
		/// </summary>
		private IContainer components;
		#endregion

		#region -- Constructors/Destructors --

		/// <summary>
		/// Creates the form and fills the body and actuator trees.
		/// </summary>
		/// <param name="rootClassDefinition">Root class definition of the project.</param>
		/// <param name="projectStd">Standard of the project; only classes supporting it are listed.</param>
		/// <param name="symbolImages">Optional per-class graphic symbols; pass null to show text-only trees.</param>
		public BodyActuatorSelectionForm(IClassDefinition rootClassDefinition, StandardType projectStd, PIDSymbolImages symbolImages = null)
		{
			// Removing before adding keeps exactly one subscription on this static event; Dispose
			// removes it again so the event no longer calls into a disposed form.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			m_rootClassDefinition = rootClassDefinition;
			m_prjStdType = projectStd;

			// Controls must exist before skin colors and localized texts are applied to them.
			InitializeComponent();
			SkinColorHelper.ApplySkinColors(this);
			Localize();

			// Must run before the trees are populated, because AppendClassNode reads the image
			// list and key map to pick each node's icon.
			InitializeSymbolImages(symbolImages);
			// The preview column is dropped when there are no symbol images or none of them is a
			// control-valve preview; UpdatePreview still runs and simply yields no image.
			if (m_symbolImages == null || !m_symbolImages.HasControlValvePreviews)
			{
				HidePreviewColumn();
			}

			PopulateBodyTreeView();
			PopulateActuatorTreeView();
			// Runs after population because a node is known to be a folder only once its children
			// have been appended.
			HideFolderNodeIcons(m_bodyTreeList);
			HideFolderNodeIcons(m_actuatorTreeList);

			// Shows the preview for whatever selection the initial focus produced.
			UpdatePreview();
		}

		/// <summary>
		/// The body class the user selected.
		/// </summary>
		public IClassDefinition SelectedBodyClass
		{
			get
			{
				return m_selectedBodyClassDefinition;
			}
		}

		/// <summary>
		/// The actuator class the user selected.
		/// </summary>
		public IClassDefinition SelectedActuatorClass
		{
			get
			{
				return m_selectedActuatorClassDefinition;
			}
		}

		#endregion


		#region -- Localization --

		private void Localize()
		{
			Text = PlantToolsResources.BodyActuatorForm_Title;
			m_selectBodyLbl.Text = PlantToolsResources.BodyActuatorForm_SelectBody;
			m_selectActuatorLbl.Text = PlantToolsResources.BodyActuatorForm_SelectActuator;
			m_okBtn.Text = PlantToolsResources.OK;
			m_cancelBtn.Text = PlantToolsResources.Cancel;
		}

		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		#endregion


		#region -- UI helpers --

		private void UpdateButtons()
		{
			m_okBtn.Enabled = (m_selectedBodyClassDefinition != null) && (m_selectedActuatorClassDefinition != null);
		}

		/// <summary>
		/// Turns the focused node's caption bold (manually, so the tree's focus highlight is not needed).
		/// </summary>
		private void OnTreeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			// Shared by both trees, so the sender decides which tree's focused node is compared.
			TreeList tree = sender as TreeList;
			if (tree == null) return;
			if (e.Node == null) return;

			// Bold marks the focused row because the designer turns the focus rectangle off in
			// both trees.
			if (e.Node == tree.FocusedNode)
			{
				e.Appearance.FontStyleDelta = FontStyle.Bold;
			}
		}

		private TreeListNode AppendClassNode(TreeList tree, TreeListNode parent, IClassDefinition clsDef)
		{
			// The single cell shows the localized name, while Tag carries the class definition
			// that the focus handlers and ExploreTreeNode cast back.
			TreeListNode node = tree.AppendNode(new object[] { clsDef.LocalizedDisplayName }, parent);
			node.Tag = clsDef;
			SetNodeImage(node, clsDef);
			return node;
		}

		private void PopulateBodyTreeView()
		{
			// Walks the fixed path EngineeringItems, InLineAssets, HandValves; if any level is
			// missing, the tree stops at the last level found and no node is pre-focused.
			IClassDefinition engineeringItemsClassDefinition = m_rootClassDefinition.GetDerivedClassDefinition("EngineeringItems");
			TreeListNode selectedNode = null;

			if (engineeringItemsClassDefinition != null)
			{
				TreeListNode engineeringItemsNode = AppendClassNode(m_bodyTreeList, null, engineeringItemsClassDefinition);

				IClassDefinition inLineAssetsClassDefinition = engineeringItemsClassDefinition.GetDerivedClassDefinition("InLineAssets");
				if (inLineAssetsClassDefinition != null)
				{
					TreeListNode inLineAssetsNode = AppendClassNode(m_bodyTreeList, engineeringItemsNode, inLineAssetsClassDefinition);

					IClassDefinition handValvesClassDefinition = inLineAssetsClassDefinition.GetDerivedClassDefinition("HandValves");
					if (handValvesClassDefinition != null)
					{
						TreeListNode handValvesNode = AppendClassNode(m_bodyTreeList, inLineAssetsNode, handValvesClassDefinition);

						// Only these direct subclasses are filtered by standard; each accepted one
						// brings its whole subtree through ExploreTreeNode.
						IEnumerable<IClassDefinition> handValvesDerivedClasses = handValvesClassDefinition.GetDerivedClasses();
						foreach (IClassDefinition currentClassDefinition in handValvesDerivedClasses)
						{
							if (currentClassDefinition.IsStandardSupported(m_prjStdType))
							{
								TreeListNode currentNode = AppendClassNode(m_bodyTreeList, handValvesNode, currentClassDefinition);
								ExploreTreeNode(currentNode);
							}
						}

						// Pre-focuses the first supported hand-valve class; if that class has
						// subclasses it is a folder, and the body selection stays null.
						if (handValvesNode.Nodes.Count > 0)
						{
							selectedNode = handValvesNode.Nodes[0];
						}
					}
				}
			}

			// Expanding everything leaves every class visible without manual expansion.
			m_bodyTreeList.ExpandAll();
			if (selectedNode != null)
			{
				m_bodyTreeList.FocusedNode = selectedNode;
			}
		}

		private void PopulateActuatorTreeView()
		{
			TreeListNode selectedNode = null;

			// Same pattern as the body tree, along the path NonEngineeringItems, Actuators.
			IClassDefinition nonEngineeringItemsClassDefinition = m_rootClassDefinition.GetDerivedClassDefinition("NonEngineeringItems");
			if (nonEngineeringItemsClassDefinition != null)
			{
				TreeListNode nonEngineeringItemsNode = AppendClassNode(m_actuatorTreeList, null, nonEngineeringItemsClassDefinition);

				IClassDefinition actuatorsClassDefinition = nonEngineeringItemsClassDefinition.GetDerivedClassDefinition("Actuators");
				if (actuatorsClassDefinition != null)
				{
					TreeListNode actuatorsNode = AppendClassNode(m_actuatorTreeList, nonEngineeringItemsNode, actuatorsClassDefinition);

					IEnumerable<IClassDefinition> actuatorsDerivedClasses = actuatorsClassDefinition.GetDerivedClasses();
					foreach (IClassDefinition currentClassDefinition in actuatorsDerivedClasses)
					{
						if (currentClassDefinition.IsStandardSupported(m_prjStdType))
						{
							TreeListNode currentNode = AppendClassNode(m_actuatorTreeList, actuatorsNode, currentClassDefinition);
							ExploreTreeNode(currentNode);
						}
					}

					if (actuatorsNode.Nodes.Count > 0)
					{
						selectedNode = actuatorsNode.Nodes[0];
					}
				}
			}

			m_actuatorTreeList.ExpandAll();
			if (selectedNode != null)
			{
				m_actuatorTreeList.FocusedNode = selectedNode;
			}
		}

		#endregion


		#region -- Symbol image handling --

		/// <summary>
		/// Resamples a symbol image to a square icon of the given pixel size on the given background (transparent when
		/// none), re-coloring it with tint when one is given.
		/// </summary>
		private static Bitmap CreateNodeIcon(Image source, int size, Color? tint, Color? background)
		{
			// 32-bit ARGB keeps the transparency that the 32-bit image list and the transparent
			// clear rely on.
			Bitmap icon = new Bitmap(size, size, PixelFormat.Format32bppArgb);
			using (Graphics graphics = Graphics.FromImage(icon))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = SmoothingMode.HighQuality;
				graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				graphics.CompositingQuality = CompositingQuality.HighQuality;

				// In the dark theme the icon gets the window color behind it; otherwise the area
				// around the lines stays transparent.
				graphics.Clear(background ?? Color.Transparent);
				Rectangle iconBounds = new Rectangle(0, 0, size, size);

				// The source is drawn into the full square, so a non-square symbol is stretched to
				// size by size.
				if (tint.HasValue)
				{
					using (ImageAttributes imageAttributes = new ImageAttributes())
					{
						imageAttributes.SetColorMatrix(BuildTintColorMatrix(tint.Value));
						graphics.DrawImage(source, iconBounds, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, imageAttributes);
					}
				}
				else
				{
					graphics.DrawImage(source, iconBounds);
				}
			}
			return icon;
		}

		/// <summary>
		/// Builds a color matrix that re-colors an image to a single color while keeping (and boosting) its alpha channel.
		/// </summary>
		private static ColorMatrix BuildTintColorMatrix(Color color)
		{
			// Channels scaled to 0..1 so they can sit in the matrix's translation row.
			float r = color.R / 255f;
			float g = color.G / 255f;
			float b = color.B / 255f;
			// The zero rows drop every source color, the fourth row multiplies alpha by the boost,
			// and the last row adds the tint, so each pixel becomes the tint color. For example,
			// alpha 0.2 becomes 0.6, and 0.5 becomes 1.5, which is clamped to 1.
			return new ColorMatrix(new[]
			{
				new[] { 0f, 0f, 0f, 0f, 0f },
				new[] { 0f, 0f, 0f, 0f, 0f },
				new[] { 0f, 0f, 0f, 0f, 0f },
				new[] { 0f, 0f, 0f, DarkThemeAlphaBoost, 0f },
				new[] { r, g, b, 0f, 1f }
			});
		}

		/// <summary>
		/// Resolves the dark skin's window background and foreground colors. Returns false for a light skin or on any
		/// failure, in which case icons are left untinted.
		/// </summary>
		private static bool TryGetDarkThemeColors(out Color background, out Color foreground)
		{
			background = Color.Empty;
			foreground = Color.Empty;
			try
			{
				// Reads the skin of the application's default look-and-feel.
				Skin skin = CommonSkins.GetSkin(UserLookAndFeel.Default);
				if (skin == null) return false;

				Color windowColor = skin.TranslateColor(SystemColors.Window);
				// Weighted luminance using 0.299, 0.587 and 0.114: a window of (32,32,32) gives 32
				// and counts as dark, while (240,240,240) gives 240 and counts as light.
				double brightness = windowColor.R * 0.299d + windowColor.G * 0.587d + windowColor.B * 0.114d;
				if (brightness >= 128d) return false; // already a light theme; keep black lines

				background = windowColor;
				// The window text color becomes the tint, so symbol lines match text on the dark
				// background.
				foreground = skin.TranslateColor(SystemColors.WindowText);
				return true;
			}
			catch (Exception resolveException)
			{
				Log.Warn("[TryGetDarkThemeColors] - could not resolve theme; using untinted icons", resolveException);
				return false;
			}
		}

		/// <summary>
		/// Fully transparent placeholder used for folder nodes and for leaves without a matching
		/// symbol.
		/// </summary>
		private static Bitmap CreateBlankIcon(int size)
		{
			Bitmap blank = new Bitmap(size, size, PixelFormat.Format32bppArgb);
			using (Graphics graphics = Graphics.FromImage(blank))
			{
				graphics.Clear(Color.Transparent);
			}
			return blank;
		}

		/// <summary>
		/// Builds the shared image list of 20 px per-class icons (one tinted icon per unique class + style, plus a blank
		/// at index 0) and exposes it to both tree lists. Leaves with a symbol get its icon; folder nodes and unmatched
		/// leaves keep the blank. A no-op when no symbol images were supplied.
		/// </summary>
		private void InitializeSymbolImages(PIDSymbolImages symbolImages)
		{
			try
			{
				// Stored before the early return, so previews can still be built when no tree
				// icons are.
				m_symbolImages = symbolImages;
				// Returning here leaves m_symbolImageList null, which makes SetNodeImage and
				// HideFolderNodeIcons do nothing, so the trees show text only.
				if (symbolImages == null || !symbolImages.HasSymbolImages) return;

				m_symbolImageList = new ImageList
				{
					ImageSize = new Size(NodeIconSize, NodeIconSize),
					ColorDepth = ColorDepth.Depth32Bit
				};
				m_symbolImageList.Images.Add(CreateBlankIcon(NodeIconSize));
				// The list is new, so the blank always lands at index 0.
				m_blankImageIndex = m_symbolImageList.Images.Count - 1;

				Color background, foreground;
				// The theme is resolved once for all icons; a later skin change does not re-tint
				// them.
				bool useDarkTheme = TryGetDarkThemeColors(out background, out foreground);
				Color? tint = useDarkTheme ? (Color?)foreground : null;
				Color? background2 = useDarkTheme ? (Color?)background : null;

				foreach (PIDSymbolImage symbolImage in symbolImages.SymbolImages)
				{
					if (symbolImage == null) continue;
					// Entries without a class, a style or image data cannot be keyed or drawn and
					// are skipped.
					if (String.IsNullOrEmpty(symbolImage.ClassName) || String.IsNullOrEmpty(symbolImage.StyleName))
						continue;
					if (String.IsNullOrEmpty(symbolImage.ImageData))
						continue;

					string key = MakeImageKey(symbolImage.ClassName, symbolImage.StyleName);
					// When two entries share a class and style, the first decoded one wins.
					if (m_imageIndexByKey.ContainsKey(key))
						continue; // duplicate card for the same class + style; keep the first

					// A per-entry try means one bad Base64 string or image is logged and skipped,
					// and that class falls back to the blank icon.
					try
					{
						byte[] raw = Convert.FromBase64String(symbolImage.ImageData);
						using (MemoryStream stream = new MemoryStream(raw))
						using (Image image = Image.FromStream(stream))
						{
							// The decoded image is disposed when the using block ends; the
							// resampled copy now belongs to the image list.
							Bitmap icon = CreateNodeIcon(image, NodeIconSize, tint, background2);
							m_symbolImageList.Images.Add(icon);
							m_imageIndexByKey[key] = m_symbolImageList.Images.Count - 1;
						}
					}
					catch (Exception decodeException)
					{
						Log.Error("[InitializeSymbolImages] - failed to decode image for <" + symbolImage.ClassName + ">/<" + symbolImage.StyleName + ">", decodeException);
					}
				}

				// The list is attached only if at least one icon decoded; otherwise the nodes keep
				// their indexes but no images are shown.
				if (m_imageIndexByKey.Count > 0)
				{
					m_bodyTreeList.SelectImageList = m_symbolImageList;
					m_actuatorTreeList.SelectImageList = m_symbolImageList;
					m_bodyTreeList.OptionsView.RowImagesShowMode = RowImagesShowMode.InCell;
					m_actuatorTreeList.OptionsView.RowImagesShowMode = RowImagesShowMode.InCell;
				}
			}
			catch (Exception ex)
			{
				Log.Error("[InitializeSymbolImages] - caught away exception", ex);
			}
		}

		private void SetNodeImage(TreeListNode node, IClassDefinition clsDef)
		{
			if (node == null) return;
			if (clsDef == null) return;
			if (m_symbolImageList == null) return;

			int imageIndex;
			// The class's Name and GraphicalStyleName must equal a symbol's ClassName and
			// StyleName to match; an empty part yields a null key and the blank icon.
			string key = MakeImageKey(clsDef.Name, clsDef.GraphicalStyleName);
			if (String.IsNullOrEmpty(key) || !m_imageIndexByKey.TryGetValue(key, out imageIndex))
			{
				imageIndex = m_blankImageIndex;
			}

			// The same index for both states keeps the icon unchanged when the node gains focus.
			node.ImageIndex = imageIndex;
			node.SelectImageIndex = imageIndex;
		}

		private static string MakeImageKey(string className, string styleName)
		{
			if (String.IsNullOrEmpty(className) || String.IsNullOrEmpty(styleName)) return null;
			// The separator keeps different pairs apart: ("AB","C") and ("A","BC") give different
			// keys.
			return className + "\0" + styleName;
		}

		/// <summary>
		/// Hides the icon on every folder (non-leaf) node, keeping the icon only on leaves that got one.
		/// </summary>
		private void HideFolderNodeIcons(TreeList tree)
		{
			if (m_symbolImageList == null) return;
			if (tree == null) return;

			foreach (TreeListNode node in EnumerateNodes(tree.Nodes))
			{
				// Any node with children counts as a folder; -1 shows no image.
				if (node.Nodes.Count > 0)
				{
					node.ImageIndex = -1;
					node.SelectImageIndex = -1;
				}
			}
		}

		/// <summary>
		/// Yields nodes lazily in depth-first pre-order; recursion depth equals the tree depth.
		/// </summary>
		private static IEnumerable<TreeListNode> EnumerateNodes(TreeListNodes nodes)
		{
			foreach (TreeListNode node in nodes)
			{
				yield return node;
				foreach (TreeListNode child in EnumerateNodes(node.Nodes))
				{
					yield return child;
				}
			}
		}

		#endregion


		#region -- Preview --

		/// <summary>
		/// Rebuilds the combined control-valve preview for the current body/actuator selection and disposes the
		/// previously shown image. No-op when there is no preview control.
		/// </summary>
		private void UpdatePreview()
		{
			if (m_previewPictureEdit == null) return;

			// The old image is captured before it is replaced and disposed afterwards, so the
			// control never shows a disposed image.
			Image oldImage = m_previewPictureEdit.Image;
			m_previewPictureEdit.Image = BuildCombinedPreview();

			if (oldImage != null)
			{
				oldImage.Dispose();
			}
		}

		/// <summary>
		/// Builds the combined control-valve preview bitmap for the current selection, falling back from the
		/// body + actuator pair, to the body alone, to the actuator alone. The image is re-colored for the dark theme.
		/// Null when nothing matches.
		/// </summary>
		private Image BuildCombinedPreview()
		{
			if (m_symbolImages == null) return null;

			string bodyName = m_selectedBodyClassDefinition?.Name;
			string actuatorName = m_selectedActuatorClassDefinition?.Name;
			if (String.IsNullOrEmpty(bodyName) && String.IsNullOrEmpty(actuatorName)) return null;

			// Tries the exact pair first, then the body alone, then the actuator alone; with only
			// a body selected, the first two calls both get a null actuator name.
			PIDControlValvePreview preview = m_symbolImages.GetControlValvePreview(bodyName, actuatorName)
				?? m_symbolImages.GetControlValvePreview(bodyName, null)
				?? m_symbolImages.GetControlValvePreview(null, actuatorName);
			if (String.IsNullOrEmpty(preview?.ImageData)) return null;

			try
			{
				byte[] raw = Convert.FromBase64String(preview.ImageData);
				using (MemoryStream stream = new MemoryStream(raw))
				using (Image image = Image.FromStream(stream))
				{
					Color background, foreground;
					bool useDarkTheme = TryGetDarkThemeColors(out background, out foreground);
					Color? tint = useDarkTheme ? (Color?)foreground : null;

					// The output is a square with the source width as its side, so a 120×80
					// preview becomes 120×120; its background is transparent, and it is tinted
					// only in the dark theme.
					return CreateNodeIcon(image, image.Width, tint, null);
				}
			}
			catch (Exception ex)
			{
				Log.Warn("[BuildCombinedPreview] - failed to decode preview for <" + bodyName + ">/<" + actuatorName + ">", ex);
				return null;
			}
		}

		/// <summary>
		/// Hides the combined control-valve preview column (its label and picture) and shrinks the form, used when no
		/// control-valve preview is available for the project/class.
		/// </summary>
		private void HidePreviewColumn()
		{
			m_previewLbl.Visible = false;
			m_previewPictureEdit.Visible = false;

			// Column 2 is the preview column, fixed at 210 px in the designer; an absolute width
			// of 0 collapses it.
			if (m_mainTableLayoutPanel.ColumnStyles.Count > 2)
			{
				m_mainTableLayoutPanel.ColumnStyles[2].SizeType = SizeType.Absolute;
				m_mainTableLayoutPanel.ColumnStyles[2].Width = (float)0;
			}

			// Shrinks the form by the same 210 px that the collapsed column took up.
			this.Width = this.Width - 210;
		}

		#endregion


		#region -- Event handlers --


		/// <summary>
		/// Recursively appends every subclass with no standard filter; node.Tag must hold an
		/// IClassDefinition, which AppendClassNode guarantees.
		/// </summary>
		private void ExploreTreeNode(TreeListNode node)
		{
			//For each child of the current node...
			IEnumerable<IClassDefinition> currentDerivedClasses = ((IClassDefinition)node.Tag).GetDerivedClasses();
			foreach (IClassDefinition currentClassDefinition in currentDerivedClasses)
			{
				TreeListNode currentNode = AppendClassNode(node.TreeList, node, currentClassDefinition);
				ExploreTreeNode(currentNode);
			}
		}

		private void OnBodyTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			// A folder node clears the selection, so only leaf classes can ever be confirmed with
			// OK.
			TreeListNode focusedNode = m_bodyTreeList.FocusedNode;
			if (focusedNode != null && focusedNode.Nodes.Count == 0)
			{
				m_selectedBodyClassDefinition = (IClassDefinition)focusedNode.Tag;
			}
			else
			{
				m_selectedBodyClassDefinition = null;
			}
			UpdateButtons();
			UpdatePreview();
		}

		private void OnActuatorTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			// Same leaf-only rule as the body tree.
			TreeListNode focusedNode = m_actuatorTreeList.FocusedNode;
			if (focusedNode != null && focusedNode.Nodes.Count == 0)
			{
				m_selectedActuatorClassDefinition = (IClassDefinition)focusedNode.Tag;
			}
			else
			{
				m_selectedActuatorClassDefinition = null;
			}
			UpdateButtons();
			UpdatePreview();
		}

		private void OnCancelBtn_Click(object sender, EventArgs e)
		{
			// Clearing both selections makes callers read null after a cancel.
			this.DialogResult = DialogResult.Cancel;
			m_selectedBodyClassDefinition = null;
			m_selectedActuatorClassDefinition = null;
			this.Close();
		}

		private void OnOkBtn_Click(object sender, EventArgs e)
		{
			// Repeats the rule behind UpdateButtons, so OK cannot close the dialog with an
			// incomplete pair.
			if ((m_selectedBodyClassDefinition == null) || (m_selectedActuatorClassDefinition == null))
			{
				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void OnBodyActuatorSelectionForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void OnBodyActuatorSelectionForm_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			ShowHelp();
		}

		private void ShowHelp()
		{
			// The help source is first given to the built-in viewer, then to the shell; if both
			// fail, the request is silently ignored.
			string helpUrl = PlantToolsResources.PDMBodyActuatorSelectionForm_HelpSource;
			try
			{
				PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpUrl);
			}
			catch (Exception)
			{
				try
				{
					System.Diagnostics.Process.Start(helpUrl);
				}
				catch (Exception)
				{
					// Help is unavailable; nothing actionable for the user here.
				}
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// Detaches the static language event so the form is no longer referenced or called
			// after disposal.
			if( disposing )
			{
				PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out a three-column table (body tree, actuator tree, 210 px preview) with a label
		/// row, a tree row, a spacer and a button row spanning all columns; Escape maps to the
		/// Cancel button.
		/// </summary>
		private void InitializeComponent() {
			this.m_mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.m_okBtn = new DevExpress.XtraEditors.SimpleButton();
			this.m_cancelBtn = new DevExpress.XtraEditors.SimpleButton();
			this.m_selectBodyLbl = new DevExpress.XtraEditors.LabelControl();
			this.m_selectActuatorLbl = new DevExpress.XtraEditors.LabelControl();
			this.m_previewLbl = new DevExpress.XtraEditors.LabelControl();
			this.m_bodyTreeList = new DevExpress.XtraTreeList.TreeList();
			this.m_bodyColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.m_actuatorTreeList = new DevExpress.XtraTreeList.TreeList();
			this.m_actuatorColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.m_previewPictureEdit = new DevExpress.XtraEditors.PictureEdit();
			this.m_mainTableLayoutPanel.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_bodyTreeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_actuatorTreeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_previewPictureEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// m_mainTableLayoutPanel
			// 
			this.m_mainTableLayoutPanel.ColumnCount = 3;
			this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 210F));
			this.m_mainTableLayoutPanel.Controls.Add(this.tableLayoutPanel2, 0, 3);
			this.m_mainTableLayoutPanel.Controls.Add(this.m_selectBodyLbl, 0, 0);
			this.m_mainTableLayoutPanel.Controls.Add(this.m_selectActuatorLbl, 1, 0);
			this.m_mainTableLayoutPanel.Controls.Add(this.m_previewLbl, 2, 0);
			this.m_mainTableLayoutPanel.Controls.Add(this.m_bodyTreeList, 0, 1);
			this.m_mainTableLayoutPanel.Controls.Add(this.m_actuatorTreeList, 1, 1);
			this.m_mainTableLayoutPanel.Controls.Add(this.m_previewPictureEdit, 2, 1);
			this.m_mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
			this.m_mainTableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
			this.m_mainTableLayoutPanel.RowCount = 4;
			this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_mainTableLayoutPanel.Size = new System.Drawing.Size(679, 381);
			this.m_mainTableLayoutPanel.TabIndex = 0;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel2.ColumnCount = 3;
			this.m_mainTableLayoutPanel.SetColumnSpan(this.tableLayoutPanel2, 3);
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.m_okBtn, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.m_cancelBtn, 2, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(10, 341);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(659, 30);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// m_okBtn
			// 
			this.m_okBtn.AutoSize = false;
			this.m_okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_okBtn.Location = new System.Drawing.Point(450, 3);
			this.m_okBtn.MinimumSize = new System.Drawing.Size(100, 24);
			this.m_okBtn.Name = "m_okBtn";
			this.m_okBtn.Size = new System.Drawing.Size(100, 24);
			this.m_okBtn.TabIndex = 0;
			this.m_okBtn.Text = "OK";
			this.m_okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
			// 
			// m_cancelBtn
			// 
			this.m_cancelBtn.AutoSize = false;
			this.m_cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cancelBtn.Location = new System.Drawing.Point(556, 3);
			this.m_cancelBtn.MinimumSize = new System.Drawing.Size(100, 24);
			this.m_cancelBtn.Name = "m_cancelBtn";
			this.m_cancelBtn.Size = new System.Drawing.Size(100, 24);
			this.m_cancelBtn.TabIndex = 1;
			this.m_cancelBtn.Text = "Cancel";
			this.m_cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
			// 
			// m_selectBodyLbl
			// 
			this.m_selectBodyLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_selectBodyLbl.Location = new System.Drawing.Point(13, 10);
			this.m_selectBodyLbl.Margin = new System.Windows.Forms.Padding(3);
			this.m_selectBodyLbl.Name = "m_selectBodyLbl";
			this.m_selectBodyLbl.Size = new System.Drawing.Size(223, 13);
			this.m_selectBodyLbl.TabIndex = 1;
			this.m_selectBodyLbl.Text = "Select body:";
			// 
			// m_selectActuatorLbl
			// 
			this.m_selectActuatorLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_selectActuatorLbl.Location = new System.Drawing.Point(242, 10);
			this.m_selectActuatorLbl.Margin = new System.Windows.Forms.Padding(3);
			this.m_selectActuatorLbl.Name = "m_selectActuatorLbl";
			this.m_selectActuatorLbl.Size = new System.Drawing.Size(223, 13);
			this.m_selectActuatorLbl.TabIndex = 2;
			this.m_selectActuatorLbl.Text = "Select actuator:";
			// 
			// m_previewLbl
			// 
			this.m_previewLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_previewLbl.Location = new System.Drawing.Point(471, 10);
			this.m_previewLbl.Margin = new System.Windows.Forms.Padding(3);
			this.m_previewLbl.Name = "m_previewLbl";
			this.m_previewLbl.Size = new System.Drawing.Size(204, 13);
			this.m_previewLbl.TabIndex = 5;
			this.m_previewLbl.Text = "Preview:";
			// 
			// m_bodyTreeList
			// 
			this.m_bodyTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.m_bodyColumn});
			this.m_bodyTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_bodyTreeList.Location = new System.Drawing.Point(13, 26);
			this.m_bodyTreeList.Name = "m_bodyTreeList";
			this.m_bodyTreeList.OptionsBehavior.Editable = false;
			this.m_bodyTreeList.OptionsMenu.EnableColumnMenu = false;
			this.m_bodyTreeList.OptionsMenu.EnableFooterMenu = false;
			this.m_bodyTreeList.OptionsMenu.ShowExpandCollapseItems = false;
			this.m_bodyTreeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
			this.m_bodyTreeList.OptionsView.ShowColumns = false;
			this.m_bodyTreeList.OptionsView.ShowHorzLines = false;
			this.m_bodyTreeList.OptionsView.ShowIndicator = false;
			this.m_bodyTreeList.OptionsView.ShowVertLines = false;
			this.m_bodyTreeList.Size = new System.Drawing.Size(223, 302);
			this.m_bodyTreeList.TabIndex = 3;
			this.m_bodyTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnBodyTreeList_FocusedNodeChanged);
			this.m_bodyTreeList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.OnTreeList_NodeCellStyle);
			// 
			// m_bodyColumn
			// 
			this.m_bodyColumn.Caption = "Body";
			this.m_bodyColumn.FieldName = "Body";
			this.m_bodyColumn.Name = "m_bodyColumn";
			this.m_bodyColumn.Visible = true;
			this.m_bodyColumn.VisibleIndex = 0;
			// 
			// m_actuatorTreeList
			// 
			this.m_actuatorTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.m_actuatorColumn});
			this.m_actuatorTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_actuatorTreeList.Location = new System.Drawing.Point(242, 26);
			this.m_actuatorTreeList.Name = "m_actuatorTreeList";
			this.m_actuatorTreeList.OptionsBehavior.Editable = false;
			this.m_actuatorTreeList.OptionsMenu.EnableColumnMenu = false;
			this.m_actuatorTreeList.OptionsMenu.EnableFooterMenu = false;
			this.m_actuatorTreeList.OptionsMenu.ShowExpandCollapseItems = false;
			this.m_actuatorTreeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
			this.m_actuatorTreeList.OptionsView.ShowColumns = false;
			this.m_actuatorTreeList.OptionsView.ShowHorzLines = false;
			this.m_actuatorTreeList.OptionsView.ShowIndicator = false;
			this.m_actuatorTreeList.OptionsView.ShowVertLines = false;
			this.m_actuatorTreeList.Size = new System.Drawing.Size(223, 302);
			this.m_actuatorTreeList.TabIndex = 4;
			this.m_actuatorTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnActuatorTreeList_FocusedNodeChanged);
			this.m_actuatorTreeList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.OnTreeList_NodeCellStyle);
			// 
			// m_actuatorColumn
			// 
			this.m_actuatorColumn.Caption = "Actuator";
			this.m_actuatorColumn.FieldName = "Actuator";
			this.m_actuatorColumn.Name = "m_actuatorColumn";
			this.m_actuatorColumn.Visible = true;
			this.m_actuatorColumn.VisibleIndex = 0;
			// 
			// m_previewPictureEdit
			// 
			this.m_previewPictureEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_previewPictureEdit.Location = new System.Drawing.Point(471, 26);
			this.m_previewPictureEdit.Name = "m_previewPictureEdit";
			this.m_previewPictureEdit.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.m_previewPictureEdit.Properties.Appearance.Options.UseBackColor = true;
			this.m_previewPictureEdit.Properties.AllowFocused = false;
			this.m_previewPictureEdit.Properties.ReadOnly = true;
			this.m_previewPictureEdit.Properties.ShowMenu = false;
			this.m_previewPictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
			this.m_previewPictureEdit.Size = new System.Drawing.Size(204, 302);
			this.m_previewPictureEdit.TabIndex = 6;
			this.m_previewPictureEdit.TabStop = false;
			// 
			// BodyActuatorSelectionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_cancelBtn;
			this.ClientSize = new System.Drawing.Size(679, 381);
			this.Controls.Add(this.m_mainTableLayoutPanel);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(620, 400);
			this.Name = "BodyActuatorSelectionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Control Valve";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnBodyActuatorSelectionForm_HelpRequested);
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnBodyActuatorSelectionForm_HelpButtonClicked);
			this.m_mainTableLayoutPanel.ResumeLayout(false);
			this.m_mainTableLayoutPanel.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_bodyTreeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_actuatorTreeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_previewPictureEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Designer-created controls; HidePreviewColumn and UpdatePreview rely on
		/// m_mainTableLayoutPanel, m_previewLbl and m_previewPictureEdit existing.
		/// </summary>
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
	}
}
