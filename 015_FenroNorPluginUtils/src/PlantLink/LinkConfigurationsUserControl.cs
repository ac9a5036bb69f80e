/*
 * Shows the link configurations held by an ILinkConfigurationsManager in a DevExpress grid, with
 * toolbar and context-menu commands to create one through a wizard, import .lcf files, edit,
 * delete, enable or disable, and view error details. Below the grid, a details panel shows the
 * data source, link type and class of the one selected row. SetCurrentProject must be called
 * first: it stores the project and manager, reloads the handlers and builds the grid, and most
 * commands return early until a manager is set. New, import and delete change the manager and the
 * shared SettingsManager LinkConfigurationCollection, save that collection, rebuild the grid with
 * UpdateConfigList and reset the buttons with UpdateConfigActions. Enable and disable save the
 * single configuration file and refresh the grid in place.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Wizard;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.PlantToolLogger;
using FenroNor.PluginUtils.PlantLink.Wizard;


namespace FenroNor.PluginUtils.PlantLink
{
	public partial class LinkConfigurationsUserControl : XtraUserControl
	{
		#region Variables

		/// <summary>
		/// Passed to both wizards and used for its ProjectFolder when file storage is accessed; the
		/// null-conditional access lets those calls run before a project is set.
		/// </summary>
		private IPlantProject_ _project;
		/// <summary>
		/// Stays null until SetCurrentProject; the commands and UpdateConfigList check it and
		/// return early while it is null.
		/// </summary>
		private ILinkConfigurationsManager _linkConfigsMng;
		private static ILog Log => LogHelper.Log();

		/// <summary>
		/// Read only when a new or edit wizard is constructed; the write-only property below is the
		/// only way to change it.
		/// </summary>
		private bool _allowAddingNewPropertiesForMappedFields = true;

		/// <summary>
		/// Applied as the minimum size of the wizard dialog in both the new and the edit path.
		/// </summary>
		private readonly Size _wizardMinSize = new Size(670, 450);
		#endregion

		#region Constructors

		public LinkConfigurationsUserControl()
		{
			// Removing before adding keeps this instance subscribed at most once to the static
			// language event, whose handler reruns Localize.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			// Creates the grid, bar items and labels that Localize and SetVisualStyle write to, so
			// it has to run before them.
			InitializeComponent();

			// MouseUp is wired here rather than in the designer; the same remove-then-add pattern
			// stops a double subscription.
			_gcvConfig.MouseUp -= OnConfig_MouseUp;
			_gcvConfig.MouseUp += OnConfig_MouseUp;

			Localize();
			SetVisualStyle();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Hidden from designer serialization so the form designer never writes a value for this
		/// write-only flag.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowAddingNewPropertiesForMappedFields
		{
			set => _allowAddingNewPropertiesForMappedFields = value;
		}
		#endregion

		#region Events

		#region BarManager

		/// <summary>
		/// The toolbar buttons and their context-menu copies share these handlers, so each command
		/// behaves the same from either place.
		/// </summary>
		private void OnNewConfig_Click(object sender, ItemClickEventArgs e)
		{
			HandleNewConfig();
		}
		private void OnImportConfig_Click(object sender, ItemClickEventArgs e)
		{
			HandleImportConfig();
		}
		private void OnDeleteConfig_Click(object sender, ItemClickEventArgs e)
		{
			HandleDeleteConfig();
		}
		private void OnRefreshConfig_Click(object sender, ItemClickEventArgs e)
		{
			HandleRefreshEvent();
		}
		private void OnEditConfig_Click(object sender, ItemClickEventArgs e)
		{
			HandleEditConfig();
		}

		#endregion BarManager

		#region Config

		/// <summary>
		/// Double-clicking edits the first selected row, the same as the Edit button.
		/// </summary>
		private void OnConfig_DoubleClick(object sender, EventArgs e)
		{
			HandleEditConfig();
		}

		/// <summary>
		/// The argument is the new LinkDisabled value: Disable passes true, Enable passes false,
		/// applied to every selected row.
		/// </summary>
		private void OnDisableConfig_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleEnableDisableConfig(true);
		}

		private void OnEnableConfig_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleEnableDisableConfig(false);
		}

		/// <summary>
		/// Runs when the in-place check box in the Disabled column toggles. It only acts when that
		/// column holds focus and the focused handle is 0 or more, then writes the new Checked
		/// state to the first selected configuration. Failures are logged but not shown to the
		/// user.
		/// </summary>
		private void OnDisabledRepositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (sender is CheckEdit checkEdit)
				{
					if (_gcvConfig.FocusedColumn == _gvcConfigDisabled && _gcvConfig.FocusedRowHandle >= 0)
					{
						var linkConfigHandler = GetFirstSelectedConfig();
						if (linkConfigHandler == null) return;

						HandleEnableDisableConfig(linkConfigHandler, checkEdit.Checked);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
		}

		private void OnConfig_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
                // Handles a click on the Disabled cell while several rows are selected, so that
                // one click changes every selected row rather than only the clicked one; a single
                // selection goes through the check box event instead.
                if (e.Button == MouseButtons.Left)
                {
                    var rowHandels = _gcvConfig.GetSelectedRows();
                    if (rowHandels != null && rowHandels.Length > 1)
                    {
                        var hitInfo = _gcvConfig.CalcHitInfo(e.Location);
                        if (hitInfo != null && hitInfo.HitTest == GridHitTest.RowCell)
                        {
                            //Item was selected while clicking on the Active column
                            var rowHandle = hitInfo.RowHandle;
                            var column = hitInfo.Column;
                            if (_gcvConfig.IsRowSelected(rowHandle) && column == _gvcConfigDisabled)
                            {
                                // The clicked row's current value decides the direction for all
                                // selected rows: if it reads false (enabled), true is passed and
                                // every selected row is disabled. Convert.ToBoolean turns a null
                                // cell into false.
                                bool isDisabled = Convert.ToBoolean(_gcvConfig.GetRowCellValue(rowHandle, column));
                                HandleEnableDisableConfig(!isDisabled);
                            }
                        }
                    }
                }
            }
			catch (Exception ex)
			{
				ShowError(ex);
			}
		}

		/// <summary>
		/// Show pupup menu based on selected rows
		/// </summary>
		private void OnConfig_BeforePopup(object sender, CancelEventArgs e)
		{
			// Decides which context-menu items are visible from the rows selected when the menu
			// opens.
			int[] gridRows = _gcvConfig.GetSelectedRows();

			var multipleItemsSelected = gridRows.Length > 1;
			// containsDisabled becomes true when some row is still enabled, so it gates the
			// Disable item; containsEnabled becomes true when some row is already disabled, gating
			// Enable. With one enabled and one disabled row, both are set and both items show.
			bool containsDisabled = false, containsEnabled = false;
			LinkConfigurationsUserDisplayClass tempRow = null;
			foreach (int gridRow in gridRows)
			{
				tempRow = (LinkConfigurationsUserDisplayClass)_gcvConfig.GetRow(gridRow);
				if (!containsDisabled)
				{
					containsDisabled = !tempRow.LinkConfig.LinkDisabled;
				}
				if (!containsEnabled)
				{
					containsEnabled = tempRow.LinkConfig.LinkDisabled;
				}
				// Once both flags are true, no further row can change the result, so the scan
				// stops.
				if (containsDisabled && containsEnabled)
				{
					break;
				}
			}

			_bbiDisableConfig_Menu.Visibility = containsDisabled ? BarItemVisibility.Always : BarItemVisibility.Never;
			_bbiEnableConfig_Menu.Visibility = containsEnabled ? BarItemVisibility.Always : BarItemVisibility.Never;
			_bbiNewConfig_Menu.Visibility = BarItemVisibility.Always;
			_bbiDeleteConfig_Menu.Visibility = BarItemVisibility.Always;
			_bbiImportConfig_Menu.Visibility = BarItemVisibility.Always;
			_bbiRefreshConfig_Menu.Visibility = BarItemVisibility.Never; //visible only to toolbar button
			_bbiEditConfig_Menu.Visibility = multipleItemsSelected ? BarItemVisibility.Never : BarItemVisibility.Always;

			// Error details appear only for a single selection whose row failed; tempRow is the
			// last row scanned, which for one selected row is that row, and stays null when
			// nothing is selected.
			var tempVisible = !multipleItemsSelected;
			if (tempVisible)
				tempVisible = tempRow != null && tempRow.LinkStatus.Status == Status.Fail;

			_bbiErrorDetails_Menu.Visibility = tempVisible ? BarItemVisibility.Always : BarItemVisibility.Never;
		}

		/// <summary>
		/// A right-click inside a row cell first moves focus to that row, then opens the popup menu
		/// at the matching screen point; BeforePopup then sets which items show. Clicks outside row
		/// cells open no menu.
		/// </summary>
		private void OnConfig_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			var gv = sender as GridView;
			GridHitInfo hitInfo = gv.CalcHitInfo(e.Point);

			if (hitInfo.InRowCell)
			{
				gv.FocusedRowHandle = hitInfo.RowHandle;
				var column = hitInfo.Column;

				_pumConfig.ShowPopup(_barManager, gv.GridControl.PointToScreen(e.Point));
			}
		}

		/// <summary>
		/// For failed rows that carry an error, replaces the row indicator glyph with a centred
		/// critical error icon.
		/// </summary>
		private void OnConfig_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			if (e.Info.IsRowIndicator && _gcvConfig.IsValidRowHandle(e.RowHandle))
			{
				var tempConfig = (LinkConfigurationsUserDisplayClass)_gcvConfig.GetRow(e.RowHandle);

				if (tempConfig.LinkStatus.Status == Status.Fail && tempConfig.LinkStatus.Error != null)
				{
					// Clearing the image index makes DrawObject paint only the indicator
					// background, with no default glyph under the icon.
					e.Info.ImageIndex = -1;
					e.Painter.DrawObject(e.Info);

					Rectangle r = e.Bounds;
					r.Inflate(-1, -1);
					Image img = DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider.GetErrorIconInternal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
					// Centring example: bounds 40x20 at (0,100) shrink by one pixel to 38x18 at
					// (1,101); a 16x16 icon is drawn at x = 1 + (38-16)/2 = 12, y = 101 +
					// (18-16)/2 = 102.
					int xCenter = r.X + (r.Width - img.Width) / 2;
					int yCenter = r.Y + (r.Height - img.Height) / 2;
					e.Cache.DrawImageUnscaled(img, xCenter, yCenter);
					// Setting Handled stops the grid from painting the indicator again over the
					// icon.
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// The menu item is visible only for one failed row, so this reads the first selected row
		/// and shows its error message, if there is one, in an error dialog.
		/// </summary>
		private void OnErrorDetails_ItemClick(object sender, ItemClickEventArgs e)
		{
			var tempselectedRowConfig = GetFirstSelectedConfig();

			if (tempselectedRowConfig.LinkStatus.Status == Status.Fail && tempselectedRowConfig.LinkStatus.Error != null)
			{
				ShowError(tempselectedRowConfig.LinkStatus.Error.Message);
			}
		}

		#endregion Config

		#region Tooltip

		/// <summary>
		/// Builds a rich tooltip for grid cells and row indicators. It appears only when the row
		/// has a non-blank file name; the title is "LinkName (ClassName)", the Type column adds the
		/// type description and a blank line, then the file name follows in italics and, if there
		/// is an error, a separator and the bold error text with an icon.
		/// </summary>
		private void OnConfig_Tooltip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl == _gccConfig)
			{
				ToolTipControlInfo info = null;
				var view = _gccConfig.GetViewAt(e.ControlMousePosition) as GridView;
				if (view != null)
				{
					var hi = view.CalcHitInfo(e.ControlMousePosition);
					if (hi.HitTest == GridHitTest.RowCell || hi.HitTest == GridHitTest.RowIndicator)
					{
						var row = (LinkConfigurationsUserDisplayClass)_gcvConfig.GetRow(hi.RowHandle);
						if (row != null)
						{
							var fileName = row.Handler.LinkConfigFileName;
							string error = null;
							if (row.LinkStatus.Error != null)
							{
								error = row.LinkStatus.Error.Message;
							}

							if (!string.IsNullOrWhiteSpace(fileName))
							{
								var linkHeader = row.LinkName + " (" + row.Handler.ClassName + ")";

								SuperToolTip stt = new SuperToolTip();
								// HTML text is enabled so the <i> and <b> tags added below are
								// rendered rather than shown literally.
								stt.AllowHtmlText = DefaultBoolean.True;
								stt.FixedTooltipWidth = false;
								ToolTipTitleItem titleToolTipItem = new ToolTipTitleItem();
								titleToolTipItem.Text = linkHeader;
								stt.Items.Add(titleToolTipItem);

								if (hi.Column == _gvcConfigType)
								{
									string linkTypeDescription = row.LinkTypeDescription ?? "";
									ToolTipItem linkTypeDescriptionRichText = new ToolTipItem();
									linkTypeDescriptionRichText.Text = linkTypeDescription;
									stt.Items.Add(linkTypeDescriptionRichText);

									ToolTipItem toolTipItemEmpty = new ToolTipItem();
									toolTipItemEmpty.Text = string.Empty;
									stt.Items.Add(toolTipItemEmpty);
								}

								var fileNameToolTipContent = "<i>" + fileName + "</i>";
								ToolTipItem fileNameToolTipItem = new ToolTipItem();
								fileNameToolTipItem.Text = fileNameToolTipContent;
								stt.Items.Add(fileNameToolTipItem);

								if (!string.IsNullOrWhiteSpace(error))
								{
									ToolTipSeparatorItem toolTipSeparatorItem = new ToolTipSeparatorItem();
									stt.Items.Add(toolTipSeparatorItem);

									var errorToolTipContent = "<b>" + error + "</b>";
									ToolTipItem errorToolTipItem = new ToolTipItem();
									errorToolTipItem.Text = errorToolTipContent;
									errorToolTipItem.ImageOptions.Image = PlantToolsResources.SysIcon_Error_16x16;
									stt.Items.Add(errorToolTipItem);
								}

								// The object key joins the hit area and row handle, for example
								// "RowCell3", so each row's cells and its indicator get separate
								// keys.
								info = new ToolTipControlInfo(hi.HitTest.ToString() + hi.RowHandle.ToString(), fileName);
								info.ToolTipType = ToolTipType.SuperTip;
								info.SuperTip = stt;
								if (info != null) e.Info = info;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Widens the tooltip to its widest ToolTipItem line, image plus text, and keeps the
		/// computed height.
		/// </summary>
		private void OnConfig_Tooltip_CalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
		{
			//Tooltip not displayable in this case, no calculations required.
			if (e.ShowInfo.SuperTip == null)
			{
				return;
			}

			int imageWidth = 0, imageHeight = 0;
			int textWidth = 0, textHeight = 0;
			using (Graphics graphics = CreateGraphics())
			{
				foreach (BaseToolTipItem item in e.ShowInfo.SuperTip.Items)
				{
					// The type must match ToolTipItem exactly, so the title and separator items
					// are left out of the width.
					if (item.GetType() == typeof(ToolTipItem))
					{
						var itemConverted = (ToolTipItem)item;
						Image image = itemConverted.Image;
						if (image != null)
						{
							imageWidth = image.Width;
							imageHeight += image.Height;
						}
						string text = itemConverted.Text;
						if (text != null)
						{
							// textHeight receives the measured width of the text. imageWidth is
							// not reset, so once an item has an image, its width is added to every
							// later item. Example: lines of 120 and 200 px, then an error line of
							// 150 px with a 16 px icon, give 120, 200 and 166, so textWidth ends
							// at 200.
							textHeight = Convert.ToInt32(graphics.MeasureString(text, e.ShowInfo.Appearance.Font).Width);
						}

						if (imageWidth + textHeight > textWidth)
						{
							textWidth = imageWidth + textHeight;
						}
					}
				}
			}

			// The width gains DistanceBetweenItems as padding; the height is left as the
			// controller computed it.
			e.Size = new Size(textWidth + e.ShowInfo.SuperTip.DistanceBetweenItems, e.Size.Height);
		}

		#endregion Tooltip

		#region Grid

		/// <summary>
		/// Selection and focus changes both refresh the button states and the details panel,
		/// because either one can change which row counts as current.
		/// </summary>
		private void OnConfig_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			UpdateConfigActions();
			UpdateLinkConfigurationFields();
		}

		private void OnConfig_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			UpdateConfigActions();
			UpdateLinkConfigurationFields();
		}

		/// <summary>
		/// Cancels the editor in every column except Disabled, so the check box is the only cell
		/// that can be edited in place.
		/// </summary>
		private void OnConfigs_ShowingEditor(object sender, CancelEventArgs e)
		{
			if (((GridView)sender).FocusedColumn != _gvcConfigDisabled)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Sets each cell's text colour from the row's status: not initialized and success use the
		/// question colour, disabled uses the disabled-text colour and fail uses the critical
		/// colour. Any other status throws.
		/// </summary>
		private void OnConfigs_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			var handler = (LinkConfigurationsUserDisplayClass)_gcvConfig.GetRow(e.RowHandle);
			if (handler != null)
			{
				var config = handler.Handler.LinkConfig;

				Skin currentSkin = CommonSkins.GetSkin(LookAndFeel);
				switch (handler.LinkStatus.Status)
				{
					case Status.NotInitialized:
					case Status.Success:
						e.Appearance.ForeColor = DXSkinColors.ForeColors.Question;
						break;
					case Status.Disabled:
						e.Appearance.ForeColor = DXSkinColors.ForeColors.DisabledText;
						break;
					case Status.Fail:
						e.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}
		#endregion

		private void OnConfig_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				// With BestFitMaxRowCount at -1, BestFitColumns measures every row, so column
				// widths follow the content each time the grid resizes.
				_gcvConfig.OptionsView.ColumnAutoWidth = false; //to prevent horizotal scrollbar
				_gcvConfig.OptionsView.BestFitMaxRowCount = -1;
				_gcvConfig.BestFitColumns();
			}
			catch (Exception exception)
			{
				Log.Error(exception.Message, exception);
			}
		}

		private void OnLinkConfigurationsUserControl_Resize(object sender, EventArgs e)
		{
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Removing the handler before adding keeps SizeChanged subscribed once however often a
		/// project is set. HandleRefreshEvent reloads the manager's handlers and rebuilds the list;
		/// the calls after it rebuild the list and buttons again from the same handlers.
		/// </summary>
		public void SetCurrentProject(IPlantProject_ project, ILinkConfigurationsManager manager)
		{
			_gccConfig.SizeChanged -= OnConfig_SizeChanged;
			_gccConfig.SizeChanged += OnConfig_SizeChanged;

			_project = project;
			_linkConfigsMng = manager;

			HandleRefreshEvent();
			UpdateConfigList();
			UpdateConfigActions();
		}

		/// <summary>
		/// Touches only the four toolbar buttons; the context-menu items and Refresh are
		/// unaffected. Any later UpdateConfigActions call enables New and Import again and sets
		/// Edit and Delete from the selection.
		/// </summary>
		public void EnableFunctionality(bool enable)
		{
			_bbiNewConfig.Enabled = enable;
			_bbiEditConfig.Enabled = enable;
			_bbiDeleteConfig.Enabled = enable;
			_bbiImportConfig.Enabled = enable;
		}

		/// <summary>
		/// Disable the functionalities of the User Control
		/// </summary>
		public void DisableFunctionality()
		{
			EnableFunctionality(false);
		}

		/// <summary>
		/// Enable the functionalities of the User Control
		/// </summary>
		public void EnableFunctionality()
		{
			EnableFunctionality(true);
		}

		/// <summary>
		/// Replaces the designer placeholder captions with resource strings and blanks the value
		/// labels. The final call refills those labels from the current selection, so a language
		/// change keeps the details shown.
		/// </summary>
		public void Localize()
		{
			_bbiNewConfig.Caption = PlantToolsResources.NewText;
			_bbiEditConfig.Caption = PlantToolsResources.Edit;
			_bbiDeleteConfig.Caption = PlantToolsResources.DeleteText;
			_bbiImportConfig.Caption = PlantToolsResources.Configs_ImportFiles;
			_bbiRefreshConfig.Caption = PlantToolsResources.Refresh;

			_bbiNewConfig_Menu.Caption = PlantToolsResources.NewText;
			_bbiEditConfig_Menu.Caption = PlantToolsResources.Edit;
			_bbiDeleteConfig_Menu.Caption = PlantToolsResources.DeleteText;
			_bbiImportConfig_Menu.Caption = PlantToolsResources.Configs_ImportFiles;
			_bbiRefreshConfig_Menu.Caption = PlantToolsResources.Refresh;
			_bbiDisableConfig_Menu.Caption = PlantToolsResources.Disable;
			_bbiEnableConfig_Menu.Caption = PlantToolsResources.Enable;
			_bbiErrorDetails_Menu.Caption = PlantToolsResources.ErrorDetails;

			_grbDetails.Text = PlantToolsResources.Details;
			_lblDataSourceAttributeName.Text = PlantToolsResources.Details_Datasource;
			_lblDataSourceAttributeValue.Text = string.Empty;
			_lblLinkTypeAttributeLName.Text = PlantToolsResources.Details_LinkType;
			_lblLinkTypeAttributeLValue.Text = string.Empty;
			_lblClassAttributeName.Text = PlantToolsResources.Details_Class;
			_lblClassAttributeValue.Text = string.Empty;

			_gvcConfigName.Caption = PlantToolsResources.NameColumn;
			_gvcConfigType.Caption = PlantToolsResources.TypeColumn;
			_gvcConfigStatus.Caption = PlantToolsResources.StatusColumn;
			_gvcConfigDisabled.Caption = PlantToolsResources.DisabledColumn;

			UpdateLinkConfigurationFields();
		}
		#endregion

		#region Private Members

		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		/// <summary>
		/// Refresh is hidden on both the toolbar and the menu, and BeforePopup hides the menu item
		/// again each time the menu opens.
		/// </summary>
		private void SetVisualStyle()
		{
			_bbiNewConfig.Glyph = PlantToolsResources.NewImage;
			_bbiEditConfig.Glyph = PlantToolsResources.EditImage;
			_bbiDeleteConfig.Glyph = PlantToolsResources.DeleteImage;
			_bbiImportConfig.Glyph = PlantToolsResources.ImportFiles;
			_bbiRefreshConfig.Glyph = PlantToolsResources.RefreshGreen16x16;

			_bbiNewConfig_Menu.Glyph = PlantToolsResources.NewImage;
			_bbiEditConfig_Menu.Glyph = PlantToolsResources.EditImage;
			_bbiDeleteConfig_Menu.Glyph = PlantToolsResources.DeleteImage;
			_bbiImportConfig_Menu.Glyph = PlantToolsResources.ImportFiles;
			_bbiRefreshConfig_Menu.Glyph = PlantToolsResources.RefreshGreen16x16;
			_bbiDisableConfig_Menu.Glyph = PlantToolsResources.LampOff_16;
			_bbiEnableConfig_Menu.Glyph = PlantToolsResources.LampOn_16;

			_bbiRefreshConfig.Visibility = BarItemVisibility.Never;
			_bbiRefreshConfig_Menu.Visibility = BarItemVisibility.Never;
		}

		/// <summary>
		/// Update the config list
		/// </summary>
		/// <param name="selectHandler">Handler that should be selected after the list is refreshed</param>
		private void UpdateConfigList(List<LinkConfigurationsUserDisplayClass> selectHandler = null)
		{
			// Detaching the data source first leaves the grid empty when no manager is set.
			_gccConfig.DataSource = null;

			if (_linkConfigsMng == null) return;

			var loadedLinkFiles = new List<string>();
			var handlersToRemove = new List<ILinkConfigurationHandler>();
			var lconfigs = new List<LinkConfigurationsUserDisplayClass>();
			foreach (var linkConfigHandler in _linkConfigsMng.LinkConfigurationHandlers)
			{
				// A non-failed handler whose configuration is flagged disabled is shown as
				// Disabled; a failed handler keeps Fail even if it is disabled.
				if (linkConfigHandler.LinkStatus.Status != Status.Fail)
				{
					if (linkConfigHandler.LinkConfig.LinkDisabled)
					{
						linkConfigHandler.LinkStatus.Status = Status.Disabled;
					}
				}

				// Every handler gets a row, including ones removed from the manager below, which
				// stay in this list until the next rebuild.
				lconfigs.Add(new LinkConfigurationsUserDisplayClass(linkConfigHandler));

				//Only first found is allowed to load
				string internalFileName = linkConfigHandler.LinkConfigFileName;
				var fileExists = new PTZipFileManager(_project?.ProjectFolder).FileExists(internalFileName);
				// Because && binds tighter than ||, a handler is dropped when its file name is
				// non-blank and the file is missing from project storage or marked for removal, or
				// whenever the name was already seen. With a.lcf, b.lcf, a.lcf, the third handler
				// is dropped.
				if (!string.IsNullOrWhiteSpace(internalFileName) &&
					(!fileExists || SettingsManager.Instance.LinkConfigurationCollection.IsMarkedForRemove(internalFileName)) ||
					loadedLinkFiles.Contains(internalFileName))
				{
					handlersToRemove.Add(linkConfigHandler);
				}
				else
				{
					loadedLinkFiles.Add(internalFileName);
				}
			}

			// Removal runs after the loop, so the manager's collection is not changed while it is
			// being enumerated.
			foreach (var handlerToRemove in handlersToRemove)
			{
				_linkConfigsMng.LinkConfigurationHandlers.Remove(handlerToRemove);
			}

			_gccConfig.DataSource = lconfigs;

			// Same best fit as on resize, so column widths match the new rows.
			_gcvConfig.OptionsView.ColumnAutoWidth = false; //to prevent horizotal scrollbar
			_gcvConfig.OptionsView.BestFitMaxRowCount = -1;
			_gcvConfig.BestFitColumns();

			// After a rebuild, the requested rows are selected and the first one found gets focus;
			// with no request, row handle 0 is selected and focused. An empty request list leaves
			// initialFocus at -1.
			if (_gcvConfig.RowCount > 0)
			{
				var initialFocus = -1;
				_gcvConfig.ClearSelection();
				if (selectHandler != null)
				{
					foreach (var linkConfigsUserDisplayClass in selectHandler)
					{
						var rowHandle = _gcvConfig.FindRow(linkConfigsUserDisplayClass);
						_gcvConfig.SelectRow(rowHandle);

						if (initialFocus == -1)
						{
							initialFocus = rowHandle;
						}
					}
				}
				else
				{
					_gcvConfig.SelectRow(0);
					initialFocus = 0;
				}

				_gcvConfig.FocusedRowHandle = initialFocus;
			}
		}
		/// <summary>
		/// Prefers the first entry of GetSelectedRows and falls back to the focused row when
		/// nothing is selected. Negative handles give null.
		/// </summary>
		private LinkConfigurationsUserDisplayClass GetFirstSelectedConfig()
		{
			LinkConfigurationsUserDisplayClass linkConfigHandler = null;
			int[] gridRows = _gcvConfig.GetSelectedRows();
			int rowHandle = -1;
			if (gridRows.Length > 0)
			{
				rowHandle = gridRows[0];
			}
			else
			{
				rowHandle = _gcvConfig.FocusedRowHandle;
			}

			if (rowHandle > -1)
				linkConfigHandler = (LinkConfigurationsUserDisplayClass)_gcvConfig.GetRow(rowHandle);

			return linkConfigHandler;
		}

		private void UpdateLinkConfigurationFields()
		{
			// With more than one selected row the panel is cleared; with none it describes the
			// focused row.
			var tempSelectedRowConfig = _gcvConfig.GetSelectedRows().Length > 1 ? null : GetFirstSelectedConfig();
			if (tempSelectedRowConfig != null && tempSelectedRowConfig.LinkConfig != null)
			{
				_lblDataSourceAttributeValue.Text = tempSelectedRowConfig.LinkConfig.DataSource.DataSourceFileName;
				_lblDataSourceAttributeName.ToolTip = tempSelectedRowConfig.LinkConfig.DataSource.DataSourceFileNameInternal;
				_lblDataSourceAttributeValue.ToolTip = tempSelectedRowConfig.LinkConfig.DataSource.DataSourceFileNameInternal;

				// Only the three known link types set the type text; any other type leaves the
				// previous text in place.
				if (tempSelectedRowConfig.LinkConfig.LinkType == LinkConfigType.Extension)
				{
					_lblLinkTypeAttributeLValue.Text = PlantToolsResources.LinkTypePage_ExtensionLinkType;
				}
				else if (tempSelectedRowConfig.LinkConfig.LinkType == LinkConfigType.Source)
				{
					_lblLinkTypeAttributeLValue.Text = PlantToolsResources.LinkTypePage_SourceLinkType;
				}
				else if(tempSelectedRowConfig.LinkConfig.LinkType == LinkConfigType.AcadProperties)
				{
					_lblLinkTypeAttributeLValue.Text = PlantToolsResources.LinkTypePage_AcadPropertiesLinkType;
				}
				_lblClassAttributeValue.Text = tempSelectedRowConfig.LinkConfig.ClassName;
			}
			else
			{
				_lblDataSourceAttributeValue.Text = string.Empty;
				_lblLinkTypeAttributeLValue.Text = string.Empty;
				_lblClassAttributeValue.Text = string.Empty;
			}
		}

		#region Config

		/// <summary>
		/// Starts the wizard on a fresh configuration in new mode, with no class columns. Cancel
		/// returns before anything is saved. After OK the overload saves and registers the file,
		/// then the collection is saved and the grid is rebuilt with the new row selected.
		/// </summary>
		private void HandleNewConfig()
		{
			try
			{
				if (_linkConfigsMng == null)
					return;

				var config = LinkConfiguration.CreateNew();
				using (var wizard = new LinkConfigWizard(_project, _linkConfigsMng, config, null, _allowAddingNewPropertiesForMappedFields,
						   false))
				{
					// The wizard skin is the preferred application skin when running inside the
					// executable; otherwise it is derived from the AutoCAD colour scheme.
					var skin = AllModuleSettings.IsInsideExe ? SkinStyleManager.Instance.PreferedSkin : FenroNor.ElriTor.ColorSchemeExtension.GetSkinName(AcadColorSchemeUtils.GetAutocadColorScheme());
					var dlg = new WizardForm(wizard, skin, PlantToolsResources.PLLinkConfigWizard_HelpSource)
					{MinimumSize = _wizardMinSize };
					
					if (dlg.ShowDialog() != DialogResult.OK)
					{
						return; //Had pressed cancel
					}

					var selectHandler = new List<LinkConfigurationsUserDisplayClass>();
					HandleNewConfig(config, ref selectHandler);

					//Save configurations
					SettingsManager.Instance.LinkConfigurationCollection.Save(true);

					UpdateConfigList(selectHandler);
					UpdateConfigActions();
				}
			}
			catch (Exception exception)
			{
				ShowError(exception);
				Log.Error(exception.Message, exception);
			}
		}

		/// <summary>
		/// Saves the configuration file and waits for it to be written before the manager builds a
		/// handler from it, then registers the file name in the collection and raises the add
		/// event. The list is passed by ref so a null one can be created here. Errors are shown and
		/// logged but not rethrown, so an import loop continues with its next file.
		/// </summary>
		private void HandleNewConfig(LinkConfiguration config, ref List<LinkConfigurationsUserDisplayClass> selectHandler)
		{
			try
			{
				if (_linkConfigsMng == null || config == null) return;

				config.Save(false);

				string fileName = config.FileName;

				Utils.WaitForFile(fileName);

				ILinkConfigurationHandler handler = _linkConfigsMng.AddNewLinkConfig(config);

				//register new link config
				SettingsManager.Instance.LinkConfigurationCollection.Add(fileName);

				if (selectHandler == null)
				{
					selectHandler = new List<LinkConfigurationsUserDisplayClass>();
				}

				selectHandler.Add(new LinkConfigurationsUserDisplayClass(handler));

				_linkConfigsMng.RaiseAddHandler(handler);
			}
			catch (Exception exception)
			{
				ShowError(exception);
				Log.Error(exception.Message, exception);
			}
		}

		/// <summary>
		/// The import dialog filters .lcf files, starts in PlantLink\LinkConfigurations and may
		/// copy files into a temporary folder. The finally block cleans that folder on every exit,
		/// including the early returns.
		/// </summary>
		private void HandleImportConfig()
		{
			string tempFolder = null;
			string[] files = null;

			try
			{
				var ptdbZipFileManager = new PTZipFileManager(_project?.ProjectFolder);

				if (ptdbZipFileManager.ShowImportDialog(".lcf", PlantToolsResources.FileExtension_Lcf_Description, Path.Combine("PlantLink", "LinkConfigurations"),
					out files, out tempFolder, true) != DialogResult.OK)
				{
					return;
				}

				if (files == null || files.Length == 0)
				{
					return; //nothing to process
				}

				List<string> existingCollection = SettingsManager.Instance.LinkConfigurationCollection.Collection;
				string targetFolder = Path.GetDirectoryName(SettingsManager.Instance.LinkConfigurationCollection.SettingsFullFileName);
				if (targetFolder == null) return;

				var newHandlers = new List<LinkConfigurationsUserDisplayClass>();
				foreach (string file in files)
				{
					// Example: C:\x\pump.lcf with target folder D gives internalPath D\pump.lcf.
					// The existing check uses the bare name "pump.lcf", while the removal mark is
					// checked on the full internal path.
					string fileNameWithoutPath = Path.GetFileName(file);
					string internalPath = Path.Combine(targetFolder, fileNameWithoutPath);
					if (existingCollection.Contains(fileNameWithoutPath) &&
						!SettingsManager.Instance.LinkConfigurationCollection.IsMarkedForRemove(internalPath))
					{
						//Link with soure file was imported previously.
						Dialogs.ShowConfigurationExistsDialog(fileNameWithoutPath);
					}
					else
					{
						// The file is copied into the folder that holds the collection's settings
						// file, registered, then looked up by bare file name among the loaded
						// configurations before being added as a new handler.
						ptdbZipFileManager.ImportFile(file, internalPath);

						//Register newfile to LinkConfigurationCollection
						SettingsManager.Instance.LinkConfigurationCollection.Add(internalPath);

						var newConfig = SettingsManager.Instance.LinkConfigurationCollection.LoadedLinkConfigCollection[fileNameWithoutPath];
						HandleNewConfig(newConfig, ref newHandlers);
					}
				}

				//Save configurations
				SettingsManager.Instance.LinkConfigurationCollection.Save(true);

				UpdateConfigList(newHandlers);
				UpdateConfigActions();
			}
			catch (Exception exception)
			{
				ShowError(exception);
				Log.Error(exception.Message, exception);
			}
			finally
			{
				PTZipFileManager.CleanupTempFolder(ref tempFolder);
			}
		}

		/// <summary>
		/// Asks for confirmation, then deletes every selected row. The overload rethrows, so one
		/// failure skips the remaining deletes, the collection save and the rebuild, and only its
		/// message is shown.
		/// </summary>
		private void HandleDeleteConfig()
		{
			try
			{
				if (_linkConfigsMng == null)
					return;

				int[] gridRows = _gcvConfig.GetSelectedRows();
				if (gridRows.Length == 0) return;

				if (ShowYNQuestion(PlantToolsResources.Calculations_DeleteConfirmation) != DialogResult.Yes) return;

				var handlers = new List<LinkConfigurationsUserDisplayClass>();

				foreach (var gridRow in gridRows)
				{
					var handler = (LinkConfigurationsUserDisplayClass)_gcvConfig.GetRow(gridRow);
					handlers.Add(handler);
				}

				foreach (var handler in handlers)
				{
					HandleDeleteConfig(handler);
				}

				//Save configurations
				SettingsManager.Instance.LinkConfigurationCollection.Save(true);

				UpdateConfigList();
				UpdateConfigActions();
			}
			catch (Exception exception)
			{
				ShowError(exception.Message);
			}
		}

		/// <summary>
		/// Removes the file from the collection by its full settings path. Listeners get the delete
		/// event while the handler is still in the manager; only after that is it removed.
		/// </summary>
		private void HandleDeleteConfig(LinkConfigurationsUserDisplayClass handler)
		{
			try
			{
				if (_linkConfigsMng != null && handler != null)
				{
					var fileName = handler.Handler.LinkConfig.SettingsFullFileName;
					SettingsManager.Instance.LinkConfigurationCollection.Remove(fileName);

					_linkConfigsMng.RaiseDeleteHandler(handler.Handler);
					_linkConfigsMng.RemoveLinkHandler(handler.Handler);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception.Message, exception);
				throw;
			}
		}

		/// <summary>
		/// Refresh link configuration list
		/// </summary>
		private void HandleRefreshEvent()
		{
			ReloadOnRefresh();
		}

		/// <summary>
		/// Reloads the handlers when a manager exists and always rebuilds the grid, which stays
		/// empty when there is no manager.
		/// </summary>
		public void ReloadOnRefresh()
		{
			try
			{
				if (_linkConfigsMng != null)
				{
					_linkConfigsMng.ReloadLinkHandlers();
				}

				UpdateConfigList();
				UpdateConfigActions();
			}
			catch (Exception exception)
			{
				ShowError(exception);
				Log.Error(exception.Message, exception);
			}
		}

		/// <summary>
		/// Edits a clone of the configuration in the wizard, so Cancel throws away every change. On
		/// OK the changes are copied back into the original, which is saved and waited for. The
		/// update event is raised and the grid is rebuilt.
		/// </summary>
		private void HandleEditConfig()
		{
			try
			{
				var tempSelectedRowConfig = GetFirstSelectedConfig();
				if (tempSelectedRowConfig == null) return;

				var editHandler = tempSelectedRowConfig.Handler;

				if (editHandler == null)
				{
					return;
				}

				// The configuration may be loaded lazily from the collection here; if it still
				// cannot be found, nothing is edited.
				var sourceLinkConfig = GetLinkConfig(editHandler);
				if (sourceLinkConfig == null)
				{
					return;
				}

				var destinationLinkConfig = sourceLinkConfig.Clone(true);
				using (var wizard = new LinkConfigWizard(_project, _linkConfigsMng, destinationLinkConfig, editHandler.AllClassColumns, _allowAddingNewPropertiesForMappedFields,
						   true))
				{
					var skin = AllModuleSettings.IsInsideExe ? SkinStyleManager.Instance.PreferedSkin : FenroNor.ElriTor.ColorSchemeExtension.GetSkinName(AcadColorSchemeUtils.GetAutocadColorScheme());
					var dlg = new WizardForm(wizard, skin, PlantToolsResources.PLLinkConfigWizard_HelpSource)
					{ MinimumSize = _wizardMinSize };
					
					if (dlg.ShowDialog() != DialogResult.OK)
					{
						return; //Had pressed cancel
					}

					//Nothing changed
					if (destinationLinkConfig == sourceLinkConfig) return;

					sourceLinkConfig.AssignFrom(destinationLinkConfig, false);

					var settingsManager = SettingsManager.Instance.LinkConfigurationCollection;
					var pathNameChanged = sourceLinkConfig.IsRenamed;
					// After a rename, the old internal path is removed from the collection, and
					// both the old name and path are removed from its list, before saving writes
					// the new file. Afterwards the new internal name is registered and stored on
					// the handler, and the collection is saved only in this case.
					if (pathNameChanged)
					{
						//Remove and reinsert file
						var removeFileName = sourceLinkConfig.SaveCopy.Name;
						var removeInternalFilePath = sourceLinkConfig.SaveCopy.InternalFileName;

						settingsManager.Remove(removeInternalFilePath);
						settingsManager.Collection.Remove(removeFileName);
						settingsManager.Collection.Remove(removeInternalFilePath);
					}

					//Save configuration to existing or new file
					var fileName = sourceLinkConfig.Save(true);

					//Wait for file to be written
					Utils.WaitForFile(fileName);

					//Update file name
					if (pathNameChanged)
					{
						//register new link config
						settingsManager.Add(sourceLinkConfig.InternalFileName);
						editHandler.LinkConfigFileName = sourceLinkConfig.InternalFileName;
					}

					_linkConfigsMng.RaiseUpdateHandler(editHandler);

					//Save configurations if needed
					if (pathNameChanged)
					{
						settingsManager.Save(true);
					}

					UpdateConfigList();
					UpdateConfigActions();
				}
			}
			catch (Exception exception)
			{
				ShowError(exception);
				Log.Error(exception.Message, exception);
			}
		}

		/// <summary>
		/// Applies the flag to every selected row, or to the focused row when none is selected,
		/// then refreshes the grid so the new statuses and colours show.
		/// </summary>
		private void HandleEnableDisableConfig(bool forceDisable)
		{
			int[] gridRows = _gcvConfig.GetSelectedRows();
			if (gridRows.Length > 0)
			{
				foreach (var gridRow in gridRows)
				{
					HandleEnableDisableConfig(gridRow, forceDisable);
				}
			}
			else
			{
				HandleEnableDisableConfig(_gcvConfig.FocusedRowHandle, forceDisable);
			}
			_gcvConfig.RefreshData();
		}

		/// <summary>
		/// Negative handles and rows without data are skipped; errors are only logged.
		/// </summary>
		private void HandleEnableDisableConfig(int rowHandle, bool forceDisable)
		{
			try
			{
				if (rowHandle > -1)
				{
					var linkConfigHandler = (LinkConfigurationsUserDisplayClass)_gcvConfig.GetRow(rowHandle);

					if (linkConfigHandler != null)
					{
						HandleEnableDisableConfig(linkConfigHandler, forceDisable);
					}
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception.Message, exception);
			}
		}

		/// <summary>
		/// Saves the configuration file with the new flag, then reloads the handler so its status
		/// is rebuilt from it. PostEditor commits a pending check box edit before the current row
		/// is updated, and the update event goes out last.
		/// </summary>
		private void HandleEnableDisableConfig(LinkConfigurationsUserDisplayClass handler, bool forceDisable)
		{
			try
			{
				if (handler == null) return;

				var config = handler.Handler.LinkConfig;
				if (config == null)
				{
					return;
				}

				config.LinkDisabled = forceDisable;
				//Save settings
				config.Save(false);
				//Re-initialize Link configuration
				_linkConfigsMng.ReloadLinkHandler(handler.Handler);

				if (_gcvConfig.PostEditor())
				{
					_gcvConfig.UpdateCurrentRow();
				}

				_linkConfigsMng.RaiseUpdateHandler(handler.Handler);
			}
			catch (Exception exception)
			{
				ShowError(exception);
				Log.Error(exception.Message, exception);
			}
		}

		#endregion Config

		/// <summary>
		/// Shows the message and exception details in a dialog titled with the link configurations
		/// text, then logs the exception.
		/// </summary>
		private void ShowError(Exception ex)
		{
			GenericDialog.ShowError(230, this, PlantToolsResources.LinkConfigurations, ex.Message, ex);
			Log.Error(ex.Message, ex);
		}

		private void ShowError(string msg)
		{
			GenericDialog.ShowError(231, this, PlantToolsResources.LinkConfigurations, msg);
			Log.Error(msg);
		}

		/// <summary>
		/// New and Import are always enabled, Edit only for exactly one selected row, Delete for
		/// one or more. For example, three selected rows disable Edit and enable Delete.
		/// </summary>
		private void UpdateConfigActions()
		{
			int[] gridRows = _gcvConfig.GetSelectedRows();
			_bbiNewConfig.Enabled = _bbiNewConfig.Enabled = true;
			_bbiImportConfig.Enabled = true;
			_bbiEditConfig.Enabled = gridRows.Length != 0 && gridRows.Length == 1;
			_bbiDeleteConfig.Enabled = gridRows.Length != 0;
		}

		private DialogResult ShowYNQuestion(string msg)
		{
			return GenericDialog.ShowYNQuestion(232, this, PlantToolsResources.LinkConfigurations, msg);
		}

		/// <summary>
		/// Ignores null display objects and ones without a handler; otherwise removes the handler
		/// from the manager's list.
		/// </summary>
		private void RemoveFromHandlers(LinkConfigurationsUserDisplayClass handler)
		{
			if (handler == null || handler.Handler == null) return;
			_linkConfigsMng.LinkConfigurationHandlers.Remove(handler.Handler);
		}

		/// <summary>
		/// Returns the handler's configuration when it is already loaded. Otherwise it looks the
		/// bare file name up in the collection, registers the file and looks again if it is
		/// missing, then caches the result on the handler so later calls skip the lookup. The
		/// result can still be null.
		/// </summary>
		private static LinkConfiguration GetLinkConfig(ILinkConfigurationHandler linkHandler)
		{
			var config = linkHandler.LinkConfig;
			if (config != null) return config;

			var singleLinkConfigurationsCollection = SettingsManager.Instance.LinkConfigurationCollection;
			var fileName = Path.GetFileName(linkHandler.LinkConfigFileName);

			config = singleLinkConfigurationsCollection[fileName];
			if (config == null)
			{
				singleLinkConfigurationsCollection.Add(linkHandler.LinkConfigFileName);
				config = singleLinkConfigurationsCollection[fileName];
			}
			linkHandler.LinkConfig = config;
			return config;
		}
		#endregion
	}
}
