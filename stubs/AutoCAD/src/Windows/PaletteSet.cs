// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// A modeless window of named pages (palettes), each holding a control: a WinForms form with
    /// a tab a page. While it is shown, the host program keeps its message loop going.
    /// </summary>
    public class PaletteSet : IEnumerable
    {
        private readonly Form _form;
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly List<Palette> _palettes = new List<Palette>();
        private Palette _active;

        public PaletteSet(string name, Guid toolId)
            : this(name, null, toolId)
        {
        }

        public PaletteSet(string name, string cmd, Guid toolId)
        {
            Name = name;
            _form = new Form { Text = name, ShowInTaskbar = false, Size = new Size(320, 600) };
            _form.Controls.Add(_tabs);
            _form.FormClosing += (s, e) =>
            {
                // Closing the window hides the palette set, as its close button does.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Visible = false;
                }
            };
            _form.FormClosed += (s, e) => PaletteSetDestroy?.Invoke(this, EventArgs.Empty);
            _form.HelpButtonClicked += (s, e) => Help?.Invoke(this, EventArgs.Empty);
            _tabs.SelectedIndexChanged += (s, e) => Activate(_tabs.SelectedIndex);
        }

        public event PaletteSetStateEventHandler StateChanged;

        public event PaletteActivatedEventHandler PaletteActivated;

        public event EventHandler PaletteSetDestroy;

        public event EventHandler Help;

        public string Name { get; }

        public string Text
        {
            get { return _form.Text; }
            set { _form.Text = value; }
        }

        public bool KeepFocus { get; set; }

        public PaletteSetTitleBarLocation TitleBarLocation { get; set; }

        public bool Visible
        {
            get { return _form.Visible; }
            set
            {
                if (value == _form.Visible)
                {
                    return;
                }

                if (value)
                {
                    _form.Show();
                }
                else
                {
                    _form.Hide();
                }

                StateChanged?.Invoke(this, new PaletteSetStateEventArgs(value ? StateEventIndex.Show : StateEventIndex.Hide));
            }
        }

        /// <summary>Adds a page showing the control.</summary>
        public Palette Add(string name, Control control)
        {
            var page = new TabPage(name);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            _tabs.TabPages.Add(page);
            var palette = new Palette(name);
            _palettes.Add(palette);
            if (_active == null)
            {
                Activate(0);
            }

            return palette;
        }

        /// <summary>Shows the page with this index.</summary>
        public void Activate(int index)
        {
            if (index < 0 || index >= _palettes.Count || _palettes[index] == _active)
            {
                return;
            }

            Palette previous = _active;
            _active = _palettes[index];
            _tabs.SelectedIndex = index;
            PaletteActivated?.Invoke(this, new PaletteActivatedEventArgs(_active, previous));
        }

        public void Focus() => _form.Activate();

        public void SetIcon(Icon icon) => _form.Icon = icon;

        public IEnumerator GetEnumerator() => _palettes.GetEnumerator();
    }
}
