/*
 * A user control that wraps a DevExpress image combo box listing line type definitions, each shown
 * with a large and a small image. UpdatePopUp rebuilds the items and both image collections from a
 * static list that every instance shares. It adds the requested selection to that list when no
 * entry has its name, then selects the list entry whose name matches. The _isUpdating flag stops
 * the selection handler from running while items are rebuilt or cleared, so only picks made in the
 * editor change LastSelectedLineTypeDefinition. Picking an entry marked IsOther raises SelectOther
 * instead, and CheckLoaded is raised after a rebuild that was given a selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils;

namespace FenroNor.DevExpressUtils
{
    public class PropertyLineTypeDropdown : System.Windows.Forms.UserControl
    {
        private IPropertyLineType _lastSelectedLineTypeDefinition = null;

        /// <summary>
        /// Static, so every dropdown instance reads and rebuilds from the same list, and
        /// UpdatePopUp may append to it.
        /// </summary>
        private static List<IPropertyLineType> _lineTypeDefinitionList = null;
        private ImageCollection _largeImageCollection = null;
        private ImageCollection _smallImageCollection = null;
        /// <summary>
        /// True while items or EditValue are changed in code, so the SelectedIndexChanged handler
        /// ignores those changes.
        /// </summary>
        private bool _isUpdating = false;

        private System.ComponentModel.IContainer components = null;
        private PropertyImageComboBox _icbGeneralLineType;

        /// <summary>
        /// These sizes are read only in the constructor, so changing them affects only controls
        /// created afterwards.
        /// </summary>
        public static Size SmallImageCollectionSize = new Size(30, 14);
        public static Size LargeImageCollectionSize = new Size(80, 22);

        public PropertyLineTypeDropdown()
        {
            InitializeComponent();

            _largeImageCollection = new ImageCollection();
            _smallImageCollection = new ImageCollection();
            _smallImageCollection.ImageSize = SmallImageCollectionSize;
            _largeImageCollection.ImageSize = LargeImageCollectionSize;
            _icbGeneralLineType.Properties.LargeImages = _largeImageCollection;
            _icbGeneralLineType.Properties.SmallImages = _smallImageCollection;
            // The handler is removed before it is added, so it stays subscribed only once.
            _icbGeneralLineType.SelectedIndexChanged -= OnLineTypeImageComboBoxEdit_SelectedIndexChanged;
            _icbGeneralLineType.SelectedIndexChanged += OnLineTypeImageComboBoxEdit_SelectedIndexChanged;
            _icbGeneralLineType.ButtonClick -= OnLineTypeImageComboBoxEdit_ButtonClick;
            _icbGeneralLineType.ButtonClick += OnLineTypeImageComboBoxEdit_ButtonClick;
            Localize();
        }

        public void Localize()
        {
            // This resource text is shown while EditValue is null, meaning no line type is chosen.
            this.Properties.NullText = PlantToolsResources.SymbolProperty_General_UseCurrent;
            this.Properties.NullValuePrompt = PlantToolsResources.SymbolProperty_General_UseCurrent;
        }

        public RepositoryItemImageComboBox Properties
        {
            get { return _icbGeneralLineType.Properties; }
        }
        public IPropertyLineType SelectedLineType // Property
        {
            // Returns null when nothing is selected or the value is not an IPropertyLineType.
            get { return _icbGeneralLineType.EditValue as IPropertyLineType; }
            // Setting this rebuilds the whole item list through UpdatePopUp and can raise
            // CheckLoaded, not just change the selection.
            set { UpdatePopUp(value); }
        }
        public static List<IPropertyLineType> LineTypeDefinitionList
        {
            get { return _lineTypeDefinitionList; }
            set { _lineTypeDefinitionList = value; }
        }
        public IPropertyLineType LastSelectedLineTypeDefinition
        {
            get { return _lastSelectedLineTypeDefinition; }
            set { _lastSelectedLineTypeDefinition = value; }
        }
        public event EventHandler SelectOther;
        public event EventHandler CheckLoaded;
        /// <summary>
        /// Passing a list replaces the shared static list, and passing null keeps the current one;
        /// insideCheckLoaded suppresses the CheckLoaded event.
        /// </summary>
        public void UpdatePopUp(IPropertyLineType selectedLineTypeDefinition = null, List<IPropertyLineType> lineTypeDefinitionList = null, bool insideCheckLoaded = false)
        {
            _isUpdating = true;

            if (lineTypeDefinitionList != null)
            {
                LineTypeDefinitionList = lineTypeDefinitionList;
            }
            (_icbGeneralLineType.Properties.Items as System.Collections.CollectionBase).Clear();
            _largeImageCollection.Clear();
            _smallImageCollection.Clear();
            IPropertyLineType preferedElementToSelect = selectedLineTypeDefinition;
            if (LineTypeDefinitionList != null)
            {
                int i = 0;

                if (selectedLineTypeDefinition != null)
                {
                    // A selection whose name is not in the list is appended permanently to the
                    // shared list, so it appears in later rebuilds and in other instances. This
                    // check uses current culture, while the match in the loop uses invariant
                    // culture.
                    if (!_lineTypeDefinitionList.Any(o => o.Name.Equals(selectedLineTypeDefinition.Name, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        LineTypeDefinitionList.Add(selectedLineTypeDefinition);
                    }
                }

                // factorChanges becomes true once the selection has been resolved; it starts true
                // when no selection was requested.
                bool factorChanges = preferedElementToSelect == null;

                foreach (var lineTypeDefinition in _lineTypeDefinitionList)
                {
                    _largeImageCollection.AddImage(ReSizeImage(lineTypeDefinition.LargeImage, _largeImageCollection.ImageSize, out bool bResized));
                    _smallImageCollection.AddImage(ReSizeImage(lineTypeDefinition.SmallImage, _smallImageCollection.ImageSize, out bool bResizedSmall));
                    // The index is written back into each definition and equals its position in
                    // both image collections.
                    lineTypeDefinition.ImageListIndex = i;
                    _icbGeneralLineType.Properties.Items.Add(new ImageComboBoxItem(lineTypeDefinition.Name, lineTypeDefinition, lineTypeDefinition.ImageListIndex));
                    // The first name match replaces the caller's object with the list's own
                    // instance, so EditValue is an actual item value. For example, a new object
                    // named "DASHED" and a list entry "Dashed" at position 2 leave entry 2
                    // selected.
                    if (!factorChanges && preferedElementToSelect.Name.Equals(lineTypeDefinition.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        preferedElementToSelect = lineTypeDefinition;
                        factorChanges = true;
                    }
                    i++;
                }
            }
            // With no list, the passed object is still assigned even though there are no items.
            _icbGeneralLineType.EditValue = preferedElementToSelect;
            // A handler of CheckLoaded that calls back into UpdatePopUp passes true here, so the
            // event is not raised again.
            if (!insideCheckLoaded)
            {
                RaiseCheckLoaded(selectedLineTypeDefinition);
            }

            _isUpdating = false;
        }
        /// <summary>
        /// Resizes an image if the image is smaller than the preferredSize
        /// </summary>
        private System.Drawing.Image ReSizeImage(System.Drawing.Image image, System.Drawing.Size preferedSize, out bool isResized)
        {
            // Images are only ever enlarged onto a bigger canvas. An image already at least the
            // preferred size in both dimensions is returned unchanged, and so is null.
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
                        // The smaller of the two ratios keeps the aspect ratio and fits the
                        // canvas. For example, a 20x10 image for 30x14 gives ratios 1.4 and 1.5,
                        // so it is drawn at 28x14 at the top left. A 100x10 image gives 0.3 and is
                        // drawn at 30x3.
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
        private void OnLineTypeImageComboBoxEdit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!_isUpdating)
            {
                // Resolves to null when there is no selected item or its value is not a line type.
                IPropertyLineType newLineTypeDefinition = ((sender as ImageComboBoxEdit)?.SelectedItem as ImageComboBoxItem)?.Value as IPropertyLineType;
                // IsOther entries are never stored as the last selection, and a null selection
                // clears it.
                if (newLineTypeDefinition == null || !newLineTypeDefinition.IsOther)
                {
                    _lastSelectedLineTypeDefinition = newLineTypeDefinition;
                }
                if (newLineTypeDefinition != null && newLineTypeDefinition.IsOther)
                {
                    RaiseSelectOther();
                }
            }
        }

        public void RaiseSelectOther()
        {
            SelectOther?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The event fires only when a selection was passed in.
        /// </summary>
        public void RaiseCheckLoaded(IPropertyLineType selectedLineTypeDefinition = null)
        {
            if (selectedLineTypeDefinition != null)
            {
                CheckLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnLineTypeImageComboBoxEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button != null)
            {
                if (e.Button.Kind == ButtonPredefines.Clear)
                {
                    // The flag keeps the selection handler from reacting when the value is
                    // cleared, and the last selection is reset explicitly.
                    _isUpdating = true;
                    (sender as ImageComboBoxEdit).EditValue = null;
                    _lastSelectedLineTypeDefinition = null;
                    _isUpdating = false;
                }
            }
        }
        /// <summary>
        /// key is treated as hundredths of a millimetre and converted to pixels at the vertical
        /// DPI, scaled by 10. For example, key 50 is 0.5 mm, which at 96 DPI gives 0.5*96/25.4*10 =
        /// 18.9, so height 18 and width 650.
        /// </summary>
        public void CalcImageSize(int key, out int width, out int height, out int scaleFact)
        {
            height = 24;
            width = 65;
            double dHeight = 1.0;
            scaleFact = 10;

            using (System.Drawing.Graphics g = _icbGeneralLineType.CreateGraphics())
            {
                double heightMM = Math.Round((key / 100.0), 3);
                float xDpi = g.DpiY;
                dHeight = (heightMM * xDpi) / 25.4 * scaleFact;
            }
            height = (int)dHeight;
            width = 65 * scaleFact;
        }
        /// <summary>
        /// A null value is ignored and leaves the list and selection as they are.
        /// </summary>
        public void SetProperty(IPropertyLineType storedPropertyLineType)
        {
            if (storedPropertyLineType == null)
            {
                return;
            }
            UpdatePopUp(storedPropertyLineType);           
        }
        /// <summary>
        /// This returns false in every case, so callers get the selection only through the out
        /// parameter.
        /// </summary>
        public bool GetProperty(out IPropertyLineType editPropertyLineType)
        {
            bool result = false;
            editPropertyLineType = _icbGeneralLineType.EditValue as IPropertyLineType;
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
            this._icbGeneralLineType = new PropertyImageComboBox();
            ((System.ComponentModel.ISupportInitialize)(this._icbGeneralLineType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _icbGeneralLineType
            // 
            this._icbGeneralLineType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._icbGeneralLineType.Location = new System.Drawing.Point(1, 1);
            this._icbGeneralLineType.Margin = new System.Windows.Forms.Padding(0);
            this._icbGeneralLineType.MinimumSize = new System.Drawing.Size(100, 20);
            this._icbGeneralLineType.Name = "_icbGeneralLineType";
            this._icbGeneralLineType.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo),
                new EditorButton(ButtonPredefines.Clear)});
            this._icbGeneralLineType.Size = new System.Drawing.Size(100, 20);
            this._icbGeneralLineType.TabIndex = 0;
            // 
            // PropertyLineTypeDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._icbGeneralLineType);
            this.MinimumSize = new System.Drawing.Size(100, 22);
            this.Name = "PropertyLineTypeDropdown";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(100, 22);
            ((System.ComponentModel.ISupportInitialize)(this._icbGeneralLineType.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
