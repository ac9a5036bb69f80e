/*
 * A user control that edits a transparency setting in one of three modes: a numeric value shown on
 * both a slider and a text editor, by layer, or none. SetValue is where mode and value are stored
 * and the visible controls rebuilt, and every UI handler leads back into it. With onHover true it
 * only previews a mode and leaves Mode and Transparency unchanged. This lets an empty None state
 * show an editable 0 while the mouse is over the control and go back to empty when it leaves.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using log4net;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.DevExpressUtils
{
    public partial class PropertyTransparencySlider : UserControl
    {
        /// <summary>
        /// The combo items store these members as their values, so the selection handler casts
        /// EditValue straight back to this type.
        /// </summary>
        public enum TransparencyMode
        {
            Value = 0,
            ByLayer = 1,
            None = 2,
        }

        /// <summary>
        /// True only while the constructor runs. Being readonly still allows the constructor to set
        /// it back to false at its end.
        /// </summary>
        private readonly bool _isInit;
        private int _transparency;
        /// <summary>
        /// Set by a key press in the text editor. While it is false, values arriving through that
        /// editor are applied only as a hover preview.
        /// </summary>
        private bool _isInEditMode;
        /// <summary>
        /// True while a None state is being previewed as Value under the mouse. A stored SetValue
        /// clears it, so the leave handler no longer reverts a value the user committed.
        /// </summary>
        private bool _isNoneHovered;
        /// <summary>
        /// Starts at None with transparency 0, so the constructor's SetValue changes neither
        /// property and only builds the UI.
        /// </summary>
        private TransparencyMode _mode = TransparencyMode.None;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        public PropertyTransparencySlider()
        {
            _isInit = true;
            InitializeComponent();

            var imageList = new ImageList
            {
                ImageSize = new Size(14, 14),
                ColorDepth = ColorDepth.Depth32Bit,
                TransparentColor = Color.Transparent
            };
            // Image order fixes the indexes used by the items below: 0 is the value icon and 1 is
            // the by-layer icon.
            imageList.Images.Add(PlantToolsResources.TransparencyValue);
            imageList.Images.Add(PlantToolsResources.ByLayer);

            _icbSelectInvisibilityType.Properties.Items.AddRange(new[]
            {
                new ImageComboBoxItem(PlantToolsResources.SymbolProperty_General_Transparency_ByLayerKeyText, TransparencyMode.ByLayer, 1),
                new ImageComboBoxItem(PlantToolsResources.SymbolProperty_General_Transparency_ValueKeyText, TransparencyMode.Value, 0)
            });
            _icbSelectInvisibilityType.Properties.LargeImages = imageList;
            _icbSelectInvisibilityType.Properties.SmallImages = imageList;

            _bteSetInvisibilityEditor.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            _bteSetInvisibilityEditor.EditValue = null;

            // Removing the handler before adding it keeps exactly one subscription.
            // EnableBaseEvents repeats this on every SetValue call.
            _icbSelectInvisibilityType.SelectedValueChanged -= OnSelectInvisibilityType_SelectedValueChanged;
            _icbSelectInvisibilityType.SelectedValueChanged += OnSelectInvisibilityType_SelectedValueChanged;

            SetValue(TransparencyMode.None, 0, !_isInit);
            Localize();
            _isInit = false;
        }

        public void Localize()
        {
            _bteSetInvisibilityEditor.Properties.NullText = PlantToolsResources.SymbolProperty_General_UseCurrent;
            _bteSetInvisibilityEditor.Properties.NullValuePrompt = PlantToolsResources.SymbolProperty_General_UseCurrent;
        }

        /// <summary>
        /// Re-attaches handlers without duplicating them. The text editor's designer-wired
        /// EditValueChanged and KeyDown handlers are never detached.
        /// </summary>
        private void EnableBaseEvents()
        {
            _bteSetInvisibilityEditor.ButtonPressed -= OnSetInvisibily_ButtonPressed;
            _bteSetInvisibilityEditor.ButtonPressed += OnSetInvisibily_ButtonPressed;
            MouseEnter -= OnPropertyTransparencySlider_MouseEnter;
            MouseEnter += OnPropertyTransparencySlider_MouseEnter;
            _icbSelectInvisibilityType.SelectedValueChanged -= OnSelectInvisibilityType_SelectedValueChanged;
            _icbSelectInvisibilityType.SelectedValueChanged += OnSelectInvisibilityType_SelectedValueChanged;
            _tbcSetInvisibilitySlider.EditValueChanged -= OnSetInvisibily_EditValueChanged;
            _tbcSetInvisibilitySlider.EditValueChanged += OnSetInvisibily_EditValueChanged;
        }

        /// <summary>
        /// Called only for hover previews. Setting the combo and slider values would otherwise
        /// raise handlers that call SetValue with onHover false, which would store the preview.
        /// </summary>
        private void DisableEditEvents()
        {
            _icbSelectInvisibilityType.SelectedValueChanged -= OnSelectInvisibilityType_SelectedValueChanged;
            _tbcSetInvisibilitySlider.EditValueChanged -= OnSetInvisibily_EditValueChanged;
        }

        public TransparencyMode Mode
        {
            get { return _mode; }
            // A change reruns SetValue with the current transparency. SetValue's own assignment
            // back to Mode then finds the value equal, which ends the recursion.
            internal set
            {
                if (_mode != value)
                {
                    _mode = value;
                    SetValue(value, _transparency, false);
                }
            }
        }

        public int Transparency
        {
            get { return _transparency; }
            internal set
            {
                if (value != _transparency)
                {
                    _transparency = value;
                    SetValue(_mode, value, false);
                }
            }
        }

        /// <summary>
        /// When onHover is false the setters store mode and value first, and each may rerun
        /// SetValue once. When it is true the stored state is left alone. The tooltips are cleared
        /// first and are set again only in Value mode.
        /// </summary>
        public void SetValue(TransparencyMode mode, int value, bool onHover = false)
        {
            if (!onHover)
            {
                Mode = mode;
                Transparency = value;
                _isNoneHovered = false;
            }
            else
            {
                DisableEditEvents();
            }

            _bteSetInvisibilityEditor.ToolTip = null;
            _tbcSetInvisibilitySlider.ToolTip = null;

            if (mode == TransparencyMode.Value)
            {
                _icbSelectInvisibilityType.Visible = true;
                _tbcSetInvisibilitySlider.Visible = true;
                _icbSelectInvisibilityType.EditValue = TransparencyMode.Value;
                _bteSetInvisibilityEditor.Properties.TextEditStyle = TextEditStyles.Standard;
                _bteSetInvisibilityEditor.Properties.Appearance.Options.UseTextOptions = true;
                _bteSetInvisibilityEditor.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                _bteSetInvisibilityEditor.Properties.EditFormat.FormatType = FormatType.Numeric;
                _bteSetInvisibilityEditor.ToolTip = PlantToolsResources.SymbolProperty_General_Transparency_Tooltip;
                _tbcSetInvisibilitySlider.ToolTip = PlantToolsResources.SymbolProperty_General_Transparency_Tooltip;
                _bteSetInvisibilityEditor.EditValue = value;
                _tbcSetInvisibilitySlider.EditValue = value;
                // Column 1 holds the slider, so in Value mode the slider takes the free width
                // while the combo and the text editor auto-size.
                SetFullSizeColumn(1);
            }
            else if (mode == TransparencyMode.ByLayer)
            {
                _icbSelectInvisibilityType.Visible = true;
                _tbcSetInvisibilitySlider.Visible = false;
                _icbSelectInvisibilityType.EditValue = TransparencyMode.ByLayer;
                _bteSetInvisibilityEditor.Properties.Appearance.Options.UseTextOptions = false;
                _bteSetInvisibilityEditor.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                _bteSetInvisibilityEditor.EditValue = PlantToolsResources.Definition_ByLayer;
                SetFullSizeColumn(2);
            }
            else
            {
                _icbSelectInvisibilityType.Visible = false;
                _tbcSetInvisibilitySlider.Visible = false;
                _bteSetInvisibilityEditor.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                _bteSetInvisibilityEditor.Properties.Appearance.Options.UseTextOptions = false;
                _bteSetInvisibilityEditor.EditValue = null;
                SetFullSizeColumn(2);
            }

            EnableBaseEvents();
        }

        public void GetValue(out TransparencyMode mode, out int transparency)
        {
            mode = Mode;
            transparency = Transparency;
        }

        /// <summary>
        /// Example: with index 2, columns 0 and 1 become AutoSize with width 0, and column 2
        /// becomes Percent 100.
        /// </summary>
        private void SetFullSizeColumn(int columnIdx)
        {
            for (int i = 0; i < _tlpSetInvisibily.ColumnStyles.Count; i++)
            {
                ColumnStyle columnStyle = _tlpSetInvisibily.ColumnStyles[i];
                if (i == columnIdx)
                {
                    columnStyle.SizeType = SizeType.Percent;
                    columnStyle.Width = 100f;
                }
                else
                {
                    columnStyle.SizeType = SizeType.AutoSize;
                    columnStyle.Width = 0f;
                }
            }
        }

        private void OnSelectInvisibilityType_SelectedValueChanged(object sender, EventArgs e)
        {
            SetValue((TransparencyMode)_icbSelectInvisibilityType.EditValue, Transparency, false);
        }

        private void OnSetInvisibily_EditValueChanged(object sender, EventArgs e)
        {
            SetValue(TransparencyMode.Value, (int)_tbcSetInvisibilitySlider.EditValue, false);
        }

        private void OnSetInvisibily_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Either clear-type button stores None with transparency 0.
            if (e.Button.Kind == ButtonPredefines.Delete || e.Button.Kind == ButtonPredefines.Close)
            {
                SetValue(TransparencyMode.None, 0, false);
            }
        }

        /// <summary>
        /// Null input stores None. Text equal to the by-layer label, blank text or text that is not
        /// an integer is ignored, so the by-layer display never comes back in as a number.
        /// </summary>
        private void OnSetInvisibilyEdit_EditValueChanged(object sender, EventArgs e)
        {
            object editValue = _bteSetInvisibilityEditor?.EditValue;
            if (editValue == null)
            {
                SetValue(TransparencyMode.None, 0, false);
                return;
            }

            string text = editValue.ToString();
            int transparency;
            if (!text.Equals(PlantToolsResources.Definition_ByLayer) && !string.IsNullOrWhiteSpace(text)
                && int.TryParse(text, out transparency))
            {
                // The value is clamped into the slider's range. With the designer's Maximum of 90,
                // typed 120 becomes 90.
                if (transparency < _tbcSetInvisibilitySlider.Properties.Minimum)
                {
                    transparency = _tbcSetInvisibilitySlider.Properties.Minimum;
                }
                if (transparency > _tbcSetInvisibilitySlider.Properties.Maximum)
                {
                    transparency = _tbcSetInvisibilitySlider.Properties.Maximum;
                }
                // After a key press the value is stored. Values that arrive here without one, such
                // as SetValue writing into the editor, only preview.
                SetValue(TransparencyMode.Value, transparency, !_isInEditMode);
            }
        }

        private void OnPropertyTransparencySlider_MouseEnter(object sender, EventArgs e)
        {
            // Only a None state is previewed. The preview shows Value with 0 through onHover, so
            // Mode stays None until something is actually committed.
            _isNoneHovered = Mode == TransparencyMode.None;
            if (_isNoneHovered)
            {
                MouseLeave -= OnPropertyTransparencySlider_MouseLeave;
                MouseLeave += OnPropertyTransparencySlider_MouseLeave;
                // Resetting this keeps values echoed into the text editor as previews until the
                // user presses a key.
                _isInEditMode = false;
                SetValue(TransparencyMode.Value, 0, true);
            }
        }

        private void OnPropertyTransparencySlider_MouseLeave(object sender, EventArgs e)
        {
            if (_isNoneHovered)
            {
                // MouseLeave also fires when the pointer moves onto a child control. The cursor is
                // therefore checked against the whole client area before reverting.
                if (!ClientRectangle.Contains(PointToClient(Cursor.Position)))
                {
                    _isNoneHovered = false;
                    MouseLeave -= OnPropertyTransparencySlider_MouseLeave;
                    // Mode is still None, so this preview call just restores the empty display.
                    SetValue(TransparencyMode.None, 0, true);
                }
            }
        }
    }
}
