using FenroNor.ElriTor;

using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using FenroNor.PlantProjectConfig.Configs.SymbolsPalette;
using FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig {
    /// <summary>
    /// Represents a drawable geometry element in a symbol palette.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("DrawableGeometry")]
    public class SymbolsPaletteDrawableGeometry {

        /// <summary>
        /// Snapshot taken by MakeSaveCopy so later edits can be compared against it.
        /// </summary>
        private SymbolsPaletteDrawableGeometry _saveCopy = null;

        /// <summary>
        /// Gets the logger for the current type.
        /// </summary>
        private static log4net.ILog Log {
            get { return PlantToolLogger.LogHelper.Log(); }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolsPaletteDrawableGeometry"/> class with default values.
        /// </summary>
        public SymbolsPaletteDrawableGeometry() {
            // All values start at zero, which means none of them is written to XML.
            X = 0;
            Y = 0;
            Width = 0;
            Height = 0;
            TextWidth = 0;
            TextHeight = 0;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolsPaletteDrawableGeometry"/> class with specified width and height.
        /// Text width and height are set to 0.
        /// </summary>
        /// <param name="width">The width of the drawable geometry.</param>
        /// <param name="height">The height of the drawable geometry.</param>
        public SymbolsPaletteDrawableGeometry(int width, int height) {
            X = 0;
            Y = 0;
            Width = width;
            Height = height;
            TextWidth = 0;
            TextHeight = 0;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolsPaletteDrawableGeometry"/> class with specified width, height, text width, and text height.
        /// </summary>
        /// <param name="width">The width of the drawable geometry.</param>
        /// <param name="height">The height of the drawable geometry.</param>
        /// <param name="textWidth">The width of the text area within the geometry.</param>
        /// <param name="textHeight">The height of the text area within the geometry.</param>
        public SymbolsPaletteDrawableGeometry(int width, int height, int textWidth, int textHeight) {
            X = 0;
            Y = 0;
            Width = width;
            Height = height;
            TextWidth = textWidth;
            TextHeight = textHeight;
        }


        /// <summary>
        /// Gets or sets the unique identifier for the drawable geometry.
        /// </summary>
        private Guid _drawableGeometryGuid = Guid.NewGuid();
        [System.Xml.Serialization.XmlAttribute("id")]
        public Guid DrawableGeometryGuid {
            get { return _drawableGeometryGuid; }
            set { _drawableGeometryGuid = value; }
        }


        /// <summary>
        /// Gets or sets the X-coordinate of the top-left corner of the drawable geometry.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("x")]
        public int X { get; set; }

        /// <summary>
        /// Determines whether the X-coordinate should be serialized.
        /// </summary>
        public bool ShouldSerializeX() {
            // Zero is omitted from XML and reads back as the int default 0, so omitting it loses
            // nothing.
            return X != 0;
        }


        /// <summary>
        /// Gets or sets the Y-coordinate of the top-left corner of the drawable geometry.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("y")]
        public int Y { get; set; }

        /// <summary>
        /// Determines whether the Y-coordinate should be serialized.
        /// </summary>
        public bool ShouldSerializeY() {
            return Y != 0;
        }


        /// <summary>
        /// Gets or sets the overall width of the drawable geometry.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("width")]
        public int Width { get; set; }

        /// <summary>
        /// Determines whether the overall width should be serialized.
        /// </summary>
        public bool ShouldSerializeWidth() {
            return Width != 0;
        }


        /// <summary>
        /// Gets or sets the overall height of the drawable geometry.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("height")]
        public int Height { get; set; }

        /// <summary>
        /// Determines whether the overall height should be serialized.
        /// </summary>
        public bool ShouldSerializeHeight() {
            return Height != 0;
        }


        /// <summary>
        /// Gets or sets the width of the text area within the drawable geometry.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("textWidth")]
        public int TextWidth { get; set; }

        /// <summary>
        /// Determines whether the text width should be serialized.
        /// </summary>
        public bool ShouldSerializeTextWidth() {
            return TextWidth != 0;
        }


        /// <summary>
        /// Gets or sets the height of the text area within the drawable geometry.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("textHeight")]
        public int TextHeight { get; set; }

        /// <summary>
        /// Determines whether the text height should be serialized.
        /// </summary>
        public bool ShouldSerializeTextHeight() {
            return TextHeight != 0;
        }


        /// <summary>
        /// Determines whether any properties of the drawable geometry should be serialized.
        /// </summary>
        public bool ShouldSerialize() {
            // Uses the non-short-circuit | so every check runs. The result equals the || form
            // because the checks have no side effects.
            return ShouldSerializeX()
                | ShouldSerializeY()
                | ShouldSerializeWidth()
                | ShouldSerializeHeight()
                | ShouldSerializeTextWidth()
                | ShouldSerializeTextHeight();
        }


        /// <summary>
        /// Indicates if any errors have occurred when deserializing the class.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors { get { return false; } }

        /// <summary>
        /// Make a copy of the class before any changes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SymbolsPaletteDrawableGeometry SaveCopy {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Deep cloning this object to another instance.
        /// </summary>
        public void MakeSaveCopy() {
            SaveCopy = Clone(true);
        }


        public SymbolsPaletteDrawableGeometry Clone(bool makeSaveCopy = false) {
            var item = new SymbolsPaletteDrawableGeometry();
            item.AssignFrom(this, makeSaveCopy);
            return item;
        }

        /// <summary>
        /// Assign properties from another instance.
        /// </summary>
        /// <param name="src">The source instance for copying.</param>
        /// <param name="makeSaveCopy">If true, a Save copy will be assigned when assigning properties.</param>
        public void AssignFrom(SymbolsPaletteDrawableGeometry src, bool makeSaveCopy = false) {

            X = src.X;
            Y = src.Y;
            Width = src.Width;
            Height = src.Height;
            TextWidth = src.TextWidth;
            TextHeight = src.TextHeight;

            // The Guid is copied too, so a clone compares equal to its source.
            DrawableGeometryGuid = src.DrawableGeometryGuid;
        }

        public override string ToString() {
            return $"{nameof(SymbolsPaletteDrawableGeometry)} <{X}, {Y}, {Width}, {Height}>, <{TextWidth}, {TextHeight}>, {DrawableGeometryGuid}";
        }

        /// <summary>
        /// Compare two objects.
        /// </summary>
        /// <param name="second">Second object for comparison.</param>
        /// <returns>False if not the same, otherwise true.</returns>
        public bool Compare(SymbolsPaletteDrawableGeometry second) {
            if (second == null)
                return false;

            // The Guid is part of equality. Two geometries with identical sizes but different ids
            // are not equal.
            return X == second.X
                && Y == second.Y
                && Width == second.Width
                && Height == second.Height
                && TextWidth == second.TextWidth
                && TextHeight == second.TextHeight
                && DrawableGeometryGuid == second.DrawableGeometryGuid;
        }


        /// <summary>
        /// Compare two objects.
        /// </summary>
        /// <param name="first">The first class for comparison.</param>
        /// <param name="second">The second class for comparison.</param>
        /// <returns>False if not the same, otherwise true.</returns>
        public static bool Equals(object first, object second) {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((SymbolsPaletteDrawableGeometry) first).Compare((SymbolsPaletteDrawableGeometry) second);
        }
        public override bool Equals(object second) {
            if (second == null)
                return false;
            return (second is SymbolsPaletteDrawableGeometry) && Compare((SymbolsPaletteDrawableGeometry)second);
        }
        public static bool operator ==(SymbolsPaletteDrawableGeometry first, SymbolsPaletteDrawableGeometry second) {
            return Equals(first, second);
        }
        public static bool operator !=(SymbolsPaletteDrawableGeometry first, SymbolsPaletteDrawableGeometry second) {
            return !Equals(first, second);
        }
        public override int GetHashCode() {
            unchecked {
                int result = 7;
                result = (result * 3) ^ X.GetHashCode();
                result = (result * 3) ^ Y.GetHashCode();
                result = (result * 3) ^ Width.GetHashCode();
                result = (result * 3) ^ Height.GetHashCode();
                result = (result * 3) ^ TextWidth.GetHashCode();
                result = (result * 3) ^ TextHeight.GetHashCode();
                result = (result * 3) ^ DrawableGeometryGuid.GetHashCode();
                return result;

            }
        }

    } //public class SymbolsPaletteDrawableGeometry


    /// <summary>
    /// Represents a drawable symbol within a symbols palette.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("SymbolDrawable")]
    public class SymbolsPaletteSymbolDrawable : ISymbolsPaletteDrawable {

        private SymbolsPaletteSymbolDrawable _saveCopy = null;
        private SymbolsPaletteClassDrawable _parent = null;

        private System.Drawing.Image _largeImage = null;
        private System.Drawing.Image _customImage = null;

        private bool _isHidden = false;

        private Dictionary<SymbolImageSizes, System.Drawing.Image> _imagesDictionary = null;
        private Dictionary<SymbolImageSizes, System.Drawing.Image> _customImagesDictionary = null;

        private IClassDefinition _classDefinition = null;
        private ICustomObject _customObject = null;
        /// <summary>
        /// While false, IsHidden is re-read from the shared palette state on every get.
        /// </summary>
        private bool _isHiddenSet;

        /// <summary>
        /// Gets the logger for the current type.
        /// </summary>
        private static log4net.ILog Log {
            get { return PlantToolLogger.LogHelper.Log(); }
        }


        private Guid _symbolDrawableGuid = Guid.NewGuid();
        [System.Xml.Serialization.XmlAttribute("id")]
        public Guid SymbolDrawableGuid {
            get { return _symbolDrawableGuid; }
            set { _symbolDrawableGuid = value; }
        }


        [System.Xml.Serialization.XmlAttribute("isGraphicalStyle")]
        public bool IsGraphicalStyle { get; set; } = true;

        public SymbolsPaletteSymbolDrawable() {
            _imagesDictionary = new Dictionary<SymbolImageSizes, System.Drawing.Image>();
            _customImagesDictionary = new Dictionary<SymbolImageSizes, System.Drawing.Image>();
        }

        /// <summary>
        /// Throws ArgumentException for an empty symbol name, class name or class display text. An
        /// empty symbolLocalizedName is accepted.
        /// </summary>
        public SymbolsPaletteSymbolDrawable(string symbolName, string symbolLocalizedName, string className, string classLocalizedName,
                Boolean isGraphicalStyle, Boolean isCustomClass,
                ICustomObject customObject = null, IClassDefinition classDefinition = null) {

            if(string.IsNullOrEmpty(symbolName))
                throw new ArgumentException("Symbol name cannot be empty.");

            if(string.IsNullOrEmpty(className))
                throw new ArgumentException("Class name cannot be empty.");

            if (string.IsNullOrEmpty(classLocalizedName))
                throw new ArgumentException("Display text cannot be empty.");


            SymbolName = symbolName;
            SymbolLocalizedName = symbolLocalizedName;

            ClassName = className;
            ClassLocalizedName = classLocalizedName;

            _largeImage = null;

            _isHidden = false;
            _imagesDictionary = new Dictionary<SymbolImageSizes, System.Drawing.Image>();
            _customImagesDictionary = new Dictionary<SymbolImageSizes, System.Drawing.Image>();

            IsCustomClass = isCustomClass;
            ClassDefinition = classDefinition;
            CustomObject = customObject;

            IsCustomFolderItem = customObject != null 
                && (customObject.CustomObjectType == FenroNor.ElriTor.CustomObjectType.FolderItem 
                    || customObject.CustomObjectType == FenroNor.ElriTor.CustomObjectType.FolderItem);

            // Custom classes and custom folder or spare symbols are always graphical. For example,
            // false, true, false gives true.
            this.IsGraphicalStyle = isGraphicalStyle | isCustomClass | IsCustomFolderItem;
        }


        [System.Xml.Serialization.XmlAttribute("symbolName")]
        public string SymbolName { get; set; }

        public bool ShouldSerializeSymbolName() => !string.IsNullOrWhiteSpace(this.SymbolName);


        [System.Xml.Serialization.XmlIgnore]
        public string SymbolLocalizedName { get; private set; }


        [System.Xml.Serialization.XmlIgnore]
        public string ClassName { get; private set; }

        /// <summary>
        /// Written only when false, because the property defaults to true.
        /// </summary>
        public bool ShouldSerializeIsGraphicalStyle() => !IsGraphicalStyle;

        [System.Xml.Serialization.XmlIgnore]
        public FenroNor.ElriTor.IClassDefinition ClassDefinition {
            get { return _classDefinition; }
            set { _classDefinition = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ICustomObject CustomObject {
            get { return _customObject; }
            set { _customObject = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public DrawableTypes DrawableType { get { return DrawableTypes.Symbol; } }


        [System.Xml.Serialization.XmlElement(ElementName = "Geometry")]
        public SymbolsPaletteDrawableGeometry Geometry { get; set; }
        public bool ShouldSerializeGeometry() {
            // A null geometry, or one whose values are all zero, is left out of XML.
            return Geometry?.ShouldSerialize() ?? false;
        }


        [System.Xml.Serialization.XmlIgnore]
        public string ClassLocalizedName { get; private set; }


        [System.Xml.Serialization.XmlIgnore]
        public string CustomLocalizedName { get; set; }

        
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelected { get; set; }

        
        [System.Xml.Serialization.XmlIgnore]
        public bool IsHidden {
            get {
                if (!_isHiddenSet) {
                    // Hidden state comes from the shared SymbolsPaletteState keyed by SymbolName,
                    // not from the XML.
                    _isHidden = SettingsManager.Instance.SymbolsPaletteState.IsSymbolHidden(this.SymbolName);
                }
                return _isHidden;
            }
            set {
                // The setter stores the value in the shared state first, so it affects every entry
                // with the same SymbolName.
                SettingsManager.Instance.SymbolsPaletteState.SetSymbolHidden(this.SymbolName, value);

                _isHidden = value;
                _isHiddenSet = true;
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public bool IsCustomClass { get; set; }


        [System.Xml.Serialization.XmlIgnore]
        public bool IsCustomFolderItem { get; set; }

        /// <summary>
        /// These callbacks run only for formatter-based serialization. XmlSerializer does not call
        /// them.
        /// </summary>
        [OnSerializing]
        void OnSerializing(StreamingContext context) {
            Geometry = null;
            IsSelected = false;
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext context) {
            this._isHidden = false;
            // Deserialization does not restore the caches, so they are recreated empty here.
            this._imagesDictionary = new Dictionary<SymbolImageSizes, System.Drawing.Image>();
            this._customImagesDictionary = new Dictionary<SymbolImageSizes, System.Drawing.Image>();
        }


        /// <summary>
        /// A custom image takes priority over the large image. Resized icons are cached per size in
        /// separate dictionaries. A hidden icon is a new transparent bitmap on every call and is
        /// not cached.
        /// </summary>
        public System.Drawing.Image GetImage(SymbolImageSizes symbolImageSize, bool isHidden) {
            System.Drawing.Image dcicon;

            if (_customImage != null) {

                // получаем иконку
                if (!_customImagesDictionary.TryGetValue(symbolImageSize, out dcicon)) {
                    // The cached icon is reused until SetCustomImage clears the dictionary.
                    dcicon = _customImage.ResizeImage(symbolImageSize.Value());
                    _customImagesDictionary.Add(symbolImageSize, dcicon);
                }
            }
            else {

                // получаем иконку
                if (!_imagesDictionary.TryGetValue(symbolImageSize, out dcicon)) {
                    dcicon = _largeImage.ResizeImage(symbolImageSize.Value());
                    _imagesDictionary.Add(symbolImageSize, dcicon);
                }
            }

            // если иконка скрыта, делаем прозрачной
            if(isHidden) {
                double opacity = SymbolsPaletteSettings.Instance.ClassHiddenImageOpacity;
                return dcicon.CreateTransparentBitmap(opacity);
            }

            return dcicon;
        }


        /// <summary>
        /// Returns the source image, not a resized one. The custom image wins when set.
        /// </summary>
        public System.Drawing.Image GetImage() {
            if (_customImage != null) {
                return _customImage;
            }

            return _largeImage;
        }


        public void SetLargeImage(System.Drawing.Image image) {
            _largeImage = image;
            // Clearing the cache forces icons to be resized again from the new image.
            _imagesDictionary.Clear();
        }


        public void SetCustomImage(System.Drawing.Image image) {
            _customImage = image;
            _customImagesDictionary.Clear();
        }


        /// <summary>
        /// Hides the symbol.
        /// </summary>
        public void Hide() {
            this.IsHidden = true;
        }


        /// <summary>
        /// Shows the symbol.
        /// </summary>
        public void Show() {
            this.IsHidden = false;
        }

        public string GetDrawableText(SymbolCaptionType symbolCaptionType) {
            if (symbolCaptionType == SymbolCaptionType.SymbolName) {
                // The chosen caption is also stored in CurrentDisplayName.
                return this.CurrentDisplayName = GetDrawableText_SymbolName(true);
            }
            else {
                return this.CurrentDisplayName = GetDrawableText_ClassName(true);
            }
        }

        /// <summary>
        /// The user-defined name is used only when requested, enabled in the settings and not
        /// blank. Otherwise the localized symbol name is returned.
        /// </summary>
        public string GetDrawableText_SymbolName(bool checkUserDefinedName = false) {
            if (checkUserDefinedName
                && SettingsManager.Instance.PETSettings.SymbolsPaletteSettings.ShowUserDefinedDisplayName
                && !string.IsNullOrWhiteSpace(CustomLocalizedName)) {
                return CustomLocalizedName;
            }
            else {
                return SymbolLocalizedName;
            }
        }


        public string GetDrawableText_ClassName(bool checkUserDefinedName = false) {
            if (checkUserDefinedName
                && SettingsManager.Instance.PETSettings.SymbolsPaletteSettings.ShowUserDefinedDisplayName
                && !string.IsNullOrWhiteSpace(CustomLocalizedName)) {
                return CustomLocalizedName;
            }
            else {
                return ClassLocalizedName;
            }
        }

        public bool ShouldSerialize() {
            // Non-short-circuit |, so every check is evaluated.
            return ShouldSerializeSymbolName() | ShouldSerializeIsGraphicalStyle() | ShouldSerializeGeometry();
        }

        [System.Xml.Serialization.XmlIgnore]
        public string CurrentDisplayName { get; set; }


        /// <summary>
        /// Gets or sets the parent (if exists).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SymbolsPaletteClassDrawable Parent { 
            get { 
                return _parent; 
            } 
            set { 
                _parent = value; 
            }
        }


        /// <summary>
        /// Indicates if any errors have occurred when deserializing the class.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors { get { return false; } }

        /// <summary>
        /// Make a copy of the class before any changes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SymbolsPaletteSymbolDrawable SaveCopy {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Deep cloning this object to another instance.
        /// </summary>
        public void MakeSaveCopy() {
            SaveCopy = Clone(true);
        }


        public SymbolsPaletteSymbolDrawable Clone(bool makeSaveCopy = false) {
            // Goes through the validating constructor, so a source with an empty symbol name,
            // class name or class display text throws here.
            var item = new SymbolsPaletteSymbolDrawable(this.SymbolName, this.SymbolLocalizedName, this.ClassName, this.ClassLocalizedName
                    , this.IsGraphicalStyle, this.IsCustomClass, this.CustomObject, this.ClassDefinition);

            item.AssignFrom(this, makeSaveCopy);
            return item;
        }

        /// <summary>
        /// Assign properties from another instance.
        /// </summary>
        /// <param name="src">The source instance for copying.</param>
        /// <param name="makeSaveCopy">If true, a Save copy will be assigned when assigning properties.</param>
        public void AssignFrom(SymbolsPaletteSymbolDrawable src, bool makeSaveCopy = false) {
            SymbolName = src.SymbolName.StringCopy();
            SymbolLocalizedName = src.SymbolLocalizedName.StringCopy();

            ClassName = src.ClassName.StringCopy();
            IsGraphicalStyle = src.IsGraphicalStyle;

            ClassLocalizedName = src.ClassLocalizedName.StringCopy();

            // The source's effective image, custom if it has one, becomes the clone's large image.
            // The custom image itself is not copied, and the size caches start empty.
            this.SetLargeImage(src.GetImage());

            // Writes the field directly instead of the setter, so the shared hidden state is not
            // written.
            this._isHidden = src.IsHidden;

            Parent = src.Parent;

            SymbolDrawableGuid = src.SymbolDrawableGuid;
        }

        public override string ToString() {
            return $"{nameof(SymbolsPaletteSymbolDrawable)} <{SymbolName}>, <{ClassName}>, <{IsGraphicalStyle}>";
        }

        /// <summary>
        /// Compare two objects.
        /// </summary>
        /// <param name="second">Second object for comparison.</param>
        /// <returns>False if not the same, otherwise true.</returns>
        public bool Compare(SymbolsPaletteSymbolDrawable second) {
            if (second == null)
                return false;

            if (this.SymbolName != second.SymbolName
                || this.SymbolLocalizedName != second.SymbolLocalizedName
                || this.ClassName != second.ClassName
                || this.IsGraphicalStyle != second.IsGraphicalStyle
                || this.ClassLocalizedName != second.ClassLocalizedName
                || this.IsHidden != second.IsHidden
                || this.GetImage() != second.GetImage()
                || this.SymbolDrawableGuid != second.SymbolDrawableGuid) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Compare two objects.
        /// </summary>
        /// <param name="first">The first class for comparison.</param>
        /// <param name="second">The second class for comparison.</param>
        /// <returns>False if not the same, otherwise true.</returns>
        public static bool Equals(object first, object second) {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((SymbolsPaletteSymbolDrawable) first).Compare((SymbolsPaletteSymbolDrawable) second);
        }
        public override bool Equals(object second) {
            if (second == null)
                return false;
            return (second is SymbolsPaletteSymbolDrawable) && Compare((SymbolsPaletteSymbolDrawable)second);
        }
        public static bool operator ==(SymbolsPaletteSymbolDrawable first, SymbolsPaletteSymbolDrawable second) {
            return Equals(first, second);
        }
        public static bool operator !=(SymbolsPaletteSymbolDrawable first, SymbolsPaletteSymbolDrawable second) {
            return !Equals(first, second);
        }
        public override int GetHashCode() {
            unchecked {
                int result = 7;
                result = (result * 3) ^ (SymbolName != null ? SymbolName.GetHashCode() : 0);
                result = (result * 3) ^ (SymbolLocalizedName != null ? SymbolLocalizedName.GetHashCode() : 0);
                result = (result * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
                result = (result * 3) ^ IsGraphicalStyle.GetHashCode();
                result = (result * 3) ^ (ClassLocalizedName != null ? ClassLocalizedName.GetHashCode() : 0);
                // IsHidden can change through the shared state, so the hash of an unchanged object
                // can change too.
                result = (result * 3) ^ IsHidden.GetHashCode();
                result = (result * 3) ^ SymbolDrawableGuid.GetHashCode();
                result = (result * 3) ^ (GetImage() != null ? GetImage().GetHashCode() : 0);
                return result;

            }
        }

    } //public class SymbolsPaletteSymbolDrawable

} //namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
