using System;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PluginUtils.PlantLink.Wizard;

/// <summary>
/// Control to specify link type.
/// </summary>
internal partial class LinkTypeWizardPage : LinkConfigWizardPage
{
    #region Properties

    /// <inheritdoc/>
    public override bool IsCompleted => true;

    /// <inheritdoc/>
    public override string PageName => PlantToolResources.Resources.PlantToolsResources.LinkTypePage_Title;

    /// <inheritdoc/>
    public override string PageNumber => string.Empty;

    /// <inheritdoc/>
    public override string PageDescription => PlantToolResources.Resources.PlantToolsResources.LinkTypePage_Description;

    /// <summary>
    /// Gets the logger.
    /// </summary>
    private static ILog Log => PlantToolLogger.LogHelper.Log();

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkTypeWizardPage"/> class.
    /// </summary>
    /// <param name="wizard">Wizard.</param>
    public LinkTypeWizardPage(LinkConfigWizard wizard)
        : base(wizard)
    {
        // Removing before adding keeps the handler from being registered twice on this instance.
        // The event is static, so the subscription holds this page alive until it is removed.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

        InitializeComponent();
        SkinColorHelper.ApplySkinColors(this);
        // Runs after InitializeComponent so the resource strings replace the designer placeholder
        // texts.
        Localize();
        ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
    }

    #endregion

    #region Event Processing

    /// <inheritdoc/>
    public override void OnEnterWizardPage()
    {
        // The data source may have changed on an earlier page, so the buttons are refreshed on
        // every entry rather than once at construction.
        UpdateControls();
    }

    /// <inheritdoc/>
    public override bool OnLeaveWizardPage()
    {
        return true;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Localizes the text/symbols/...
    /// </summary>
    private void Localize()
    {
        _extensionRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_ExtensionLinkType;
        _extensionDescLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_ExtensionLinkTypeDescription;

        _sourceRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_SourceLinkType;
        _sourceDescrLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_SourceLinkTypeDescription;

        _acadPropsRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_AcadPropertiesLinkType;
        _acadPropsDescrLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_AcadPropertiesLinkTypeDescription;

        _dwgPropsRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_DrawingPropertiesLinkType;
        _dwgPropsDescrLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_DrawingPropertiesLinkTypeDescription;
    }

    /// <summary>
    /// Handles language changes.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event parameters.</param>
    private void OnCurrentLanguageChanged(object? sender, EventArgs e)
    {
        Localize();
    }

    /// <summary>
    /// Updates the controls to show the correct information.
    /// </summary>
    private void UpdateControls()
    {
        // Only Company and JsonFiles sources set the buttons; for any other source type the
        // buttons keep whatever state they already had.
        switch (LinkConfig.DataSource.DataSourceType)
        {
            case DataSourceType.Company:
                _extensionRadioBtn.Enabled = true;
                // Each button is set from the stored type; setting one to true raises
                // CheckedChanged, which writes the same type back to the config.
                _extensionRadioBtn.Checked = LinkConfig.LinkType == LinkConfigType.Extension;
                _sourceRadioBtn.Checked = LinkConfig.LinkType == LinkConfigType.Source;
                _acadPropsRadioBtn.Checked = LinkConfig.LinkType == LinkConfigType.AcadProperties;
                _dwgPropsRadioBtn.Checked = LinkConfig.LinkType == LinkConfigType.DrawingProperties;
                break;

            case DataSourceType.JsonFiles:
                // File-based sources cannot use the extension link type, so it is disabled here;
                // any other stored type except AcadProperties and DrawingProperties falls back to
                // Source. The Company case enables the button again on later visits.
                _extensionRadioBtn.Enabled = false;
                if (LinkConfig.LinkType == LinkConfigType.AcadProperties)
                {
                    _acadPropsRadioBtn.Checked = true;
                }
                else if (LinkConfig.LinkType == LinkConfigType.DrawingProperties)
                {
                    _dwgPropsRadioBtn.Checked = true;
                }
                else
                {
                    _sourceRadioBtn.Checked = true;
                }
                break;
        }
    }

    /// <summary>
    /// Updates the link configuration accordingly to the settings.
    /// </summary>
    private void UpdateLinkConfig()
    {
        // Source is the fallback when no button is checked, for example before the page has been
        // entered.
        LinkConfigType linkType = LinkConfigType.Source;

        if (_extensionRadioBtn.Checked)
        {
            linkType = LinkConfigType.Extension;
        }
        else if (_sourceRadioBtn.Checked)
        {
            linkType = LinkConfigType.Source;
        }
        else if (_acadPropsRadioBtn.Checked)
        {
            linkType = LinkConfigType.AcadProperties;
        }
        else if (_dwgPropsRadioBtn.Checked)
        {
            linkType = LinkConfigType.DrawingProperties;
        }

        // Each change of a radio button raises CheckedChanged twice, once on the button being
        // unchecked and once on the one being checked, so the config is written only when the
        // resulting type actually differs.
        if (linkType != LinkConfig.LinkType)
        {
            LinkConfig.LinkType = linkType;
        }
    }

    /// <summary>
    /// Handles checked change of link type radio button.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event parameters.</param>
    private void OnLinkTypeRadioBtn_Checked_Changed(object sender, EventArgs e)
    {
        UpdateLinkConfig();
    }

    #endregion

    #region IDisposable Support

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }

        if (disposing && components is not null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #endregion
}
