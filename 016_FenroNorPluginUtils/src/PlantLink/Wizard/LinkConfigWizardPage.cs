using System;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Wizard;
using log4net;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
  /// <summary>
  /// Base page of the link configuration wizard.
  /// </summary>
  internal class LinkConfigWizardPage : BaseWizardPage
  {
    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }

#region Constructor
    /// <summary>
    /// Leaves the wizard unset, so LinkConfig, Wizard and both ShowError overloads throw
    /// NullReferenceException on a page built this way; this constructor serves the Windows Form
    /// Designer.
    /// </summary>
    public LinkConfigWizardPage()
    {
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();

		DoubleBuffered = true;
    }
    public LinkConfigWizardPage(LinkConfigWizard wizard)
    {
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();
      _wizard = wizard;
    }
#endregion Constructor
    protected LinkConfiguration LinkConfig
    {
      get { return _wizard.LinkConfig; }
    }
    private readonly LinkConfigWizard _wizard;
    protected LinkConfigWizard Wizard
    {
      get { return _wizard; }
    }
    protected void ShowError(Exception ex)
    {
      GenericDialog.ShowError(234, this, _wizard.WizardName, ex.Message, ex);
      // Passing the exception makes log4net write its stack trace, not just the message.
      Log.Error(ex.Message, ex);
    }
    protected void ShowError(string message)
    {
      // The dialog owner is the hosting form, not this page; ParentForm is null until the page is
      // placed on a form.
      GenericDialog.ShowError(235, ParentForm, _wizard.WizardName, message);
      Log.Error(message);
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
    #endregion

    private System.ComponentModel.IContainer components;
  }
}
