/*
 * Filters a TreeListFindControl's nodes by text typed into a search box. Enter or the search
 * button runs FindNow; Escape or the Clear button runs ClearFilter. FindNow has the owner apply
 * the filter, focuses the first node whose text contains the search text regardless of case, and
 * records new texts in the MRU list. It also raises the owner's SearchStarting event before this
 * work and SearchFinished after it. When the On/Off toggle is in use and switched off, searching
 * stops and the filter is removed, while the typed text stays for when it is switched on again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using FenroNor.ElriTor;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// The find panel of a TreeListFindControl: a search box with Find and Clear buttons and an
    /// optional On/Off toggle. A search keeps the nodes whose text contains the search text,
    /// focuses the first of them and raises the owner's search events; the MRU list, when the
    /// owner hands one in, collects the searched texts.
    /// </summary>
    public class TreeListFind_FindControl : PanelControl, IFindPanel
    {
        private readonly TreeListFindControl _owner;
        private readonly IList _mruItems;
        private readonly ButtonEdit _searchEdit = new ButtonEdit { Dock = DockStyle.Fill };
        private readonly ToggleSwitch _onOffToggle = new ToggleSwitch { Dock = DockStyle.Right, Width = 90, IsOn = true };
        private bool _useOnOffToggle;

        public TreeListFind_FindControl(TreeListFindControl owner, object mruItems, bool expandTreeBeforeSearch, bool useOnOffToggle)
        {
            _owner = owner;
            // Any object that is not an IList leaves this null, and then no search text is
            // recorded.
            _mruItems = mruItems as IList;
            ExpandTreeBeforeSearch = expandTreeBeforeSearch;
            Height = 28;
            Padding = new Padding(2);
            BorderStyle = BorderStyles.NoBorder;

            _searchEdit.Properties.Buttons.Clear();
            _searchEdit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Search) { Tag = "Find" });
            _searchEdit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Clear) { Tag = "Clear" });
            _searchEdit.ButtonClick += OnSearchEdit_ButtonClick;
            _searchEdit.KeyDown += OnSearchEdit_KeyDown;
            _onOffToggle.Toggled += OnOnOffToggle_Toggled;

            Controls.Add(_searchEdit);
            Controls.Add(_onOffToggle);
            // Runs after the toggle is created and added, so its Visible follows the argument from
            // the start.
            UseOnOffToggle = useOnOffToggle;
        }

        public bool ExpandTreeBeforeSearch { get; set; }

        public bool UseOnOffToggle
        {
            get => _useOnOffToggle;
            set
            {
                _useOnOffToggle = value;
                _onOffToggle.Visible = value;
            }
        }

        public string SearchText
        {
            get => _searchEdit.Text;
            set => _searchEdit.Text = value ?? string.Empty;
        }

        /// <summary>
        /// Searches the owner's nodes for the text; an empty text clears the search.
        /// </summary>
        public void FindNow(string findText)
        {
            SearchText = findText;
            if (string.IsNullOrEmpty(findText))
            {
                ClearFilter();
                return;
            }

            // With the toggle switched off, only the text is kept; no filter, focus change or
            // search event happens.
            if (_useOnOffToggle && !_onOffToggle.IsOn)
                return;

            _owner.RaiseSearchStarting();
            if (ExpandTreeBeforeSearch)
                _owner.ExpandAll();

            _owner.ApplyFindFilter(findText);
            // Matching ignores case in the current culture, the first node in GetNodeList order
            // wins, and a node with null text never matches.
            var firstMatch = _owner.GetNodeList().FirstOrDefault(n => (n.Text ?? string.Empty).IndexOf(findText, StringComparison.CurrentCultureIgnoreCase) >= 0);
            if (firstMatch != null)
            {
                firstMatch.EnsureVisible();
                _owner.FocusedNode = firstMatch;
            }

            // New texts go to the front; a text already in the list stays where it is.
            if (_mruItems != null && !_mruItems.Contains(findText))
                _mruItems.Insert(0, findText);

            _owner.RaiseSearchFinished();
        }

        public void ClearFilter()
        {
            _searchEdit.Text = string.Empty;
            _owner.ApplyFindFilter(string.Empty);
            _owner.RaiseSearchCleared();
        }

        public void UpdateColorTheme(ColorScheme scheme)
        {
            // Only the panel's back and fore colors follow the scheme; the search box and toggle
            // keep theirs.
            var colors = new PaletteColors(scheme);
            BackColor = colors.BackColor;
            ForeColor = colors.ForeColor;
        }

        private void OnSearchEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Every button other than the one tagged Clear, which here is the search button, runs
            // a find.
            if (Equals(e.Button.Tag, "Clear"))
                ClearFilter();
            else
                FindNow(SearchText);
        }

        private void OnSearchEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                FindNow(SearchText);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                ClearFilter();
                e.Handled = true;
            }
        }

        private void OnOnOffToggle_Toggled(object sender, EventArgs e)
        {
            // The box is locked while the toggle is off. Switching off clears the filter but
            // leaves the text, so switching on searches the same text again.
            _searchEdit.Enabled = _onOffToggle.IsOn;
            if (_onOffToggle.IsOn)
            {
                if (!string.IsNullOrEmpty(SearchText))
                    FindNow(SearchText);
            }
            else
            {
                _owner.ApplyFindFilter(string.Empty);
                _owner.RaiseSearchCleared();
            }
        }
    }
}
