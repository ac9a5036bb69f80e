/*
 * Shows a borderless dialog where the user types a group name. The name can be new, or prefilled
 * through OldGroupName for a rename. On OK, blank text is refused. If the text differs from the
 * old name, the injected validator is asked, and it signals a rejection by throwing; its message
 * is shown and the dialog stays open. Only a passed check sets DialogResult.OK and closes, after
 * which the caller reads NewGroupName. Captions come from resources and are refreshed whenever the
 * static language-changed event fires; the form holds that subscription until Dispose.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PluginUtils.PropertiesPalette;

/// <summary>
/// A dialog for adding a group.
/// </summary>
public class AddGroupForm : XtraFormWithHelpButton
{
    #region Fields
    /// <summary>
    /// Stays null until OldGroupName is set; string.Equals(null, text) is then false, so a plain
    /// add always goes through the validator.
    /// </summary>
    private string _oldGroupName;
    private readonly PaletteConfigurationCategory _category;
    private readonly string _className;
    private readonly string _tabName;
    private readonly IPaletteConfigurationValidator _validator;
    #endregion // Fields

    #region Constructors and destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AddGroupForm"/> class.
    /// </summary>
    /// <param name="category">The category.</param>
    /// <param name="className">The class name.</param>
    /// <param name="tabName">The tab name.</param>
    public AddGroupForm(PaletteConfigurationCategory category, string className, string tabName, IPaletteConfigurationValidator validator)
    {
        // Removing before adding keeps this handler subscribed at most once; Dispose removes it
        // again, so the static event does not keep a disposed form reachable.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
        this.InitializeComponent();
        SkinColorHelper.ApplySkinColors(this);
        // Must run after InitializeComponent, because it overwrites the placeholder captions the
        // designer code gives the controls it creates.
        this.Localize();
        _category = category;
        _className = className;
        _tabName = tabName;
        _validator = validator;
    }

    #endregion // Constructors and destructors

    #region Properties / Indexers

    private static log4net.ILog? Log => LogHelper.Log();

    /// <summary>
    /// Localize the dialog.
    /// </summary>
    private void Localize()
    {
        _groupLabel.Text = Resources.PlantToolsResources.GroupNameColon;
        _okButton.Text = Resources.PlantToolsResources.OK;
        _cancelButton.Text = Resources.PlantToolsResources.Cancel;
        this.Text = Resources.PlantToolsResources.AddGroupForm_Text;
    }

    /// <summary>
    /// Gets the name of the new group.
    /// </summary>
    public string NewGroupName
    {
        get
        {
            // Returns the raw text, untrimmed and also after Cancel, so callers should read it
            // only when DialogResult is OK.
            return _groupTextBox.Text;
        }
    }
    #endregion // Properties / Indexers

    #region Setters

    /// <summary>
    /// Sets the name of the old group.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string OldGroupName
    {
        set
        {
            // Null becomes an empty string, and the text box is prefilled so that an unchanged
            // name skips validation on OK.
            _oldGroupName = value ?? string.Empty;
            _groupTextBox.Text = _oldGroupName;
        }
    }
    #endregion // Setters

    #region Methods

    /// <summary>
    /// Localize the contents when the current language changes.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void OnCurrentLanguageChanged(object? sender, EventArgs e)
    {
        this.Localize();
    }

    private void OnOkButton_Click(object? sender, EventArgs e)
    {
        string txt = _groupTextBox.Text;
        // Whitespace-only input is refused before the validator is consulted; spaces around real
        // text are kept as typed.
        if (string.IsNullOrWhiteSpace(txt))
        {
            GenericDialog.ShowError(1092, Resources.PlantToolsResources.ErrorText, Resources.PlantToolsResources.InvalidGroupName);
            return;
        }

        // Ordinal, case-sensitive check: keeping 'Pumps' as 'Pumps' skips validation so a group
        // cannot clash with itself, while 'Pumps' to 'pumps' is validated.
        if (!string.Equals(_oldGroupName, txt))
        {
            try
            {
                _validator.ValidateNewGroup(_category, _className, _tabName, txt);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1093, Resources.PlantToolsResources.ErrorText, ex.Message, ex);
                return;
            }
        }

        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void OnCancelButton_Click(object? sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // Draw the border around form
        using (Pen pen = new Pen(Brushes.Black, 2))
        {
            // The form has no system border (FormBorderStyle.None), so a 2-pixel black frame is
            // drawn over its edge on every paint, after the base painting.
            e.Graphics.DrawRectangle(pen, 0, 0, this.Width, this.Height);
        }
    }

    #region Dispose

    /// <summary>
    /// Releases all resources used by this <see cref="AddGroupForm"/>.
    /// </summary>
    /// <param name="disposing">True if unmanaged as well as managed resources should be disposed, false if only unmanaged resources should be disposed..</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        if (disposing)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }

        base.Dispose(disposing);
    }
    #endregion // Dispose
    #endregion // Methods

    #region Auto generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components;
    private System.Windows.Forms.Label _groupLabel;
    private System.Windows.Forms.TextBox _groupTextBox;
    private DevExpress.XtraEditors.SimpleButton _okButton;
    private DevExpress.XtraEditors.SimpleButton _cancelButton;
    #endregion // Auto generated code

    /// <summary>
    /// Initializes the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        _groupLabel = new System.Windows.Forms.Label();
        _groupTextBox = new System.Windows.Forms.TextBox();
        _okButton = new DevExpress.XtraEditors.SimpleButton();
        _cancelButton = new DevExpress.XtraEditors.SimpleButton();
        SuspendLayout();
        // 
        // _groupLabel
        // 
        _groupLabel.AutoSize = true;
        _groupLabel.Location = new System.Drawing.Point(12, 9);
        _groupLabel.Name = "_groupLabel";
        _groupLabel.Size = new System.Drawing.Size(107, 13);
        _groupLabel.TabIndex = 0;
        _groupLabel.Text = "ResXX:_groupName:";
        // 
        // _groupTextBox
        // 
        _groupTextBox.Location = new System.Drawing.Point(10, 34);
        _groupTextBox.Name = "_groupTextBox";
        _groupTextBox.Size = new System.Drawing.Size(180, 20);
        _groupTextBox.TabIndex = 1;
        // 
        // _okButton
        // 
        _okButton.Location = new System.Drawing.Point(10, 65);
        _okButton.Name = "_okButton";
        _okButton.Size = new System.Drawing.Size(75, 23);
        _okButton.TabIndex = 2;
        _okButton.Text = "ResXX:_ok";
        _okButton.Click += OnOkButton_Click;
        // 
        // _cancelButton
        // 
        _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        _cancelButton.Location = new System.Drawing.Point(116, 65);
        _cancelButton.Name = "_cancelButton";
        _cancelButton.Size = new System.Drawing.Size(75, 23);
        _cancelButton.TabIndex = 3;
        _cancelButton.Text = "ResXX:_cancel";
        _cancelButton.Click += OnCancelButton_Click;
        // 
        // AddGroupForm
        // 
        AcceptButton = _okButton;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = _cancelButton;
        ClientSize = new System.Drawing.Size(200, 100);
        Controls.Add(_cancelButton);
        Controls.Add(_okButton);
        Controls.Add(_groupTextBox);
        Controls.Add(_groupLabel);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        HelpButton = true;
        Name = "AddGroupForm";
        ShowIcon = false;
        ShowInTaskbar = false;
        SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        Text = "ResXX:New group";
        TopMost = true;
        ResumeLayout(false);
        PerformLayout();
    }
}
