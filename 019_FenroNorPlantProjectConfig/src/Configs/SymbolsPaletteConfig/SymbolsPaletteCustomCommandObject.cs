/*
 * Models a palette command entry and the drawing properties applied with it. The command type adds
 * a description, a macro, a Properties block and a flag set of allowed drawing types to the shared
 * base, and can be built empty for XML reading or filled from a SymbolsPaletteToolDefinition.
 * GetCommandOrLisp turns the macro into text ending in a newline, and GetSymbolImage resolves the
 * scheme's icon with built-in fallbacks. Clone, AssignFrom, Compare and the equality members
 * follow the asset type's pattern, and Properties repeats it one level down over its eight
 * optional elements.
 */
using System;
using System.Drawing;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig {
   [Serializable]
   public class SymbolsPaletteCustomCommandObject : SymbolsPaletteCustomObject {
      private static ILog Log { get => LogHelper.Log(); }

      /// <summary>
      /// A flag set in which All is zero, meaning no bit set; PID and P3D are separate bits that
      /// combine to 3.
      /// </summary>
      [Flags]
      public enum DrawingType {
         All = 0,
         PID = 1,
         P3D = 2
      }

      private SymbolsPaletteCustomCommandObject _saveCopy = null;

      public SymbolsPaletteCustomCommandObject() {
         this.CustomObjectType = CustomObjectType.Command;
      }

      /// <summary>
      /// AllowedDrawingTypes is left at its default of 0, which reads as All.
      /// </summary>
      public SymbolsPaletteCustomCommandObject(SymbolsPaletteToolDefinition toolDefinition) {
         this.CustomObjectType = CustomObjectType.Command;
         this.Name = toolDefinition.Name;
         this.Identifier = toolDefinition.Identifier;
         // Each path is set before its image because the path setters clear the cached image; in
         // the other order the copied image would be lost.
         this.DarkPathSymbolInternal = toolDefinition.DarkPathSymbolInternal;
         this.DarkPathSymbolImage = toolDefinition.DarkPathSymbolImage;
         this.LightPathSymbolInternal = toolDefinition.LightPathSymbolInternal;
         this.LightPathSymbolImage = toolDefinition.LightPathSymbolImage;
         this.Description = toolDefinition.Description;
         this.Macro = toolDefinition.Macro;
         // The Properties reference is shared with the tool definition, not cloned, so changes
         // through either object show in both.
         this.Properties = toolDefinition.CustomCommandObjectProperties;
      }

      [XmlAttribute("description")]
      public string Description {
         get; set;
      }
      [XmlAttribute("drawingType")]
      public DrawingType AllowedDrawingTypes {
         get; set;
      }
      /// <summary>
      /// XmlSerializer's ShouldSerialize convention: the drawingType attribute is written only when
      /// some bit is set, so a missing attribute reads back as 0, which is All.
      /// </summary>
      public bool ShouldSerializeAllowedDrawingTypes() {
         return !IsForAllDrawingTypes;
      }

      public void AllowAllDrawingTypes() {
         AllowedDrawingTypes = DrawingType.All;
      }
      [XmlIgnore]
      public bool IsForAllDrawingTypes {
         get {
            return AllowedDrawingTypes == DrawingType.All;
         }
      }
      /// <summary>
      /// OR adds the bit; from All (0) this gives PID only (1), and a following
      /// AllowP3DDrawingTypes makes it 3.
      /// </summary>
      public void AllowPIDDrawingTypes() {
         AllowedDrawingTypes |= DrawingType.PID;
      }
      public void DoNotAllowPIDDrawingTypes() {
         // XOR would set the bit if it were clear, so it runs only when the flag is present;
         // clearing PID from 3 leaves 2, and clearing both flags leaves 0, which
         // IsForAllDrawingTypes reports as All.
         if (IsForPIDDrawingTypes) {
            AllowedDrawingTypes ^= DrawingType.PID;
         }
      }
      [XmlIgnore]
      public bool IsForPIDDrawingTypes {
         get {
            return AllowedDrawingTypes.HasFlag(DrawingType.PID);
         }
      }
      public void AllowP3DDrawingTypes() {
         AllowedDrawingTypes |= DrawingType.P3D;
      }
      public void DoNotAllowP3DDrawingTypes() {
         if (IsForP3DDrawingTypes) {
            AllowedDrawingTypes ^= DrawingType.P3D;
         }
      }
      [XmlIgnore]
      public bool IsForP3DDrawingTypes {
         get {
            return AllowedDrawingTypes.HasFlag(DrawingType.P3D);
         }
      }
      public string Macro {
         get; set;
      }
      public Properties Properties {
         get; set;
      }
      /// <summary>
      /// Writes the Properties element only when at least one of its eight sub-elements would be
      /// written, so a null or empty block is left out.
      /// </summary>
      public bool ShouldSerializeProperties() {
         return this.Properties != null
            && (this.Properties.ShouldSerializeColor()
               || this.Properties.ShouldSerializeDimensionStyle()
               || this.Properties.ShouldSerializeLayer()
               || this.Properties.ShouldSerializeLineType()
               || this.Properties.ShouldSerializeLineTypeScale()
               || this.Properties.ShouldSerializeLineWeight()
               || this.Properties.ShouldSerializeTextStyle()
               || this.Properties.ShouldSerializeTransparency());
      }
      public string GetCommandOrLisp() {
         // Null, empty or whitespace-only macros give null instead of a command string.
         if (string.IsNullOrWhiteSpace(Macro)) {
            return null;
         }

         try {
            // Each ^c or ^C pair becomes control character code 3 and a newline is appended; for
            // example "^C^Cline" becomes two code-3 characters, then "line", then the newline.
            return Macro.Replace("^c", "\x0003").Replace("^C", "\x0003") + Environment.NewLine;
         } catch (Exception) {
            return null;
         }
      }
      [XmlIgnore]
      public Properties EnvironmentProperties {
         get; set;
      }

      /// <summary>
      /// Same steps as the base class's GetSymbolImage; because it is declared again here, calls
      /// through a command-typed reference run this copy, while calls through a base-typed
      /// reference run the base one.
      /// </summary>
      public Image GetSymbolImage(ColorScheme colorScheme, string imagePath = null) {
         Image ret = null;

         bool imageInGoodLocation = false;
         bool imagePathPassed = !string.IsNullOrEmpty(imagePath);

         if (colorScheme == ColorScheme.Dark || colorScheme == ColorScheme.Dark2020) {
            ret = this.DarkPathSymbolImage;
            if (string.IsNullOrEmpty(imagePath)) {
               if (SymbolsPaletteIO.CustomImageExists(this.DarkPathSymbolInternal)) {
                  imagePath = this.DarkPathSymbolInternal;
               } else {
                  // Clearing the internal path through its setter also drops the cached image
                  // before the built-in icon is chosen.
                  this.DarkPathSymbolInternal = null;
                  ret = PlantToolsResources.AutoCAD_Command_Dark;
               }
               imageInGoodLocation = true;
            }
         } else if (colorScheme == ColorScheme.Light) {
            ret = this.LightPathSymbolImage;
            if (string.IsNullOrEmpty(imagePath)) {
               if (SymbolsPaletteIO.CustomImageExists(this.LightPathSymbolInternal)) {
                  imagePath = this.LightPathSymbolInternal;
               } else {
                  this.LightPathSymbolInternal = null;
                  ret = PlantToolsResources.AutoCAD_Command_Light;
               }
               imageInGoodLocation = true;
            }
         }

         // A file is loaded when a path was passed, or when nothing is cached but an existing
         // internal path was found; e.g. Light with no cached image and an existing file loads it
         // and caches it, while a cached image is returned without reading the file.
         if (imagePathPassed || ret is null && !string.IsNullOrEmpty(imagePath)) {
            if (!imageInGoodLocation) {
               // A passed path is checked here; if its file is missing, ret stays the cached
               // image, or null.
               if (!SymbolsPaletteIO.CustomImageExists(imagePath)) {
                  imagePath = null;
               }
            }
            // For a scheme other than Dark, Dark2020 or Light an existing passed file is loaded
            // but not stored, because SetSymbolImage ignores that scheme.
            if (!string.IsNullOrEmpty(imagePath)) {
               ret = SymbolsPaletteIO.LoadCustomImage(imagePath);
               SetSymbolImage(colorScheme, ret);
            }
         }
         return ret;
      }

      [XmlIgnore]
      public bool HasErrors {
         get { return false; }
      }
      [XmlIgnore]
      public SymbolsPaletteCustomCommandObject SaveCopy {
         get { return _saveCopy; }
         set { _saveCopy = value; }
      }
      public void MakeSaveCopy() {
         SaveCopy = Clone(true);
      }

      public SymbolsPaletteCustomCommandObject Clone(bool makeSaveCopy = false) {
         SymbolsPaletteCustomCommandObject ret = new SymbolsPaletteCustomCommandObject();
         ret.AssignFrom(this, makeSaveCopy);
         return ret;
      }

      /// <summary>
      /// Copies every field that Compare checks; makeSaveCopy is passed on only to the Properties
      /// clone.
      /// </summary>
      public void AssignFrom(SymbolsPaletteCustomCommandObject src, bool makeSaveCopy = false) {
         this.Name = src.Name.StringCopy();
         this.Identifier = src.Identifier;
         this.CustomObjectType = src.CustomObjectType;

         this.DarkPathSymbol = src.DarkPathSymbol.StringCopy();
         this.LightPathSymbol = src.LightPathSymbol.StringCopy();
         this.UseIdentImages = src.UseIdentImages;
         this.Description = src.Description.StringCopy();
         this.Macro = src.Macro.StringCopy();
         // Unlike the constructor from a tool definition, this clones Properties, so the copy does
         // not share it with the source; null stays null.
         this.Properties = src.Properties?.Clone(makeSaveCopy);
         this.AllowedDrawingTypes = src.AllowedDrawingTypes;
      }

      public override string ToString() {
         return $"{base.ToString()}: <{CustomObjectType}>, <{Name}>, <{Identifier}>, <{Macro}>";
      }

      public bool Compare(SymbolsPaletteCustomCommandObject second) {
         if ((object)second is null) {
            return false;
         }

         // Properties go through the Properties != operator, so two null blocks match and
         // otherwise Properties.Compare checks them element by element.
         if (Name != second.Name
            || Identifier != second.Identifier
            || CustomObjectType != second.CustomObjectType
            || DarkPathSymbol != second.DarkPathSymbol
            || LightPathSymbol != second.LightPathSymbol
            || UseIdentImages != second.UseIdentImages
            || Description != second.Description
            || Macro != second.Macro
            || this.Properties != second.Properties
            || AllowedDrawingTypes != second.AllowedDrawingTypes) {
            return false;
         }
         return true;
      }
      /// <summary>
      /// Static helper behind == and !=; two nulls are equal, and both arguments are cast to this
      /// type, so any other type throws InvalidCastException.
      /// </summary>
      public static bool Equals(object first, object second) {
         // If both are null, return true.
         if (first is null && second is null) {
            return true;
         }

         // If one is null, but not both, return false.
         if (first is null) {
            return false;
         }
         if (second is null) {
            return false;
         }

         return ((SymbolsPaletteCustomCommandObject)first).Compare((SymbolsPaletteCustomCommandObject)second);
      }
      public override bool Equals(object second) {
         if (second is null) {
            return false;
         }

         return second is SymbolsPaletteCustomCommandObject i && Compare(i);
      }
      public static bool operator ==(SymbolsPaletteCustomCommandObject first, SymbolsPaletteCustomCommandObject second) {
         return Equals(first, second);
      }
      public static bool operator !=(SymbolsPaletteCustomCommandObject first, SymbolsPaletteCustomCommandObject second) {
         return !Equals(first, second);
      }
      public override int GetHashCode() {
         // Seeded with 7; each step multiplies by 3 and XORs in the next field's hash, over the
         // same fields that Compare checks.
         int hash = 7;

         hash = (hash * 3) ^ (Name != null ? Name.GetHashCode() : 0);
         hash = (hash * 3) ^ Identifier.GetHashCode();
         hash = (hash * 3) ^ CustomObjectType.GetHashCode();
         hash = (hash * 3) ^ (DarkPathSymbol != null ? DarkPathSymbol.GetHashCode() : 0);
         hash = (hash * 3) ^ (LightPathSymbol != null ? LightPathSymbol.GetHashCode() : 0);
         hash = (hash * 3) ^ UseIdentImages.GetHashCode();
         hash = (hash * 3) ^ Description?.GetHashCode() ?? 0;
         hash = (hash * 3) ^ Macro?.GetHashCode() ?? 0;
         hash = (hash * 3) ^ this.Properties?.GetHashCode() ?? 0;
         hash = (hash * 3) ^ AllowedDrawingTypes.GetHashCode();

         return hash;
      }
   }

   /// <summary>
   /// Optional drawing properties for a command; each element is written as its own XML element
   /// only when not null, and Clone, Compare and GetHashCode all cover the same eight elements.
   /// </summary>
   public class Properties {
      private static ILog Log { get => LogHelper.Log(); }

      public Properties() {
      }
      [XmlElement(ElementName = "Color")]
      public PropertyColor Color {
         get; set;
      }
      public bool ShouldSerializeColor() {
         return this.Color != null;
      }

      [XmlElement(ElementName = "Dimstyle")]
      public PropertyDimensionStyle DimensionStyle {
         get; set;
      }
      public bool ShouldSerializeDimensionStyle() {
         return this.DimensionStyle != null;
      }

      [XmlElement(ElementName = "Layer")]
      public PropertyLayer Layer {
         get; set;
      }
      public bool ShouldSerializeLayer() {
         return this.Layer != null;
      }

      [XmlElement(ElementName = "Linetype")]
      public PropertyLineType LineType {
         get; set;
      }
      public bool ShouldSerializeLineType() {
         return this.LineType != null;
      }

      [XmlElement(ElementName = "LinetypeScale")]
      public PropertyLineTypeScale LineTypeScale {
         get; set;
      }
      public bool ShouldSerializeLineTypeScale() {
         return this.LineTypeScale != null;
      }

      [XmlElement(ElementName = "Lineweight")]
      public PropertyLineWeight LineWeight {
         get; set;
      }
      public bool ShouldSerializeLineWeight() {
         return this.LineWeight != null;
      }

      [XmlElement(ElementName = "Textstyle")]
      public PropertyTextStyle TextStyle {
         get; set;
      }
      public bool ShouldSerializeTextStyle() {
         return this.TextStyle != null;
      }

      [XmlElement(ElementName = "Transparency")]
      public PropertyTransparency Transparency {
         get; set;
      }
      public bool ShouldSerializeTransparency() {
         return this.Transparency != null;
      }

      [XmlIgnore]
      public bool HasErrors {
         get { return false; }
      }
      [XmlIgnore]
      public Properties SaveCopy {
         get; set;
      }
      public void MakeSaveCopy() {
         SaveCopy = Clone(true);
      }

      public Properties Clone(bool makeSaveCopy = false) {
         Properties ret = new Properties();
         ret.AssignFrom(this, makeSaveCopy);

         return ret;
      }

      /// <summary>
      /// Each non-null element is cloned through its own Clone with the flag passed on; null
      /// elements stay null.
      /// </summary>
      public void AssignFrom(Properties src, bool makeSaveCopy = false) {
         this.Color = src.Color?.Clone(makeSaveCopy);
         this.DimensionStyle = src.DimensionStyle?.Clone(makeSaveCopy);
         this.Layer = src.Layer?.Clone(makeSaveCopy);
         this.LineType = src.LineType?.Clone(makeSaveCopy);
         this.LineTypeScale = src.LineTypeScale?.Clone(makeSaveCopy);
         this.LineWeight = src.LineWeight?.Clone(makeSaveCopy);
         this.TextStyle = src.TextStyle?.Clone(makeSaveCopy);
         this.Transparency = src.Transparency?.Clone(makeSaveCopy);
      }

      public bool Compare(Properties second) {
         if ((object)second is null) {
            return false;
         }

         // Each element is compared with its own type's != operator, or by reference if that type
         // defines none.
         if (Color != second.Color
            || DimensionStyle != second.DimensionStyle
            || Layer != second.Layer
            || LineType != second.LineType
            || LineTypeScale != second.LineTypeScale
            || LineWeight != second.LineWeight
            || TextStyle != second.TextStyle
            || Transparency != second.Transparency) {
            return false;
         }
         return true;
      }
      /// <summary>
      /// Static helper behind the operators; two nulls are equal, one null is not, and otherwise
      /// the casts require both to be Properties.
      /// </summary>
      public static bool Equals(object first, object second) {
         // If both are null, return true.
         if (first is null && second is null) {
            return true;
         }

         // If one is null, but not both, return false.
         if (first is null) {
            return false;
         }
         if (second is null) {
            return false;
         }
         return ((Properties)first).Compare((Properties)second);
      }
      public override bool Equals(object second) {
         if (second is null) {
            return false;
         }

         return second is Properties i && Compare(i);
      }
      public static bool operator ==(Properties first, Properties second) {
         return Equals(first, second);
      }
      public static bool operator !=(Properties first, Properties second) {
         return !Equals(first, second);
      }
      public override int GetHashCode() {
         int hash = 7;

         hash = (hash * 3) ^ (Color != null ? Color.GetHashCode() : 0);
         hash = (hash * 3) ^ (DimensionStyle != null ? DimensionStyle.GetHashCode() : 0);
         hash = (hash * 3) ^ (Layer != null ? Layer.GetHashCode() : 0);
         hash = (hash * 3) ^ (LineType != null ? LineType.GetHashCode() : 0);
         hash = (hash * 3) ^ (LineTypeScale != null ? LineTypeScale.GetHashCode() : 0);
         hash = (hash * 3) ^ (LineWeight != null ? LineWeight.GetHashCode() : 0);
         hash = (hash * 3) ^ (TextStyle != null ? TextStyle.GetHashCode() : 0);
         hash = (hash * 3) ^ (Transparency != null ? Transparency.GetHashCode() : 0);

         return hash;
      }
   }
}
