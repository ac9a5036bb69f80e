/*
 * A user control that wraps a DevExpress image combo box listing line weight definitions with
 * images. Its captions come from GetLocalizedName for the current LineWeightUnit. UpdatePopUp
 * rebuilds the items and both image collections from a static list that every instance shares,
 * then assigns the given selection as it is. The _isUpdating flag keeps code-driven changes out of
 * the selection handler, so only editor picks update the remembered last selection. Unlike the
 * line type dropdown, this one does not add missing selections, match by name or raise events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;

namespace FenroNor.DevExpressUtils
{
    public class PropertyLineWeightDropdown : System.Windows.Forms.UserControl
    {
        private IPropertyLineWeight _lastSelectedLineWeightDefinition = null;
        
        /// <summary>
        /// Static, so every instance shows the same definitions, and replacing it through
        /// UpdatePopUp affects all of them.
        /// </summary>
        private static List<IPropertyLineWeight> _lineWeightDefinitionList = null;
        private ImageCollection _largeImageCollection = null;
        private ImageCollection _smallImageCollection = null;
        public static Size SmallImageCollectionSize = new Size(30, 14);
        public static Size LargeImageCollectionSize = new Size(80, 22);
        private bool _isUpdating = false;
        /// <summary>
        /// This value is passed to GetLocalizedName to build the item captions and starts at 1.
        /// </summary>
        private int _lineWeightUnit = 1;

        private System.ComponentModel.IContainer components = null;
        private PropertyImageComboBox _icbGeneralLineWeight;

        public PropertyLineWeightDropdown()
        {
            InitializeComponent();

            _largeImageCollection = new ImageCollection();
            _smallImageCollection = new ImageCollection();
            _smallImageCollection.ImageSize = SmallImageCollectionSize;
            _largeImageCollection.ImageSize = LargeImageCollectionSize;
            _icbGeneralLineWeight.Properties.LargeImages = _largeImageCollection;
            _icbGeneralLineWeight.Properties.SmallImages = _smallImageCollection;
            _icbGeneralLineWeight.SelectedIndexChanged -= OnLineWeightImageComboBoxEdit_SelectedIndexChanged;
            _icbGeneralLineWeight.SelectedIndexChanged += OnLineWeightImageComboBoxEdit_SelectedIndexChanged;
            _icbGeneralLineWeight.ButtonClick -= OnColorImageComboBoxEdit_ButtonClick;
            _icbGeneralLineWeight.ButtonClick += OnColorImageComboBoxEdit_ButtonClick;
            Localize();
        }

        public void Localize()
        {
            this.Properties.NullText = FenroNor.PlantToolResources.Resources.PlantToolsResources.SymbolProperty_General_UseCurrent;
            this.Properties.NullValuePrompt = FenroNor.PlantToolResources.Resources.PlantToolsResources.SymbolProperty_General_UseCurrent;
        }
        public RepositoryItemImageComboBox Properties 
        {
            get { return _icbGeneralLineWeight.Properties; }
        }
        /// <summary>
        /// Despite its name, this gets and sets the selected line weight. Setting it rebuilds the
        /// item list.
        /// </summary>
        public IPropertyLineWeight SelectedColor // Property
        {
            get { return _icbGeneralLineWeight.EditValue as IPropertyLineWeight; }
            set { UpdatePopUp(value); }
        }
        public static List<IPropertyLineWeight> LineWeightDefinitionList 
        { 
            get { return _lineWeightDefinitionList; }
            set { _lineWeightDefinitionList = value; }
        }
        public int LineWeightUnit
        {
            get { return _lineWeightUnit; }
            set
            {
                _lineWeightUnit = value;
                // Update is the inherited control repaint. Captions are built only in UpdatePopUp,
                // so they show the new unit after the next UpdatePopUp call.
                Update();
            }
        }
        /// <summary>
        /// Passing a list replaces the shared list, and passing null keeps the current one.
        /// </summary>
        public void UpdatePopUp(IPropertyLineWeight selectedColorDefinition = null, List<IPropertyLineWeight> lineWeightDefinitionList = null)
        {
            _isUpdating = true;

            if (lineWeightDefinitionList != null)
            {
                LineWeightDefinitionList = lineWeightDefinitionList;
            }
            (_icbGeneralLineWeight.Properties.Items as System.Collections.CollectionBase).Clear();
            _largeImageCollection.Clear();
            _smallImageCollection.Clear();
            if (LineWeightDefinitionList != null)
            {
                int i = 0;
                foreach (var lineTypeDefinition in _lineWeightDefinitionList)
                {
                    _largeImageCollection.AddImage(ReSizeImage(lineTypeDefinition.LargeImage, _largeImageCollection.ImageSize, out bool bResized));
                    _smallImageCollection.AddImage(ReSizeImage(lineTypeDefinition.SmallImage, _smallImageCollection.ImageSize, out bool bResizedSmall));
                    lineTypeDefinition.ImageListIndex = i;
                    // The caption depends on LineWeightUnit at the moment this runs.
                    _icbGeneralLineWeight.Properties.Items.Add(new ImageComboBoxItem(lineTypeDefinition.GetLocalizedName(LineWeightUnit), lineTypeDefinition, lineTypeDefinition.ImageListIndex));
                    i++;
                }
            }
            // The passed object is assigned without looking it up in the list and is never added
            // to it.
            _icbGeneralLineWeight.EditValue = selectedColorDefinition;
            _isUpdating = false;
        }
        /// <summary>
        /// Resizes an image if the image is smaller than the preferredSize
        /// </summary>
        private System.Drawing.Image ReSizeImage(System.Drawing.Image image, System.Drawing.Size preferedSize, out bool isResized)
        {
            // Images already at least the preferred size, and null images, are returned unchanged;
            // smaller ones are drawn onto a transparent canvas of that size.
            isResized = false;
            if (image != null)
            {
                int actualWidth = image.Width;
                int actualHeight = image.Height;
                int preferedWidth = preferedSize.Width;
                int preferdHeight = preferedSize.Height;
                if ((actualWidth < preferedWidth) || (actualHeight < preferdHeight))
                {
                    System.Drawing.Bitmap newImage = new System.Drawing.Bitmap(preferedWidth, preferdHeight);
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newImage))
                    {
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, preferedWidth, preferdHeight);
                        g.FillRectangle(new SolidBrush(System.Drawing.Color.Transparent), 0, 0, preferedWidth, preferdHeight);
                        // The smaller ratio keeps the aspect ratio. For example, a 15x7 image for
                        // 30x14 gives ratios 2 and 2, so it is drawn at 30x14.
                        double minHalfScale = Math.Min(preferdHeight / (actualHeight * 1.0), preferedWidth / (actualWidth * 1.0));
                        int ajustHeight = (int)(actualHeight * minHalfScale);
                        int ajustWidth = (int)(actualWidth * minHalfScale);
                        g.DrawImage(image, 0, 0, ajustWidth, ajustHeight);
                    }
                    isResized = true;
                    return newImage;
                }
            }
            return image;
        }
        private void OnLineWeightImageComboBoxEdit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A null selection or a non-line-weight value leaves the last selection unchanged,
            // unlike the clear button.
            if (!_isUpdating)
            {
                if ((sender as ImageComboBoxEdit)?.SelectedItem is ImageComboBoxItem item)
                {
                    if (item.Value is IPropertyLineWeight newLineTypeDefinition)
                    {
                        _lastSelectedLineWeightDefinition = newLineTypeDefinition;
                    }
                }
            }
        }
        private void OnColorImageComboBoxEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button != null)
            {
                if (e.Button.Kind == ButtonPredefines.Clear)
                {
                    // The flag keeps the selection handler from running while the value is nulled,
                    // and the last selection is then reset explicitly.
                    _isUpdating = true;
                    (sender as ImageComboBoxEdit).EditValue = null;
                    _lastSelectedLineWeightDefinition = null;
                    _isUpdating = false;
                }
            }
        }
        /// <summary>
        /// key is read as hundredths of a millimetre and converted using the vertical DPI times 10.
        /// For example, key 25 at 96 DPI gives 0.25*96/25.4*10 = 9.45, so height 9 and width 650.
        /// </summary>
        public void CalcImageSize(int key, out int width, out int height, out int scaleFact)
        {
            height = 24;
            width = 65;
            double dHeight = 1.0;
            scaleFact = 10;

            using (System.Drawing.Graphics g = _icbGeneralLineWeight.CreateGraphics())
            {
                double heightMM = Math.Round((key / 100.0), 3);
                float xDpi = g.DpiY;
                dHeight = (heightMM * xDpi) / 25.4 * scaleFact;
            }
            height = (int)dHeight;
            width = 65 * scaleFact;
        }
        public void SetProperty(IPropertyLineWeight storedPropertyColor)
        {
            // A null value is ignored and leaves the current selection.
            if (storedPropertyColor==null)
            {
                return;
            }
            _icbGeneralLineWeight.EditValue = storedPropertyColor;
            // UpdatePopUp clears the items and then assigns EditValue again, so the earlier
            // assignment is replaced.
            UpdatePopUp(storedPropertyColor);

        }
        /// <summary>
        /// This returns false in every case; the selection comes back only through the out
        /// parameter.
        /// </summary>
        public bool GetProperty(out IPropertyLineWeight editPropertyLineWeight)
        {
            bool result = false;
            editPropertyLineWeight = _icbGeneralLineWeight.EditValue as IPropertyLineWeight;
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._icbGeneralLineWeight = new PropertyImageComboBox();
            ((System.ComponentModel.ISupportInitialize)(this._icbGeneralLineWeight.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _icbGeneralLineWeight
            // 
            this._icbGeneralLineWeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this._icbGeneralLineWeight.Location = new System.Drawing.Point(1, 1);
            this._icbGeneralLineWeight.Margin = new System.Windows.Forms.Padding(0);
            this._icbGeneralLineWeight.MinimumSize = new System.Drawing.Size(100, 20);
            this._icbGeneralLineWeight.Name = "_icbGeneralLineWeight";
            this._icbGeneralLineWeight.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo),
                new EditorButton(ButtonPredefines.Clear)});
            this._icbGeneralLineWeight.Size = new System.Drawing.Size(100, 20);
            this._icbGeneralLineWeight.TabIndex = 0;
            // 
            // PropertyLineWeightDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._icbGeneralLineWeight);
            this.MinimumSize = new System.Drawing.Size(100, 22);
            this.Name = "PropertyLineWeightDropdown";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(100, 22);
            ((System.ComponentModel.ISupportInitialize)(this._icbGeneralLineWeight.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
