/*
 * Fills a DevExpress combo box with the names of the version/revision configurations held by the
 * settings singleton, tracks the chosen name in CurrentConfiguration, and builds an HTML super
 * tooltip that describes a configuration. The constructor fills the list at once: items come from
 * the lazily built Configurations dictionary, a current key is picked, and the editor is synced
 * through OnConfigurationSelector_SelectedIndexChanged. Each time the list drops down, mouse
 * handlers are hooked to its list box so that hovering an item shows that configuration's tooltip.
 * The dictionary is cached per instance and is reset only when the list is refilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectSetup.VersionRevision.Util;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using log4net;

namespace FenroNor.PlantProjectSetup.ConfigurationSelectorUtils
{
  public partial class ConfigurationSelectorUtils
  {
    #region Fields

    /// <summary>
    /// Editor whose Items, EditValue and SuperTip this class rewrites; it is assigned once, in the
    /// constructor.
    /// </summary>
    private ComboBoxEdit _cbeConfigurationSelector;
    /// <summary>
    /// Controller used to show and hide the per-item hints while the dropdown list is open.
    /// </summary>
    private ToolTipController _toolTipController;
    /// <summary>
    /// Four non-breaking-space tags that indent a detail line under a bold heading in the tooltip
    /// markup.
    /// </summary>
    private const string ConfigurationSelectorTooltipTextIndentation = "<nbsp><nbsp><nbsp><nbsp>";
    private const string ConfigurationSelectorTooltipLineBreak = "<br>";

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Fetches the logger from LogHelper on every access; this class keeps no copy of it.
    /// </summary>
    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }

    #endregion

    #region clsProjectConfigurationSelector

    /// <summary>
    /// The combo box is filled and CurrentConfiguration chosen before the caller gets the instance.
    /// defaultKey is used only when it names an existing configuration; otherwise the first key is
    /// used.
    /// </summary>
    public ConfigurationSelectorUtils(ComboBoxEdit cbeConfigurationSelector, ToolTipController toolTipController, string defaultKey = null)
    {
      _cbeConfigurationSelector = cbeConfigurationSelector;
      _toolTipController = toolTipController;

      FillConfigurationSelector(defaultKey);
    }

    public void Localize()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// FillConfigurationSelector picks a key only while this is null or empty, so a value already
    /// held survives a refill. Setting it directly does not touch the combo box.
    /// </summary>
    public string CurrentConfiguration { get; set; }

    #endregion

    /// <summary>
    /// Reads the singleton on each access, so the cache is built from whatever settings object
    /// exists at that moment.
    /// </summary>
    private VersionsRevisionsSettings VersionsRevisionsSettings
    {
      get { return SettingsManager.Instance.VersionsRevisionsSettings; }
    }

    /// <summary>
    /// Rebuilds the items from current settings and then chooses and syncs the current key. Any
    /// exception is logged and rethrown.
    /// </summary>
    private void FillConfigurationSelector(string defaultKey = null)
    {
      try
      {
        //#40312: MessageBox after crach
        _cbeConfigurationSelector.Popup -= ConfigurationSelector_Popup;

        // Clearing the items and nulling the cache makes the Configurations getter rebuild the
        // dictionary, so a refill reflects changed settings.
        _cbeConfigurationSelector.Properties.Items.Clear();
        _configurations = null;

        foreach (KeyValuePair<string, VersionsRevisions> kvp in Configurations)
        {
          // The item text is the configuration name, which later serves as the lookup key for
          // tooltips.
          ComboBoxItem item = new ComboBoxItem(kvp.Key);
          _cbeConfigurationSelector.Properties.Items.Add(item);
        }

        // Example: with CurrentConfiguration empty and keys "A" and "B", a defaultKey of "B"
        // selects "B", while a defaultKey of "X" or a blank one falls back to "A".
        if (string.IsNullOrEmpty(CurrentConfiguration) && Configurations != null && Configurations.Count > 0)
        {
          if (string.IsNullOrWhiteSpace(defaultKey) || !Configurations.ContainsKey(defaultKey))
          {
            CurrentConfiguration = Configurations.Keys.First();
          }
          else
          {
            CurrentConfiguration = defaultKey;
          }
        }

        // With no configurations and no earlier choice this sets EditValue to null.
        _cbeConfigurationSelector.EditValue = CurrentConfiguration;
        OnConfigurationSelector_SelectedIndexChanged(CurrentConfiguration);

        //#40312: MessageBox after crach
        _cbeConfigurationSelector.Popup -= ConfigurationSelector_Popup;
        // Removing the handler before adding it leaves exactly one Popup subscription, however
        // often the list is refilled.
        _cbeConfigurationSelector.Popup += ConfigurationSelector_Popup;
      }
      catch (Exception e)
      {
        // The bare throw rethrows the same exception with its original stack trace after logging.
        Log.Error(e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// When the list drops down, the configuration tooltips are hooked to its list box.
    /// </summary>
    private void ConfigurationSelector_Popup(object sender, EventArgs e)
    {
      // The cast yields null when sender is not a ComboBoxEdit, so the handler returns without
      // hooking anything.
      DevExpress.XtraEditors.Popup.PopupListBoxForm popupForm = (sender as ComboBoxEdit)?.GetPopupEditForm();
      if (popupForm == null)
      {
        return;
      }

      // Popup fires on every drop-down, so each handler is removed before it is added to keep a
      // single subscription per list box.
      foreach (DevExpress.XtraEditors.Popup.PopupListBox popupListBox in popupForm.Controls.OfType<DevExpress.XtraEditors.Popup.PopupListBox>())
      {
        popupListBox.MouseMove -= ConfigurationSelector_Popup_MouseMove;
        popupListBox.MouseMove += ConfigurationSelector_Popup_MouseMove;
        popupListBox.MouseLeave -= ConfigurationSelector_Popup_MouseLeave;
        popupListBox.MouseLeave += ConfigurationSelector_Popup_MouseLeave;
      }
    }

    private void ConfigurationSelector_Popup_MouseLeave(object sender, EventArgs e)
    {
      // Hides the hint once the pointer leaves the list, so no item's tooltip lingers.
      _toolTipController.HideHint();
    }

    /// <summary>
    /// Maps the pointer to an item under it and shows that configuration's tooltip there.
    /// </summary>
    private void ConfigurationSelector_Popup_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Get the edit that owns the popup
      DevExpress.XtraEditors.Popup.PopupListBox popupCbeListBox = sender as DevExpress.XtraEditors.Popup.PopupListBox;
      if (popupCbeListBox != null)
      {
        ComboBoxEdit cbeEditor = popupCbeListBox.OwnerEdit as ComboBoxEdit;
        if (cbeEditor != null)
        {
          // IndexFromPoint returns -1 when the pointer is over no item, for example the empty area
          // below the last entry; the hint is then hidden.
          int itmInd = popupCbeListBox.IndexFromPoint(new System.Drawing.Point(e.X, e.Y));
          if (itmInd == -1)
          {
            _toolTipController.HideHint();
          }
          else
          {
            // The item text is the dictionary key, because the items were created from the keys.
            string versionRevisionKey = cbeEditor.Properties.Items[itmInd].ToString();
            SuperToolTip superToolTip;
            // Both the return value and a non-null tooltip are needed, since the builder can
            // report true without creating a tooltip.
            if (ConfigurationSelector_GetSuperToolTip(versionRevisionKey, out superToolTip))
            {
              if (superToolTip != null)
              {
                ToolTipControllerShowEventArgs args = new ToolTipControllerShowEventArgs();
                args.SuperTip = superToolTip;
                args.ToolTipType = ToolTipType.SuperTip;
                // The mouse position is relative to the list box, so it is converted to screen
                // coordinates for ShowHint.
                _toolTipController.ShowHint(args, popupCbeListBox.PointToScreen(e.Location));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds three HTML sections (revision, version and change colors) and creates the tooltip
    /// only when all three are non-blank. The result reflects only whether the revision section was
    /// built, so true with a null tooltip is possible.
    /// </summary>
    private bool ConfigurationSelector_GetSuperToolTip(string versionRevisionKey, out SuperToolTip superToolTip)
    {
      superToolTip = null;
      string revisionDescr = null;
      string versionDescr = null;
      string colorsDescr = null;
      string footerText = null;
      string tooltipTitle = null;
      // An empty key, a null or empty dictionary or an unknown key leaves every section null, so
      // the method returns false with a null tooltip.
      if (!string.IsNullOrEmpty(versionRevisionKey) &&
          Configurations != null &&
          Configurations.Count > 0 &&
          Configurations.ContainsKey(versionRevisionKey))
      {
        VersionsRevisions configuration = Configurations[versionRevisionKey];
        if (configuration != null)
        {
          RevDefinition revDefinition = configuration.RevisionDefinition;
          if (revDefinition != null)
          {
            RevDeclaration revDec = revDefinition.Revision;
            RevDeclaration verDec = revDefinition.Version;
            SettingsColors colors = configuration.SettingsColors;
            // The title is the configuration's Name, the same string that serves as its dictionary
            // key.
            tooltipTitle = configuration.Name;
            if (revDec != null)
            {
              revisionDescr = "<p>";
              revisionDescr += "<b>" + PlantToolsResources.SettingsEditor_Revisions_Group_Text + "</b>";
              // add line breake
              revisionDescr += ConfigurationSelectorTooltipLineBreak;
              // add master revision
              if (revDefinition.RevisionIsVersionMaster)
              {
                // When the revision is the version master, an extra indented line says so under
                // the revisions heading.
                revisionDescr += ConfigurationSelectorTooltipTextIndentation;
                revisionDescr += PlantToolsResources.SettingsEditor_Revisions_IsMaster_Prop_Caption;
                revisionDescr += ConfigurationSelectorTooltipLineBreak;
              }

              revisionDescr += ConfigurationSelectorTooltipTextIndentation;
              if (revDec.Automatic)
              {
                revisionDescr += string.Format("... are set <b>{0}</b>.", PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Text);
                revisionDescr += ConfigurationSelectorTooltipLineBreak;

                revisionDescr += ConfigurationSelectorTooltipTextIndentation;
                // The numbering mode, its display name, the length and the project property
                // accessor feed the helper. Its SetNumericalLength result is shown in bold as the
                // example format.
                VersionRevisionProperty vrPRop = new VersionRevisionProperty(revDec.NumberingMode,
                                                                             RevNumberingTypeMethods.GetDisplayName(revDec.NumberingMode),
                                                                             revDec.Length,
                                                                             VersionsRevisionsSettings.PrjCategorizedPropsAccessor);
                string examplePropertyFormat = vrPRop.SetNumericalLength(revDec.Length);
                revisionDescr += string.Format("... formats are set to  <b>{0}</b>.", examplePropertyFormat);
              }
              else
              {
                // In manual mode no format line is added, only the mode text.
                revisionDescr += string.Format("... are set <b>{0}</b>.", PlantToolsResources.SettingsEditor_VersionRevision_Manual_Text);
              }

              revisionDescr += "</p>";
            }

            if (verDec != null)
            {
              versionDescr = "<p>";
              versionDescr += "<b>" + PlantToolsResources.SettingsEditor_Versions_Group_Text +
                              "</b>"; // add line breake
              versionDescr += ConfigurationSelectorTooltipLineBreak;
              versionDescr += ConfigurationSelectorTooltipTextIndentation;
              if (verDec.Automatic)
              {
                // The version section uses resource format strings, with the automatic or manual
                // text as the argument.
                versionDescr += string.Format(PlantToolsResources.VersionRevision_Selector_Tooltip_SetTo_AutomaticManual, PlantToolsResources.SettingsEditor_VersionRevision_Automatic_Text);
                versionDescr += ConfigurationSelectorTooltipLineBreak;
                versionDescr += ConfigurationSelectorTooltipTextIndentation;
                VersionRevisionProperty vrPRop = new VersionRevisionProperty(verDec.NumberingMode,
                                                                             RevNumberingTypeMethods.GetDisplayName(verDec.NumberingMode),
                                                                             verDec.Length,
                                                                             VersionsRevisionsSettings.PrjCategorizedPropsAccessor);
                string examplePropertyFormat = vrPRop.SetNumericalLength(verDec.Length);
                versionDescr += string.Format(PlantToolsResources.VersionRevision_Selector_Tooltip_FormatSet, examplePropertyFormat);
              }
              else
              {
                // Only in manual version mode with the revision as version master does a line with
                // RevisionMasterVersionDefault follow.
                versionDescr += string.Format(PlantToolsResources.VersionRevision_Selector_Tooltip_SetTo_AutomaticManual, PlantToolsResources.SettingsEditor_VersionRevision_Manual_Text);
                //add master revision
                if (revDefinition.RevisionIsVersionMaster)
                {
                  // add line breake
                  versionDescr += ConfigurationSelectorTooltipLineBreak;
                  versionDescr += ConfigurationSelectorTooltipTextIndentation;
                  versionDescr += string.Format(PlantToolsResources.VersionRevision_Selector_Tooltip_DefaultVersionValue, revDefinition.RevisionMasterVersionDefault);
                }
              }

              versionDescr += "</p>";
            }

            if (colors != null)
            {
              colorsDescr = "<p>";
              colorsDescr += "<b>" + PlantToolsResources.ChangeColors + "</b><br>";
              colorsDescr += ConfigurationSelectorTooltipTextIndentation;
              // Color.FromArgb unpacks the stored ARGB integer, and ToHtml turns it into a #RRGGBB
              // string without alpha. For example, 0xFF00FF00 gives "#00FF00". The five colors are
              // laid out three on one line and two on the next.
              colorsDescr += "<color=" + System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(colors.Status011Color)) + "><b><i>" + PlantToolsResources.AddedObjects + "</i></b></color>, ";
              colorsDescr += "<color=" + System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(colors.Status012Color)) + "><b><i>" + PlantToolsResources.DeletedObjects + "</i></b></color>, ";
              colorsDescr += "<color=" + System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(colors.Status013Color)) + "><b><i>" + PlantToolsResources.ChangedData + "</i></b></color>, <br>";
              colorsDescr += ConfigurationSelectorTooltipTextIndentation;
              colorsDescr += "<color=" + System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(colors.Status014Color)) + "><b><i>" + PlantToolsResources.Increase + "</i></b></color>, ";
              colorsDescr += "<color=" + System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(colors.Status015Color)) + "><b><i>" + PlantToolsResources.Decrease + "</i></b></color>";
              colorsDescr += "</p>";
            }

            // A configuration that lacks a version declaration or colors gets no tooltip, even
            // though its revision text exists.
            if (!string.IsNullOrWhiteSpace(revisionDescr) && !string.IsNullOrWhiteSpace(versionDescr) && !string.IsNullOrWhiteSpace(colorsDescr))
            {
              superToolTip = new SuperToolTip();
              superToolTip.FixedTooltipWidth = false;
              superToolTip.AllowHtmlText = DefaultBoolean.True;

              ToolTipItem toolTipItem = new ToolTipItem();
              // The revision markup goes into a ToolTipItem, while the version and color markup
              // are added to Items as strings.
              toolTipItem.Text = revisionDescr;

              if (!string.IsNullOrEmpty(tooltipTitle))
              {
                superToolTip.Items.AddTitle(tooltipTitle);
              }
              superToolTip.Items.Add(toolTipItem);
              if (!string.IsNullOrEmpty(versionDescr))
              {
                superToolTip.Items.AddSeparator();
                superToolTip.Items.Add(versionDescr);
              }
              if (!string.IsNullOrEmpty(colorsDescr))
              {
                superToolTip.Items.AddSeparator();
                superToolTip.Items.Add(colorsDescr);
              }

              if (!string.IsNullOrEmpty(footerText))
              {
                superToolTip.Items.AddSeparator();
                superToolTip.Items.AddTitle(footerText);
              }
            }
          }
        }
      }
      // Example: revision and version present but colors null gives true with superToolTip still
      // null.
      return !string.IsNullOrEmpty(revisionDescr);
    }

    #region Configuration-Definition

    /// <summary>
    /// Null means the cache has not been built yet or was cleared by FillConfigurationSelector.
    /// </summary>
    private Dictionary<string, VersionsRevisions> _configurations = null;

    public Dictionary<string, VersionsRevisions> Configurations
    {
      get
      {
        // If the settings or their list are null, this returns null and tries again on the next
        // access, because the cache stays null.
        if (_configurations == null && VersionsRevisionsSettings != null && VersionsRevisionsSettings.Configurations != null)
        {
          _configurations = new Dictionary<string, VersionsRevisions>();
          foreach (VersionsRevisions configuration in VersionsRevisionsSettings.Configurations)
          {
            // With duplicate names the first configuration wins and later ones are dropped.
            if (!_configurations.ContainsKey(configuration.Name))
            {
              _configurations.Add(configuration.Name, configuration);
            }
          }
        }
        return _configurations;
      }
    }

    /// <summary>
    /// Uses the dictionary's default string comparer, so the match is case-sensitive: "Conf" does
    /// not match "conf".
    /// </summary>
    public bool IsValidConfigurationKey(string currentConfiguration)
    {
      return !string.IsNullOrEmpty(currentConfiguration) && Configurations != null && Configurations.Count > 0 && Configurations.ContainsKey(currentConfiguration);
    }

    /// <summary>
    /// Syncs from the editor's typed or selected Text. If that text is not a valid key, the
    /// previous CurrentConfiguration is returned unchanged.
    /// </summary>
    public string OnConfigurationSelector_SelectedIndexChanged()
    {
      try
      {
        string currentConfiguration = _cbeConfigurationSelector.Text;

        OnConfigurationSelector_SelectedIndexChanged(currentConfiguration);

        return CurrentConfiguration;
      }
      catch (Exception e)
      {
        Log.Error(e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// Acts only for a valid key that differs from CurrentConfiguration. Otherwise nothing changes
    /// and the existing CurrentConfiguration is returned.
    /// </summary>
    public string OnConfigurationSelector_SelectedIndexChanged(string currentConfiguration)
    {
      try
      {
        if (!string.IsNullOrWhiteSpace(currentConfiguration) && IsValidConfigurationKey(currentConfiguration))
        {
          if (CurrentConfiguration != currentConfiguration)
          {
            //Until legacy code is "fixed" always sync the combobox with our parameter.
            string EditValue = (string)_cbeConfigurationSelector.EditValue;
            // The comparison ignores case, so an EditValue of "config a" is kept when the argument
            // is "Config A", while CurrentConfiguration takes the argument's casing.
            if(string.IsNullOrWhiteSpace(EditValue) || !currentConfiguration.Equals(EditValue, StringComparison.CurrentCultureIgnoreCase))
            {
              _cbeConfigurationSelector.EditValue = currentConfiguration;
            }
            CurrentConfiguration = currentConfiguration;
            SuperToolTip superTip;
            if (ConfigurationSelector_GetSuperToolTip(currentConfiguration, out superTip))
            {
              // When the builder returns true without a tooltip, this sets SuperTip to null and
              // clears any earlier one.
              _cbeConfigurationSelector.SuperTip = superTip;
            }
          }
        }

        return CurrentConfiguration;
      }
      catch (Exception e)
      {
        Log.Error(e.Message, e);
        throw;
      }
    }

    #endregion
  }
}
