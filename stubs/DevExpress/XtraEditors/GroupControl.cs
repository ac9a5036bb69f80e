// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A captioned group box: a WinForms group box.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public GroupControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            AppearanceCaption = new AppearanceObject();
            // A caption font becomes the whole group box's Font here, so child controls that
            // inherit Font change too; in DevExpress only the caption takes it.
            AppearanceCaption.Changed += (s, e) => { if (AppearanceCaption.Font != null) Font = AppearanceCaption.Font; };
            LookAndFeel = new UserLookAndFeel(this);
            CustomHeaderButtons.CollectionChanged += (s, e) => BuildHeaderButtons();
        }
        public new AppearanceObject Appearance { get; }
        public AppearanceObject AppearanceCaption { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public IStyleController StyleController { get; set; }
        /// <summary>
        /// ShowCaption, CaptionLocation and BorderStyle are only stored in this stub, whereas
        /// DevExpress hides the caption bar when ShowCaption is false and moves it for
        /// CaptionLocation.
        /// </summary>
        public bool ShowCaption { get; set; } = true;
        public Locations CaptionLocation { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public DevExpress.XtraEditors.ButtonPanel.BaseButtonCollection CustomHeaderButtons { get; } = new DevExpress.XtraEditors.ButtonPanel.BaseButtonCollection();
        public GroupElementLocation CustomHeaderButtonsLocation { get; set; }
        public event DevExpress.XtraBars.Docking2010.BaseButtonEventHandler CustomButtonClick;
        public event DevExpress.XtraBars.Docking2010.BaseButtonCheckedEventHandler CustomButtonChecked;
        public event DevExpress.XtraBars.Docking2010.BaseButtonCheckedEventHandler CustomButtonUnchecked;

        private readonly FlowLayoutPanel _headerButtons = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };

        /// <summary>Shows the header buttons as small WinForms buttons beside the caption.</summary>
        private void BuildHeaderButtons()
        {
            foreach (Control c in _headerButtons.Controls.Cast<Control>().ToList()) c.Dispose();
            _headerButtons.Controls.Clear();
            foreach (var b in CustomHeaderButtons)
            {
                var p = b.Properties;
                if (!p.Visible) continue;
                var btn = new Button { Text = p.Caption, Image = p.Image, Enabled = p.Enabled, AutoSize = true, Height = 20, Margin = new Padding(1, 0, 1, 0), FlatStyle = FlatStyle.Flat, TextImageRelation = TextImageRelation.ImageBeforeText, Tag = b };
                btn.Click += (s, e) => PerformHeaderButtonClick(b);
                _headerButtons.Controls.Add(btn);
            }
            if (!Controls.Contains(_headerButtons)) Controls.Add(_headerButtons);
            PlaceHeaderButtons();
        }

        private void PlaceHeaderButtons()
        {
            _headerButtons.Visible = _headerButtons.Controls.Count > 0;
            int x = CustomHeaderButtonsLocation == GroupElementLocation.AfterText ? TextRenderer.MeasureText(Text ?? "", Font).Width + 12 : Width - _headerButtons.Width - 6;
            _headerButtons.Location = new Point(Math.Max(0, x), 0);
            _headerButtons.BringToFront();
        }

        /// <summary>Clicks a header button, as the user does (a check button toggles).</summary>
        public void PerformHeaderButtonClick(DevExpress.XtraEditors.ButtonPanel.IBaseButton button)
        {
            var p = button.Properties;
            if (p is DevExpress.XtraEditors.ButtonsPanelControl.BaseButtonProperties bp && bp.Style == DevExpress.XtraBars.Docking2010.ButtonStyle.CheckButton)
            {
                p.Checked = !p.Checked;
                (p.Checked ? CustomButtonChecked : CustomButtonUnchecked)?.Invoke(this, new DevExpress.XtraBars.Docking2010.BaseButtonEventArgs(button));
            }
            CustomButtonClick?.Invoke(this, new DevExpress.XtraBars.Docking2010.BaseButtonEventArgs(button));
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); if (_headerButtons.Controls.Count > 0) PlaceHeaderButtons(); }
        public SimpleButtonImageOptions CaptionImageOptions { get; } = new SimpleButtonImageOptions();
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, unlike DevExpress, which holds back
        /// layout and painting between them.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
