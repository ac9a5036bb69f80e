/*
 * Shows a dialog where the user picks a class from the project's class hierarchy and creates the
 * chosen number of not placed objects of that class, either standalone or under an owner object.
 * When an owner is given, the constructor collects the relationship types the owner's class can
 * own. CanDisplayClass then uses them to filter the tree that PopulateTreeView builds. Each node
 * carries its class definition in Tag and, when the project has symbol images, an icon decoded
 * from base64 data and recolored for dark skins. Selecting a leaf enables the add buttons, and
 * every add path goes through AddObjectInternal to NPOUtils. The "jump to new object" choice is
 * written to the settings whenever it changes and again on closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraExport;
using System.Diagnostics;
using Microsoft.Win32;

using Swp;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

using FenroNor.PlantToolsCommon.HelpViewer;

using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.SymbolImage;
using FenroNor.PlantDataManagerCommon;
using FenroNor.DevExpressUtils;

namespace FenroNor.PlantDataManager
{
	/// <summary>
	/// This class represents the form for not placed object addition
	/// </summary>
	internal class AddNotPlacedObjectForm : XtraFormWithHelpButton
	{
		/// <summary>
		/// Root of the class hierarchy; its derived classes become the top-level tree nodes.
		/// </summary>
		private readonly IClassDefinition _rootClassDefinition;
		private readonly bool _isGraphicalObject;

		/// <summary>
		/// Set only while a leaf node is selected and null otherwise, which also drives whether the
		/// add buttons are enabled.
		/// </summary>
		private IClassDefinition _selectedClassDefinition;
		private readonly ProjectPartManager _prjPartMng;
		private readonly PlantObjectId _ownerId;
		private readonly IClassDefinition _ownerClassDefinition;
		/// <summary>
		/// Stays null when the owner id is invalid; CanDisplayClass treats null as "no owner
		/// restriction".
		/// </summary>
		private readonly List<ACPRelationshipType> _supporttedRelTypes;

		private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

		#region Tree view icons

		/// <summary>
		/// Size (in pixels) of the icon drawn next to each class node in the tree view.
		/// </summary>
		private const int NodeIconSize = 20;

		/// <summary>
		/// Image list filled once per form instance from the project's given PIDSymbolImages.
		/// Indices are stored per-node via <see cref="TreeListNode.ImageIndex"/> and
		/// <see cref="TreeListNode.SelectImageIndex"/>.
		/// </summary>
		private ImageList _classImageList;

		/// <summary>Lookup keys built by <see cref="MakeImageKey"/> from class name and style name → index in <see cref="_classImageList"/>.</summary>
		private readonly Dictionary<string, int> _imageIndexByKey = new Dictionary<string, int>();

		/// <summary>Index of an empty (transparent) 20x20 image used as placeholder for nodes without an icon.</summary>
		private int _blankImageIndex = -1;

		#endregion

		/// <summary>
		/// Creates a new form to add not placed objects
		/// </summary>
		/// <param name="prjPartMng">Active project part</param>
		/// <param name="ownerId">Owner of new objects</param>
		/// <param name="isGraphicalObject">If the new objects are graphical ones</param>
		public AddNotPlacedObjectForm(ProjectPartManager prjPartMng, PlantObjectId ownerId, bool isGraphicalObject)
		{
			// Removing the handler before adding it keeps exactly one subscription to this static
			// event; Dispose removes it again.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			_prjPartMng = prjPartMng;
			_rootClassDefinition = _prjPartMng.Database.GetRootClassDefinition();
			_ownerId = ownerId;
			_isGraphicalObject = isGraphicalObject;
			// With a valid owner, every relationship type whose Owner the owner's class is a kind
			// of is kept, to decide later which classes may be owned.
			if (_ownerId.IsValid)
			{
				_supporttedRelTypes = new List<ACPRelationshipType>();
				string ownerClassName = _prjPartMng.Database.GetObjectClassName(_ownerId);
				_ownerClassDefinition = _prjPartMng.Database.GetClassDefinition(ownerClassName);
				foreach (ACPRelationshipType relType in _prjPartMng.Database.ACPDatabase.RelationshipTypes.RelationshipTypes)
				{
					if (_ownerClassDefinition.IsKindOf(relType.Owner))
					{
						_supporttedRelTypes.Add(relType);
					}
				}
			}

			// The designer controls must exist before the counter, texts, checkbox and tree are
			// touched below.
			InitializeComponent();

			// Raises the designer's maximum of 99999 to int.MaxValue; the minimum of 1 set in
			// InitializeComponent stays.
			_speCounter.Properties.MaxValue = int.MaxValue;

			Localize();

			PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
			PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
			SetCurrentSkin();

			// CheckedChanged is already wired at this point, but its handler saves only when the
			// value differs from the setting just read, so this assignment saves nothing.
			_chbJumpToNewObject.Checked = Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects;

			// Must run before PopulateTreeView, because SetNodeImage does nothing while
			// _classImageList is still null.
			InitializeClassImages();
			PopulateTreeView();

			// The owner row is visible only when new objects get an owner.
			_tlpOwner.Visible = _ownerId.IsValid;
			if (_ownerId.IsValid)
			{
				_lblOwnerName.Text = PlantObjectNameGenerator.GenerateName(_ownerId, prjPartMng.Database, prjPartMng.ChangesManager, true);
			}
		}

		public IClassDefinition SelectedClass => _selectedClassDefinition;
		/// <summary>
		/// Spin editor value, at least 1, passed as the object count to NPOUtils.
		/// </summary>
		public decimal Count => _speCounter.Value;
		public bool JumpToNewlyCreatedObjects => _chbJumpToNewObject.Checked;

		private void Localize()
		{
			Text = _isGraphicalObject ? Resources.AddNPOForm_Title_G : Resources.AddNPOForm_Title_NG;
			_lbkOwner.Text = Resources.AddNPOForm_Owner;
			_lblSelectClass.Text = Resources.AddNPOForm_SelectClass;
			_lblCounter.Text = Resources.AddNPOForm_Count;
			_chbJumpToNewObject.Text = Resources.AddNPOForm_JumpToNewlyCreatedObjects;
			_btnAdd.Text = Resources.AddNPOForm_Add;
			_btnAddAndClose.Text = Resources.AddNPOForm_AddAndClose;
			_btnClose.Text = Resources.Close;
		}

		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
		{
			SetCurrentSkin();
		}

		private void SetCurrentSkin()
		{
			// An empty preferred skin falls back to the default DevExpress skin.
			if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
			{
				DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
			}
			else
			{
				DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
			}
			Refresh();
		}

		private void PopulateTreeView()
		{
			_tlvClasses.UseOnOffToggle = false;

			// Only top-level nodes are expanded; deeper levels built by ExploreTreeNode stay
			// collapsed.
			IClassDefinition[] clsDefArr = _rootClassDefinition.GetDerivedClasses();
			foreach (IClassDefinition clsDef in clsDefArr)
			{
				if (CanDisplayClass(clsDef))
				{
					TreeListNode nodeNew = _tlvClasses.AppendNode(new object[] { clsDef.LocalizedDisplayName }, null);
					nodeNew.Tag = clsDef;
					SetNodeImage(nodeNew, clsDef);
					ExploreTreeNode(nodeNew);
					nodeNew.Expand();
				}
			}

			// Runs after the whole tree exists, because whether a node has children is only known
			// then. Selecting the first root node leaves no class selected if that node has
			// children, since only leaves count as a selection.
			HideFolderNodeIcons();
			if (_tlvClasses.Nodes.Count > 0)
			{
				_tlvClasses.SelectNode(_tlvClasses.Nodes[0]);
			}
		}

		/// <summary>
		/// Explore tree node children. Subfunction of PopulateTreeView()
		/// </summary>
		/// <param name="node">tree node</param>
		private void ExploreTreeNode(TreeListNode node)
		{
			// Depth-first recursion. Each child is appended only if CanDisplayClass accepts it,
			// and its own children are explored before the next sibling.
			IClassDefinition[] clsDefArr = ((IClassDefinition)node.Tag).GetDerivedClasses();
			foreach (IClassDefinition clsDef in clsDefArr)
			{
				if (CanDisplayClass(clsDef))
				{
					TreeListNode nodeNew = _tlvClasses.AppendNode(new object[] { clsDef.LocalizedDisplayName }, node);
					nodeNew.Tag = clsDef;
					SetNodeImage(nodeNew, clsDef);
					ExploreTreeNode(nodeNew);
				}
			}
		}

		/// <summary>
		/// Alpha multiplier used by the tint matrix, so faint anti-aliased edges become more
		/// opaque: alpha 0.2 becomes 0.6, and 0.5 becomes 1.5, which GDI+ clamps to 1.
		/// </summary>
		private const float DarkThemeAlphaBoost = 3.0f;

		/// <summary>Renders <paramref name="source"/> into a square <paramref name="size"/> px bitmap with
		/// high-quality bicubic interpolation, optionally filling <paramref name="background"/> behind it.
		/// When <paramref name="tint"/> is set, every pixel is recolored to that color while
		/// the source's alpha is kept as mask.</summary>
		private static Bitmap CreateNodeIcon(Image source, int size, Color? tint, Color? background)
		{
			Bitmap bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				// The background is filled before drawing so the icon's transparent areas show the
				// skin background instead of staying transparent.
				g.Clear(background ?? Color.Transparent);
				var rect = new Rectangle(0, 0, size, size);
				if (tint.HasValue)
				{
					using (var attributes = new System.Drawing.Imaging.ImageAttributes())
					{
						// The source rectangle covers the full image in pixels, so the whole
						// symbol is scaled into the square whatever its original size.
						attributes.SetColorMatrix(BuildTintColorMatrix(tint.Value));
						g.DrawImage(source, rect, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
					}
				}
				else
				{
					g.DrawImage(source, rect);
				}
			}
			return bmp;
		}

		/// <summary>5x5 ColorMatrix that replaces the RGB of every pixel with <paramref name="color"/>
		/// while multiplying the alpha channel by <see cref="DarkThemeAlphaBoost"/>.</summary>
		private static System.Drawing.Imaging.ColorMatrix BuildTintColorMatrix(Color color)
		{
			// The matrix zeroes the source RGB and adds the tint through the translation row, so
			// every pixel takes the tint color. For example, tint (255, 128, 0) gives offsets 1,
			// about 0.502 and 0, and a pixel with alpha 0.2 ends up with alpha 0.6.
			float r = color.R / 255f;
			float g = color.G / 255f;
			float b = color.B / 255f;
			return new System.Drawing.Imaging.ColorMatrix(new[]
			{
				new[] { 0f, 0f, 0f, 0f, 0f },
				new[] { 0f, 0f, 0f, 0f, 0f },
				new[] { 0f, 0f, 0f, 0f, 0f },
				new[] { 0f, 0f, 0f, DarkThemeAlphaBoost, 0f },
				new[] { r, g, b, 0f, 1f },
			});
		}

		/// <summary>Returns the current DevExpress skin's window background and foreground colors when the
		/// active skin reads as dark (background luminance below 128). Caller uses them to recolor
		/// every icon (background gets filled, foreground tints the symbol). Returns false in light
		/// themes so icons are passed through unchanged.</summary>
		private static bool TryGetDarkThemeColors(out Color background, out Color foreground)
		{
			background = Color.Empty;
			foreground = Color.Empty;
			try
			{
				DevExpress.Skins.Skin skin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
				if (skin == null)
				{
					return false;
				}
				Color bg = skin.TranslateColor(SystemColors.Window);
				// Weighted luminance on a 0 to 255 scale. A background of (45, 45, 48) gives
				// 13.455 + 26.415 + 5.472 = 45.342, which is below 128 and so dark; a white
				// background gives 255, which is light.
				double luminance = 0.299 * bg.R + 0.587 * bg.G + 0.114 * bg.B;
				if (luminance >= 128.0)
				{
					return false;
				}
				background = bg;
				foreground = skin.TranslateColor(SystemColors.WindowText);
				return true;
			}
			catch (Exception ex)
			{
				// Any failure to read the skin falls back to untinted icons, so building the tree
				// continues.
				Log.Warn("[TryGetDarkThemeColors] - could not resolve theme; using untinted icons", ex);
				return false;
			}
		}

		/// <summary>
		/// Fully transparent bitmap used as the placeholder image for classes that have no matching
		/// symbol.
		/// </summary>
		private static Bitmap CreateBlankIcon(int size)
		{
			Bitmap bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Transparent);
			}
			return bmp;
		}

		private void InitializeClassImages()
		{
			try
			{
				// Without symbol images _classImageList stays null, and SetNodeImage and
				// HideFolderNodeIcons then return at once, leaving the tree without icons.
				PIDSymbolImages images = _prjPartMng?.Database?.PIDSymbolImages;
				if (images == null || !images.HasSymbolImages)
				{
					return;
				}

				_classImageList = new ImageList { ImageSize = new Size(NodeIconSize, NodeIconSize), ColorDepth = ColorDepth.Depth32Bit };
				// The blank icon is added first, so it is always at index 0.
				_classImageList.Images.Add(CreateBlankIcon(NodeIconSize));
				_blankImageIndex = _classImageList.Images.Count - 1;

				// In dark themes, icons are drawn on the skin background and tinted with the skin foreground color.
				// Light themes leave icons untouched.
				bool darkTheme = TryGetDarkThemeColors(out Color darkBackground, out Color darkForeground);
				Color? iconTint = darkTheme ? darkForeground : (Color?)null;
				Color? iconBackground = darkTheme ? darkBackground : (Color?)null;

				foreach (PIDSymbolImage img in images.SymbolImages)
				{
					// Entries that lack a class name, style name or image data are skipped. For a
					// repeated class/style pair only the first entry is used.
					if (img == null || string.IsNullOrEmpty(img.ClassName) || string.IsNullOrEmpty(img.StyleName) || string.IsNullOrEmpty(img.ImageData))
					{
						continue;
					}
					string key = MakeImageKey(img.ClassName, img.StyleName);
					if (_imageIndexByKey.ContainsKey(key))
					{
						continue;
					}
					try
					{
						// The image data is base64-encoded. A decode or image-format failure is
						// logged for that entry only, and the loop carries on with the next one.
						using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(img.ImageData)))
						using (Image fullSize = Image.FromStream(ms))
					{
						_classImageList.Images.Add(CreateNodeIcon(fullSize, NodeIconSize, iconTint, iconBackground));
						_imageIndexByKey[key] = _classImageList.Images.Count - 1;
					}
				}
				catch (Exception imgEx)
				{
					Log.Error($"[InitializeClassImages] - failed to decode image for <{img.ClassName}>/<{img.StyleName}>", imgEx);
				}
			}

				// The image list is attached to the tree only if at least one symbol decoded; with
				// only the blank icon, nodes get indices but no images are shown.
				if (_imageIndexByKey.Count > 0)
				{
					_tlvClasses.SelectImageList = _classImageList;
					_tlvClasses.OptionsView.RowImagesShowMode = RowImagesShowMode.InCell;
				}
			}
			catch (Exception ex)
			{
				// Any other failure is logged and the dialog opens without icons.
				Log.Error("[InitializeClassImages] - caught away exception", ex);
			}
		}

		/// <summary>
		/// Sets the image index of the given tree node based on class definition's class name and graphical style name.
		/// </summary>
		private void SetNodeImage(TreeListNode node, IClassDefinition clsDef)
		{
			if (node == null || clsDef == null || _classImageList == null)
			{
				return;
			}
			string key = MakeImageKey(clsDef.Name, clsDef.GraphicalStyleName);
			int idx;
			// A null key, which means the class or style name is empty, and an unknown key both
			// fall back to the blank placeholder.
			if (string.IsNullOrEmpty(key) || !_imageIndexByKey.TryGetValue(key, out idx))
			{
				idx = _blankImageIndex;
			}
			node.ImageIndex = idx;
			node.SelectImageIndex = idx;
		}

		private static string MakeImageKey(string className, string styleName)
		{
			if (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(styleName))
			{
				return null;
			}
			// The NUL separator keeps pairs apart that plain concatenation would merge: ("AB",
			// "C") gives "AB\0C" while ("A", "BC") gives "A\0BC".
			return className + "\0" + styleName;
		}

		/// <summary>Blanks out tree-node icons that appear on folder/hierarchy nodes — only leaf nodes show their class image.</summary>
		private void HideFolderNodeIcons()
		{
			// Nothing to hide when no image list was created.
			if (_classImageList == null)
			{
				return;
			}
			foreach (TreeListNode nd in EnumerateNodes(_tlvClasses.Nodes))
			{
				// Any node with children gets index -1, which shows no image, so only leaves keep
				// their class icon.
				if (nd.Nodes.Count > 0)
				{
					nd.ImageIndex = -1;
					nd.SelectImageIndex = -1;
				}
			}
		}

		/// <summary>
		/// Lazy pre-order walk: each node is yielded before all of its descendants.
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

		/// <summary>
		/// Calculates if the given class definition should be diasplyed
		/// </summary>
		/// <param name="clsDef">Plant class definition</param>
		/// <returns>True if it should be displayed</returns>
		private bool CanDisplayClass(IClassDefinition clsDef)
		{
			// The rules are tried in order and the first one that matches decides; the recursive
			// calls re-run every rule for each descendant.
			bool bCanDisplay = false;
			bool isGraphicalClass = _prjPartMng.Database.IsGraphicalClass(clsDef);
			// Outside graphical mode this flag starts true, so the first exclusion rule below can
			// never apply.
			bool bHaveGraphicalAncestorsToDisplay = !_isGraphicalObject;
			// In graphical mode, a class with at least one displayable descendant is kept even if
			// it is not graphical itself, so it can serve as a parent node.
			if (_isGraphicalObject && clsDef.HasDerivedClasses)
			{
				foreach (IClassDefinition clsDefChild in clsDef.GetDerivedClasses())
				{
					if (CanDisplayClass(clsDefChild))
					{
						bHaveGraphicalAncestorsToDisplay = true;
						break;
					}
				}
			}

			// An owner that is a pipe or signal line group cannot receive another line group of
			// either kind.
			bool ownerIsLineGroup = _ownerClassDefinition != null &&
									 (_ownerClassDefinition.IsKindOf("PipeLineGroup") || _ownerClassDefinition.IsKindOf("SignalLineGroup"));

			if (_isGraphicalObject && !isGraphicalClass && !bHaveGraphicalAncestorsToDisplay)
			{
				bCanDisplay = false;
			}
			else if (ownerIsLineGroup && 
					 (clsDef.IsKindOf("PipeLineGroup") || clsDef.IsKindOf("SignalLineGroup")))
			{
				bCanDisplay = false;
			}
			else if (!_ownerId.IsValid || _supporttedRelTypes == null)
			{
				bCanDisplay = true;
			}
			else
			{
				// With an owner, a class is shown if it is a kind of the Owned type of any
				// supported relationship, or if any of its descendants is shown.
				foreach (ACPRelationshipType relType in _supporttedRelTypes)
				{
					if (clsDef.IsKindOf(relType.Owned))
					{
						bCanDisplay = true;
						break;
					}
				}

				if (!bCanDisplay)
				{
					foreach (IClassDefinition clsDefChild in clsDef.GetDerivedClasses())
					{
						if (CanDisplayClass(clsDefChild))
						{
							bCanDisplay = true;
							break;
						}
					}
				}
			}

			return bCanDisplay;
		}

		private void UpdateAddButtonsState()
		{
			_btnAdd.Enabled = _selectedClassDefinition != null;
			_btnAddAndClose.Enabled = _selectedClassDefinition != null;
		}

		private bool AddObjectInternal()
		{
			// Also guards the double-click path, which does not check the button state.
			if (_selectedClassDefinition == null)
			{
				return false;
			}

			List<PlantObjectId> objIdCol;
			try
			{
				if (_ownerId.IsValid)
				{
					// The owned variant also receives the owner id; both calls get the spin
					// editor's count.
					objIdCol = NPOUtils.AddOwnedNPO(_prjPartMng, _isGraphicalObject, _selectedClassDefinition, _ownerId, Count);
				}
				else
				{
					objIdCol = NPOUtils.AddNPO(_prjPartMng, _isGraphicalObject, _selectedClassDefinition, Count);
				}
			}
			catch (Exception ex)
			{
				// Both branches show the error and log it; they differ only in the first argument
				// passed to GenericDialog.ShowError. The method then returns false.
				if (ex is AcPlantException || ex is PDMException)
				{
					GenericDialog.ShowError(81, this, Resources.ErrorText, ex.Message, ex);
					Log.Error(ex.Message, ex);
				}
				else
				{
					GenericDialog.ShowError(82, this, Resources.ErrorText, ex.Message, ex);
					Log.Error(ex.Message, ex);
				}
				return false;
			}
			// Success means at least one object id came back; a null or empty list counts as
			// failure and keeps "Add and close" from closing.
			return objIdCol != null ? objIdCol.Count > 0 : false;
		}

		#region UI events

		private void OnCloseBtn_Click(object sender, EventArgs e)
		{
			// Matches the designer's DialogResult.Cancel on the Close button and its use as
			// CancelButton, so Escape behaves the same way.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OnAddObjectBtn_Click(object sender, EventArgs e)
		{
			// The result is ignored and the dialog stays open for further additions.
			AddObjectInternal();
		}

		private void OnAddAndCloseBtn_Click(object sender, EventArgs e)
		{
			bool bOK = AddObjectInternal();
			if (bOK)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Written back only when it differs from the stored value; a save failure is logged so
			// closing is not blocked.
			if (Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects != _chbJumpToNewObject.Checked)
			{
				try
				{
					Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects = _chbJumpToNewObject.Checked;
					Manager.Instance.Settings.Save(false);
				}
				catch (Exception ex)
				{
					Log.Warn("[OnFormClosing] - caught away exception", ex);
				}
			}
		}

		private void OnJumpToNewObjectChkBox_CheckedChanged(object sender, EventArgs e)
		{
			// Saved immediately on every change, so the value persists even if closing fails to
			// save.
			if (Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects != _chbJumpToNewObject.Checked)
			{
				try
				{
					Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects = _chbJumpToNewObject.Checked;
					Manager.Instance.Settings.Save(false);
				}
				catch (Exception ex)
				{
					Log.Warn("[OnJumpToNewObjectChkBox_CheckedChanged] - caught away exception", ex);
				}
			}
		}

		private void OnTreeList_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Hit-tests the mouse position. Double-clicking a parent toggles expansion by hand,
			// since the designer turns off expand on double-click; double-clicking a leaf adds
			// objects of the class selected in OnClassTreeView_SelectionChanged.
			TreeListNode focusedNode = _tlvClasses.CalcHitInfo(e.Location).Node;
			if (focusedNode != null)
			{
				if (focusedNode.Nodes.Count > 0)
				{
					if (focusedNode.Expanded)
					{
						focusedNode.Collapse();
					}
					else
					{
						focusedNode.Expand();
					}
				}
				else
				{
					AddObjectInternal();
				}
			}
		}
        private void OnClassTreeView_SelectionChanged(object sender, EventArgs e)
        {
#pragma warning disable SKV029
            // Only the first selected node counts, and only if it is a leaf; any other selection
            // clears the chosen class.
            if (_tlvClasses.Selection != null && _tlvClasses.Selection.Count > 0 && _tlvClasses.Selection[0].Nodes.Count == 0)
			{
				_selectedClassDefinition = (IClassDefinition)_tlvClasses.Selection[0].Tag;
			}
			else
			{
				_selectedClassDefinition = null;
			}
#pragma warning restore SKV029
			// Keeps both add buttons in step with whether a class is selected.
			UpdateAddButtonsState();
        }
        #endregion

        #region Help

        private void OnAddNotPlacedObjectForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void OnAddNotPlacedObjectForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ShowHelp();
		}

		private void ShowHelp()
		{
			// Tries the help viewer first, then hands the help source to the shell; if that also
			// fails, the error is swallowed silently.
			string helpFile = Resources.PDMAddNotPlacedObjectForm_HelpSource;
			try
			{
				HelpViewer.ShowHelp(helpFile);
			}
			catch (Exception)
			{
				try
				{
					Process.Start(helpFile);
				}
				catch (Exception)
				{ }
			}
		}

		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton _btnAdd;
		private DevExpress.XtraEditors.SimpleButton _btnClose;
		private DevExpress.XtraEditors.LabelControl _lblSelectClass;
		private TableLayoutPanel _tlpMain;
		private DevExpress.XtraEditors.LabelControl _lblCounter;
		private DevExpress.XtraEditors.CheckEdit _chbJumpToNewObject;
		private TableLayoutPanel _tlpButtonRow;
		private DevExpress.XtraEditors.SimpleButton _btnAddAndClose;
		private DevExpress.XtraEditors.LabelControl _lbkOwner;
		private DevExpress.XtraEditors.LabelControl _lblOwnerName;
		private TableLayoutPanel _tlpOwner;
		private TableLayoutPanel _tlbCounter;
		private TreeListFindControl _tlvClasses;
		private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcMain;
		private DevExpress.XtraEditors.SpinEdit _speCounter;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches from the static language and skin events so they no longer reference
				// this form after it is disposed.
				PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
				PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the counter starts at 1 within 1 to 99999 (its maximum is raised in the
		/// constructor), and the tree is read-only with an always-visible find panel.
		/// </summary>
		private void InitializeComponent()
		{
			this._btnAdd = new DevExpress.XtraEditors.SimpleButton();
			this._btnClose = new DevExpress.XtraEditors.SimpleButton();
			this._lblSelectClass = new DevExpress.XtraEditors.LabelControl();
			this._tlpMain = new TableLayoutPanel();
			this._chbJumpToNewObject = new DevExpress.XtraEditors.CheckEdit();
			this._tlpButtonRow = new TableLayoutPanel();
			this._btnAddAndClose = new DevExpress.XtraEditors.SimpleButton();
			this._tlpOwner = new TableLayoutPanel();
			this._lblOwnerName = new DevExpress.XtraEditors.LabelControl();
			this._lbkOwner = new DevExpress.XtraEditors.LabelControl();
			this._tlbCounter = new TableLayoutPanel();
			this._lblCounter = new DevExpress.XtraEditors.LabelControl();
			this._speCounter = new DevExpress.XtraEditors.SpinEdit();
			this._tlvClasses = new TreeListFindControl();
			this._tlcMain = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._tlpMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._chbJumpToNewObject.Properties)).BeginInit();
			this._tlpButtonRow.SuspendLayout();
			this._tlpOwner.SuspendLayout();
			this._tlbCounter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._speCounter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._tlvClasses)).BeginInit();
			this.SuspendLayout();
			// 
			// _btnAdd
			// 
			this._btnAdd.AutoSize = false;
			this._btnAdd.Dock = DockStyle.Fill;
			this._btnAdd.Location = new Point(111, 0);
			this._btnAdd.Margin = new Padding(10, 0, 0, 0);
			this._btnAdd.MinimumSize = new Size(100, 23);
			this._btnAdd.Name = "_btnAdd";
			this._btnAdd.Size = new Size(100, 23);
			this._btnAdd.TabIndex = 1;
			this._btnAdd.Text = "ResXX:Add";
			this._btnAdd.Click += new EventHandler(this.OnAddObjectBtn_Click);
			// 
			// _btnClose
			// 
			this._btnClose.AutoSize = false;
			this._btnClose.DialogResult = DialogResult.Cancel;
			this._btnClose.Dock = DockStyle.Fill;
			this._btnClose.Location = new Point(339, 0);
			this._btnClose.Margin = new Padding(10, 0, 0, 0);
			this._btnClose.MinimumSize = new Size(100, 23);
			this._btnClose.Name = "_btnClose";
			this._btnClose.Size = new Size(100, 23);
			this._btnClose.TabIndex = 3;
			this._btnClose.Text = "ResXX:Close";
			this._btnClose.Click += new EventHandler(this.OnCloseBtn_Click);
			// 
			// _lblSelectClass
			// 
			this._lblSelectClass.Dock = DockStyle.Fill;
			this._lblSelectClass.Location = new Point(10, 41);
			this._lblSelectClass.Margin = new Padding(0);
			this._lblSelectClass.MinimumSize = new Size(40, 21);
			this._lblSelectClass.Name = "_lblSelectClass";
			this._lblSelectClass.Size = new Size(439, 21);
			this._lblSelectClass.TabIndex = 4;
			this._lblSelectClass.Text = "ResXX:Select class:";
			// 
			// _tlpMain
			// 
			this._tlpMain.ColumnCount = 1;
			this._tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this._tlpMain.Controls.Add(this._lblSelectClass, 0, 1);
			this._tlpMain.Controls.Add(this._chbJumpToNewObject, 0, 4);
			this._tlpMain.Controls.Add(this._tlpButtonRow, 0, 5);
			this._tlpMain.Controls.Add(this._tlpOwner, 0, 0);
			this._tlpMain.Controls.Add(this._tlbCounter, 0, 3);
			this._tlpMain.Controls.Add(this._tlvClasses, 0, 2);
			this._tlpMain.Dock = DockStyle.Fill;
			this._tlpMain.Location = new Point(0, 0);
			this._tlpMain.Margin = new Padding(0);
			this._tlpMain.Name = "_tlpMain";
			this._tlpMain.Padding = new Padding(10);
			this._tlpMain.RowCount = 6;
			this._tlpMain.RowStyles.Add(new RowStyle());
			this._tlpMain.RowStyles.Add(new RowStyle());
			this._tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this._tlpMain.RowStyles.Add(new RowStyle());
			this._tlpMain.RowStyles.Add(new RowStyle());
			this._tlpMain.RowStyles.Add(new RowStyle());
			this._tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this._tlpMain.Size = new Size(459, 575);
			this._tlpMain.TabIndex = 6;
			// 
			// _chbJumpToNewObject
			// 
			this._chbJumpToNewObject.Dock = DockStyle.Fill;
			this._chbJumpToNewObject.Location = new Point(10, 512);
			this._chbJumpToNewObject.Margin = new Padding(0, 0, 0, 10);
			this._chbJumpToNewObject.Name = "_chbJumpToNewObject";
			this._chbJumpToNewObject.Properties.Caption = "ResXX:Jump to newly created object(s)";
			this._chbJumpToNewObject.Size = new Size(439, 20);
			this._chbJumpToNewObject.TabIndex = 7;
			this._chbJumpToNewObject.CheckedChanged += new EventHandler(this.OnJumpToNewObjectChkBox_CheckedChanged);
			// 
			// _tlpButtonRow
			// 
			this._tlpButtonRow.AutoSize = true;
			this._tlpButtonRow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._tlpButtonRow.ColumnCount = 4;
			this._tlpButtonRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this._tlpButtonRow.ColumnStyles.Add(new ColumnStyle());
			this._tlpButtonRow.ColumnStyles.Add(new ColumnStyle());
			this._tlpButtonRow.ColumnStyles.Add(new ColumnStyle());
			this._tlpButtonRow.Controls.Add(this._btnClose, 3, 0);
			this._tlpButtonRow.Controls.Add(this._btnAddAndClose, 2, 0);
			this._tlpButtonRow.Controls.Add(this._btnAdd, 1, 0);
			this._tlpButtonRow.Dock = DockStyle.Fill;
			this._tlpButtonRow.Location = new Point(10, 542);
			this._tlpButtonRow.Margin = new Padding(0);
			this._tlpButtonRow.Name = "_tlpButtonRow";
			this._tlpButtonRow.RowCount = 1;
			this._tlpButtonRow.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this._tlpButtonRow.Size = new Size(439, 23);
			this._tlpButtonRow.TabIndex = 8;
			// 
			// _btnAddAndClose
			// 
			this._btnAddAndClose.AutoSize = false;
			this._btnAddAndClose.Dock = DockStyle.Fill;
			this._btnAddAndClose.Location = new Point(221, 0);
			this._btnAddAndClose.Margin = new Padding(10, 0, 0, 0);
			this._btnAddAndClose.MinimumSize = new Size(100, 23);
			this._btnAddAndClose.Name = "_btnAddAndClose";
			this._btnAddAndClose.Size = new Size(108, 23);
			this._btnAddAndClose.TabIndex = 4;
			this._btnAddAndClose.Text = "ResXX:Add and close";
			this._btnAddAndClose.Click += new EventHandler(this.OnAddAndCloseBtn_Click);
			// 
			// _tlpOwner
			// 
			this._tlpOwner.AutoSize = true;
			this._tlpOwner.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._tlpOwner.ColumnCount = 2;
			this._tlpOwner.ColumnStyles.Add(new ColumnStyle());
			this._tlpOwner.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this._tlpOwner.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this._tlpOwner.Controls.Add(this._lblOwnerName, 1, 0);
			this._tlpOwner.Controls.Add(this._lbkOwner, 0, 0);
			this._tlpOwner.Dock = DockStyle.Fill;
			this._tlpOwner.Location = new Point(10, 10);
			this._tlpOwner.Margin = new Padding(0, 0, 0, 10);
			this._tlpOwner.Name = "_tlpOwner";
			this._tlpOwner.RowCount = 1;
			this._tlpOwner.RowStyles.Add(new RowStyle());
			this._tlpOwner.Size = new Size(439, 21);
			this._tlpOwner.TabIndex = 11;
			// 
			// _lblOwnerName
			// 
			this._lblOwnerName.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this._lblOwnerName.Appearance.Options.UseFont = true;
			this._lblOwnerName.Dock = DockStyle.Fill;
			this._lblOwnerName.Location = new Point(73, 0);
			this._lblOwnerName.Margin = new Padding(0);
			this._lblOwnerName.MinimumSize = new Size(40, 21);
			this._lblOwnerName.Name = "_lblOwnerName";
			this._lblOwnerName.Size = new Size(366, 21);
			this._lblOwnerName.TabIndex = 10;
			this._lblOwnerName.Text = "ResXX:Name";
			// 
			// _lbkOwner
			// 
			this._lbkOwner.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this._lbkOwner.Appearance.Options.UseFont = true;
			this._lbkOwner.Dock = DockStyle.Fill;
			this._lbkOwner.Location = new Point(0, 0);
			this._lbkOwner.Margin = new Padding(0, 0, 3, 0);
			this._lbkOwner.MinimumSize = new Size(40, 21);
			this._lbkOwner.Name = "_lbkOwner";
			this._lbkOwner.Size = new Size(70, 21);
			this._lbkOwner.TabIndex = 9;
			this._lbkOwner.Text = "ResXX:Owner:";
			// 
			// _tlbCounter
			// 
			this._tlbCounter.AutoSize = true;
			this._tlbCounter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._tlbCounter.ColumnCount = 3;
			this._tlbCounter.ColumnStyles.Add(new ColumnStyle());
			this._tlbCounter.ColumnStyles.Add(new ColumnStyle());
			this._tlbCounter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this._tlbCounter.Controls.Add(this._lblCounter, 0, 0);
			this._tlbCounter.Controls.Add(this._speCounter, 1, 0);
			this._tlbCounter.Dock = DockStyle.Fill;
			this._tlbCounter.Location = new Point(10, 481);
			this._tlbCounter.Margin = new Padding(0, 0, 0, 10);
			this._tlbCounter.Name = "_tlbCounter";
			this._tlbCounter.RowCount = 1;
			this._tlbCounter.RowStyles.Add(new RowStyle());
			this._tlbCounter.Size = new Size(439, 21);
			this._tlbCounter.TabIndex = 12;
			// 
			// _lblCounter
			// 
			this._lblCounter.Dock = DockStyle.Fill;
			this._lblCounter.Location = new Point(0, 0);
			this._lblCounter.Margin = new Padding(0, 0, 3, 0);
			this._lblCounter.MinimumSize = new Size(40, 21);
			this._lblCounter.Name = "_lblCounter";
			this._lblCounter.Size = new Size(67, 21);
			this._lblCounter.TabIndex = 5;
			this._lblCounter.Text = "ResXX:Count:";
			// 
			// _speCounter
			// 
			this._speCounter.Dock = DockStyle.Fill;
			this._speCounter.EditValue = new decimal(new int[] { 1, 0, 0, 0 });
			this._speCounter.Location = new Point(70, 0);
			this._speCounter.Margin = new Padding(0);
			this._speCounter.Name = "_speCounter";
			this._speCounter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._speCounter.Properties.IsFloatValue = false;
			this._speCounter.Properties.MaskSettings.Set("mask", "N00");
			this._speCounter.Properties.MaskSettings.Set("autoHideDecimalSeparator", true);
			this._speCounter.Properties.MaskSettings.Set("hideInsignificantZeros", true);
			this._speCounter.Properties.MaxValue = new decimal(new int[] { 99999, 0, 0, 0 });
			this._speCounter.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			this._speCounter.Properties.UseMaskAsDisplayFormat = true;
			this._speCounter.Size = new Size(50, 20);
			this._speCounter.TabIndex = 7;
			// 
			// _tlvClasses
			// 
			this._tlvClasses.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this._tlcMain});
			this._tlvClasses.Dock = DockStyle.Fill;
			this._tlvClasses.ExpandTreeBeforeSearch = false;
			this._tlvClasses.Location = new Point(10, 62);
			this._tlvClasses.Margin = new Padding(0, 0, 0, 10);
			this._tlvClasses.Name = "_tlvClasses";
			this._tlvClasses.OptionsBehavior.AllowExpandOnDblClick = false;
			this._tlvClasses.OptionsBehavior.Editable = false;
			this._tlvClasses.OptionsFilter.ExpandNodesOnFiltering = true;
			this._tlvClasses.OptionsFilter.ShowAllValuesInFilterPopup = true;
			this._tlvClasses.OptionsFind.AllowIncrementalSearch = true;
			this._tlvClasses.OptionsFind.AlwaysVisible = true;
			this._tlvClasses.OptionsFind.ExpandNodesOnIncrementalSearch = true;
			this._tlvClasses.OptionsFind.FindMode = FindMode.FindClick;
			this._tlvClasses.OptionsFind.ShowClearButton = false;
			this._tlvClasses.OptionsFind.ShowCloseButton = false;
			this._tlvClasses.OptionsFind.ShowFindButton = false;
			this._tlvClasses.OptionsMenu.EnableColumnMenu = false;
			this._tlvClasses.OptionsMenu.EnableFooterMenu = false;
			this._tlvClasses.OptionsMenu.ShowExpandCollapseItems = false;
			this._tlvClasses.OptionsNavigation.MoveOnEdit = false;
			this._tlvClasses.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._tlvClasses.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.CellSelect;
			this._tlvClasses.OptionsSelection.SelectNodesOnRightClick = true;
			this._tlvClasses.OptionsSelection.UseIndicatorForSelection = true;
			this._tlvClasses.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
			this._tlvClasses.OptionsView.ShowColumns = false;
			this._tlvClasses.OptionsView.ShowHorzLines = false;
			this._tlvClasses.OptionsView.ShowIndicator = false;
			this._tlvClasses.OptionsView.ShowVertLines = false;
			this._tlvClasses.Size = new Size(439, 409);
			this._tlvClasses.TabIndex = 13;
			this._tlvClasses.UseOnOffToggle = false;
			this._tlvClasses.SelectionChanged += new EventHandler(this.OnClassTreeView_SelectionChanged);
			this._tlvClasses.MouseDoubleClick += new MouseEventHandler(this.OnTreeList_MouseDoubleClick);
			// 
			// _tlcMain
			// 
			this._tlcMain.Caption = "_tlcMain";
			this._tlcMain.FieldName = "_tlcMain";
			this._tlcMain.Name = "_tlcMain";
			this._tlcMain.Visible = true;
			this._tlcMain.VisibleIndex = 0;
			// 
			// AddNotPlacedObjectForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this._btnClose;
			this.ClientSize = new Size(459, 575);
			this.Controls.Add(this._tlpMain);
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.HelpButton = true;
			this.IconOptions.ShowIcon = false;
			this.MinimumSize = new Size(400, 400);
			this.Name = "AddNotPlacedObjectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "ResXX:Add Not Placed Object";
			this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
			this.HelpRequested += new HelpEventHandler(this.OnAddNotPlacedObjectForm_HelpRequested);
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnAddNotPlacedObjectForm_HelpButtonClicked);
			this._tlpMain.ResumeLayout(false);
			this._tlpMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._chbJumpToNewObject.Properties)).EndInit();
			this._tlpButtonRow.ResumeLayout(false);
			this._tlpButtonRow.PerformLayout();
			this._tlpOwner.ResumeLayout(false);
			this._tlpOwner.PerformLayout();
			this._tlbCounter.ResumeLayout(false);
			this._tlbCounter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._speCounter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._tlvClasses)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

	}
}
