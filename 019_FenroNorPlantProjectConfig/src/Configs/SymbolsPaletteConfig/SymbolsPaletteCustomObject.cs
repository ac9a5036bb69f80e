/*
 * Base type for palette entries of the asset, command and hyperlink kinds. It holds the name, a
 * Guid identifier, the ident-image flag and dark and light symbol paths, each path stored in two
 * forms that PathVariablesUtilities sets together, plus a cached image per scheme that every path
 * change clears. GetSymbolImage fills that cache per color scheme, falling back to built-in
 * command icons. Comparison and hashing switch on CustomObjectType, set by each subtype
 * constructor, and forward to the matching subtype, while the XmlInclude attributes let
 * XmlSerializer handle the three subtypes through this type.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Utilities;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig {
   [Serializable]
   [XmlInclude(typeof(SymbolsPaletteCustomAssetObject))]
   [XmlInclude(typeof(SymbolsPaletteCustomCommandObject))]
   [XmlInclude(typeof(SymbolsPaletteCustomHyperLinkObject))]
   public class SymbolsPaletteCustomObject : ICustomObject {
      private static ILog Log { get => LogHelper.Log(); }

      /// <summary>
      /// Each new object draws a fresh Guid here; reading the id attribute or AssignFrom overwrites
      /// it.
      /// </summary>
      private Guid _identifier = Guid.NewGuid();
      /// <summary>
      /// Passed by reference into every PathVariablesUtilities call below, which may update it.
      /// </summary>
      private bool _hasFilePathChanges;

      [XmlAttribute("useIdent")]
      public bool UseIdentImages {
         // Defaults to true; ShouldSerializeUseIdentImages writes only false, so a missing
         // useIdent attribute reads back as true.
         get; set;
      } = true;

      public SymbolsPaletteCustomObject() {
         // None marks a plain base object; subtype constructors replace it, and the Compare,
         // Equals and GetHashCode switches cast this object to the subtype the value names, so it
         // must match the runtime type.
         this.CustomObjectType = CustomObjectType.None;
      }

      #region ICustomObject
      [XmlAttribute("name")]
      public string Name {
         get; set;
      }
      [XmlAttribute("id")]
      public Guid Identifier {
         get { return _identifier; }
         set { _identifier = value; }
      }

      [XmlIgnore]
      public CustomObjectType CustomObjectType {
         get; set;
      }

      [XmlIgnore]
      public string DisplayName {
         get { return Name; }
         set { Name = value; }
      }
      [XmlIgnore]
      public string LocalizedDisplayName {
         get => DisplayName;
      }
      [XmlIgnore]
      public string ClassIdentifier {
         get => Identifier.ToString();
      }

      private string _darkPathSymbolInternal;
      /// <summary>
      /// The internal form of the dark path; setting it passes true to SetFileNameFormats, which
      /// writes both backing fields, and clears the cached dark image.
      /// </summary>
      [XmlIgnore]
      public string DarkPathSymbolInternal {
         get {
            return _darkPathSymbolInternal;
         }
         set {
            PathVariablesUtilities.SetFileNameFormats(value, true, out _darkPathSymbol, out _darkPathSymbolInternal, ref _hasFilePathChanges);
            DarkPathSymbolImage = null;
         }
      }
      private string _darkPathSymbol;
      /// <summary>
      /// The serialized form; the getter reformats the stored value through GetFileNameFormats on
      /// each read, and the setter updates both forms and drops the cached image.
      /// </summary>
      public string DarkPathSymbol {
         get { return PathVariablesUtilities.GetFileNameFormats(_darkPathSymbol, false, ref _hasFilePathChanges); }
         set {
            PathVariablesUtilities.SetFileNameFormats(value, false, out _darkPathSymbol, out _darkPathSymbolInternal, ref _hasFilePathChanges);
            DarkPathSymbolImage = null;
         }
      }
      /// <summary>
      /// Cache filled by GetSymbolImage or SetSymbolImage; any change to either dark path resets it
      /// to null.
      /// </summary>
      [XmlIgnore]
      public Image DarkPathSymbolImage {
         get; set;
      }

      private string _lightPathSymbolInternal;
      [XmlIgnore]
      public string LightPathSymbolInternal {
         get {
            return _lightPathSymbolInternal;
         }
         set {
            PathVariablesUtilities.SetFileNameFormats(value, true, out _lightPathSymbol, out _lightPathSymbolInternal, ref _hasFilePathChanges);
            LightPathSymbolImage = null;
         }
      }
      private string _lightPathSymbol;
      public string LightPathSymbol {
         get { return PathVariablesUtilities.GetFileNameFormats(_lightPathSymbol, false, ref _hasFilePathChanges); }
         set {
            PathVariablesUtilities.SetFileNameFormats(value, false, out _lightPathSymbol, out _lightPathSymbolInternal, ref _hasFilePathChanges);
            LightPathSymbolImage = null;
         }
      }
      [XmlIgnore]
      public Image LightPathSymbolImage {
         get; set;
      }

      public bool ShouldSerializeUseIdentImages() {
         return !UseIdentImages;
      }

      #endregion

      #region other

      /// <summary>
      /// Dark and Dark2020 share the dark slot. With no path passed, an existing internal path
      /// returns the cached image or, when none is cached, loads and caches that file; a missing
      /// file clears the internal path and returns the built-in dark or light command icon. With a
      /// path passed, an existing file is loaded and cached, otherwise the cached image is
      /// returned. Any other scheme returns null unless a path to an existing file is passed.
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
                  // Clearing the internal path through the setter also clears the other form and
                  // the cached image.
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

         if (imagePathPassed || ret is null && !string.IsNullOrEmpty(imagePath)) {
            if (!imageInGoodLocation) {
               if (!SymbolsPaletteIO.CustomImageExists(imagePath)) {
                  imagePath = null;
               }
            }
            if (!string.IsNullOrEmpty(imagePath)) {
               ret = SymbolsPaletteIO.LoadCustomImage(imagePath);
               SetSymbolImage(colorScheme, ret);
            }
         }
         return ret;
      }

      /// <summary>
      /// Schemes other than Dark, Dark2020 and Light are ignored, so their images are never cached.
      /// </summary>
      public void SetSymbolImage(ColorScheme colorScheme, Image image) {
         if (colorScheme == ColorScheme.Dark || colorScheme == ColorScheme.Dark2020) {
            this.DarkPathSymbolImage = image;
         } else if (colorScheme == ColorScheme.Light) {
            this.LightPathSymbolImage = image;
         }
      }

      /// <summary>
      /// Dispatches on this object's CustomObjectType; second must be the same subtype, since the
      /// casts throw InvalidCastException otherwise. A None object compares equal to any non-null
      /// argument.
      /// </summary>
      public bool Compare(SymbolsPaletteCustomObject second) {
         if ((object)second is null) {
            return false;
         }

         switch (this.CustomObjectType) {
         case CustomObjectType.Asset:
            return ((SymbolsPaletteCustomAssetObject)(object)this).Compare((SymbolsPaletteCustomAssetObject)(object)second);
         case CustomObjectType.Command:
            return ((SymbolsPaletteCustomCommandObject)(object)this).Compare((SymbolsPaletteCustomCommandObject)(object)second);
         case CustomObjectType.HyperLink:
            return ((SymbolsPaletteCustomHyperLinkObject)(object)this).Compare((SymbolsPaletteCustomHyperLinkObject)(object)second);
         case CustomObjectType.None:
         default:
            return true;
         }
      }
      /// <summary>
      /// Static helper behind == and !=. Unlike Compare, it tests the second object's type with a
      /// pattern, so a mismatched subtype returns false instead of throwing; for None it falls back
      /// to Compare, where the cast still requires a SymbolsPaletteCustomObject.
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
         switch (((SymbolsPaletteCustomObject)first).CustomObjectType) {
         case CustomObjectType.Asset:
            if (second is SymbolsPaletteCustomAssetObject i) {
               return ((SymbolsPaletteCustomAssetObject)first).Compare(i);
            }
            return false;
         case CustomObjectType.Command:
            if (second is SymbolsPaletteCustomCommandObject o) {
               return ((SymbolsPaletteCustomCommandObject)first).Compare(o);
            }
            return false;
         case CustomObjectType.HyperLink:
            if (second is SymbolsPaletteCustomHyperLinkObject q) {
               return ((SymbolsPaletteCustomHyperLinkObject)first).Compare(q);
            }
            return false;
         case CustomObjectType.None:
         default:
            return ((SymbolsPaletteCustomObject)first).Compare((SymbolsPaletteCustomObject)second);
         }
      }
      /// <summary>
      /// Same type tests as the static Equals, so comparing with an unrelated object returns false.
      /// </summary>
      public override bool Equals(object second) {
         if (second is null) {
            return false;
         }

         switch (this.CustomObjectType) {
         case CustomObjectType.Asset:
            if (second is SymbolsPaletteCustomAssetObject i) {
               return ((SymbolsPaletteCustomAssetObject)(object)this).Compare(i);
            }
            return false;
         case CustomObjectType.Command:
            if (second is SymbolsPaletteCustomCommandObject o) {
               return ((SymbolsPaletteCustomCommandObject)(object)this).Compare(o);
            }
            return false;
         case CustomObjectType.HyperLink:
            if (second is SymbolsPaletteCustomHyperLinkObject q) {
               return ((SymbolsPaletteCustomHyperLinkObject)(object)this).Compare(q);
            }
            return false;
         case CustomObjectType.None:
         default:
            if (second is SymbolsPaletteCustomObject other) {
               return Compare(other);
            }
            return false;
         }
      }
      public static bool operator ==(SymbolsPaletteCustomObject first, SymbolsPaletteCustomObject second) {
         return Equals(first, second);
      }
      public static bool operator !=(SymbolsPaletteCustomObject first, SymbolsPaletteCustomObject second) {
         return !Equals(first, second);
      }
      /// <summary>
      /// The asset and command types override this, so their objects reach their own hash; for the
      /// None type this body returns the constant 7.
      /// </summary>
      public override int GetHashCode() {
         int hash = 7;

         switch (this.CustomObjectType) {
         case CustomObjectType.Asset:
            return ((SymbolsPaletteCustomAssetObject)(object)this).GetHashCode();
         case CustomObjectType.Command:
            return ((SymbolsPaletteCustomCommandObject)(object)this).GetHashCode();
         case CustomObjectType.HyperLink:
            return ((SymbolsPaletteCustomHyperLinkObject)(object)this).GetHashCode();
         case CustomObjectType.None:
         default:
            return hash;
         }
      }
      #endregion
   }
}
