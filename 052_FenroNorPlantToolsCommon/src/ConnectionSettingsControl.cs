/*
 * Binds proxy input controls to a ConnectionSettings object and writes each edit straight into it.
 * Setting the property fills the controls through ShowSettings, with the _updating flag on so that
 * the control events write nothing back. After that, each input event runs OnInputChanged, which
 * copies all controls into the object, recomputes HasErrors and raises ConnectionSettingsChanged.
 * UpdateEnabledState enables the server, port and credential fields only for a custom proxy, and
 * user and password only when credentials are checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Edits the proxy part of the connection settings (no proxy, or a proxy server and port,
    /// optionally with its own user and password) directly in the given
    /// <see cref="ConnectionSettings"/> object.
    /// </summary>
    public class ConnectionSettingsControl : XtraUserControl
    {
        #region Fields

        private readonly RadioButton _noProxyRadio = new RadioButton { AutoSize = true, Name = "NoProxy" };
        private readonly RadioButton _customProxyRadio = new RadioButton { AutoSize = true, Name = "CustomProxy" };
        private readonly Label _serverLabel = new Label { AutoSize = true };
        private readonly TextBox _serverTextBox = new TextBox { Name = "ProxyServerName", Width = 220 };
        private readonly Label _portLabel = new Label { AutoSize = true };
        /// <summary>
        /// Range 0 to 65535; ShowSettings clamps the stored port into it, because the Value setter
        /// rejects values outside Minimum and Maximum.
        /// </summary>
        private readonly NumericUpDown _portUpDown = new NumericUpDown { Name = "ProxyServerPort", Minimum = 0, Maximum = 65535, Width = 80 };
        private readonly CheckBox _credentialsCheckBox = new CheckBox { AutoSize = true, Name = "UseSpecificCredentials" };
        private readonly TextBox _userTextBox = new TextBox { Name = "UserName", Width = 220 };
        private readonly TextBox _passwordTextBox = new TextBox { Name = "Password", Width = 220, UseSystemPasswordChar = true };
        /// <summary>
        /// The edited object is changed in place, so the owner sees edits without copying them
        /// back; null means there is nothing to edit.
        /// </summary>
        private ConnectionSettings _connectionSettings;
        /// <summary>
        /// True while ShowSettings fills the controls. Without it, the first assignment (the radio)
        /// would fire OnInputChanged and overwrite the server and other fields with the old control
        /// texts before they are shown.
        /// </summary>
        private bool _updating;

        #endregion

        #region Constructors

        public ConnectionSettingsControl()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 2 };
            layout.Controls.Add(_noProxyRadio, 0, 0);
            layout.SetColumnSpan(_noProxyRadio, 2);
            layout.Controls.Add(_customProxyRadio, 0, 1);
            layout.SetColumnSpan(_customProxyRadio, 2);
            layout.Controls.Add(_serverLabel, 0, 2);
            layout.Controls.Add(_serverTextBox, 1, 2);
            layout.Controls.Add(_portLabel, 0, 3);
            layout.Controls.Add(_portUpDown, 1, 3);
            layout.Controls.Add(_credentialsCheckBox, 0, 4);
            layout.SetColumnSpan(_credentialsCheckBox, 2);
            layout.Controls.Add(new Label { AutoSize = true, Text = "User" }, 0, 5);
            layout.Controls.Add(_userTextBox, 1, 5);
            layout.Controls.Add(new Label { AutoSize = true, Text = "Password" }, 0, 6);
            layout.Controls.Add(_passwordTextBox, 1, 6);
            Controls.Add(layout);

            // Every input routes to one handler, which copies all fields each time, not just the
            // one that changed.
            _noProxyRadio.CheckedChanged += OnInputChanged;
            _customProxyRadio.CheckedChanged += OnInputChanged;
            _serverTextBox.TextChanged += OnInputChanged;
            _portUpDown.ValueChanged += OnInputChanged;
            _credentialsCheckBox.CheckedChanged += OnInputChanged;
            _userTextBox.TextChanged += OnInputChanged;
            _passwordTextBox.TextChanged += OnInputChanged;
            LocalizeControl();
            // Initial state with no settings assigned: no radio checked, so every proxy field
            // starts disabled.
            UpdateEnabledState();
        }

        #endregion

        #region Events

        /// <summary>Raised after each edit of the settings.</summary>
        public event EventHandler ConnectionSettingsChanged;

        #endregion

        #region Properties

        /// <summary>The settings edited; null shows an empty, disabled control.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConnectionSettings ConnectionSettings
        {
            get => _connectionSettings;
            set
            {
                // Replaces the reference and redisplays it without raising
                // ConnectionSettingsChanged; only user edits raise that event.
                _connectionSettings = value;
                ShowSettings();
            }
        }

        /// <summary>True while the input is incomplete (a proxy without server, credentials without user).</summary>
        public bool HasErrors { get; set; }

        #endregion

        #region Public methods

        /// <summary>Sets the texts in the current language.</summary>
        public void LocalizeControl()
        {
            _noProxyRadio.Text = ProxySettingsType.None.ToString();
            _customProxyRadio.Text = PlantToolsResources.ProxySettings;
            _serverLabel.Text = PlantToolsResources.ProxyServerName;
            _portLabel.Text = PlantToolsResources.ProxyServerPort;
            _credentialsCheckBox.Text = nameof(IConnectionSettings.UseSpecificCredentials);
        }

        #endregion

        #region Private methods

        private void ShowSettings()
        {
            _updating = true;
            try
            {
                ConnectionSettings settings = _connectionSettings ?? new ConnectionSettings();
                _noProxyRadio.Checked = settings.ProxySettingsType == ProxySettingsType.None;
                _customProxyRadio.Checked = settings.ProxySettingsType == ProxySettingsType.Custom;
                _serverTextBox.Text = settings.ProxyServerName ?? string.Empty;
                // Example: a stored port of 70000 shows as 65535 and -1 shows as 0; the object
                // keeps its value until the next edit writes the clamped one back.
                _portUpDown.Value = Math.Max(_portUpDown.Minimum, Math.Min(_portUpDown.Maximum, settings.ProxyServerPort));
                _credentialsCheckBox.Checked = settings.UseSpecificCredentials;
                _userTextBox.Text = settings.UserName ?? string.Empty;
                _passwordTextBox.Text = settings.Password ?? string.Empty;
            }
            finally
            {
                _updating = false;
            }
            Enabled = _connectionSettings != null;
            UpdateEnabledState();
            // HasErrors is recomputed on each load, so it matches the newly assigned object.
            HasErrors = CheckErrors();
        }

        private void OnInputChanged(object sender, EventArgs e)
        {
            // Enabled states follow the controls even while loading, but the object is written
            // only outside loading and when one is assigned.
            UpdateEnabledState();
            if (_updating || _connectionSettings == null)
            {
                return;
            }
            _connectionSettings.ProxySettingsType = _customProxyRadio.Checked ? ProxySettingsType.Custom : ProxySettingsType.None;
            // Only the server name is trimmed, e.g. " proxy " is stored as "proxy"; user and
            // password are stored as typed.
            _connectionSettings.ProxyServerName = _serverTextBox.Text.Trim();
            _connectionSettings.ProxyServerPort = (int)_portUpDown.Value;
            _connectionSettings.UseSpecificCredentials = _credentialsCheckBox.Checked;
            _connectionSettings.UserName = _userTextBox.Text;
            _connectionSettings.Password = _passwordTextBox.Text;
            // HasErrors is updated before the event, so handlers read the state of this edit.
            HasErrors = CheckErrors();
            ConnectionSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        private bool CheckErrors()
        {
            // Only a custom proxy can be incomplete; no object or no proxy is never an error.
            if (_connectionSettings == null || _connectionSettings.ProxySettingsType != ProxySettingsType.Custom)
            {
                return false;
            }
            // Example: custom proxy "proxy" with port 0 is an error, and port 8080 with
            // credentials checked but a blank user is also an error.
            return string.IsNullOrWhiteSpace(_connectionSettings.ProxyServerName) || _connectionSettings.ProxyServerPort <= 0
                   || (_connectionSettings.UseSpecificCredentials && string.IsNullOrWhiteSpace(_connectionSettings.UserName));
        }

        private void UpdateEnabledState()
        {
            // Reads the controls rather than the object, so it also works while no settings object
            // is assigned.
            bool custom = _customProxyRadio.Checked;
            _serverTextBox.Enabled = custom;
            _portUpDown.Enabled = custom;
            _credentialsCheckBox.Enabled = custom;
            _userTextBox.Enabled = custom && _credentialsCheckBox.Checked;
            _passwordTextBox.Enabled = custom && _credentialsCheckBox.Checked;
        }

        #endregion
    }
}
