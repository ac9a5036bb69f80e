/*
 * Holds one asset entry of the symbols palette: the inherited name, Guid, type, dark and light
 * symbol paths and ident-image flag, plus a style name. Clone builds a fresh instance and fills it
 * through AssignFrom, and MakeSaveCopy keeps such a clone in SaveCopy. Equality is by value: the
 * == and != operators and both Equals overloads lead into Compare, and GetHashCode mixes the same
 * seven fields.
 */
using System;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig {
   [Serializable]
   public class SymbolsPaletteCustomAssetObject : SymbolsPaletteCustomObject {
      private static ILog Log { get => LogHelper.Log(); }

      private SymbolsPaletteCustomAssetObject _saveCopy = null;

      public SymbolsPaletteCustomAssetObject() {
         // The base constructor sets the type to None first; this replaces it so the type switches
         // in the base Compare and Equals treat this object as an asset.
         this.CustomObjectType = CustomObjectType.Asset;
      }

      public string StyleName {
         get; set;
      }

      [XmlIgnore]
      public bool HasErrors {
         get { return false; }
      }
      [XmlIgnore]
      public SymbolsPaletteCustomAssetObject SaveCopy {
         get { return _saveCopy; }
         set { _saveCopy = value; }
      }
      public void MakeSaveCopy() {
         // Clone copies the Identifier too, so the saved copy carries the same Guid as this
         // object, not a new one.
         SaveCopy = Clone(true);
      }

      public SymbolsPaletteCustomAssetObject Clone(bool makeSaveCopy = false) {
         SymbolsPaletteCustomAssetObject ret = new SymbolsPaletteCustomAssetObject();
         ret.AssignFrom(this, makeSaveCopy);
         return ret;
      }

      public void AssignFrom(SymbolsPaletteCustomAssetObject src, bool makeSaveCopy = false) {
         // Copies the same seven fields that Compare checks, overwriting the Guid the new object
         // drew in its field initializer.
         this.Name = src.Name.StringCopy();
         this.Identifier = src.Identifier;
         this.CustomObjectType = src.CustomObjectType;

         // Setting the dark and light paths clears the cached symbol images, so a copy starts with
         // none and GetSymbolImage loads them again when asked.
         this.DarkPathSymbol = src.DarkPathSymbol.StringCopy();
         this.LightPathSymbol = src.LightPathSymbol.StringCopy();
         this.UseIdentImages = src.UseIdentImages;

         this.StyleName = src.StyleName.StringCopy();
      }

      public override string ToString() {
         return $"{base.ToString()}: <{CustomObjectType}>, <{Name}>, <{Identifier}>, <{StyleName}>";
      }

      public bool Compare(SymbolsPaletteCustomAssetObject second) {
         if ((object)second is null) {
            return false;
         }

         if (Name != second.Name
            || Identifier != second.Identifier
            || CustomObjectType != second.CustomObjectType
            || DarkPathSymbol != second.DarkPathSymbol
            || LightPathSymbol != second.LightPathSymbol
            || UseIdentImages != second.UseIdentImages
            || StyleName != second.StyleName) {
            return false;
         }
         return true;
      }
      /// <summary>
      /// Static helper used by the operators; two nulls are equal. Both arguments are cast to this
      /// type, so an object of any other type throws InvalidCastException.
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
         return ((SymbolsPaletteCustomAssetObject)first).Compare((SymbolsPaletteCustomAssetObject)second);
      }
      public override bool Equals(object second) {
         if (second is null) {
            return false;
         }

         return second is SymbolsPaletteCustomAssetObject i && Compare(i);
      }
      public static bool operator ==(SymbolsPaletteCustomAssetObject first, SymbolsPaletteCustomAssetObject second) {
         return Equals(first, second);
      }
      public static bool operator !=(SymbolsPaletteCustomAssetObject first, SymbolsPaletteCustomAssetObject second) {
         return !Equals(first, second);
      }
      public override int GetHashCode() {
         // Seeds with 7, then for each field multiplies by 3 and XORs in that field's hash, with
         // null strings counting as 0; it uses the same fields as Compare, so objects with equal
         // fields hash alike.
         int hash = 7;

         hash = (hash * 3) ^ (Name != null ? Name.GetHashCode() : 0);
         hash = (hash * 3) ^ Identifier.GetHashCode();
         hash = (hash * 3) ^ CustomObjectType.GetHashCode();
         hash = (hash * 3) ^ (DarkPathSymbol != null ? DarkPathSymbol.GetHashCode() : 0);
         hash = (hash * 3) ^ (LightPathSymbol != null ? LightPathSymbol.GetHashCode() : 0);
         hash = (hash * 3) ^ UseIdentImages.GetHashCode();
         hash = (hash * 3) ^ (StyleName != null ? StyleName.GetHashCode() : 0);
         return hash;
      }
   }
}
