/*
 * Builds a tool window in code with one find box shared by a Find tab and a Replace tab.
 * UpdateMode runs on every tab change and shows the replace box and the two replace buttons only
 * on the Replace tab. The buttons do no searching themselves: each raises its event, and a handler
 * then reads FindInfo, which packs the current texts and check boxes anew on every read. The find
 * label is held in no field and is found by its control name, so AddRow must name it before
 * Localize runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// The find and replace window of the data views: a Find tab and a Replace tab over one search
    /// text. Its buttons raise <see cref="FindNextEvent"/>, <see cref="ReplaceEvent"/> and
    /// <see cref="ReplaceAllEvent"/>; the main form searches with <see cref="FindInfo"/>.
    /// </summary>
    internal class FindReplaceForm : XtraForm
    {
        private readonly TabControl _tabs = new TabControl();
        private readonly TextBox _findText = new TextBox();
        private readonly TextBox _replaceText = new TextBox();
        private readonly Label _replaceLabel = new Label();
        private readonly CheckBox _matchCase = new CheckBox();
        private readonly CheckBox _matchWholeField = new CheckBox();
        private readonly CheckBox _searchAllFields = new CheckBox();
        private readonly Button _findNextButton = new Button();
        private readonly Button _replaceButton = new Button();
        private readonly Button _replaceAllButton = new Button();

        public event EventHandler FindNextEvent;
        public event EventHandler ReplaceEvent;
        public event EventHandler ReplaceAllEvent;

        public FindReplaceForm(string skinName)
        {
            LookAndFeel.SkinName = skinName;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 190);

            // The pages hold no controls; the 24-pixel tab strip only switches the mode of the
            // controls placed below it.
            _tabs.TabPages.Add(new TabPage());
            _tabs.TabPages.Add(new TabPage());
            _tabs.Dock = DockStyle.Top;
            _tabs.Height = 24;
            _tabs.SelectedIndexChanged += (s, e) => UpdateMode();

            // The find row sits at top 34, and AddRow puts the label two pixels lower so its text
            // lines up with the box.
            AddRow(new Label(), _findText, 34);
            _replaceLabel.SetBounds(8, 64, 110, 20);
            _replaceText.SetBounds(120, 62, 270, 20);
            _matchCase.SetBounds(8, 92, 250, 20);
            _matchWholeField.SetBounds(8, 114, 250, 20);
            _searchAllFields.SetBounds(8, 136, 250, 20);
            _findNextButton.SetBounds(300, 92, 90, 24);
            _replaceButton.SetBounds(300, 120, 90, 24);
            _replaceAllButton.SetBounds(300, 148, 90, 24);
            _searchAllFields.Checked = true;

            _findNextButton.Click += (s, e) => FindNextEvent?.Invoke(this, EventArgs.Empty);
            _replaceButton.Click += (s, e) => ReplaceEvent?.Invoke(this, EventArgs.Empty);
            _replaceAllButton.Click += (s, e) => ReplaceAllEvent?.Invoke(this, EventArgs.Empty);
            // Enter presses Find Next on either tab.
            AcceptButton = _findNextButton;

            Controls.AddRange(new Control[] { _tabs, _replaceLabel, _replaceText, _matchCase, _matchWholeField, _searchAllFields, _findNextButton, _replaceButton, _replaceAllButton });
            // Runs after AddRow, because it looks up the find label in Controls by the name AddRow
            // gave it.
            Localize();
            // Sets the replace controls for the first tab, since SelectedIndexChanged has not
            // fired yet.
            UpdateMode();
        }

        private void AddRow(Label label, TextBox box, int top)
        {
            // This name is the only way Localize reaches the label, so the method serves just the
            // one find row.
            label.Name = "_findLabel";
            label.SetBounds(8, top + 2, 110, 20);
            box.SetBounds(120, top, 270, 20);
            Controls.Add(label);
            Controls.Add(box);
        }

        /// <summary>What is searched for, and how, as the form shows it now.</summary>
        public FindReplaceInfo FindInfo => new FindReplaceInfo
        {
            FindString = _findText.Text,
            ReplaceString = _replaceText.Text,
            SearchAllFields = _searchAllFields.Checked,
            Options = (_matchCase.Checked ? FindOptions.MatchCase : FindOptions.None)
                      | (_matchWholeField.Checked ? FindOptions.MatchWholeField : FindOptions.None)
        };

        public void SelectFindTab()
        {
            _tabs.SelectedIndex = 0;
            _findText.Focus();
        }

        public void SelectReplaceTab()
        {
            _tabs.SelectedIndex = 1;
            // The Replace tab also focuses the find box, so typing starts with the search text.
            _findText.Focus();
        }

        /// <summary>The texts of the form, in the current language.</summary>
        public void Localize()
        {
            Text = "Find and Replace";
            _tabs.TabPages[0].Text = "Find";
            _tabs.TabPages[1].Text = "Replace";
            Controls["_findLabel"].Text = "Find what:";
            _replaceLabel.Text = "Replace with:";
            _matchCase.Text = "Match case";
            _matchWholeField.Text = "Match whole field";
            _searchAllFields.Text = "Search all fields";
            _findNextButton.Text = "Find Next";
            _replaceButton.Text = "Replace";
            _replaceAllButton.Text = "Replace All";
        }

        private void UpdateMode()
        {
            // Index 1 is the Replace tab; the find controls stay visible on both tabs.
            bool replace = _tabs.SelectedIndex == 1;
            _replaceLabel.Visible = replace;
            _replaceText.Visible = replace;
            _replaceButton.Visible = replace;
            _replaceAllButton.Visible = replace;
        }
    }
}
